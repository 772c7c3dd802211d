/*
 * Maps rows of the SQLite materials table to Material objects and back, using the connection
 * string read from DbUtils.LiteDbCon. Every public method opens its own connection, builds one
 * parameterized command, runs it, and closes the connection before returning, so calls share no
 * state and need no particular order. The read methods pass each data-reader row through SetObj.
 * Most queries hide rows whose IsDeleted is nonzero, so MarkDeleted removes a material from those
 * results while Delete removes the row itself. Only SQLiteException is caught, and it is rethrown
 * as a plain Exception that keeps the original as its inner exception.
 */
using BarcodeTracker.DbService;
using BarcodeTracker.Entities;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;

namespace BarcodeTracker.LiteDal
{
    /// <summary>
    /// Has no fields, so one instance can serve any number of calls, and each call relies only on
    /// the connection string.
    /// </summary>
    public class MaterialLiteDao
    {
        /// <summary>
        /// Builds a Material from the reader's current row, so the caller must already have called
        /// Read and got true. Numeric, boolean and date columns holding NULL are skipped, and those
        /// properties keep whatever the Material constructor gave them.
        /// </summary>
        private Material SetObj(SQLiteDataReader dr)
        {
            Material obj = new Material();
            if (!(dr["MaterialId"] is DBNull))
            { obj.MaterialId = Convert.ToInt32(dr["MaterialId"]); }
            // No DBNull check is needed here because ToString on DBNull gives an empty string, so
            // a NULL code, name or unit becomes "" rather than null.
            obj.MaterialCode = dr["MaterialCode"].ToString();
            obj.MaterialName = dr["MaterialName"].ToString();
            obj.Unit = dr["Unit"].ToString();
            // Convert.ToBoolean turns SQLite's integer storage into a bool, with 0 as false and
            // any other value as true.
            if (!(dr["IsDeleted"] is DBNull))
            { obj.IsDeleted = Convert.ToBoolean(dr["IsDeleted"]); }
            if (!(dr["CreatedBy"] is DBNull))
            { obj.CreatedBy = Convert.ToInt32(dr["CreatedBy"]); }
            if (!(dr["CreatedDt"] is DBNull))
            { obj.CreatedDt = Convert.ToDateTime(dr["CreatedDt"]); }
            if (!(dr["UpdatedBy"] is DBNull))
            { obj.UpdatedBy = Convert.ToInt32(dr["UpdatedBy"]); }
            if (!(dr["UpdatedDt"] is DBNull))
            { obj.UpdatedDt = Convert.ToDateTime(dr["UpdatedDt"]); }
            return obj;
        }

        /// <summary>
        /// Adds one row and returns the count of rows affected, which is 1 on success. Nothing
        /// checks for a duplicate MaterialCode, so callers that need unique codes should call
        /// Exists first.
        /// </summary>
        public int Insert(Material material)
        {
            string connectionString = DbUtils.LiteDbCon;
            int result = 0;
            using (SQLiteConnection connection = new SQLiteConnection(connectionString))
            {

                string query = @"Insert INTO materials (MaterialCode, MaterialName, Unit, IsDeleted, CreatedBy, CreatedDt, UpdatedBy, UpdatedDt) 
                            Values(@MaterialCode, @MaterialName, @Unit, @IsDeleted, @CreatedBy, @CreatedDt, @UpdatedBy, @UpdatedDt);";
                SQLiteCommand command = new SQLiteCommand(query, connection);
                command.CommandType = CommandType.Text;
                command.Parameters.AddWithValue("@MaterialCode", material.MaterialCode);
                command.Parameters.AddWithValue("@MaterialName", material.MaterialName);
                command.Parameters.AddWithValue("@Unit", material.Unit);
                command.Parameters.AddWithValue("@IsDeleted", material.IsDeleted);
                command.Parameters.AddWithValue("@CreatedBy", material.CreatedBy);
                command.Parameters.AddWithValue("@CreatedDt", material.CreatedDt);
                command.Parameters.AddWithValue("@UpdatedBy", material.UpdatedBy);
                command.Parameters.AddWithValue("@UpdatedDt", material.UpdatedDt);
                try
                {
                    connection.Open();
                    // If opening or executing throws, this Close call is skipped, but the using
                    // block still disposes the connection.
                    result = command.ExecuteNonQuery();
                    connection.Close();
                }
                catch (SQLiteException ex)
                {
                    // The SQLiteException becomes the inner exception, so callers see only a
                    // general Exception unless they look at InnerException.
                    throw new Exception("SQLite Error: {0}", ex);
                }
                return result;
            }
        }

