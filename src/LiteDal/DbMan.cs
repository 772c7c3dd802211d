/*
 * Empties the materials and printedcopies tables of the SQLite database and leaves every other
 * table, including dbhost, as it is.
 */
using System;

namespace BarcodeTracker.LiteDal
{
    public class DbMan
    {

        public void CleanLiteData()
        {
            string liteCon = BarcodeTracker.DbService.DbUtils.LiteDbCon;

            using (System.Data.SQLite.SQLiteConnection con = new System.Data.SQLite.SQLiteConnection(liteCon))
            {
                // Both DELETE statements run in the one ExecuteNonQuery call. A SQLite error is
                // rethrown wrapped in a plain Exception, and the using block closes the connection
                // either way.
                string sql = "DELETE FROM materials; DELETE FROM printedcopies";
                using System.Data.SQLite.SQLiteCommand cmd = new System.Data.SQLite.SQLiteCommand(sql, con);
                cmd.CommandType = System.Data.CommandType.Text;

                try
                {
                    con.Open();
                    cmd.ExecuteNonQuery();
                    con.Close();
                }
                catch (System.Data.SQLite.SQLiteException sqlEx)
                {
                    throw new Exception("SQLite Error: {0}", sqlEx);
                }
            }
        }
    }


}
