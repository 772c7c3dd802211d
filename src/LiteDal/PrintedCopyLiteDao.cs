/*
 * Maps rows of the SQLite table printedcopies to PrintedCopy objects and back. It covers insert,
 * update, hard and soft delete, count, paged, full and single-row reads, and a highest-id lookup.
 * Every public method opens its own connection from DbUtils.LiteDbCon inside a using block and
 * runs one command, so the connection is disposed even when the command throws. The read methods
 * share SetObj to turn the current reader row into an object, so the columns it reads must exist
 * in what SELECT * returns. The class holds no fields, so its methods can be called in any order
 * and no state is shared between calls.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using BarcodeTracker.DbService;
using BarcodeTracker.Entities;

/// <summary>
/// Dao Class for Printed Copies
/// </summary>
namespace BarcodeTracker.LiteDal {
    /// <summary>
    /// Represents a Printed CopyLite Dao.
    /// </summary>
    public class PrintedCopyLiteDao {
        /// <summary>
        /// Sets the printedcopy object.
        /// </summary>
        /// <param name="dr">The dr.</param>
        /// <returns></returns>
        private PrintedCopy SetObj(SQLiteDataReader dr) {
            // Each column is checked for DBNull before conversion because Convert.ToInt32 and
            // Convert.ToDateTime throw InvalidCastException on DBNull. A NULL column therefore
            // leaves that property at whatever value a new PrintedCopy starts with.
            PrintedCopy printedCopy = new PrintedCopy();

            if (!(dr["PrintId"] is DBNull)) {
                // Whatever integer type the provider returns is narrowed to int, and a stored
                // value outside the Int32 range throws OverflowException.
                printedCopy.PrintId = Convert.ToInt32(dr["PrintId"]);
            }
            if (!(dr["MaterialId"] is DBNull)) {
                printedCopy.MaterialId = Convert.ToInt32(dr["MaterialId"]);
            }
            if (!(dr["NoOfCopies"] is DBNull)) {
                printedCopy.NoOfCopies = Convert.ToInt32(dr["NoOfCopies"]);
            }
            if (!(dr["BadCopies"] is DBNull)) {
                printedCopy.BadCopies = Convert.ToInt32(dr["BadCopies"]);
            }
            if (!(dr["CreatedBy"] is DBNull)) {
                printedCopy.CreatedBy = Convert.ToInt32(dr["CreatedBy"]);
            }
            if (!(dr["CreatedDt"] is DBNull)) {
                // Convert.ToDateTime accepts either a DateTime the provider already typed or a
                // parsable string. Stored text that does not parse throws FormatException.
                printedCopy.CreatedDt = Convert.ToDateTime(dr["CreatedDt"]);
            }
            if (!(dr["UpdatedBy"] is DBNull)) {
                printedCopy.UpdatedBy = Convert.ToInt32(dr["UpdatedBy"]);
            }
            if (!(dr["UpdatedDt"] is DBNull)) {
                printedCopy.UpdatedDt = Convert.ToDateTime(dr["UpdatedDt"]);
            }
            // The reader is not advanced here. Callers own the Read loop and must call this only
            // after Read returned true.
            return printedCopy;
        }

        /// <summary>
        /// Inserts the specified printed copy.
        /// </summary>
        /// <param name="printedCopy">The printed copy.</param>
        /// <returns></returns>
        public int Insert(PrintedCopy printedCopy) {
            String connectionString = DbUtils.LiteDbCon;
            int result = 0;
            using (SQLiteConnection sqLiteConnection = new SQLiteConnection(connectionString)) {
                // PrintId is not in the column list, so the PrintId on printedCopy is ignored and
                // the table's own rules supply that column.
                String cmdText = @"Insert INTO printedcopies (MaterialId, NoOfCopies, BadCopies, CreatedBy, CreatedDt, UpdatedBy, UpdatedDt) Values(@MaterialId, @NoOfCopies, @BadCopies, @CreatedBy, @CreatedDt, @UpdatedBy, @UpdatedDt);";
                SQLiteCommand sqlCmd = new SQLiteCommand(cmdText, sqLiteConnection);
                sqlCmd.CommandType = CommandType.Text;

                // Each name must match an @ placeholder in cmdText exactly. AddWithValue infers
                // the parameter type from the C# value of the property.
                sqlCmd.Parameters.AddWithValue("@MaterialId", printedCopy.MaterialId);
                sqlCmd.Parameters.AddWithValue("@NoOfCopies", printedCopy.NoOfCopies);
                sqlCmd.Parameters.AddWithValue("@BadCopies", printedCopy.BadCopies);
                sqlCmd.Parameters.AddWithValue("@CreatedBy", printedCopy.CreatedBy);
                sqlCmd.Parameters.AddWithValue("@CreatedDt", printedCopy.CreatedDt);
                sqlCmd.Parameters.AddWithValue("@UpdatedBy", printedCopy.UpdatedBy);
                sqlCmd.Parameters.AddWithValue("@UpdatedDt", printedCopy.UpdatedDt);
                try {
                    sqLiteConnection.Open();

                    // ExecuteNonQuery returns the number of rows affected, so a successful
                    // single-row insert returns 1.
                    result = sqlCmd.ExecuteNonQuery();
                    sqLiteConnection.Close();

                }
                catch (SQLiteException e) {
                    // The SQLiteException is kept as the InnerException of a plain Exception, so
                    // callers catching only SQLiteException will not see it. The using block still
                    // disposes the connection as the exception leaves.
                    throw new System.Exception("SQLite Error: {0}", e);
                }
                return result;
            }
        }

        /// <summary>
        /// Inserts the return identifier.
        /// </summary>
        /// <param name="printedCopy">The printed copy.</param>
        /// <returns></returns>
        public int InsertReturnId(PrintedCopy printedCopy) {
            String connectionString = DbUtils.LiteDbCon;
            int result = 0;
            using (SQLiteConnection sqLiteConnection = new SQLiteConnection(connectionString)) {
                // Two statements run in one command. The trailing select reports the rowid that
                // the insert just produced.
                String cmdText = @"Insert INTO printedcopies (MaterialId, NoOfCopies, BadCopies, CreatedBy, CreatedDt, UpdatedBy, UpdatedDt) Values(@MaterialId, @NoOfCopies, @BadCopies, @CreatedBy, @CreatedDt, @UpdatedBy, @UpdatedDt); select last_insert_rowid();";
                SQLiteCommand sqlCmd = new SQLiteCommand(cmdText, sqLiteConnection);
                sqlCmd.CommandType = CommandType.Text;

                sqlCmd.Parameters.AddWithValue("@MaterialId", printedCopy.MaterialId);
                sqlCmd.Parameters.AddWithValue("@NoOfCopies", printedCopy.NoOfCopies);
                sqlCmd.Parameters.AddWithValue("@BadCopies", printedCopy.BadCopies);
                sqlCmd.Parameters.AddWithValue("@CreatedBy", printedCopy.CreatedBy);
                sqlCmd.Parameters.AddWithValue("@CreatedDt", printedCopy.CreatedDt);
                sqlCmd.Parameters.AddWithValue("@UpdatedBy", printedCopy.UpdatedBy);
                sqlCmd.Parameters.AddWithValue("@UpdatedDt", printedCopy.UpdatedDt);
                try {
                    sqLiteConnection.Open();

                    // ExecuteScalar takes the first column of the first row produced, which comes
                    // from the select because the INSERT yields no rows. last_insert_rowid is
                    // tracked per connection, and this connection is new, so the value belongs to
                    // this insert. For example, if SQLite assigns rowid 42, result is 42.
                    result = Convert.ToInt32(sqlCmd.ExecuteScalar());
                    sqLiteConnection.Close();

                }
                catch (SQLiteException e) {
                    throw new System.Exception("SQLite Error: {0}", e);
                }
                return result;
            }
        }

        /// <summary>
        /// Updates the specified printed copy.
        /// </summary>
        /// <param name="printedCopy">The printed copy.</param>
        /// <returns></returns>
        public int Update(PrintedCopy printedCopy) {
            String connectionString = DbUtils.LiteDbCon;
            int result = 0;
            using (SQLiteConnection sqLiteConnection = new SQLiteConnection(connectionString)) {
                // Every column, including CreatedBy and CreatedDt, is overwritten from the object.
                // A caller changing one field should start from a fully loaded object such as one
                // from GetSingleId, or the other columns receive the object's unset values.
                String cmdText = @"Update printedcopies set MaterialId=@MaterialId, NoOfCopies=@NoOfCopies, BadCopies=@BadCopies, CreatedBy=@CreatedBy, CreatedDt=@CreatedDt, UpdatedBy=@UpdatedBy, UpdatedDt=@UpdatedDt where PrintId=@PrintId;";
                SQLiteCommand sqlCmd = new SQLiteCommand(cmdText, sqLiteConnection);
                sqlCmd.CommandType = CommandType.Text;
                // Only @PrintId selects the row, and the other parameters supply the new values.
                // The order in which parameters are added does not matter because they bind by
                // name.
                sqlCmd.Parameters.AddWithValue("@PrintId", printedCopy.PrintId);
                sqlCmd.Parameters.AddWithValue("@MaterialId", printedCopy.MaterialId);
                sqlCmd.Parameters.AddWithValue("@NoOfCopies", printedCopy.NoOfCopies);
                sqlCmd.Parameters.AddWithValue("@BadCopies", printedCopy.BadCopies);
                sqlCmd.Parameters.AddWithValue("@CreatedBy", printedCopy.CreatedBy);
                sqlCmd.Parameters.AddWithValue("@CreatedDt", printedCopy.CreatedDt);
                sqlCmd.Parameters.AddWithValue("@UpdatedBy", printedCopy.UpdatedBy);
                sqlCmd.Parameters.AddWithValue("@UpdatedDt", printedCopy.UpdatedDt);
                try {
                    sqLiteConnection.Open();

                    // Returns 1 when a row with this PrintId exists and 0 when none matches. A
                    // missing row raises no exception.
                    result = sqlCmd.ExecuteNonQuery();

                    sqLiteConnection.Close();

                }
                catch (SQLiteException e) {
                    throw new System.Exception("SQLite Error: {0}", e);
                }
                return result;
            }

        }

        /// <summary>
        /// Deletes the specified printed copy identifier.
        /// </summary>
        /// <param name="printedCopyId">The printed copy identifier.</param>
        /// <returns></returns>
        public int Delete(int printedCopyId) {
            String connectionString = DbUtils.LiteDbCon;
            int result = 0;
            using (SQLiteConnection sqLiteConnection = new SQLiteConnection(connectionString)) {
                // Removes the row outright, unlike MarkDeleted, which only flags it.
                String cmdText = @"DELETE FROM printedcopies WHERE PrintId = @PrintId ;";
                SQLiteCommand sqlCmd = new SQLiteCommand(cmdText, sqLiteConnection);
                sqlCmd.CommandType = CommandType.Text;
                sqlCmd.Parameters.AddWithValue("@PrintId", printedCopyId);
                try {
                    sqLiteConnection.Open();

                    // Returns 0 when no row has this PrintId, so callers can use the result to
                    // detect a missing id.
                    result = sqlCmd.ExecuteNonQuery();
                    sqLiteConnection.Close();

                }
                catch (SQLiteException e) {
                    throw new System.Exception("SQLite Error: {0}", e);
                }
                return result;
            }
        }

        /// <summary>
        /// Gets the printed copies count.
        /// </summary>
        /// <returns></returns>
        public int GetCount() {
            String connectionString = DbUtils.LiteDbCon;
            int total = 0;
            using (SQLiteConnection sqLiteConnection = new SQLiteConnection(connectionString)) {
                String cmdText = @"SELECT count(*) FROM printedcopies;";
                SQLiteCommand sqlCmd = new SQLiteCommand(cmdText, sqLiteConnection);
                sqlCmd.CommandType = CommandType.Text;
                try {
                    sqLiteConnection.Open();

                    // count(*) always yields exactly one row, so ExecuteScalar returns a number
                    // here, and an empty table gives 0.
                    total = Convert.ToInt32(sqlCmd.ExecuteScalar());
                    sqLiteConnection.Close();

                }
                catch (SQLiteException e) {
                    throw new System.Exception("SQLite Error: {0}", e);
                }
                return total;
            }
        }

        /// <summary>
        /// Gets the paged.
        /// </summary>
        /// <param name="startIndex">The start index.</param>
        /// <param name="rowCount">The row count.</param>
        /// <returns></returns>
        public IEnumerable<PrintedCopy> GetPaged(int startIndex, int rowCount) {
            String connectionString = DbUtils.LiteDbCon;
            List<PrintedCopy> printedCopies = new List<PrintedCopy>();

            using (SQLiteConnection sqLiteConnection = new SQLiteConnection(connectionString)) {
                // In SQLite, LIMIT a, b skips a rows and then returns up to b rows. For example,
                // startIndex 20 with rowCount 10 returns the 21st through 30th rows, and a
                // negative rowCount removes the upper bound. No ORDER BY or IsDeleted condition is
                // applied, so row order is whatever SQLite chooses and rows flagged by MarkDeleted
                // are included.
                String cmdText = @"SELECT * FROM printedcopies limit @startIndex, @rowCount;";
                SQLiteCommand sqlCmd = new SQLiteCommand(cmdText, sqLiteConnection);
                sqlCmd.CommandType = CommandType.Text;
                sqlCmd.Parameters.AddWithValue("@startIndex", startIndex);
                sqlCmd.Parameters.AddWithValue("@rowCount", rowCount);
                try {
                    sqLiteConnection.Open();
                    SQLiteDataReader reader = sqlCmd.ExecuteReader();
                    while (reader.Read()) {
                        // SetObj reads the row the reader currently points at, so it must be
                        // called inside the loop after Read returned true.
                        PrintedCopy printedCopy = SetObj(reader);
                        printedCopies.Add(printedCopy);
                    }
                    reader.Close();
                    sqLiteConnection.Close();

                }
                catch (SQLiteException e) {
                    throw new System.Exception("SQLite Error: {0}", e);
                }
                // Rows are fully copied into the list before the connection closes, so the result
                // stays usable afterwards. When nothing matches, it is an empty list rather than
                // null.
                return printedCopies;
            }

        }

        /// <summary>
        /// Gets all.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<PrintedCopy> GetAll() {
            String connectionString = DbUtils.LiteDbCon;
            List<PrintedCopy> printedCopies = new List<PrintedCopy>();
            using (SQLiteConnection sqLiteConnection = new SQLiteConnection(connectionString)) {
                // Loads every row into memory in one pass and includes rows flagged by
                // MarkDeleted, since there is no WHERE clause.
                String cmdText = @"SELECT * FROM printedcopies;";
                SQLiteCommand sqlCmd = new SQLiteCommand(cmdText, sqLiteConnection);
                sqlCmd.CommandType = CommandType.Text;
                try {
                    sqLiteConnection.Open();
                    SQLiteDataReader reader = sqlCmd.ExecuteReader();
                    while (reader.Read()) {
                        PrintedCopy printedCopy = SetObj(reader);
                        printedCopies.Add(printedCopy);
                    }
                    reader.Close();
                    sqLiteConnection.Close();

                }
                catch (SQLiteException e) {
                    throw new System.Exception("SQLite Error: {0}", e);
                }
                return printedCopies;
            }

        }

        /// <summary>
        /// Gets the single.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <returns></returns>
        public PrintedCopy GetSingleId(int id) {
            String connectionString = DbUtils.LiteDbCon;
            // Starts as a fresh object, so an id with no matching row returns this default
            // PrintedCopy instead of null. Callers must inspect its fields to tell a miss from a
            // hit.
            PrintedCopy printedCopy = new PrintedCopy();
            using (SQLiteConnection sqLiteConnection = new SQLiteConnection(connectionString)) {
                String cmdText = "SELECT * FROM printedcopies where PrintId=@PrintId;";
                SQLiteCommand sqlCmd = new SQLiteCommand(cmdText, sqLiteConnection);
                sqlCmd.CommandType = CommandType.Text;
                sqlCmd.Parameters.AddWithValue("@PrintId", id);
                try {
                    sqLiteConnection.Open();
                    SQLiteDataReader reader = sqlCmd.ExecuteReader();
                    // Each matching row overwrites printedCopy, so if several rows matched, the
                    // last one read is returned.
                    while (reader.Read()) {
                        printedCopy = SetObj(reader);
                    }
                    reader.Close();
                    sqLiteConnection.Close();

                }
                catch (SQLiteException e) {
                    throw new System.Exception("SQLite Error: {0}", e);
                }
                return printedCopy;
            }
        }


        /// <summary>
        /// Marks the deleted.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <returns></returns>
        public int MarkDeleted(int id) {
            String connectionString = DbUtils.LiteDbCon;
            int result = 0;
            using (SQLiteConnection sqLiteConnection = new SQLiteConnection(connectionString)) {
                // Soft delete that only sets IsDeleted to 1 and keeps the row. SetObj does not
                // read IsDeleted, and none of the read methods here filter on it. Returns 1 when
                // the id matched and 0 otherwise.
                String cmdText = @"Update printedcopies set IsDeleted=1 where PrintId=@PrintId;";
                SQLiteCommand sqlCmd = new SQLiteCommand(cmdText, sqLiteConnection);
                sqlCmd.CommandType = CommandType.Text;
                sqlCmd.Parameters.AddWithValue("@PrintId", id);
                try {
                    sqLiteConnection.Open();

                    result = sqlCmd.ExecuteNonQuery();

                    sqLiteConnection.Close();

                }
                catch (SQLiteException e) {
                    throw new System.Exception("SQLite Error: {0}", e);
                }
                return result;
            }
        }

        /// <summary>
        /// Gets the maximum identifier.
        /// </summary>
        /// <returns></returns>
        public int GetMaxId() {
            String connectionString = DbUtils.LiteDbCon;
            int maxId = 0;
            using (SQLiteConnection sqLiteConnection = new SQLiteConnection(connectionString)) {
                // Sorting PrintId descending and taking one row yields the highest id; for ids 3,
                // 7 and 12 the result is 12.
                String cmdText = @"SELECT PrintId FROM printedcopies Order By PrintId desc limit 1;";
                SQLiteCommand sqlCmd = new SQLiteCommand(cmdText, sqLiteConnection);
                sqlCmd.CommandType = CommandType.Text;
                try {
                    sqLiteConnection.Open();

                    // On an empty table the query returns no row, so ExecuteScalar gives null,
                    // which Convert.ToInt32 turns into 0.
                    maxId = Convert.ToInt32(sqlCmd.ExecuteScalar());
                    sqLiteConnection.Close();

                }
                catch (SQLiteException e) {
                    throw new System.Exception("SQLite Error: {0}", e);
                }
                return maxId;
            }


        }
    }
}
