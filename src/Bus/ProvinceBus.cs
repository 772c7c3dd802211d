/*
 * Gives read-only Province access, passing keyword search and full listing straight to a
 * ProvinceDao created per instance.
 */
using System.Collections.Generic;
using BarcodeTracker.Dal;
using BarcodeTracker.Entities;

namespace BarcodeTracker.Bus
{
public class ProvinceBus
{
  ProvinceDao proDao;
  public ProvinceBus()
  {
    proDao = new ProvinceDao();
  } 

    public IEnumerable<Province> Search(string keyWord)
    {
      return proDao.Search(keyWord);
    }
    public IEnumerable<Province> GetAll()
    {
      return proDao.GetAll();
    }
  }
}
