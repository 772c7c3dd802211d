/*
 * Reads and updates rows of the dbhost table in the SQLite database named by DbUtils.LiteDbCon,
 * turning each row into a DbHost. GetSingleOrDefault fetches the row flagged IsDefault=1, and
 * DbUtils.MyDbCon builds the MySQL connection string from that row. Update writes every column of
 * a DbHost back, matched by HostId. Each call opens and disposes its own connection, and a SQLite
 * error is rethrown wrapped in a plain Exception.
 */
using BarcodeTracker.Entities;
using System;
using System.Data;

namespace BarcodeTracker.DbService
{
    public class DbHostDao
    {
        /// <summary>
        /// Maps the reader's current row. HostId and IsDefault keep their defaults, 0 and false,
        /// when the column is NULL; string columns go through ToString, so a NULL there does not
        /// throw.
        /// </summary>
        private DbHost SetObj(System.Data.SQLite.SQLiteDataReader dr)
        {
            DbHost aHost = new DbHost();

            if (!(dr["HostId"] is DBNull))
            {
                aHost.HostId = Convert.ToInt32(dr["HostId"]);
            }

            aHost.Server = dr["Server"].ToString();
            aHost.DbName = dr["DbName"].ToString();
            aHost.DbUser = dr["DbUser"].ToString();
            aHost.DbUserPass = dr["DbUserPass"].ToString();
            aHost.DbPort = dr["DbPort"].ToString();
            aHost.CharSet = dr["CharSet"].ToString();
            aHost.Provider = dr["Provider"].ToString();

            if (!(dr["IsDefault"] is DBNull))
            {
                aHost.IsDefault = Convert.ToBoolean(dr["IsDefault"]);
            }

            return aHost;
        }

        /// <summary>
        /// Returns the number of rows changed, so 0 means no row has host.HostId. It leaves
        /// IsDefault on other rows as it is, so setting it true here can leave more than one
        /// default row.
        /// </summary>
        public int Update(DbHost host)
        {
            string liteCon = DbUtils.LiteDbCon;
            int result = 0;

            using (System.Data.SQLite.SQLiteConnection con = new System.Data.SQLite.SQLiteConnection(liteCon))
            {
                string sql = "Update dbhost set Server=@Server, DbName=@DbName,  DbUser=@DbUser,  DbUserPass=@DbUserPass, DbPort=@DbPort, CharSet=@CharSet, Provider=@Provider, IsDefault=@IsDefault where HostId=@HostId;";
                System.Data.SQLite.SQLiteCommand cmd = new System.Data.SQLite.SQLiteCommand(sql, con);
                cmd.CommandType = CommandType.Text;

                cmd.Parameters.AddWithValue("@HostId", host.HostId);
                cmd.Parameters.AddWithValue("@Server", host.Server);
                cmd.Parameters.AddWithValue("@DbName", host.DbName);
                cmd.Parameters.AddWithValue("@DbUser", host.DbUser);
                cmd.Parameters.AddWithValue("@DbUserPass", host.DbUserPass);
                cmd.Parameters.AddWithValue("@DbPort", host.DbPort);
                cmd.Parameters.AddWithValue("@CharSet", host.CharSet);
                cmd.Parameters.AddWithValue("@Provider", host.Provider);
                cmd.Parameters.AddWithValue("@IsDefault", host.IsDefault);

                try
                {
                    con.Open();
                    result = cmd.ExecuteNonQuery();
                    con.Close();
                }
                catch (System.Data.SQLite.SQLiteException sqlEx)
                {
                    throw new Exception("SQL Error: {0}", sqlEx);
                }
                return result;
            }
        }

        /// <summary>
        /// Returns a new empty DbHost when no row is flagged default, so callers never get null
        /// from it. With several flagged rows, limit 1 without ORDER BY takes one row and SQLite
        /// does not fix which; the loop runs at most once.
        /// </summary>
        public DbHost GetSingleOrDefault()
        {
            string liteCon = DbUtils.LiteDbCon;
            DbHost result = new DbHost();

            using (System.Data.SQLite.SQLiteConnection con = new System.Data.SQLite.SQLiteConnection(liteCon))
            {
                string sql = "SELECT * FROM dbhost where IsDefault=1 limit 1;";
                System.Data.SQLite.SQLiteCommand cmd = new System.Data.SQLite.SQLiteCommand(sql, con);
                cmd.CommandType = CommandType.Text;

                try
                {
                    con.Open();
                    System.Data.SQLite.SQLiteDataReader dr = cmd.ExecuteReader();

                    while (dr.Read())
                    {
                        result = SetObj(dr);
                    }

                    dr.Close();

                    con.Close();
                }
                catch (System.Data.SQLite.SQLiteException sqlEx)
                {
                    throw new Exception("SQL Error: {0}", sqlEx);
                }

                return result;
            }
        }
    }
}
