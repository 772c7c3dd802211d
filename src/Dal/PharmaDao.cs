/*
 * Maps rows of the MySQL pharmacies table to and from Pharma objects and runs the inserts,
 * updates, deletes and lookups on that table. Each public method builds its own connection from
 * DbUtils.MyDbCon inside a using block, binds every value as a named parameter, runs one command
 * and closes the connection, and the class holds no fields, so calls share no state. Reads that
 * return Pharma objects go through SetObj, while the DataTable readers load renamed columns
 * directly. A MySqlException raised inside a try block is rethrown as a plain Exception with the
 * original as its inner exception.
 */
using BarcodeTracker.DbService;
using BarcodeTracker.Entities;
using MySql.Data.MySqlClient;
using System;
using System.Collections.Generic;
using System.Data;

namespace BarcodeTracker.Dal
{
    /// <summary>
    /// Data access for pharmacy rows; every method is independent and opens a fresh connection, so
    /// an instance can be reused freely.
    /// </summary>
    public class PharmaDao
    {
        /// <summary>
        /// Copies the current row of an open reader into a new Pharma, reading columns by name, so
        /// the query must return PharmaId, MeetingId, OrdinalNo, MedRepCode, PharmaBarCode,
        /// PharmaCode, PharmaName, Province, MedRepName, IsCheckedin and Note; the aliased
        /// DataTable queries below cannot be fed to it.
        /// </summary>
        private Pharma SetObj(MySqlDataReader dr)
        {
            Pharma pharma = new Pharma();
            // Numeric and boolean columns are checked for DBNull first because Convert would throw
            // on it; a NULL leaves the property at whatever a fresh Pharma holds.
            if (dr["PharmaId"] != DBNull.Value)
            {
                pharma.PharmaId = Convert.ToInt32(dr["PharmaId"]);
            }

            if (dr["MeetingId"] != DBNull.Value)
            {
                pharma.MeetingId = Convert.ToInt32(dr["MeetingId"]);
            }

            // Text columns need no check: DBNull.ToString() returns an empty string, so a NULL
            // OrdinalNo or Note becomes "" rather than null.
            pharma.OrdinalNo = dr["OrdinalNo"].ToString();
            pharma.MedRepCode = dr["MedRepCode"].ToString();
            pharma.PharmaBarCode = dr["PharmaBarCode"].ToString();
            pharma.PharmaCode = dr["PharmaCode"].ToString();
            pharma.PharmaName = dr["PharmaName"].ToString();
            pharma.Province = dr["Province"].ToString();
            pharma.MedRepName = dr["MedRepName"].ToString();

            if (dr["IsCheckedin"] != DBNull.Value)
            {
                // Convert.ToBoolean turns a numeric flag into true for any non-zero value and
                // false for 0, so a stored 1 yields true.
                pharma.IsCheckedin = Convert.ToBoolean(dr["IsCheckedin"]);
            }

            pharma.Note = dr["Note"].ToString();

            return pharma;
        }

        /// <summary>
        /// Inserts one row and returns the affected-row count from ExecuteNonQuery, 1 when the row
        /// is written; PharmaId is not sent, so the database assigns it and it is not reported back
        /// here.
        /// </summary>
        public int Insert(Pharma pharma)
        {
            string connectionString = DbUtils.MyDbCon;
            int result = 0;
            using (MySqlConnection conn = new MySqlConnection(connectionString))
            {
                string myInsertQuery = "Insert INTO pharmacies (MeetingId, OrdinalNo, MedRepCode, PharmaBarCode, PharmaCode, PharmaName, Province, MedRepName, IsCheckedin, Note) Values(@MeetingId, @OrdinalNo, @MedRepCode, @PharmaBarCode, @PharmaCode, @PharmaName, @Province, @MedRepName, @IsCheckedin, @Note);";
                MySqlCommand myCommand = new MySqlCommand(myInsertQuery, conn);
                myCommand.CommandType = CommandType.Text;
                myCommand.Parameters.AddWithValue("@MeetingId", pharma.MeetingId);
                myCommand.Parameters.AddWithValue("@OrdinalNo", pharma.OrdinalNo);
                myCommand.Parameters.AddWithValue("@MedRepCode", pharma.MedRepCode);
                myCommand.Parameters.AddWithValue("@PharmaBarCode", pharma.PharmaBarCode);
                myCommand.Parameters.AddWithValue("@PharmaCode", pharma.PharmaCode);
                myCommand.Parameters.AddWithValue("@PharmaName", pharma.PharmaName);
                myCommand.Parameters.AddWithValue("@Province", pharma.Province);
                myCommand.Parameters.AddWithValue("@MedRepName", pharma.MedRepName);
                myCommand.Parameters.AddWithValue("@IsCheckedin", pharma.IsCheckedin);
                myCommand.Parameters.AddWithValue("@Note", pharma.Note);

                try
                {
                    // If Open or ExecuteNonQuery throws, the explicit Close is skipped, but
                    // leaving the using block still disposes and closes the connection.
                    conn.Open();
                    result = myCommand.ExecuteNonQuery();
                    conn.Close();
                }
                catch (MySqlException ex)
                {
                    // Only MySqlException is wrapped; other exception types leave the method
                    // unchanged.
                    throw new Exception("SQL Error: {0}", ex);
                }

                return result;
            }
        }

