/*
 * Runs the read-only report queries over the SQLite print records. Each public method opens a
 * fresh connection from DbUtils.LiteDbCon and runs one fixed SQL statement that joins printed
 * copies to materials, and also to users where user names are needed. It returns either typed view
 * rows built by SetObj or a DataTable loaded straight from the reader. The methods come in pairs:
 * an unfiltered query, and a Filter query that adds an inclusive CreatedDt range passed as
 * parameters. The grouped reports sum copy counts per material within a user, day, week or month.
 */
using BarcodeTracker.DbService;
using BarcodeTracker.ViewModels;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;

namespace BarcodeTracker.LiteDal
{
    /// <summary>
    /// Holds no fields, so calls on one instance never depend on one another.
    /// </summary>
    public class PrintedCopyViewLiteDao
    {
        /// <summary>
        /// Maps the reader's current row to a new view object, so it must be called only after Read
        /// has returned true. Every column named here must be present in the query's result, or the
        /// lookup fails. Numeric and date columns are copied only when they are not DBNull, so a
        /// NULL value leaves that property at the default of a newly created object.
        /// </summary>
        private PrintedCopyView SetObj(SQLiteDataReader dr)
        {
            PrintedCopyView view = new PrintedCopyView();
            if (!(dr["PrintId"] is DBNull))
            {
                view.PrintId = Convert.ToInt32(dr["PrintId"]);
            }
            if (!(dr["MaterialId"] is DBNull))
            {
                view.MaterialId = Convert.ToInt32(dr["MaterialId"]);
            }
            // Text columns need no DBNull check, because DBNull.ToString() returns an empty
            // string, so a NULL name arrives as "".
            view.MaterialCode = dr["MaterialCode"].ToString();
            view.MaterialName = dr["MaterialName"].ToString();
            view.UserName = dr["UserName"].ToString();
            if (!(dr["NoOfCopies"] is DBNull))
            {
                view.NoOfCopies = Convert.ToInt32(dr["NoOfCopies"]);
            }
            if (!(dr["BadCopies"] is DBNull))
            {
                view.BadCopies  = Convert.ToInt32(dr["BadCopies"]);
            }
            if (!(dr["CreatedBy"] is DBNull))
            {
                view.CreatedBy = Convert.ToInt32(dr["CreatedBy"]);
            }
            if (!(dr["CreatedDt"] is DBNull))
            {
                // Convert.ToDateTime takes whatever value the provider returns for this column; a
                // value it cannot read as a date throws instead of being skipped.
                view.CreatedDt = Convert.ToDateTime(dr["CreatedDt"]);
            }
            if (!(dr["UpdatedBy"] is DBNull))
            {
                view.UpdatedBy = Convert.ToInt32(dr["UpdatedBy"]);
            }
            if (!(dr["UpdatedDt"] is DBNull))
            {
                view.UpdatedDt = Convert.ToDateTime(dr["UpdatedDt"]);
            }
            return view;
        }

        /// <summary>
        /// Returns every printed-copy row joined to its material and to the user who created it,
        /// highest PrintId first. The joins are inner joins, so a row whose MaterialId or CreatedBy
        /// has no match is left out.
        /// </summary>
        public IEnumerable<PrintedCopyView> GetAll()
        {
            string connectionString = DbUtils.LiteDbCon;
            var list = new List<PrintedCopyView>();
            using (SQLiteConnection con = new SQLiteConnection(connectionString))
            {
                const string sql = "SELECT *, MaterialName, MaterialCode, UserName " +
                    "FROM printedcopies " +
                    "join materials on materials.MaterialId=printedcopies.MaterialId " +
                    "join users on printedcopies.CreatedBy=users.UserId " +
                    "order by PrintId desc;";
                SQLiteCommand cmd = new SQLiteCommand(sql, con);
                cmd.CommandType = CommandType.Text;
                try
                {
                    // The connection opens inside the try block, so a failed open is wrapped the
                    // same way as a failed query.
                    con.Open();
                    SQLiteDataReader dr = cmd.ExecuteReader();
                    // Reads one row at a time through SetObj. An empty result gives an empty list,
                    // never null.
                    while (dr.Read())
                    {
                        var line = SetObj(dr);
                        list.Add(line);
                    }
                    // The explicit closes run only on success; if an exception skips them, the
                    // using block still disposes the connection.
                    dr.Close();
                    con.Close();
                }
                catch (System.Data.SQLite.SQLiteException ex)
                {
                    // Only SQLiteException is wrapped, and the original is kept as InnerException.
                    // Other exceptions, such as a failed conversion inside SetObj, pass through
                    // unchanged.
                    throw new Exception("SQLite Error: {0}", ex);
                }
                // The list is fully built before it is returned, so callers never read from an
                // open reader.
                return list;
            }
        }

