/*
 * Passes SoftUser calls unchanged to a SoftUserDao created in the constructor, which opens a fresh
 * SQLite connection for each call. Lookups by an unknown id or name return an empty SoftUser, not
 * null. SQLite failures arrive as a plain Exception that wraps the SQLiteException.
 */
using System.Collections.Generic;
using BarcodeTracker.Dal;
using BarcodeTracker.Entities;

namespace BarcodeTracker.Bus
{
public class SoftUserBus
{
  SoftUserDao userDao;
  public SoftUserBus()
  {
    userDao = new SoftUserDao();
  }

       public int Insert( SoftUser user)
    {
        return userDao.Insert( user);
    }

      public int InsertReturnId( SoftUser user)
    {
        return userDao.InsertReturnId( user);
    }

    public int Update( SoftUser user)
    {
        return userDao.Update( user);
    }

    public int Delete( int id)
    {
        return userDao.Delete( id);
    }
       public int GetCount()
    {
      return userDao.GetCount();
    }

    /// <summary>
    /// startIndex is the number of rows to skip and rowCount the page size, following the LIMIT
    /// clause in SoftUserDao.GetPaged.
    /// </summary>
    public IEnumerable<SoftUser> GetPaged(int startIndex, int rowCount)
    {
        return userDao.GetPaged(startIndex, rowCount);
    }

    public IEnumerable<SoftUser> GetAll()
    {
        return userDao.GetAll();
    }
   
    public SoftUser GetSingleId(int id)
    {
       return userDao.GetSingleId(id);
    }

    //get userName return bool if exists
    public bool IsExists(string userName)
    {
      return userDao.IsExists(userName);
    }


    //get userName return SoftUser
    public SoftUser GetByName(string userName)
    {
      return userDao.GetByName(userName);
    }
  }
}
