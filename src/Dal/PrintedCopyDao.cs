/*
 * Maps rows of the MySQL printedcopies table to and from PrintedCopy objects. Each public method
 * builds its own connection from DbUtils.MyDbCon inside a using block and runs one parameterised
 * command. It returns an affected-row count, a scalar, or PrintedCopy objects built by SetObj. No
 * state is kept between calls, so the methods can be called in any order. The read methods use
 * SELECT * so that every column SetObj reads is present, and MySqlException is rethrown wrapped in
 * a plain Exception with the original as inner exception.
 */
using System;
using System.Collections.Generic;
using MySql.Data.MySqlClient;
using BarcodeTracker.DbService;
using BarcodeTracker.Entities;

namespace BarcodeTracker.Dal
{
    public class PrintedCopyDao
    {
        /// <summary>
        /// Copies the reader's current row into a new PrintedCopy. A NULL column is skipped, so
        /// that property keeps its type default instead of Convert throwing on DBNull. The reader
        /// must already be positioned on a row by Read, and every named column must be in the
        /// result set or the indexer throws.
        /// </summary>
        private PrintedCopy SetObj(MySqlDataReader dr)
        {
            PrintedCopy printedCopy = new PrintedCopy();
            if (!(dr["PrintId"] is DBNull))
            {
                printedCopy.PrintId = Convert.ToInt32(dr["PrintId"]);
            }
            if (!(dr["MaterialId"] is DBNull))
            {
                printedCopy.MaterialId = Convert.ToInt32(dr["MaterialId"]);
            }
            if (!(dr["NoOfCopies"] is DBNull))
            {
                printedCopy.NoOfCopies = Convert.ToInt32(dr["NoOfCopies"]);
            }
            if (!(dr["BadCopies"] is DBNull))
            {
                printedCopy.BadCopies = Convert.ToInt32(dr["BadCopies"]);
            }
            if (!(dr["CreatedBy"] is DBNull))
            {
                printedCopy.CreatedBy = Convert.ToInt32(dr["CreatedBy"]);
            }
            if (!(dr["CreatedDt"] is DBNull))
            {
                printedCopy.CreatedDt = Convert.ToDateTime(dr["CreatedDt"]);
            }
            if (!(dr["UpdatedBy"] is DBNull))
            {
                printedCopy.UpdatedBy = Convert.ToInt32(dr["UpdatedBy"]);
            }
            if (!(dr["UpdatedDt"] is DBNull))
            {
                printedCopy.UpdatedDt = Convert.ToDateTime(dr["UpdatedDt"]);
            }
            return printedCopy;
        }

        /// <summary>
        /// Inserts one row with every column taken from the object, PrintId included, and returns
        /// the affected-row count, which is 1 on success. No dates or user ids are filled in here,
        /// so the caller must set CreatedDt, UpdatedDt and the user fields first.
        /// </summary>
        public int Insert(PrintedCopy printedCopy)
        {           
            string connectionString = DbUtils.MyDbCon;
            int result = 0;            
            using (MySqlConnection connection = new MySqlConnection(connectionString))
            {
                string queryString = "Insert INTO printedcopies (PrintId, MaterialId, NoOfCopies, BadCopies, CreatedBy, CreatedDt, UpdatedBy, UpdatedDt) Values(@PrintId, @MaterialId, @NoOfCopies, @BadCopies, @CreatedBy, @CreatedDt, @UpdatedBy, @UpdatedDt);";
                MySqlCommand command = new MySqlCommand(queryString, connection);
                command.CommandType = System.Data.CommandType.Text;
                command.Parameters.AddWithValue("@PrintId", printedCopy.PrintId);
                command.Parameters.AddWithValue("@MaterialId", printedCopy.MaterialId);
                command.Parameters.AddWithValue("@NoOfCopies", printedCopy.NoOfCopies);
                command.Parameters.AddWithValue("@BadCopies", printedCopy.BadCopies);
                command.Parameters.AddWithValue("@CreatedBy", printedCopy.CreatedBy);
                command.Parameters.AddWithValue("@CreatedDt", printedCopy.CreatedDt);
                command.Parameters.AddWithValue("@UpdatedBy", printedCopy.UpdatedBy);
                command.Parameters.AddWithValue("@UpdatedDt", printedCopy.UpdatedDt);               
                try
                {
                    // Open sits inside the try, so a connection failure is wrapped too. If
                    // ExecuteNonQuery throws before Close runs, the using block still disposes the
                    // connection.
                    connection.Open();
                    result = command.ExecuteNonQuery();
                    connection.Close();
                }
                catch (MySqlException ex)
                {
                    // Only MySqlException is wrapped, with the original kept as the inner
                    // exception. Callers that catch MySqlException directly will not see it from
                    // here, and other exception types pass through unchanged.
                    throw new Exception("MySQL Error: {0}", ex);
                }
                return result;
            }
        }