        /// <summary>
        /// Same insert as Insert, but returns the new row's PharmaId instead of a row count.
        /// </summary>
        public int InsertReturnId(Pharma pharma)
        {
            string connectionString = DbUtils.MyDbCon;
            int result = 0;
            using (MySqlConnection conn = new MySqlConnection(connectionString))
            {
                // The command is a batch: the INSERT produces no result set, so ExecuteScalar
                // returns the first column of the SELECT LAST_INSERT_ID() that follows.
                // LAST_INSERT_ID is kept per connection, so running both on this one connection
                // yields this insert's id, e.g. 42.
                string myInsertQuery = "Insert INTO pharmacies (MeetingId, OrdinalNo, MedRepCode, PharmaBarCode, PharmaCode, PharmaName, Province, MedRepName, IsCheckedin, Note) Values(@MeetingId, @OrdinalNo, @MedRepCode, @PharmaBarCode, @PharmaCode, @PharmaName, @Province, @MedRepName, @IsCheckedin, @Note); SELECT LAST_INSERT_ID();";
                MySqlCommand myCommand = new MySqlCommand(myInsertQuery, conn);
                myCommand.CommandType = CommandType.Text;
                myCommand.Parameters.AddWithValue("@MeetingId", pharma.MeetingId);
                myCommand.Parameters.AddWithValue("@OrdinalNo", pharma.OrdinalNo);
                myCommand.Parameters.AddWithValue("@MedRepCode", pharma.MedRepCode);
                myCommand.Parameters.AddWithValue("@PharmaBarCode", pharma.PharmaBarCode);
                myCommand.Parameters.AddWithValue("@PharmaCode", pharma.PharmaCode);
                myCommand.Parameters.AddWithValue("@PharmaName", pharma.PharmaName);
                myCommand.Parameters.AddWithValue("@Province", pharma.Province);
                myCommand.Parameters.AddWithValue("@MedRepName", pharma.MedRepName);
                myCommand.Parameters.AddWithValue("@IsCheckedin", pharma.IsCheckedin);
                myCommand.Parameters.AddWithValue("@Note", pharma.Note);

                try
                {
                    conn.Open();
                    // LAST_INSERT_ID comes back as an unsigned 64-bit value; Convert.ToInt32
                    // narrows it and throws OverflowException, which is not wrapped, if the id
                    // exceeds int.MaxValue.
                    result = Convert.ToInt32(myCommand.ExecuteScalar());
                    conn.Close();
                }
                catch (MySqlException ex)
                {
                    throw new Exception("SQL Error: {0}", ex);
                }

                return result;
            }
        }