        /// <summary>
        /// Works like Insert but returns the rowid that SQLite gave the new row instead of the
        /// affected count.
        /// </summary>
        public int InsertReturnId(Material material)
        {
            string connectionString = DbUtils.LiteDbCon;
            int result = 0;
            using (SQLiteConnection connection = new SQLiteConnection(connectionString))
            {

                // last_insert_rowid() reports the most recent insert on this same connection, so
                // the insert and the select must run in one command. Running the select as a
                // separate call on a new connection would not return this row's id.
                string query = @"Insert INTO materials (MaterialCode, MaterialName, Unit, IsDeleted, CreatedBy, CreatedDt, UpdatedBy, UpdatedDt) 
                            Values(@MaterialCode, @MaterialName, @Unit, @IsDeleted, @CreatedBy, @CreatedDt, @UpdatedBy, @UpdatedDt); select last_insert_rowid();";
                SQLiteCommand command = new SQLiteCommand(query, connection);
                command.CommandType = CommandType.Text;
                command.Parameters.AddWithValue("@MaterialCode", material.MaterialCode);
                command.Parameters.AddWithValue("@MaterialName", material.MaterialName);
                command.Parameters.AddWithValue("@Unit", material.Unit);
                command.Parameters.AddWithValue("@IsDeleted", material.IsDeleted);
                command.Parameters.AddWithValue("@CreatedBy", material.CreatedBy);
                command.Parameters.AddWithValue("@CreatedDt", material.CreatedDt);
                command.Parameters.AddWithValue("@UpdatedBy", material.UpdatedBy);
                command.Parameters.AddWithValue("@UpdatedDt", material.UpdatedDt);
                try
                {
                    connection.Open();
                    // ExecuteScalar hands back the result of the trailing select as a 64-bit
                    // integer, and Convert.ToInt32 narrows it to the int return type.
                    result = Convert.ToInt32(command.ExecuteScalar());
                    connection.Close();
                }
                catch (SQLiteException ex)
                {
                    throw new Exception("SQLite Error: {0}", ex);
                }
                return result;
            }
        }

        /// <summary>
        /// Overwrites every column of the row whose MaterialId matches, including CreatedBy and
        /// CreatedDt. A caller changing one field should load the full record first, for example
        /// with GetSingleId, so the other columns are not replaced with default values.
        /// </summary>
        public int Update(Material material)
        {
            string connectionString = DbUtils.LiteDbCon;
            int result = 0;
            using (SQLiteConnection connection = new SQLiteConnection(connectionString))
            {

                string query = @"Update materials set MaterialCode=@MaterialCode, MaterialName=@MaterialName, Unit=@Unit, IsDeleted=@IsDeleted, 
                                   CreatedBy=@CreatedBy, CreatedDt=@CreatedDt, UpdatedBy=@UpdatedBy, UpdatedDt=@UpdatedDt where MaterialId=@MaterialId;";
                SQLiteCommand command = new SQLiteCommand(query, connection);
                command.CommandType = CommandType.Text;
                command.Parameters.AddWithValue("@MaterialId", material.MaterialId);
                command.Parameters.AddWithValue("@MaterialCode", material.MaterialCode);
                command.Parameters.AddWithValue("@MaterialName", material.MaterialName);
                command.Parameters.AddWithValue("@Unit", material.Unit);
                command.Parameters.AddWithValue("@IsDeleted", material.IsDeleted);
                command.Parameters.AddWithValue("@CreatedBy", material.CreatedBy);
                command.Parameters.AddWithValue("@CreatedDt", material.CreatedDt);
                command.Parameters.AddWithValue("@UpdatedBy", material.UpdatedBy);
                command.Parameters.AddWithValue("@UpdatedDt", material.UpdatedDt);
                try
                {
                    connection.Open();
                    // Returns 0 when no row has that MaterialId, so callers can detect a missing
                    // record without an exception.
                    result = command.ExecuteNonQuery();
                    connection.Close();
                }
                catch (SQLiteException ex)
                {
                    throw new Exception("SQLite Error: {0}", ex);
                }
                return result;
            }
        }

