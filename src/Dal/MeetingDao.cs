/*
 * Reads and writes rows of the MySQL meetings table and maps them to Meeting objects. Each public
 * method opens its own connection from DbUtils.MyDbCon inside a using block, runs one
 * parameterized command and closes the connection again, so calls share no connection or state and
 * can come in any order. Every query that returns rows passes each row through SetObj to build a
 * Meeting. A MySqlException is rethrown as the inner exception of a plain Exception, while other
 * exceptions, such as conversion errors, pass through unwrapped.
 */
using System;
using System.Collections.Generic;
using BarcodeTracker.DbService;
using MySql.Data.MySqlClient;
using BarcodeTracker.Entities;

namespace BarcodeTracker.Dal
{
    public class MeetingDao
    {
        /// <summary>
        /// Builds a Meeting from the reader's current row, so the caller must already have called
        /// Read and got true. The id and the three date columns are set only when not DBNull, so a
        /// NULL column leaves that property at whatever the Meeting constructor gives it. Name and
        /// Location are copied with ToString, which turns a DBNull into an empty string rather than
        /// null.
        /// </summary>
        private Meeting SetObj(MySqlDataReader dr)
        {
            var obj = new Meeting();
            if (!(dr["MeetingId"] is DBNull))
            {
                obj.MeetingId = Convert.ToInt32(dr["MeetingId"]);
            }
            obj.Name = dr["Name"].ToString();
            obj.Location = dr["Location"].ToString();
            if (!(dr["MeetingDate"] is DBNull))
            {
                obj.MeetingDate = Convert.ToDateTime(dr["MeetingDate"]);
            }
            if (!(dr["CreatedDt"] is DBNull))
            {
                obj.CreatedDt = Convert.ToDateTime(dr["CreatedDt"]);
            }
            if (!(dr["UpdatedDt"] is DBNull))
            {
                obj.UpdatedDt = Convert.ToDateTime(dr["UpdatedDt"]);
            }
            return obj;
        }

        /// <summary>
        /// Returns the affected row count from ExecuteNonQuery, which is 1 when the row is added.
        /// MeetingId is not sent, so the database assigns the new row's id.
        /// </summary>
        public int Insert(Meeting meeting)
        {
            string connectionString = DbUtils.MyDbCon;
            int res = 0;

            // The using block disposes the connection even when the command throws before the
            // explicit Close runs.
            using (var myCon = new MySqlConnection(connectionString))
            {
                string cmdText = "Insert INTO meetings (Name, Location, MeetingDate, CreatedDt, UpdatedDt) Values(@Name, @Location, @MeetingDate, @CreatedDt, @UpdatedDt);";
                var myCmd = new MySqlCommand(cmdText, myCon) { CommandType = System.Data.CommandType.Text };
                myCmd.Parameters.AddWithValue("@Name", meeting.Name);
                myCmd.Parameters.AddWithValue("@Location", meeting.Location);
                myCmd.Parameters.AddWithValue("@MeetingDate", meeting.MeetingDate);
                myCmd.Parameters.AddWithValue("@CreatedDt", meeting.CreatedDt);
                myCmd.Parameters.AddWithValue("@UpdatedDt", meeting.UpdatedDt);
                try
                {
                    myCon.Open();
                    res = myCmd.ExecuteNonQuery();
                    myCon.Close();
                }
                catch (MySqlException ex)
                {
                    // Only MySqlException is caught here. The literal "{0}" is not a format slot,
                    // because this Exception constructor takes a message and an inner exception,
                    // so the original error travels as InnerException.
                    throw new Exception("SQL Error: {0}", ex);
                }
                return res;
            }
        }

        /// <summary>
        /// Works like Insert but returns the id the database generated for the new row, not a row
        /// count.
        /// </summary>
        public int InsertReturnId(Meeting meeting)
        {
            string connectionString = DbUtils.MyDbCon;
            int res = 0;

            using (var myCon = new MySqlConnection(connectionString))
            {
                // Both statements run in one batch on one connection. LAST_INSERT_ID is tracked
                // per connection, so running the SELECT on another connection would not return
                // this row's id.
                string cmdText = "Insert INTO meetings (Name, Location, MeetingDate, CreatedDt, UpdatedDt) Values(@Name, @Location, @MeetingDate, @CreatedDt, @UpdatedDt); SELECT LAST_INSERT_ID();";
                var myCmd = new MySqlCommand(cmdText, myCon) { CommandType = System.Data.CommandType.Text };
                myCmd.Parameters.AddWithValue("@Name", meeting.Name);
                myCmd.Parameters.AddWithValue("@Location", meeting.Location);
                myCmd.Parameters.AddWithValue("@MeetingDate", meeting.MeetingDate);
                myCmd.Parameters.AddWithValue("@CreatedDt", meeting.CreatedDt);
                myCmd.Parameters.AddWithValue("@UpdatedDt", meeting.UpdatedDt);
                try
                {
                    myCon.Open();
                    // The INSERT yields no result set, so ExecuteScalar returns the first column
                    // of the SELECT's single row. That value is converted to int, and an id above
                    // int.MaxValue would make Convert throw.
                    res = Convert.ToInt32(myCmd.ExecuteScalar());
                    myCon.Close();
                }
                catch (MySqlException ex)
                {
                    throw new Exception("SQL Error: {0}", ex);
                }
                return res;
            }
        }

