/*
 * Loads every printed-copy record together with its material's code and name, and turns each row
 * into a PrintedCopyView for display. GetAll runs one joined query and hands each reader row to
 * SetObj, which maps the columns to properties.
 */
using System;
using System.Collections.Generic;
using BarcodeTracker.DbService;
using BarcodeTracker.Entities;
using BarcodeTracker.ViewModels;
using MySql.Data.MySqlClient;

namespace BarcodeTracker.Dal
{
    public class PrintedCopyViewDao
    {
        /// <summary>
        /// Maps the current reader row. Numeric and date columns that hold DBNull are skipped, so
        /// those properties keep whatever default PrintedCopyView gives them. MaterialCode and
        /// MaterialName are converted with ToString without a null check.
        /// </summary>
        private PrintedCopyView SetObj(MySqlDataReader dr)
        {
            var obj = new PrintedCopyView();

            if (!(dr["PrintId"] is DBNull))
            {
                obj.PrintId = Convert.ToInt32(dr["PrintId"]);
            }
            if (!(dr["MaterialId"] is DBNull))
            {
                obj.MaterialId = Convert.ToInt32(dr["MaterialId"]);
            }
            obj.MaterialCode = dr["MaterialCode"].ToString();
            obj.MaterialName = dr["MaterialName"].ToString();
            if (!(dr["NoOfCopies"] is DBNull))
            {
                obj.NoOfCopies = Convert.ToInt32(dr["NoOfCopies"]);
            }
            if (!(dr["BadCopies"] is DBNull))
            {
                obj.BadCopies = Convert.ToInt32(dr["BadCopies"]);
            }
            if (!(dr["CreatedBy"] is DBNull))
            {
                obj.CreatedBy = Convert.ToInt32(dr["CreatedBy"]);
            }
            if (!(dr["CreatedDt"] is DBNull))
            {
                obj.CreatedDt = Convert.ToDateTime(dr["CreatedDt"]);
            }
            if (!(dr["UpdatedBy"] is DBNull))
            {
                obj.UpdatedBy = Convert.ToInt32(dr["UpdatedBy"]);
            }
            if (!(dr["UpdatedDt"] is DBNull))
            {
                obj.UpdatedDt = Convert.ToDateTime(dr["UpdatedDt"]);
            }

            return obj;
        }

        /// <summary>
        /// Returns the rows as a list, which is empty if the query matches nothing. Because of the
        /// inner join, a printed copy whose MaterialId has no row in materials is left out.
        /// </summary>
        public IEnumerable<PrintedCopyView> GetAll()
        {
            string connStr = DbUtils.MyDbCon;
            List<PrintedCopyView> list = new List<PrintedCopyView>();
            using (MySqlConnection conn = new MySqlConnection(connStr))
            {
                // Newest prints come first because rows are sorted by PrintId descending.
                string sqlStr = "SELECT *, MaterialName, MaterialCode FROM printedcopies join materials on materials.MaterialId=printedcopies.MaterialId order by PrintId desc;";
                var cmd = new MySqlCommand(sqlStr, conn);

                cmd.CommandType = System.Data.CommandType.Text;
                try
                {
                    conn.Open();
                    MySqlDataReader dr = cmd.ExecuteReader();
                    while (dr.Read())
                    {
                        PrintedCopyView obj = SetObj(dr);
                        list.Add(obj);
                    }

                    dr.Close();
                    conn.Close();

                }
                catch (MySqlException ex)
                {
                    // Only MySqlException is wrapped, and it is kept as the inner exception. Other
                    // errors pass through unchanged, and the using block still disposes the
                    // connection.
                    throw new Exception("MySQL Error: {0}", ex);
                }
            }

            return list;
        }

    }




}