        /// <summary>
        /// Returns the same rows and order as GetAll, limited to rows whose CreatedDt falls between
        /// the two bounds. SQL BETWEEN includes both ends.
        /// </summary>
        public IEnumerable<PrintedCopyView> DetailsFilter(DateTime fromDate, DateTime toDate)
        {
            string connectionString = DbUtils.LiteDbCon;
            var list = new List<PrintedCopyView>();
            using (SQLiteConnection con = new SQLiteConnection(connectionString))
            {
                const string sql = "SELECT *, MaterialName, MaterialCode, UserName " +
                    "FROM printedcopies " +
                    "join materials on materials.MaterialId=printedcopies.MaterialId " +
                    "join users on printedcopies.CreatedBy=users.UserId " +
                    "Where printedcopies.CreatedDt between @fromDate and @toDate " +
                    "order by PrintId desc;";
                SQLiteCommand cmd = new SQLiteCommand(sql, con);
                cmd.CommandType = CommandType.Text;
                // The bounds go in as parameters rather than being joined into the SQL text. How
                // the provider formats them decides how they compare with the stored CreatedDt
                // values.
                cmd.Parameters.AddWithValue("@fromDate", fromDate);
                cmd.Parameters.AddWithValue("@toDate", toDate);
                try
                {
                    con.Open();
                    SQLiteDataReader dr = cmd.ExecuteReader();
                    while (dr.Read())
                    {
                        var line = SetObj(dr);
                        list.Add(line);
                    }
                    dr.Close();
                    con.Close();
                }
                catch (System.Data.SQLite.SQLiteException ex)
                {
                    throw new Exception("SQLite Error: {0}", ex);
                }
                return list;
            }
        }

        /// <summary>
        /// Sums copies per user and material code. Each output row has UserName, MaterialCode,
        /// MaterialName, Total and BadTotal. For example, if one user prints one material twice
        /// with NoOfCopies 5 and 3 and BadCopies 1 and 0, the result is one row with Total 8 and
        /// BadTotal 1.
        /// </summary>
        public DataTable GetByUser()
        {
            string connectionString = DbUtils.LiteDbCon;
            var dt = new DataTable();
            using (SQLiteConnection con = new SQLiteConnection(connectionString))
            {
                // MaterialName is not in the GROUP BY. SQLite accepts such bare columns and takes
                // the value from one row in each group.
                const string sql = "SELECT UserName, MaterialCode, MaterialName, Sum(NoOfCopies) as Total, Sum(BadCopies) as BadTotal " +
                    "FROM printedcopies " +
                    "join materials on materials.MaterialId=printedcopies.MaterialId " +
                    "join users on printedcopies.CreatedBy=users.UserId " +
                    "Group By UserName, MaterialCode;";
                SQLiteCommand cmd = new SQLiteCommand(sql, con);
                cmd.CommandType = CommandType.Text;
                try
                {
                    con.Open();
                    SQLiteDataReader dr = cmd.ExecuteReader();
                    // DataTable.Load creates its columns from the reader's schema, so the column
                    // names follow the SQL aliases. It also reads the reader to the end, so
                    // closing the reader afterwards loses nothing. If every value in a group is
                    // NULL, Sum returns NULL, which appears as DBNull in the table.
                    dt.Load(dr);
                    dr.Close();
                    con.Close();
                }
                catch (System.Data.SQLite.SQLiteException ex)
                {
                    throw new Exception("SQLite Error: {0}", ex);
                }
                return dt;
            }
        }