        /// <summary>
        /// Overwrites every column, CreatedDt included, of the row whose MeetingId matches. The
        /// return is the affected row count, so 0 means no row had that id.
        /// </summary>
        public int Update(Meeting meeting)
        {
            string connectionString = DbUtils.MyDbCon;
            int res = 0;

            using (var myCon = new MySqlConnection(connectionString))
            {
                string cmdText = "Update meetings set Name=@Name, Location=@Location, MeetingDate=@MeetingDate, CreatedDt=@CreatedDt, UpdatedDt=@UpdatedDt where MeetingId=@MeetingId;";
                var myCmd = new MySqlCommand(cmdText, myCon) { CommandType = System.Data.CommandType.Text };
                myCmd.Parameters.AddWithValue("@Name", meeting.Name);
                myCmd.Parameters.AddWithValue("@Location", meeting.Location);
                myCmd.Parameters.AddWithValue("@MeetingDate", meeting.MeetingDate);
                // Parameters are matched by name, not position, so adding @MeetingId ahead of the
                // date parameters is harmless.
                myCmd.Parameters.AddWithValue("@MeetingId", meeting.MeetingId);
                myCmd.Parameters.AddWithValue("@CreatedDt", meeting.CreatedDt);
                myCmd.Parameters.AddWithValue("@UpdatedDt", meeting.UpdatedDt);
                try
                {
                    myCon.Open();
                    res = myCmd.ExecuteNonQuery();
                    myCon.Close();
                }
                catch (MySqlException ex)
                {
                    throw new Exception("SQL Error: {0}", ex);
                }
                return res;
            }
        }

        /// <summary>
        /// Returns how many rows were removed: 0 when the id does not exist, otherwise 1 if
        /// MeetingId is unique.
        /// </summary>
        public int Delete(int meetingId)
        {
            string connectionString = DbUtils.MyDbCon;
            int res = 0;

            using (var myCon = new MySqlConnection(connectionString))
            {
                string cmdText = "DELETE FROM meetings WHERE MeetingId = @MeetingId;";
                var myCmd = new MySqlCommand(cmdText, myCon) { CommandType = System.Data.CommandType.Text };
                myCmd.Parameters.AddWithValue("@MeetingId", meetingId);
                try
                {
                    myCon.Open();
                    res = myCmd.ExecuteNonQuery();
                    myCon.Close();
                }
                catch (MySqlException ex)
                {
                    throw new Exception("SQL Error: {0}", ex);
                }
                return res;
            }
        }

        /// <summary>
        /// Counts every row in the table, which a caller can pair with GetPaged to work out the
        /// number of pages.
        /// </summary>
        public int GetCount()
        {
            string connectionString = DbUtils.MyDbCon;
            int count = 0;

            using (var myCon = new MySqlConnection(connectionString))
            {
                string cmdText = "SELECT count(*) FROM meetings;";
                var myCmd = new MySqlCommand(cmdText, myCon) { CommandType = System.Data.CommandType.Text };
                try
                {
                    myCon.Open();
                    // count(*) comes back as a 64-bit value, and Convert.ToInt32 throws if the
                    // table ever holds more rows than int can store.
                    count = Convert.ToInt32(myCmd.ExecuteScalar());
                    myCon.Close();
                }
                catch (MySqlException ex)
                {
                    throw new Exception("SQL Error: {0}", ex);
                }
                return count;
            }
        }

        /// <summary>
        /// Returns one page of meetings, newest id first. startIndex is a zero-based offset and
        /// rowCount the page size, passed to MySQL's LIMIT offset, count form. For example,
        /// startIndex 20 and rowCount 10 skips the 20 highest ids and returns the next 10, or fewer
        /// on the last page.
        /// </summary>
        public IEnumerable<Meeting> GetPaged(int startIndex, int rowCount)
        {
            string connectionString = DbUtils.MyDbCon;
            var items = new List<Meeting>();
            using (var myCon = new MySqlConnection(connectionString))
            {
                // The descending order is applied before LIMIT, so pages stay stable as long as no
                // rows are added or removed between calls.
                string cmdText = "SELECT * FROM meetings order by MeetingId desc limit @startIndex, @rowCount;";
                var myCmd = new MySqlCommand(cmdText, myCon) { CommandType = System.Data.CommandType.Text };
                myCmd.Parameters.AddWithValue("@startIndex", startIndex);
                myCmd.Parameters.AddWithValue("@rowCount", rowCount);
                try
                {
                    myCon.Open();
                    MySqlDataReader dr = myCmd.ExecuteReader();
                    while (dr.Read())
                    {
                        var obj = SetObj(dr);
                        items.Add(obj);
                    }
                    // The reader is closed before the connection, and the filled list is returned
                    // only after both are done, so callers never hold an open reader.
                    dr.Close();
                    myCon.Close();
                }
                catch (MySqlException ex)
                {
                    throw new Exception("SQL Error: {0}", ex);
                }
                return items;
            }
        }