        /// <summary>
        /// Overwrites every column except PharmaId of the row whose PharmaId equals
        /// pharma.PharmaId, so the caller must pass a fully populated object; fields left at their
        /// defaults are written as such.
        /// </summary>
        public int Update(Pharma pharma)
        {
            string connectionString = DbUtils.MyDbCon;
            int result = 0;
            using (MySqlConnection conn = new MySqlConnection(connectionString))
            {
                string myUpdateQuery = "Update pharmacies set MeetingId=@MeetingId, OrdinalNo=?OrdinalNo, MedRepCode=@MedRepCode, PharmaBarCode=@PharmaBarCode, PharmaCode=@PharmaCode, PharmaName=@PharmaName, Province=@Province, MedRepName=@MedRepName, IsCheckedin=@IsCheckedin, Note=@Note where PharmaId=@PharmaId;";
                MySqlCommand myCommand = new MySqlCommand(myUpdateQuery, conn);
                myCommand.CommandType = CommandType.Text;
                myCommand.Parameters.AddWithValue("@MeetingId", pharma.MeetingId);
                myCommand.Parameters.AddWithValue("@OrdinalNo", pharma.OrdinalNo);
                myCommand.Parameters.AddWithValue("@MedRepCode", pharma.MedRepCode);
                myCommand.Parameters.AddWithValue("@PharmaBarCode", pharma.PharmaBarCode);
                myCommand.Parameters.AddWithValue("@PharmaCode", pharma.PharmaCode);
                myCommand.Parameters.AddWithValue("@PharmaName", pharma.PharmaName);
                myCommand.Parameters.AddWithValue("@Province", pharma.Province);
                myCommand.Parameters.AddWithValue("@MedRepName", pharma.MedRepName);
                myCommand.Parameters.AddWithValue("@IsCheckedin", pharma.IsCheckedin);
                myCommand.Parameters.AddWithValue("@Note", pharma.Note);

                // PharmaId is bound last only to select the row in the WHERE clause; it is never
                // changed.
                myCommand.Parameters.AddWithValue("@PharmaId", pharma.PharmaId);

                try
                {
                    conn.Open();
                    result = myCommand.ExecuteNonQuery();
                    conn.Close();
                }
                catch (MySqlException ex)
                {
                    throw new Exception("SQL Error: {0}", ex);
                }

                // Returns the row count reported by the server; 0 means no row had that PharmaId.
                return result;
            }
        }

        /// <summary>
        /// Removes the single row with the given PharmaId and returns the affected-row count, 0
        /// when the id does not exist.
        /// </summary>
        public int Delete(int pharmaId)
        {
            string connectionString = DbUtils.MyDbCon;
            int result = 0;
            using (MySqlConnection conn = new MySqlConnection(connectionString))
            {
                string myDeleteQuery = "DELETE FROM pharmacies WHERE PharmaId = @PharmaId;";

                MySqlCommand myCommand = new MySqlCommand(myDeleteQuery, conn);
                myCommand.CommandType = CommandType.Text;

                myCommand.Parameters.AddWithValue("@PharmaId", pharmaId);
                try
                {
                    conn.Open();
                    result = myCommand.ExecuteNonQuery();
                    conn.Close();
                }
                catch (MySqlException ex)
                {
                    throw new Exception("SQL Error: {0}", ex);
                }

                return result;
            }
        }

        /// <summary>
        /// Looks up one row by PharmaId. When nothing matches the loop never runs and the freshly
        /// constructed Pharma is returned, so callers must detect "not found" from its default
        /// values rather than from null.
        /// </summary>
        public Pharma GetSingleId(int id)
        {
            string connectionString = DbUtils.MyDbCon;
            Pharma pharma = new Pharma();
            using (MySqlConnection conn = new MySqlConnection(connectionString))
            {
                string mySelectQuery = "SELECT * FROM pharmacies where PharmaId=@PharmaId;";

                MySqlCommand myCommand = new MySqlCommand(mySelectQuery, conn);
                myCommand.CommandType = CommandType.Text;

                myCommand.Parameters.AddWithValue("@PharmaId", id);

                try
                {
                    conn.Open();

                    MySqlDataReader dr = myCommand.ExecuteReader();

                    // Each row read replaces the previous object, so if several rows matched, the
                    // last one read would be returned.
                    while (dr.Read())
                    {
                        pharma = SetObj(dr);
                    }

                    dr.Close();
                    conn.Close();
                }
                catch (MySqlException ex)
                {
                    throw new Exception("SQL Error: {0}", ex);
                }

                return pharma;
            }
        }