        /// <summary>
        /// Uses the same grouping as GetByUser but only over rows whose CreatedDt is inside the
        /// inclusive range. A range that matches nothing returns a table with no rows.
        /// </summary>
        public DataTable UserFilters(DateTime fromDate, DateTime toDate)
        {
            string connectionString = DbUtils.LiteDbCon;
            var dt = new DataTable();
            using (SQLiteConnection con = new SQLiteConnection(connectionString))
            {
                const string sql = "SELECT UserName, MaterialCode, MaterialName, Sum(NoOfCopies) as Total, Sum(BadCopies) as BadTotal " +
                    "FROM printedcopies " +
                    "join materials on materials.MaterialId=printedcopies.MaterialId " +
                    "join users on printedcopies.CreatedBy=users.UserId " +
                    "where printedcopies.CreatedDt between @fromDate and @toDate " +
                    "Group By UserName, MaterialCode;";
                SQLiteCommand cmd = new SQLiteCommand(sql, con);
                cmd.CommandType = CommandType.Text;
                // Both parameter names must match the placeholders in the SQL above exactly; the
                // order in which they are added does not matter.
                cmd.Parameters.AddWithValue("@fromDate", fromDate);
                cmd.Parameters.AddWithValue("@toDate", toDate);
                try
                {
                    con.Open();
                    SQLiteDataReader dr = cmd.ExecuteReader();
                    dt.Load(dr);
                    dr.Close();
                    con.Close();
                }
                catch (System.Data.SQLite.SQLiteException ex)
                {
                    throw new Exception("SQLite Error: {0}", ex);
                }
                return dt;
            }
        }

        /// <summary>
        /// Totals per material code across all users. There is no join to users here, so rows are
        /// counted even when the creator has no user record.
        /// </summary>
        public DataTable GetByMaterials()
        {
            string connectionString = DbUtils.LiteDbCon;
            var dt = new DataTable();
            using (SQLiteConnection con = new SQLiteConnection(connectionString))
            {
                const string sql = "SELECT MaterialCode, MaterialName, Sum(NoOfCopies) as Total, Sum(BadCopies) as BadTotal " +
                    "FROM printedcopies " +
                    "join materials on materials.MaterialId=printedcopies.MaterialId " +
                    "Group By  MaterialCode;";
                SQLiteCommand cmd = new SQLiteCommand(sql, con);
                cmd.CommandType = CommandType.Text;
                try
                {
                    con.Open();
                    SQLiteDataReader dr = cmd.ExecuteReader();
                    dt.Load(dr);
                    dr.Close();
                    con.Close();
                }
                catch (System.Data.SQLite.SQLiteException ex)
                {
                    throw new Exception("SQLite Error: {0}", ex);
                }
                return dt;
            }
        }

        /// <summary>
        /// Per-material totals, counting only the rows whose CreatedDt is inside the inclusive
        /// range before they are summed.
        /// </summary>
        public DataTable MaterialsFilter(DateTime fromDate, DateTime toDate)
        {
            string connectionString = DbUtils.LiteDbCon;
            var dt = new DataTable();
            using (SQLiteConnection con = new SQLiteConnection(connectionString))
            {
                const string sql = "SELECT MaterialCode, MaterialName, Sum(NoOfCopies) as Total, Sum(BadCopies) as BadTotal " +
                    "FROM printedcopies " +
                    "join materials on materials.MaterialId=printedcopies.MaterialId " +
                    "Where printedcopies.CreatedDt between @fromDate and @toDate " +
                    "Group By MaterialCode;";
                SQLiteCommand cmd = new SQLiteCommand(sql, con);
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.AddWithValue("@fromDate", fromDate);
                cmd.Parameters.AddWithValue("@toDate", toDate);
                try
                {
                    con.Open();
                    SQLiteDataReader dr = cmd.ExecuteReader();
                    dt.Load(dr);
                    dr.Close();
                    con.Close();
                }
                catch (System.Data.SQLite.SQLiteException ex)
                {
                    throw new Exception("SQLite Error: {0}", ex);
                }
                return dt;
            }
        }

