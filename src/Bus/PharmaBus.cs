/*
 * Forwards Pharma records, looked up by meeting id, to a PharmaDao created in the constructor. The
 * calls cover inserts, updates and deletes; lookups by id or by meeting plus barcode; check-in
 * flag and note updates; keyword search among checked-in records; and DataTable views of a
 * meeting's whole, checked-in or unchecked-in set. Each method returns PharmaDao's result
 * unchanged and adds no validation. System.Data is imported here only for the DataTable return
 * types.
 */
using System.Collections.Generic;
using System.Data;
using BarcodeTracker.Dal;
using BarcodeTracker.Entities;

namespace BarcodeTracker.Bus
{
public class PharmaBus
{
  PharmaDao pharmaDao;
  public PharmaBus()
  {
    pharmaDao = new PharmaDao();
  }

       public int Insert( Pharma pharma)
    {
        return pharmaDao.Insert( pharma);
    }

      public int InsertReturnId( Pharma pharma)
    {
        return pharmaDao.InsertReturnId( pharma);
    }

    public int Update( Pharma pharma)
    {
        return pharmaDao.Update( pharma);
    }

    public int Delete( int pharmaId)
    {
        return pharmaDao.Delete( pharmaId);
    }

    public Pharma GetSingleId(int id)
    {
       return pharmaDao.GetSingleId(id);
    }

    public IEnumerable<Pharma> GetByMeeting(int meetingId)
    {
        return pharmaDao.GetByMeeting(meetingId);
    }

    public DataTable GetTableByMeeting(int meetingId)
    {
      return pharmaDao.GetTableByMeeting(meetingId);
    }

    public DataTable GetCheckedInTableByMeeting(int meetingId)
    {
      return pharmaDao.GetCheckedInTableByMeeting(meetingId);
    }

    public IEnumerable<Pharma> GetByCheckin(int meetingId, bool isCheckedin)
    {
      return pharmaDao.GetByCheckin(meetingId, isCheckedin);
    }
    public Pharma GetByBarcode(int meetingId, string barCode)
    {
      return pharmaDao.GetByBarcode(meetingId, barCode);
    }


    /// <summary>
    /// The flag comes first and the id second, the same order PharmaDao.UpdateChecking takes.
    /// </summary>
    public int UpdateChecking(bool isCheckedIn, int pharmaId)
    {
      return pharmaDao.UpdateChecking( isCheckedIn,  pharmaId);
    }

    public int UpdateNote( string note, int pharmaId)
    {
      return pharmaDao.UpdateNote(note, pharmaId);
    }

    public DataTable GetUnCheckedInTableByMeeting(int meetingId)
    {
      return pharmaDao.GetUnCheckedInTableByMeeting(meetingId);
    }

    public IEnumerable<Pharma> SearchCheckedIn(int meetingId, string keyWord)
    {
      return pharmaDao.SearchCheckedIn(meetingId, keyWord);
    }
  }
}