        /// <summary>
        /// Runs the same insert as Insert but returns the id MySQL reports for the new row instead
        /// of the row count.
        /// </summary>
        public int InsertReturnId(PrintedCopy printedCopy)
        {
            string connectionString = DbUtils.MyDbCon;
            int result = 0;
            using (MySqlConnection connection = new MySqlConnection(connectionString))
            {
                string queryString = "Insert INTO printedcopies (PrintId, MaterialId, NoOfCopies, BadCopies, CreatedBy, CreatedDt, UpdatedBy, UpdatedDt) Values(@PrintId, @MaterialId, @NoOfCopies, @BadCopies, @CreatedBy, @CreatedDt, @UpdatedBy, @UpdatedDt);";
                MySqlCommand command = new MySqlCommand(queryString, connection);
                command.CommandType = System.Data.CommandType.Text;
                command.Parameters.AddWithValue("@PrintId", printedCopy.PrintId);
                command.Parameters.AddWithValue("@MaterialId", printedCopy.MaterialId);
                command.Parameters.AddWithValue("@NoOfCopies", printedCopy.NoOfCopies);
                command.Parameters.AddWithValue("@BadCopies", printedCopy.BadCopies);
                command.Parameters.AddWithValue("@CreatedBy", printedCopy.CreatedBy);
                command.Parameters.AddWithValue("@CreatedDt", printedCopy.CreatedDt);
                command.Parameters.AddWithValue("@UpdatedBy", printedCopy.UpdatedBy);
                command.Parameters.AddWithValue("@UpdatedDt", printedCopy.UpdatedDt);
                try
                {
                    connection.Open();
                    command.ExecuteNonQuery();
                    // LastInsertedId is read from this same command after ExecuteNonQuery has run.
                    // It is a long and is cast to int to match the return type.
                    result = (int)command.LastInsertedId;
                    connection.Close();
                }
                catch (MySqlException ex)
                {
                    throw new Exception("MySQL Error: {0}", ex);
                }
                return result;
            }
        }

        /// <summary>
        /// Overwrites every column of the row whose PrintId matches, including CreatedBy and
        /// CreatedDt. The caller should therefore pass a fully populated object, for example one
        /// loaded with GetSingleId and then changed. Returns the affected-row count, which is 0
        /// when no row has that PrintId.
        /// </summary>
        public int Update(PrintedCopy printedCopy)
        {            
            string connectionString = DbUtils.MyDbCon;
            int result = 0;            
            using (MySqlConnection connection = new MySqlConnection(connectionString))
            {
                string queryString = "Update printedcopies set MaterialId=@MaterialId, NoOfCopies=@NoOfCopies, BadCopies=@BadCopies, CreatedBy=@CreatedBy, CreatedDt=@CreatedDt, UpdatedBy=@UpdatedBy, UpdatedDt=@UpdatedDt where PrintId=@PrintId;";
                MySqlCommand command = new MySqlCommand(queryString, connection);
                command.CommandType = System.Data.CommandType.Text;
                command.Parameters.AddWithValue("@PrintId", printedCopy.PrintId);
                command.Parameters.AddWithValue("@MaterialId", printedCopy.MaterialId);
                command.Parameters.AddWithValue("@NoOfCopies", printedCopy.NoOfCopies);
                command.Parameters.AddWithValue("@BadCopies", printedCopy.BadCopies);
                command.Parameters.AddWithValue("@CreatedBy", printedCopy.CreatedBy);
                command.Parameters.AddWithValue("@CreatedDt", printedCopy.CreatedDt);
                command.Parameters.AddWithValue("@UpdatedBy", printedCopy.UpdatedBy);
                command.Parameters.AddWithValue("@UpdatedDt", printedCopy.UpdatedDt);
                try
                {
                    connection.Open();
                    result = command.ExecuteNonQuery();
                    connection.Close();
                }
                catch (MySqlException ex)
                {
                    throw new Exception("MySQL Error: {0}", ex);
                }
                return result;
            }
        }