        /// <summary>
        /// Groups by the calendar day of CreatedDt and by material, newest day first. Date() drops
        /// the time of day, so two prints of one material at different times on the same day merge
        /// into one row: NoOfCopies 4 and 6 give Total 10.
        /// </summary>
        public DataTable RepByDate()
        {
            string connectionString = DbUtils.LiteDbCon;
            var dt = new DataTable();
            using (SQLiteConnection con = new SQLiteConnection(connectionString))
            {
                // Date() returns text in year-month-day order with fixed-width parts, so sorting
                // PrintDate descending as text is also chronological. A CreatedDt that SQLite
                // cannot read as a time gives a NULL PrintDate and forms its own group.
                const string sql = "SELECT Date(printedcopies.CreatedDt) as PrintDate, MaterialCode, MaterialName, Sum(NoOfCopies) as Total, Sum(BadCopies) as BadTotal " +
                    "FROM printedcopies " +
                    "join materials on materials.MaterialId=printedcopies.MaterialId " +
                    "Group By PrintDate, MaterialCode order by PrintDate desc;";
                SQLiteCommand cmd = new SQLiteCommand(sql, con);
                cmd.CommandType = CommandType.Text;
                try
                {
                    con.Open();
                    SQLiteDataReader dr = cmd.ExecuteReader();
                    dt.Load(dr);
                    dr.Close();
                    con.Close();
                }
                catch (System.Data.SQLite.SQLiteException ex)
                {
                    throw new Exception("SQLite Error: {0}", ex);
                }
                return dt;
            }
        }

        /// <summary>
        /// The range applies to the raw CreatedDt values first; only the rows that pass are then
        /// grouped into days and summed.
        /// </summary>
        public DataTable DateFilter(DateTime fromDate, DateTime toDate)
        {
            string connectionString = DbUtils.LiteDbCon;
            var dt = new DataTable();
            using (SQLiteConnection con = new SQLiteConnection(connectionString))
            {
                const string sql = "SELECT Date(printedcopies.CreatedDt) as PrintDate, MaterialCode, MaterialName, Sum(NoOfCopies) as Total, Sum(BadCopies) as BadTotal " +
                    "FROM printedcopies " +
                    "join materials on materials.MaterialId=printedcopies.MaterialId " +
                    "where printedcopies.CreatedDt between @fromDate and @toDate " +
                    "Group By PrintDate, MaterialCode order by PrintDate desc;";
                SQLiteCommand cmd = new SQLiteCommand(sql, con);
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.AddWithValue("@fromDate", fromDate);
                cmd.Parameters.AddWithValue("@toDate", toDate);
                try
                {
                    con.Open();
                    SQLiteDataReader dr = cmd.ExecuteReader();
                    dt.Load(dr);
                    dr.Close();
                    con.Close();
                }
                catch (System.Data.SQLite.SQLiteException ex)
                {
                    throw new Exception("SQLite Error: {0}", ex);
                }
                return dt;
            }
        }

        /// <summary>
        /// Groups by the two-digit week of the year from %W, which runs from 00 to 53. Weeks start
        /// on Monday, and days before the year's first Monday fall in week 00. The year is not part
        /// of the key, so the same week number from different years falls into one group.
        /// </summary>
        public DataTable RepByWeek()
        {
            string connectionString = DbUtils.LiteDbCon;
            var dt = new DataTable();
            using (SQLiteConnection con = new SQLiteConnection(connectionString))
            {
                // Zero padding keeps the descending text sort in numeric order, so 10 comes before
                // 09.
                const string sql = "SELECT strftime('%W', printedcopies.CreatedDt) as PrintWeek, " +
                    "MaterialCode, MaterialName, Sum(NoOfCopies) as Total, Sum(BadCopies) as BadTotal " +
                    "FROM printedcopies " +
                    "join materials on materials.MaterialId=printedcopies.MaterialId " +
                    "Group By PrintWeek, MaterialCode order by PrintWeek desc;";
                SQLiteCommand cmd = new SQLiteCommand(sql, con);
                cmd.CommandType = CommandType.Text;
                try
                {
                    con.Open();
                    SQLiteDataReader dr = cmd.ExecuteReader();
                    dt.Load(dr);
                    dr.Close();
                    con.Close();
                }
                catch (System.Data.SQLite.SQLiteException ex)
                {
                    throw new Exception("SQLite Error: {0}", ex);
                }
                return dt;
            }
        }