        /// <summary>
        /// Removes the row permanently, unlike MarkDeleted. Returns 1 if the row existed and 0
        /// otherwise.
        /// </summary>
        public int Delete(int materialId)
        {
            string connectionString = DbUtils.LiteDbCon;
            int result = 0;
            using (SQLiteConnection connection = new SQLiteConnection(connectionString))
            {

                string query = @"DELETE FROM materials WHERE MaterialId = @MaterialId ;";
                SQLiteCommand command = new SQLiteCommand(query, connection);
                command.CommandType = CommandType.Text;
                command.Parameters.AddWithValue("@MaterialId", materialId);
                try
                {
                    connection.Open();
                    result = command.ExecuteNonQuery();
                    connection.Close();
                }
                catch (SQLiteException ex)
                {
                    throw new Exception("SQLite Error: {0}", ex);
                }
                return result;
            }
        }

        /// <summary>
        /// Counts only rows that are not marked deleted, which matches the row set GetPaged pages
        /// through.
        /// </summary>
        public int GetCount()
        {
            string connectionString = DbUtils.LiteDbCon;
            int result = 0;
            using (SQLiteConnection connection = new SQLiteConnection(connectionString))
            {

                // ExecuteScalar returns count(*) as a 64-bit value, which Convert.ToInt32 narrows
                // to int.
                string query = @"SELECT count(*) FROM materials where IsDeleted=0;";
                SQLiteCommand command = new SQLiteCommand(query, connection);
                command.CommandType = CommandType.Text;
                try
                {
                    connection.Open();
                    result = Convert.ToInt32(command.ExecuteScalar());
                    connection.Close();
                }
                catch (SQLiteException ex)
                {
                    throw new Exception("SQLite Error: {0}", ex);
                }
                return result;
            }
        }

        /// <summary>
        /// Returns one page of non-deleted materials. For example, startIndex 20 with rowCount 10
        /// skips 20 rows and returns up to the next 10. An empty list means the offset is past the
        /// end.
        /// </summary>
        public IEnumerable<Material> GetPaged(int startIndex, int rowCount)
        {
            string connectionString = DbUtils.LiteDbCon;
            List<Material> list = new List<Material>();
            using (SQLiteConnection connection = new SQLiteConnection(connectionString))
            {

                // In SQLite's "LIMIT a, b" form the first value is the offset and the second is
                // the row count. A negative count removes the upper bound. With no ORDER BY, rows
                // come in the order SQLite scans them, while GetAll sorts by MaterialId
                // descending.
                string query = @"SELECT * FROM materials where IsDeleted=0 limit @startIndex, @rowCount;";
                SQLiteCommand command = new SQLiteCommand(query, connection);
                command.CommandType = CommandType.Text;
                command.Parameters.AddWithValue("@startIndex", startIndex);
                command.Parameters.AddWithValue("@rowCount", rowCount);
                try
                {
                    connection.Open();
                    SQLiteDataReader dr = command.ExecuteReader();
                    while (dr.Read())
                    {
                        Material temp = SetObj(dr);
                        list.Add(temp);
                    }
                    dr.Close();
                    connection.Close();
                }
                catch (SQLiteException ex)
                {
                    throw new Exception("SQLite Error: {0}", ex);
                }
                return list;
            }
        }

        /// <summary>
        /// Loads every non-deleted material into memory, newest MaterialId first.
        /// </summary>
        public IEnumerable<Material> GetAll()
        {
            string connectionString = DbUtils.LiteDbCon;
            List<Material> list = new List<Material>();
            using (SQLiteConnection connection = new SQLiteConnection(connectionString))
            {

                string query = @"SELECT * FROM materials where IsDeleted=0 order by MaterialId desc;";
                SQLiteCommand command = new SQLiteCommand(query, connection);
                command.CommandType = CommandType.Text;
                try
                {
                    connection.Open();
                    SQLiteDataReader dr = command.ExecuteReader();
                    while (dr.Read())
                    {
                        Material temp = SetObj(dr);
                        list.Add(temp);
                    }
                    dr.Close();
                    connection.Close();
                }
                catch (SQLiteException ex)
                {
                    throw new Exception("SQLite Error: {0}", ex);
                }
                return list;
            }
        }