        /// <summary>
        /// Returns every pharmacy of one meeting as Pharma objects; an unknown meetingId gives an
        /// empty list, never null.
        /// </summary>
        public IEnumerable<Pharma> GetByMeeting(int meetingId)
        {
            string connectionString = DbUtils.MyDbCon;
            List<Pharma> pharmas = new List<Pharma>();
            using (MySqlConnection conn = new MySqlConnection(connectionString))
            {
                string mySelectQuery = "SELECT * FROM pharmacies where MeetingId=@MeetingId;";

                MySqlCommand myCommand = new MySqlCommand(mySelectQuery, conn);
                myCommand.CommandType = CommandType.Text;

                myCommand.Parameters.AddWithValue("@MeetingId", meetingId);

                try
                {
                    conn.Open();

                    MySqlDataReader dr = myCommand.ExecuteReader();

                    while (dr.Read())
                    {
                        Pharma pharma = SetObj(dr);
                        pharmas.Add(pharma);
                    }

                    dr.Close();
                    conn.Close();
                }
                catch (MySqlException ex)
                {
                    throw new Exception("SQL Error: {0}", ex);
                }

                return pharmas;
            }
        }

        /// <summary>
        /// Returns a meeting's pharmacies as a DataTable for display or export, with columns
        /// renamed to the header labels in the query, e.g. OrdinalNo appears as 'STT'.
        /// </summary>
        public DataTable GetTableByMeeting(int meetingId)
        {
            string connectionString = DbUtils.MyDbCon;
            DataTable resTable = new DataTable();
            using (MySqlConnection conn = new MySqlConnection(connectionString))
            {
                // Because of the aliases, callers must index this table by the label text, not by
                // the table's column names; PharmaId and MeetingId are not selected.
                string mySelectQuery = "SELECT OrdinalNo as 'STT',  MedRepCode as 'Mã TDV', PharmaBarCode as 'Barcode NT', PharmaCode as 'Mã NT', PharmaName as 'Tên NT', Province as 'Tỉnh', MedRepName as 'Tên TDV', IsCheckedin as 'Trạng thái', Note as 'Ghi chú' FROM pharmacies where MeetingId=@MeetingId;";

                MySqlCommand myCommand = new MySqlCommand(mySelectQuery, conn);
                myCommand.CommandType = CommandType.Text;

                myCommand.Parameters.AddWithValue("@MeetingId", meetingId);

                try
                {
                    conn.Open();

                    MySqlDataReader dr = myCommand.ExecuteReader();

                    // DataTable.Load reads the reader to the end and builds one column per alias,
                    // so an empty result still yields a table with all nine columns and zero rows.
                    resTable.Load(dr);

                    dr.Close();
                    conn.Close();
                }
                catch (MySqlException ex)
                {
                    throw new Exception("SQL Error: {0}", ex);
                }

                return resTable;
            }
        }
        /// <summary>
        /// Same table as GetTableByMeeting restricted to rows whose IsCheckedin equals 1.
        /// </summary>
        public DataTable GetCheckedInTableByMeeting(int meetingId)
        {
            string connectionString = DbUtils.MyDbCon;
            DataTable resTable = new DataTable();
            using (MySqlConnection conn = new MySqlConnection(connectionString))
            {
                // A row whose IsCheckedin is NULL fails both IsCheckedin=1 and IsCheckedin=0, so
                // it appears in neither this table nor the unchecked one, only in
                // GetTableByMeeting.
                string mySelectQuery = "SELECT OrdinalNo as 'STT', MedRepCode as 'Mã TDV', PharmaBarCode as 'Barcode NT', PharmaCode as 'Mã NT', PharmaName as 'Tên NT', Province as 'Tỉnh', MedRepName as 'Tên TDV', IsCheckedin as 'Trạng thái', Note as 'Ghi chú' FROM pharmacies where MeetingId=@MeetingId and IsCheckedin=1;";

                MySqlCommand myCommand = new MySqlCommand(mySelectQuery, conn);
                myCommand.CommandType = CommandType.Text;

                myCommand.Parameters.AddWithValue("@MeetingId", meetingId);

                try
                {
                    conn.Open();

                    MySqlDataReader dr = myCommand.ExecuteReader();

                    resTable.Load(dr);

                    dr.Close();
                    conn.Close();
                }
                catch (MySqlException ex)
                {
                    throw new Exception("SQL Error: {0}", ex);
                }

                return resTable;
            }
        }

