/*
 * Forwards PrintedCopy create, update, delete, count, paging, id lookup and max-id calls unchanged
 * to a PrintedCopyDao built in the constructor. No method checks arguments or alters results, so
 * exceptions and missing-row results come straight from PrintedCopyDao.
 */
using System.Collections.Generic;
using BarcodeTracker.Dal;
using BarcodeTracker.Entities;

namespace BarcodeTracker.Bus
{
public class PrintedCopyBus
{
  PrintedCopyDao dao;
  public PrintedCopyBus()
  {
    dao = new PrintedCopyDao();
  }

       public int Insert( PrintedCopy copy)
    {
        return dao.Insert( copy);
    }

      public int InsertReturnId( PrintedCopy copy)
    {
        return dao.InsertReturnId( copy);
    }

    public int Update( PrintedCopy copy)
    {
        return dao.Update( copy);
    }

    public int Delete( int id)
    {
        return dao.Delete( id);
    }
       public int GetCount()
    {
      return dao.GetCount();
    }

    public IEnumerable<PrintedCopy> GetPaged(int startIndex, int rowCount)
    {
        return dao.GetPaged(startIndex, rowCount);
    }

    public IEnumerable<PrintedCopy> GetAll()
    {
        return dao.GetAll();
    }
   
    public PrintedCopy GetSingleId(int id)
    {
       return dao.GetSingleId(id);
    }

    public int GetMaxId()
    {
      return dao.GetMaxId();
    }
  }
}
