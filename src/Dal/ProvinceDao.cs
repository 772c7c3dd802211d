/*
 * Reads provinces from a SQLite database reached through DbUtils.LiteDbCon, returning either all
 * rows or those whose name contains a keyword. Each query opens its own connection, turns each row
 * into a Province through SetObj and returns a fully built list, with no state shared between
 * calls. SQLiteException is rethrown as a plain Exception with the original kept as the inner
 * exception.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using BarcodeTracker.DbService;
using BarcodeTracker.Entities;

namespace BarcodeTracker.Dal
{
    public class ProvinceDao
    {
        /// <summary>
        /// Only ProvinceId is guarded against DBNull; ProvinceName is taken with ToString whatever
        /// its value.
        /// </summary>
        private Province SetObj(SQLiteDataReader dr)
        {
            Province province = new Province();
            if (!(dr["ProvinceId"] is DBNull))
            {
                province.ProvinceId = Convert.ToInt32(dr["ProvinceId"]);
            }
            province.ProvinceName = dr["ProvinceName"].ToString();
            return province;
        }

        /// <summary>
        /// The keyword is wrapped in % on both sides, so "ar" matches any name containing "ar", and
        /// SQLite's default LIKE ignores ASCII case. The keyword travels as a parameter, but any %
        /// or _ inside it still acts as a LIKE wildcard.
        /// </summary>
        public IEnumerable<Province> Search(string keyWord)
        {
            string connectionString = DbUtils.LiteDbCon;
            List<Province> provinceList = new List<Province>();
            
            using (SQLiteConnection connection = new SQLiteConnection(connectionString))
            {
                string queryString = "SELECT * FROM provinces where ProvinceName like @ProvinceName;";
                SQLiteCommand command = new SQLiteCommand(queryString, connection);
                command.CommandType = System.Data.CommandType.Text;
                command.Parameters.AddWithValue("@ProvinceName", "%" + keyWord + "%");
                try
                {
                    connection.Open();
                    SQLiteDataReader dr = command.ExecuteReader();
                    while (dr.Read())
                    {
                        Province province = SetObj(dr);
                        provinceList.Add(province);
                    }
                    dr.Close();
                    connection.Close();
                }
                catch (SQLiteException ex)
                {
                    throw new Exception("SQL Error: {0}", ex);
                }
                return provinceList;
            }
        }

        /// <summary>
        /// Returns every province in the order SQLite yields them; an empty table gives an empty
        /// list.
        /// </summary>
        public IEnumerable<Province> GetAll()
        {
            string connectionString = DbUtils.LiteDbCon;
            List<Province> provinceList = new List<Province>();            
            using (SQLiteConnection connection = new SQLiteConnection(connectionString))
            {
                string queryString = "SELECT * FROM provinces;";
                SQLiteCommand command = new SQLiteCommand(queryString, connection);
                command.CommandType = System.Data.CommandType.Text;
                try
                {
                    connection.Open();
                    SQLiteDataReader dr = command.ExecuteReader();
                    while (dr.Read())
                    {
                        Province province = SetObj(dr);
                        provinceList.Add(province);
                    }
                    dr.Close();
                    connection.Close();
                }
                catch (SQLiteException ex)
                {
                    throw new Exception("SQL Error: {0}", ex);
                }
                return provinceList;
            }
        }
    }
}