        /// <summary>
        /// Same table restricted to rows whose IsCheckedin equals 0; NULL flags are excluded as
        /// noted above.
        /// </summary>
        public DataTable GetUnCheckedInTableByMeeting(int meetingId)
        {
            string connectionString = DbUtils.MyDbCon;
            DataTable resTable = new DataTable();
            using (MySqlConnection conn = new MySqlConnection(connectionString))
            {
                string mySelectQuery = "SELECT OrdinalNo as 'STT', MedRepCode as 'Mã TDV', PharmaBarCode as 'Barcode NT', PharmaCode as 'Mã NT', PharmaName as 'Tên NT', Province as 'Tỉnh', MedRepName as 'Tên TDV', IsCheckedin as 'Trạng thái', Note as 'Ghi chú' FROM pharmacies where MeetingId=@MeetingId and IsCheckedin=0;";

                MySqlCommand myCommand = new MySqlCommand(mySelectQuery, conn);
                myCommand.CommandType = CommandType.Text;

                myCommand.Parameters.AddWithValue("@MeetingId", meetingId);

                try
                {
                    conn.Open();

                    MySqlDataReader dr = myCommand.ExecuteReader();

                    resTable.Load(dr);

                    dr.Close();
                    conn.Close();
                }
                catch (MySqlException ex)
                {
                    throw new Exception("SQL Error: {0}", ex);
                }

                return resTable;
            }
        }


        /// <summary>
        /// Returns a meeting's pharmacies whose IsCheckedin equals the given flag, mapped through
        /// SetObj.
        /// </summary>
        public IEnumerable<Pharma> GetByCheckin(int meetingId, bool isCheckedin)
        {
            string connectionString = DbUtils.MyDbCon;
            List<Pharma> pharmas = new List<Pharma>();
            using (MySqlConnection conn = new MySqlConnection(connectionString))
            {
                string mySelectQuery = "SELECT * FROM pharmacies where MeetingId=@MeetingId and IsCheckedin=@IsCheckedin;";

                MySqlCommand myCommand = new MySqlCommand(mySelectQuery, conn);
                myCommand.CommandType = CommandType.Text;

                myCommand.Parameters.AddWithValue("@MeetingId", meetingId);
                // The bool is sent as a parameter and compared to the column, so true matches rows
                // holding 1 and false matches rows holding 0; rows with NULL match neither.
                myCommand.Parameters.AddWithValue("@IsCheckedin", isCheckedin);

                try
                {
                    conn.Open();

                    MySqlDataReader dr = myCommand.ExecuteReader();

                    while (dr.Read())
                    {
                        Pharma pharma = SetObj(dr);
                        pharmas.Add(pharma);
                    }

                    dr.Close();
                    conn.Close();
                }
                catch (MySqlException ex)
                {
                    throw new Exception("SQL Error: {0}", ex);
                }

                return pharmas;
            }
        }

        /// <summary>
        /// Finds the pharmacy with this barcode within one meeting; the same barcode in another
        /// meeting is not returned.
        /// </summary>
        public Pharma GetByBarcode(int meetingId, string barCode)
        {
            string connectionString = DbUtils.MyDbCon;
            Pharma pharma = new Pharma();
            using (MySqlConnection conn = new MySqlConnection(connectionString))
            {
                // LIMIT 1 caps the result at one row, so the loop assigns at most once; with
                // duplicates in a meeting, which row comes back is not fixed by an ORDER BY.
                string mySelectQuery = "SELECT * FROM pharmacies where MeetingId=@MeetingId and PharmaBarCode=@PharmaBarCode limit 1;";

                MySqlCommand myCommand = new MySqlCommand(mySelectQuery, conn);
                myCommand.CommandType = CommandType.Text;

                myCommand.Parameters.AddWithValue("@MeetingId", meetingId);
                myCommand.Parameters.AddWithValue("@PharmaBarCode", barCode);

                try
                {
                    conn.Open();

                    MySqlDataReader dr = myCommand.ExecuteReader();

                    while (dr.Read())
                    {
                        pharma = SetObj(dr);
                    }

                    dr.Close();
                    conn.Close();
                }
                catch (MySqlException ex)
                {
                    throw new Exception("SQL Error: {0}", ex);
                }

                // With no match this is the default Pharma created above, not null.
                return pharma;
            }
        }

