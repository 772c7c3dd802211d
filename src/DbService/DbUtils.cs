/*
 * Supplies the two connection strings the program uses: the SQLite one from the application config
 * file, and a MySQL one that is rebuilt on every read from the default dbhost row. CheckMySqlCon
 * tries to open MySQL with that string and reports failure through GlobalParams.ErrorMessage
 * instead of throwing.
 */
using BarcodeTracker.Entities;
using MySql.Data.MySqlClient;
using System;
using System.Configuration;

namespace BarcodeTracker.DbService
{
    public class DbUtils
    {
        /// <summary>
        /// Throws a NullReferenceException if the config has no connection string named liteDbCon,
        /// because the indexer then returns null.
        /// </summary>
        public static string LiteDbCon
        {
            get
            {
                string con = ConfigurationManager.ConnectionStrings["liteDbCon"].ConnectionString;
                return con;
            }
        }

        /// <summary>
        /// Queries SQLite on every read. With no default row, the empty DbHost leaves every value
        /// in the string blank.
        /// </summary>
        public static string MyDbCon
        {
            get
            {
                DbHostDao hostDao = new DbHostDao();

                DbHost aHost = hostDao.GetSingleOrDefault();

                string con = "Server=" + aHost.Server + ";Database=" + aHost.DbName + ";Uid="
                + aHost.DbUser + ";Pwd=" + aHost.DbUserPass + ";Port=" + aHost.DbPort + ";Character Set=" + aHost.CharSet + ";";

                return con;
            }
        }

        /// <summary>
        /// Returns true only when Open succeeds, and finally then closes the connection. MyDbCon is
        /// read before the try, so a SQLite failure there escapes as an exception. Error numbers
        /// 1042 and 0 each get their own message and any other number gets a generic one, each
        /// followed by the exception text.
        /// </summary>
        public static bool CheckMySqlCon()
        {
            string aCon = DbUtils.MyDbCon;
            MySqlConnection cn = null;
            bool result = false;

            /*Error code 0: Can't Connect to MySQL server
              Error code 1042: Unable to connect to any of the specified MySQL hosts.
              Error code 0: Access denied for user 'username'@'localhost'
              Error code 1045: Invalid user name and/or password.
              Error code 0: Access denied for user 'username'@'localhost' (using password YES)
              Error code 1045: Access denied for user 'username'@'localhost' (using password YES)*/

            try
            {
                cn = new MySqlConnection(aCon);
                cn.Open();
                result = true;
            }
            catch (ArgumentException argumentException)
            {
                BarcodeTracker.Helpers.GlobalParams.ErrorMessage = "Kiểm tra chuỗi kết nối " + Environment.NewLine + argumentException.ToString();
            }
            catch (MySqlException mySqlException)
            {
                result = false;

                switch (mySqlException.Number)
                {
                    case 1042:
                        BarcodeTracker.Helpers.GlobalParams.ErrorMessage = "Không kết nối tới được máy chủ dữ liệu, kiểm tra cổng máy chủ! " + Environment.NewLine + mySqlException.ToString();
                        break;
                    case 0:
                        BarcodeTracker.Helpers.GlobalParams.ErrorMessage = "Từ chối truy cập, kiểm tra tên dữ liệu, tên người dùng, mật khẩu! " + Environment.NewLine + mySqlException.ToString();
                        break;
                    default:
                        BarcodeTracker.Helpers.GlobalParams.ErrorMessage = "Lỗi không xác định! " + Environment.NewLine + mySqlException.ToString();
                        break;
                }
            }
            finally
            {
                if (cn != null && cn.State == System.Data.ConnectionState.Open)
                {
                    cn.Close();
                }
            }

            return result;
        }
    }
}