        /// <summary>
        /// Same grouping as RepByWeek, applied only to rows inside the inclusive CreatedDt range.
        /// Within a range that stays inside one year, each week number stands for one week.
        /// </summary>
        public DataTable WeekFilter(DateTime fromDate, DateTime toDate)
        {
            string connectionString = DbUtils.LiteDbCon;
            var dt = new DataTable();
            using (SQLiteConnection con = new SQLiteConnection(connectionString))
            {
                const string sql = "SELECT strftime('%W',printedcopies.CreatedDt) as PrintWeek, MaterialCode, MaterialName, Sum(NoOfCopies) as Total, Sum(BadCopies) as BadTotal " +
                    "FROM printedcopies " +
                    "join materials on materials.MaterialId=printedcopies.MaterialId " +
                    "where printedcopies.CreatedDt between @fromDate and @toDate " +
                    "Group By PrintWeek, MaterialCode order by PrintWeek desc;";
                SQLiteCommand cmd = new SQLiteCommand(sql, con);
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.AddWithValue("@fromDate", fromDate);
                cmd.Parameters.AddWithValue("@toDate", toDate);
                try
                {
                    con.Open();
                    SQLiteDataReader dr = cmd.ExecuteReader();
                    dt.Load(dr);
                    dr.Close();
                    con.Close();
                }
                catch (System.Data.SQLite.SQLiteException ex)
                {
                    throw new Exception("SQLite Error: {0}", ex);
                }
                return dt;
            }
        }

        /// <summary>
        /// Groups by the month number from %m, which runs from 01 to 12. Rows from the same month
        /// in different years share a group, and the sort runs from 12 down to 01.
        /// </summary>
        public DataTable RepByMonth()
        {
            string connectionString = DbUtils.LiteDbCon;
            var dt = new DataTable();
            using (SQLiteConnection con = new SQLiteConnection(connectionString))
            {
                const string sql = "SELECT strftime('%m',printedcopies.CreatedDt) as PrintMonth, MaterialCode, MaterialName, Sum(NoOfCopies) as Total, Sum(BadCopies) as BadTotal " +
                    "FROM printedcopies " +
                    "join materials on materials.MaterialId=printedcopies.MaterialId " +
                    "Group By PrintMonth, MaterialCode order by PrintMonth desc;";
                SQLiteCommand cmd = new SQLiteCommand(sql, con);
                cmd.CommandType = CommandType.Text;
                try
                {
                    con.Open();
                    SQLiteDataReader dr = cmd.ExecuteReader();
                    dt.Load(dr);
                    dr.Close();
                    con.Close();
                }
                catch (System.Data.SQLite.SQLiteException ex)
                {
                    throw new Exception("SQLite Error: {0}", ex);
                }
                return dt;
            }
        }

        /// <summary>
        /// Filters the raw CreatedDt values to the inclusive range first, then groups the remaining
        /// rows by month number and material.
        /// </summary>
        public DataTable MonthFilter(DateTime fromDate, DateTime toDate)
        {
            string connectionString = DbUtils.LiteDbCon;
            var dt = new DataTable();
            using (SQLiteConnection con = new SQLiteConnection(connectionString))
            {
                const string sql = "SELECT strftime('%m',printedcopies.CreatedDt) as PrintMonth, MaterialCode, MaterialName, Sum(NoOfCopies) as Total, Sum(BadCopies) as BadTotal " +
                    "FROM printedcopies " +
                    "join materials on materials.MaterialId=printedcopies.MaterialId " +
                    "where printedcopies.CreatedDt between @fromDate and @toDate " +
                    "Group By PrintMonth, MaterialCode order by PrintMonth desc;";
                SQLiteCommand cmd = new SQLiteCommand(sql, con);
                cmd.CommandType = CommandType.Text;
                // The same DateTime values that FrmRepByMonths builds from its pickers are bound
                // here without change.
                cmd.Parameters.AddWithValue("@fromDate", fromDate);
                cmd.Parameters.AddWithValue("@toDate", toDate);
                try
                {
                    con.Open();
                    SQLiteDataReader dr = cmd.ExecuteReader();
                    dt.Load(dr);
                    dr.Close();
                    con.Close();
                }
                catch (System.Data.SQLite.SQLiteException ex)
                {
                    throw new Exception("SQLite Error: {0}", ex);
                }
                return dt;
            }
        }
    }
}