        /// <summary>
        /// Removes the row outright, unlike MarkDeleted, which only sets a flag. Returns 1 when the
        /// row existed and 0 otherwise.
        /// </summary>
        public int Delete(int printedCopyId)
        {
            string connectionString = DbUtils.MyDbCon;
            int result = 0;            
            using (MySqlConnection connection = new MySqlConnection(connectionString))
            {
                string queryString = "DELETE FROM printedcopies WHERE PrintId = @PrintId ;";
                MySqlCommand command = new MySqlCommand(queryString, connection);
                command.CommandType = System.Data.CommandType.Text;
                command.Parameters.AddWithValue("@PrintId", printedCopyId);
                try
                {
                    connection.Open();
                    result = command.ExecuteNonQuery();
                    connection.Close();
                }
                catch (MySqlException ex)
                {
                    throw new Exception("MySQL Error: {0}", ex);
                }
                return result;
            }
        }

        /// <summary>
        /// Counts all rows, including any flagged by MarkDeleted, since the query has no WHERE
        /// clause.
        /// </summary>
        public int GetCount()
        {
            string connectionString = DbUtils.MyDbCon;
            int result = 0;            
            using (MySqlConnection connection = new MySqlConnection(connectionString))
            {
                string queryString = "SELECT count(*) FROM printedcopies;";
                MySqlCommand command = new MySqlCommand(queryString, connection);
                command.CommandType = System.Data.CommandType.Text;
                try
                {
                    connection.Open();
                    // COUNT(*) comes back as a boxed 64-bit value, so Convert.ToInt32 is used; a
                    // direct (int) cast of the boxed long would throw.
                    result = Convert.ToInt32(command.ExecuteScalar());
                    connection.Close();
                }
                catch (MySqlException ex)
                {
                    throw new Exception("MySQL Error: {0}", ex);
                }
                return result;
            }
        }

        /// <summary>
        /// Returns one page using MySQL LIMIT offset, count. For example, startIndex 20 and
        /// rowCount 10 skip 20 rows and return up to the next 10. With no ORDER BY, page contents
        /// follow whatever order the server returns, and an offset past the end yields an empty
        /// list.
        /// </summary>
        public IEnumerable<PrintedCopy> GetPaged(int startIndex, int rowCount)
        {
            string connectionString = DbUtils.MyDbCon;
            List<PrintedCopy> printedCopyList = new List<PrintedCopy>();
            
            using (MySqlConnection connection = new MySqlConnection(connectionString))
            {
                string queryString = "SELECT * FROM printedcopies limit @startIndex, @rowCount;";
                MySqlCommand command = new MySqlCommand(queryString, connection);
                command.CommandType = System.Data.CommandType.Text;
                command.Parameters.AddWithValue("@startIndex", startIndex);
                command.Parameters.AddWithValue("@rowCount", rowCount);
                try
                {
                    connection.Open();
                    // The reader is read to the end and closed before the connection is closed,
                    // and each row becomes a separate PrintedCopy through SetObj.
                    MySqlDataReader dr = command.ExecuteReader();
                    while (dr.Read())
                    {
                        PrintedCopy printedCopy = SetObj(dr);
                        printedCopyList.Add(printedCopy);
                    }
                    dr.Close();
                    connection.Close();
                }
                catch (MySqlException ex)
                {
                    throw new Exception("MySQL Error: {0}", ex);
                }
                return printedCopyList;
            }
        }