        /// <summary>
        /// Looks up one material by id, whether or not it is marked deleted, because this query has
        /// no IsDeleted filter.
        /// </summary>
        public Material GetSingleId(int id)
        {
            string connectionString = DbUtils.LiteDbCon;
            // Starts as a default Material, so an id with no matching row returns this empty
            // object instead of null. Callers must check its fields to detect a miss.
            Material material = new Material();
            using (SQLiteConnection connection = new SQLiteConnection(connectionString))
            {

                string query = @"SELECT * FROM materials where MaterialId=@MaterialId;";
                SQLiteCommand command = new SQLiteCommand(query, connection);
                command.CommandType = CommandType.Text;
                command.Parameters.AddWithValue("@MaterialId", id);
                try
                {
                    connection.Open();
                    SQLiteDataReader dr = command.ExecuteReader();
                    // Uses a loop rather than a single Read, so if several rows ever matched, the
                    // last one read would be the one returned.
                    while (dr.Read())
                    {
                        material = SetObj(dr);
                    }
                    dr.Close();
                    connection.Close();
                }
                catch (SQLiteException ex)
                {
                    throw new Exception("SQLite Error: {0}", ex);
                }
                return material;
            }
        }

        /// <summary>
        /// Soft-deletes by setting IsDeleted to 1. The row drops out of GetCount, GetPaged, GetAll,
        /// Exists and Search, but GetSingleId still returns it. Returns the number of rows changed,
        /// which is 0 for an unknown id.
        /// </summary>
        public int MarkDeleted(int id)
        {
            string connectionString = DbUtils.LiteDbCon;
            int result = 0;
            using (SQLiteConnection connection = new SQLiteConnection(connectionString))
            {

                string query = @"Update materials set IsDeleted=1 where MaterialId=@MaterialId;";
                SQLiteCommand command = new SQLiteCommand(query, connection);
                command.CommandType = CommandType.Text;
                command.Parameters.AddWithValue("@MaterialId", id);
                try
                {
                    connection.Open();
                    result = command.ExecuteNonQuery();
                    connection.Close();
                }
                catch (SQLiteException ex)
                {
                    throw new Exception("SQLite Error: {0}", ex);
                }
                return result;
            }
        }

        /// <summary>
        /// Reports whether a non-deleted material already uses the given code. A code held only by
        /// soft-deleted rows counts as free.
        /// </summary>
        public Boolean Exists(string code)
        {
            string connectionString = DbUtils.LiteDbCon;
            Boolean exist = false;
            using (SQLiteConnection connection = new SQLiteConnection(connectionString))
            {

                // Matching is exact equality on MaterialCode, so a code differing only by spaces
                // or case (SQLite's default = comparison is case-sensitive) counts as a different
                // code.
                string query = @"SELECT * FROM materials where MaterialCode=@Code and IsDeleted=0;";
                SQLiteCommand command = new SQLiteCommand(query, connection);
                command.CommandType = CommandType.Text;
                command.Parameters.AddWithValue("@Code", code);
                try
                {
                    connection.Open();
                    SQLiteDataReader dr = command.ExecuteReader();
                    // HasRows is enough because only existence matters, so no row is ever read or
                    // mapped.
                    exist = dr.HasRows;
                    dr.Close();
                    connection.Close();
                }
                catch (SQLiteException ex)
                {
                    throw new Exception("SQLite Error: {0}", ex);
                }
                return exist;
            }
        }

        /// <summary>
        /// Returns non-deleted materials whose code or name contains the keyword, in whatever order
        /// SQLite produces them.
        /// </summary>
        public IEnumerable<Material> Search(string keyWord)
        {
            string connectionString = DbUtils.LiteDbCon;
            List<Material> list = new List<Material>();
            using (SQLiteConnection connection = new SQLiteConnection(connectionString))
            {

                string query = @"SELECT * FROM materials where (MaterialCode like @keyword OR MaterialName like @keyword) and IsDeleted=0;";
                SQLiteCommand command = new SQLiteCommand(query, connection);
                command.CommandType = CommandType.Text;
                // The keyword is wrapped in % wildcards, so "bolt" becomes "%bolt%" and matches
                // anywhere in either column. SQLite's LIKE ignores ASCII case by default. Any % or
                // _ inside the keyword also acts as a wildcard. A null keyword yields "%%", which
                // matches every non-null code or name.
                command.Parameters.AddWithValue("@keyword", "%" + keyWord + "%");
                try
                {
                    connection.Open();
                    SQLiteDataReader dr = command.ExecuteReader();
                    while (dr.Read())
                    {
                        Material temp = SetObj(dr);
                        list.Add(temp);
                    }
                    dr.Close();
                    connection.Close();
                }
                catch (SQLiteException ex)
                {
                    throw new Exception("SQLite Error: {0}", ex);
                }
                return list;
            }
        }
    }
}