        /// <summary>
        /// Loads the whole table into memory in one pass, newest id first. An empty table gives an
        /// empty list, not null.
        /// </summary>
        public IEnumerable<Meeting> GetAll()
        {
            string connectionString = DbUtils.MyDbCon;
            var items = new List<Meeting>();

            using (var myCon = new MySqlConnection(connectionString))
            {
                string cmdText = "SELECT * FROM meetings order by MeetingId desc;";
                var myCmd = new MySqlCommand(cmdText, myCon) { CommandType = System.Data.CommandType.Text };
                try
                {
                    myCon.Open();
                    MySqlDataReader dr = myCmd.ExecuteReader();
                    while (dr.Read())
                    {
                        var obj = SetObj(dr);
                        items.Add(obj);
                    }
                    dr.Close();
                    myCon.Close();
                }
                catch (MySqlException ex)
                {
                    throw new Exception("SQL Error: {0}", ex);
                }
                return items;
            }
        }

        /// <summary>
        /// Never returns null. When no row has this id the freshly constructed Meeting is returned
        /// unchanged, and if more than one row matched, the loop would keep the last one read.
        /// </summary>
        public Meeting GetSingleId(int id)
        {
            string connectionString = DbUtils.MyDbCon;
            var item = new Meeting();

            using (var myCon = new MySqlConnection(connectionString))
            {
                string cmdText = "SELECT * FROM meetings where MeetingId=@MeetingId;";
                var myCmd = new MySqlCommand(cmdText, myCon) { CommandType = System.Data.CommandType.Text };
                myCmd.Parameters.AddWithValue("@MeetingId", id);
                try
                {
                    myCon.Open();
                    MySqlDataReader dr = myCmd.ExecuteReader();
                    while (dr.Read())
                    {
                        item = SetObj(dr);
                    }
                    dr.Close();
                    myCon.Close();
                }
                catch (MySqlException ex)
                {
                    throw new Exception("SQL Error: {0}", ex);
                }
                return item;
            }
        }

        /// <summary>
        /// Reports only whether any row has exactly this Name. HasRows is checked without reading a
        /// row, so no Meeting is built.
        /// </summary>
        public bool IsExists(string meetingName)
        {
            string connectionString = DbUtils.MyDbCon;
            bool flag = false;

            using (var myCon = new MySqlConnection(connectionString))
            {
                string cmdText = "SELECT * FROM meetings where Name=@Name;";
                var myCmd = new MySqlCommand(cmdText, myCon) { CommandType = System.Data.CommandType.Text };
                myCmd.Parameters.AddWithValue("@Name", meetingName);
                try
                {
                    myCon.Open();
                    MySqlDataReader dr = myCmd.ExecuteReader();
                    flag = dr.HasRows;
                    dr.Close();
                    myCon.Close();
                }
                catch (MySqlException ex)
                {
                    throw new Exception("SQL Error: {0}", ex);
                }
                return flag;
            }
        }

        /// <summary>
        /// Returns the first matching row, or a new empty Meeting when no row has this Name. LIMIT
        /// 1 without an ORDER BY leaves it to the server which row wins among duplicate names.
        /// </summary>
        public Meeting GetByName(string meetingName)
        {
            string connectionString = DbUtils.MyDbCon;
            var item = new Meeting();

            using (var myCon = new MySqlConnection(connectionString))
            {
                string cmdText = "SELECT * FROM meetings where Name=@Name limit 1;";
                var myCmd = new MySqlCommand(cmdText, myCon) { CommandType = System.Data.CommandType.Text };
                myCmd.Parameters.AddWithValue("@Name", meetingName);
                try
                {
                    myCon.Open();
                    MySqlDataReader dr = myCmd.ExecuteReader();
                    while (dr.Read())
                    {
                        item = SetObj(dr);
                    }
                    dr.Close();
                    myCon.Close();
                }
                catch (MySqlException ex)
                {
                    throw new Exception("SQL Error: {0}", ex);
                }
                return item;
            }
        }
    }
}