        /// <summary>
        /// Loads every row into one in-memory list, including rows flagged by MarkDeleted. An empty
        /// table gives an empty list, not null.
        /// </summary>
        public IEnumerable<PrintedCopy> GetAll()
        {
            string connectionString = DbUtils.MyDbCon;
            List<PrintedCopy> printedCopyList = new List<PrintedCopy>();            
            using (MySqlConnection connection = new MySqlConnection(connectionString))
            {
                string queryString = "SELECT * FROM printedcopies;";
                MySqlCommand command = new MySqlCommand(queryString, connection);
                command.CommandType = System.Data.CommandType.Text;
                try
                {
                    connection.Open();
                    MySqlDataReader dr = command.ExecuteReader();
                    while (dr.Read())
                    {
                        PrintedCopy printedCopy = SetObj(dr);
                        printedCopyList.Add(printedCopy);
                    }
                    dr.Close();
                    connection.Close();
                }
                catch (MySqlException ex)
                {
                    throw new Exception("MySQL Error: {0}", ex);
                }
                return printedCopyList;
            }
        }

        /// <summary>
        /// Looks up a row by PrintId. When no row matches, the freshly constructed PrintedCopy with
        /// default values is returned rather than null, so callers must inspect its fields to
        /// detect a miss.
        /// </summary>
        public PrintedCopy GetSingleId(int id)
        {
            string connectionString = DbUtils.MyDbCon;
            PrintedCopy printedCopy = new PrintedCopy();            
            using (MySqlConnection connection = new MySqlConnection(connectionString))
            {
               string queryString = "SELECT * FROM printedcopies where PrintId=@PrintId;";
                MySqlCommand command = new MySqlCommand(queryString, connection);
                command.CommandType = System.Data.CommandType.Text;
                command.Parameters.AddWithValue("@PrintId", id);
                try
                {
                    connection.Open();
                    MySqlDataReader dr = command.ExecuteReader();
                    // If several rows shared a PrintId, each would overwrite the previous one and
                    // the last row read would be returned.
                    while (dr.Read())
                    {
                        printedCopy = SetObj(dr);
                    }
                    dr.Close();
                    connection.Close();
                }
                catch (MySqlException ex)
                {
                    throw new Exception("MySQL Error: {0}", ex);
                }
                return printedCopy;
            }
        }

        /// <summary>
        /// Soft delete: sets IsDeleted to 1, leaves the row in place and returns the affected-row
        /// count. SetObj does not read IsDeleted, and GetAll, GetPaged and GetCount do not filter
        /// on it.
        /// </summary>
        public int MarkDeleted(int id)
        {
            string connectionString = DbUtils.MyDbCon;
            int result = 0;
            
            using (MySqlConnection connection = new MySqlConnection(connectionString))
            {
                string queryString = "Update printedcopies set IsDeleted=1 where PrintId=@PrintId;";
                MySqlCommand command = new MySqlCommand(queryString, connection);
                command.CommandType = System.Data.CommandType.Text;
                command.Parameters.AddWithValue("@PrintId", id);
                try
                {
                    connection.Open();
                    result = command.ExecuteNonQuery();
                    connection.Close();
                }
                catch (MySqlException ex)
                {
                    throw new Exception("MySQL Error: {0}", ex);
                }
                return result;
            }
        }

        /// <summary>
        /// Finds the highest PrintId by sorting in descending order and taking one row.
        /// </summary>
        public int GetMaxId()
        {
            string connectionString = DbUtils.MyDbCon;
            int result = 0;
            using (MySqlConnection connection = new MySqlConnection(connectionString))
            {
                string queryString = "SELECT PrintId FROM printedcopies Order By PrintId desc limit 1;";
                MySqlCommand command = new MySqlCommand(queryString, connection);
                command.CommandType = System.Data.CommandType.Text;
                try
                {
                    connection.Open();
                    // On an empty table ExecuteScalar returns null, which Convert.ToInt32 turns
                    // into 0, so a result of 0 means there are no rows.
                    result = Convert.ToInt32(command.ExecuteScalar());
                    connection.Close();
                }
                catch (MySqlException ex)
                {
                    throw new Exception("MySQL Error: {0}", ex);
                }
                return result;
            }
        }
    }
}