        /// <summary>
        /// Sets only the check-in flag of one row, leaving its other columns untouched, and returns
        /// the row count; note the argument order is flag first, then id.
        /// </summary>
        public int UpdateChecking(bool isCheckedIn, int pharmaId)
        {
            string connectionString = DbUtils.MyDbCon;
            int result = 0;
            using (MySqlConnection conn = new MySqlConnection(connectionString))
            {
                string myUpdateQuery = "Update pharmacies set IsCheckedin=@IsCheckedin where PharmaId=@PharmaId;";
                MySqlCommand myCommand = new MySqlCommand(myUpdateQuery, conn);
                myCommand.CommandType = CommandType.Text;
                myCommand.Parameters.AddWithValue("@IsCheckedin", isCheckedIn);

                myCommand.Parameters.AddWithValue("@PharmaId", pharmaId);

                try
                {
                    conn.Open();
                    result = myCommand.ExecuteNonQuery();
                    conn.Close();
                }
                catch (MySqlException ex)
                {
                    throw new Exception("SQL Error: {0}", ex);
                }

                return result;
            }
        }
        /// <summary>
        /// Replaces only the Note column of one row and returns the row count, 0 when the id does
        /// not exist.
        /// </summary>
        public int UpdateNote(string note, int pharmaId)
        {
            string connectionString = DbUtils.MyDbCon;
            int result = 0;
            using (MySqlConnection conn = new MySqlConnection(connectionString))
            {
                string myUpdateQuery = "Update pharmacies set Note=@Note where PharmaId=@PharmaId;";
                MySqlCommand myCommand = new MySqlCommand(myUpdateQuery, conn);
                myCommand.CommandType = CommandType.Text;
                myCommand.Parameters.AddWithValue("@Note", note);

                myCommand.Parameters.AddWithValue("@PharmaId", pharmaId);

                try
                {
                    conn.Open();
                    result = myCommand.ExecuteNonQuery();
                    conn.Close();
                }
                catch (MySqlException ex)
                {
                    throw new Exception("SQL Error: {0}", ex);
                }

                return result;
            }
        }

        /// <summary>
        /// Searches the checked-in pharmacies of one meeting: OrdinalNo must equal the keyword
        /// exactly, while barcode and name only need to contain it.
        /// </summary>
        public IEnumerable<Pharma> SearchCheckedIn(int meetingId, string keyWord)
        {
            string connectionString = DbUtils.MyDbCon;
            List<Pharma> pharmas = new List<Pharma>();
            using (MySqlConnection conn = new MySqlConnection(connectionString))
            {
                // The OR group is in parentheses so the MeetingId and IsCheckedin filters apply to
                // all three alternatives; without them, a name match from any meeting would be
                // returned.
                string mySelectQuery = "SELECT * FROM pharmacies where MeetingId=@MeetingId and IsCheckedin=1 and (OrdinalNo=@KeyWordRaw OR PharmaBarCode like @KeyWord OR PharmaName like @KeyWord);";

                MySqlCommand myCommand = new MySqlCommand(mySelectQuery, conn);
                myCommand.CommandType = CommandType.Text;

                myCommand.Parameters.AddWithValue("@MeetingId", meetingId);
                // Two parameters are needed: KeyWordRaw is the bare text for the equality test,
                // KeyWord the same text wrapped in % for LIKE.
                myCommand.Parameters.AddWithValue("@KeyWordRaw", keyWord);
                // For keyword "12" a row with OrdinalNo "12", barcode "A120" or a name containing
                // "12" matches. The keyword is not escaped, so % or _ typed by the user act as
                // wildcards, and an empty keyword becomes "%%", matching every checked-in row with
                // a non-NULL barcode or name.
                myCommand.Parameters.AddWithValue("@KeyWord", "%"+ keyWord + "%");

                try
                {
                    conn.Open();

                    MySqlDataReader dr = myCommand.ExecuteReader();

                    while (dr.Read())
                    {
                        Pharma pharma = SetObj(dr);
                        pharmas.Add(pharma);
                    }

                    dr.Close();
                    conn.Close();
                }
                catch (MySqlException ex)
                {
                    throw new Exception("SQL Error: {0}", ex);
                }

                // Returns an empty list when nothing matches.
                return pharmas;
            }
        }
    }
}
