/*
 * Returns every PrintedCopyView by delegating GetAll to a PrintedCopyViewDao created per instance.
 */
using System.Collections.Generic;
using BarcodeTracker.Dal;
using BarcodeTracker.ViewModels;

namespace BarcodeTracker.Bus
{
public class PrintedCopyViewBus
{
  PrintedCopyViewDao dao;
  public PrintedCopyViewBus()
  {
    dao = new PrintedCopyViewDao();
  }

  public IEnumerable<PrintedCopyView> GetAll()
  {
    return dao.GetAll();
  }
}
}
