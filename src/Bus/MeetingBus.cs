/*
 * Forwards Meeting create, update, delete, count, paging, id lookup and name lookup calls
 * unchanged to a MeetingDao that the constructor creates and the instance keeps. Results,
 * including what a missing id or name gives back, and any exceptions come straight from
 * MeetingDao.
 */
using System.Collections.Generic;
using BarcodeTracker.Dal;
using BarcodeTracker.Entities;

namespace BarcodeTracker.Bus
{
public class MeetingBus
{
  MeetingDao meetingDao;
  public MeetingBus()
  {
    meetingDao = new MeetingDao();
  }

       public int Insert( Meeting meeting)
    {
        return meetingDao.Insert( meeting);
    }

      public int InsertReturnId( Meeting meeting)
    {
        return meetingDao.InsertReturnId( meeting);
    }

    public int Update( Meeting meeting)
    {
        return meetingDao.Update( meeting);
    }

    public int Delete( int id)
    {
        return meetingDao.Delete( id);
    }
       public int GetCount()
    {
      return meetingDao.GetCount();
    }

    /// <summary>
    /// Both arguments pass through as given; their meaning as offset and page size is set by
    /// MeetingDao.
    /// </summary>
    public IEnumerable<Meeting> GetPaged(int startIndex, int rowCount)
    {
        return meetingDao.GetPaged(startIndex, rowCount);
    }

    public IEnumerable<Meeting> GetAll()
    {
        return meetingDao.GetAll();
    }
   
    public Meeting GetSingleId(int id)
    {
      return meetingDao.GetSingleId(id);
    }
    //get name return bool if exists
    public bool IsExists(string name)
    {
      return meetingDao.IsExists(name);
    }


    //get name return Meeting
    public Meeting GetByName(string name)
    {
      return meetingDao.GetByName(name);
    }
  }
}
