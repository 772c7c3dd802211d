/*
 * Reads and writes rows of the materials table in MySQL and maps them to Material objects. Each
 * public method opens its own connection from DbUtils.MyDbCon, runs one parameterised statement,
 * and closes the connection before returning, so calls share no state and may come in any order.
 * The read methods pass each reader row through SetObj. Deletion has two forms: MarkDeleted only
 * sets IsDeleted, which hides the row from the count, paging, list, existence and search queries,
 * while Delete removes the row. Failures from the MySQL client are rethrown wrapped in a general
 * Exception.
 */
using BarcodeTracker.DbService;
using BarcodeTracker.Entities;
using System;
using System.Collections.Generic;
using System.Data;
using MySql.Data.MySqlClient;

namespace BarcodeTracker.Dal
{
    /// <summary>
    /// Instances hold no fields, so one instance can serve any number of calls; every connection
    /// and command lives only inside the method that creates it.
    /// </summary>
    public class MaterialDao
    {
        /// <summary>
        /// เก็บข้อมูลที่อ่านใน Material
        /// </summary>
        /// <param name="dr"></param>
        /// <returns></returns>
        private Material SetObj(MySqlDataReader dr)
        {
            // Copies the reader's current row into a new Material by column name, so any query
            // passed here must return the MaterialId, MaterialCode, MaterialName, Unit, IsDeleted,
            // CreatedBy, CreatedDt, UpdatedBy and UpdatedDt columns, as the SELECT * queries below
            // do.
            Material material = new Material();
            {
                // Numeric, boolean and date columns are converted only when not DBNull; a NULL
                // column leaves that property at whatever value the new Material starts with.
                if (!(dr["MaterialId"] is DBNull))
                {
                    material.MaterialId = Convert.ToInt32(dr["MaterialId"]);
                }

                // The text columns need no guard because DBNull.ToString() returns an empty
                // string, so a NULL code, name or unit becomes "" rather than null.
                material.MaterialCode = dr["MaterialCode"].ToString();
                material.MaterialName = dr["MaterialName"].ToString();
                material.Unit = dr["Unit"].ToString();

                if (!(dr["IsDeleted"] is DBNull))
                {
                    // Convert.ToBoolean also accepts an integer column value, turning 0 into false
                    // and any other number into true.
                    material.IsDeleted = Convert.ToBoolean(dr["IsDeleted"]);
                }

                if (!(dr["CreatedBy"] is DBNull))
                {
                    material.CreatedBy = Convert.ToInt32(dr["CreatedBy"]);
                }

                if (!(dr["CreatedDt"] is DBNull))
                {
                    material.CreatedDt = Convert.ToDateTime(dr["CreatedDt"]);
                }

                if (!(dr["UpdatedBy"] is DBNull))
                {
                    material.UpdatedBy = Convert.ToInt32(dr["UpdatedBy"]);
                }

                if (!(dr["UpdatedDt"] is DBNull))
                {
                    material.UpdatedDt = Convert.ToDateTime(dr["UpdatedDt"]);
                }
            }
            return material;
        }

        /// <summary>
        /// บันทึกข้อมูล Material ตามพารามิเตอร์ที่ส่ง
        /// </summary>
        public int Insert(Material material)
        {
            // Inserts one row built from every property of the given Material and returns the
            // affected-row count, which is 1 when the insert succeeds.
            string connectionString = DbUtils.MyDbCon;

            int rs = 0; // return value

            using (MySqlConnection conn = new MySqlConnection(connectionString))
            {
                // MaterialId is written from the object as well, so the value the caller sets is
                // sent to the server rather than being omitted from the column list.
                string sql = "Insert INTO materials (MaterialId, " +
                                                "MaterialCode, " +
                                                "MaterialName, " +
                                                "Unit, " +
                                                "IsDeleted, " +
                                                "CreatedBy, " +
                                                "CreatedDt, " +
                                                "UpdatedBy, " +
                                                "UpdatedDt) " +
                             "Values(@MaterialId, " +
                                    "@MaterialCode, " +
                                    "@MaterialName, " +
                                    "@Unit, " +
                                    "@IsDeleted, " +
                                    "@CreatedBy, " +
                                    "@CreatedDt, " +
                                    "@UpdatedBy, " +
                                    "@UpdatedDt);";
                MySqlCommand cmd = new MySqlCommand(sql, conn);

                cmd.CommandType = CommandType.Text;

                // AddWithValue picks each parameter's database type from the runtime type of the
                // property value.
                cmd.Parameters.AddWithValue("@MaterialId", material.MaterialId);
                cmd.Parameters.AddWithValue("@MaterialCode", material.MaterialCode);
                cmd.Parameters.AddWithValue("@MaterialName", material.MaterialName);
                cmd.Parameters.AddWithValue("@Unit", material.Unit);
                cmd.Parameters.AddWithValue("@IsDeleted", material.IsDeleted);
                cmd.Parameters.AddWithValue("@CreatedBy", material.CreatedBy);
                cmd.Parameters.AddWithValue("@CreatedDt", material.CreatedDt);
                cmd.Parameters.AddWithValue("@UpdatedBy", material.UpdatedBy);
                cmd.Parameters.AddWithValue("@UpdatedDt", material.UpdatedDt);

                try
                {
                    conn.Open();
                    rs = cmd.ExecuteNonQuery();
                    conn.Close();
                }
                catch (MySqlException ex)
                {
                    // Only MySqlException is caught and it becomes the InnerException of the new
                    // Exception; any other exception type passes through unchanged. Leaving
                    // through an exception skips conn.Close, but the using block still disposes,
                    // and so closes, the connection.
                    throw new Exception("MySQL Error: {0}", ex);
                }
                return rs;
            }
        }

        /// <summary>
        /// Runs the same insert as Insert but returns the id the server reports for the new row
        /// instead of the affected-row count.
        /// </summary>
        public int InsertReturnId(Material material)
        {
            string connectionString = DbUtils.MyDbCon;

            int rs = 0; // return value

            using (MySqlConnection conn = new MySqlConnection(connectionString))
            {
                string sql = "Insert INTO materials (MaterialId, " +
                                                "MaterialCode, " +
                                                "MaterialName, " +
                                                "Unit, " +
                                                "IsDeleted, " +
                                                "CreatedBy, " +
                                                "CreatedDt, " +
                                                "UpdatedBy, " +
                                                "UpdatedDt) " +
                             "Values(@MaterialId, " +
                                    "@MaterialCode, " +
                                    "@MaterialName, " +
                                    "@Unit, " +
                                    "@IsDeleted, " +
                                    "@CreatedBy, " +
                                    "@CreatedDt, " +
                                    "@UpdatedBy, " +
                                    "@UpdatedDt);";
                MySqlCommand cmd = new MySqlCommand(sql, conn);

                cmd.CommandType = CommandType.Text;

                cmd.Parameters.AddWithValue("@MaterialId", material.MaterialId);
                cmd.Parameters.AddWithValue("@MaterialCode", material.MaterialCode);
                cmd.Parameters.AddWithValue("@MaterialName", material.MaterialName);
                cmd.Parameters.AddWithValue("@Unit", material.Unit);
                cmd.Parameters.AddWithValue("@IsDeleted", material.IsDeleted);
                cmd.Parameters.AddWithValue("@CreatedBy", material.CreatedBy);
                cmd.Parameters.AddWithValue("@CreatedDt", material.CreatedDt);
                cmd.Parameters.AddWithValue("@UpdatedBy", material.UpdatedBy);
                cmd.Parameters.AddWithValue("@UpdatedDt", material.UpdatedDt);

                try
                {
                    conn.Open();
                    cmd.ExecuteNonQuery();
                    // LastInsertedId is a long; the explicit cast to int wraps in the default
                    // unchecked context, so an id above 2147483647 would come back as a different
                    // number.
                    rs = (int)cmd.LastInsertedId;
                    conn.Close();
                }
                catch (MySqlException ex)
                {
                    throw new Exception("MySQL Error: {0}", ex);
                }
                return rs;
            }
        }

        /// <summary>
        /// Writes every column of the row whose MaterialId matches, including CreatedBy, CreatedDt
        /// and IsDeleted, so the caller must pass an object that still carries the original
        /// creation values, for example one loaded with GetSingleId, or they are overwritten with
        /// whatever the object holds.
        /// </summary>
        public int Update(Material material)
        {
            string connectionString = DbUtils.MyDbCon;

            int rs = 0; // return value

            using (MySqlConnection conn = new MySqlConnection(connectionString))
            {
                string sql = "Update materials set MaterialCode=@MaterialCode, " +
                                                "MaterialName=@MaterialName, " +
                                                "Unit=@Unit, " +
                                                "IsDeleted=@IsDeleted, " +
                                                "CreatedBy=@CreatedBy, " +
                                                "CreatedDt=@CreatedDt, " +
                                                "UpdatedBy=@UpdatedBy, " +
                                                "UpdatedDt=@UpdatedDt where MaterialId=@MaterialId;";

                MySqlCommand cmd = new MySqlCommand(sql, conn);
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.AddWithValue("@MaterialId", material.MaterialId);
                cmd.Parameters.AddWithValue("@MaterialCode", material.MaterialCode);
                cmd.Parameters.AddWithValue("@MaterialName", material.MaterialName);
                cmd.Parameters.AddWithValue("@Unit", material.Unit);
                cmd.Parameters.AddWithValue("@IsDeleted", material.IsDeleted);
                cmd.Parameters.AddWithValue("@CreatedBy", material.CreatedBy);
                cmd.Parameters.AddWithValue("@CreatedDt", material.CreatedDt);
                cmd.Parameters.AddWithValue("@UpdatedBy", material.UpdatedBy);
                cmd.Parameters.AddWithValue("@UpdatedDt", material.UpdatedDt);
                try
                {
                    conn.Open();
                    // The result is the number of rows the statement affected; a MaterialId that
                    // matches no row gives 0 rather than an error.
                    rs = cmd.ExecuteNonQuery();
                    conn.Close();
                }
                catch (MySqlException ex)
                {
                    throw new Exception("MySQL Error: {0}", ex);
                }
                return rs;
            }
        }

        /// <summary>
        /// Removes the row permanently, unlike MarkDeleted, and returns 1 when a row with that id
        /// existed and 0 otherwise.
        /// </summary>
        public int Delete(int materialId)
        {
            string connectionString = DbUtils.MyDbCon;

            int rs = 0; // return value

            using (MySqlConnection conn = new MySqlConnection(connectionString))
            {
                string sql = "DELETE FROM materials WHERE MaterialId = @MaterialId ;";
                MySqlCommand cmd = new MySqlCommand(sql, conn);
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.AddWithValue("@MaterialId", materialId);

                try
                {
                    conn.Open();
                    rs = cmd.ExecuteNonQuery();
                    conn.Close();
                }
                catch (MySqlException ex)
                {
                    throw new Exception("MySQL Error: {0}", ex);
                }
                return rs;
            }
        }

        //// <summary>
        /// return ที่มี Material
        /// </summary>
        /// <returns></returns>
        public int GetCount()
        {
            // Returns the number of rows with IsDeleted=0, the same filter GetPaged and GetAll
            // use, so the total agrees with the set those methods return.
            string connectionString = DbUtils.MyDbCon;
            int count = 0;

            using (MySqlConnection conn = new MySqlConnection(connectionString))
            {
                string sql = "SELECT count(*) FROM materials where IsDeleted=0;";
                MySqlCommand cmd = new MySqlCommand(sql, conn);
                cmd.CommandType = CommandType.Text;

                try
                {
                    conn.Open();
                    // MySQL returns count(*) as a 64-bit value; Convert.ToInt32 narrows it to int.
                    count = Convert.ToInt32(cmd.ExecuteScalar());
                    conn.Close();
                }
                catch (MySqlException ex)
                {
                    throw new Exception("MySQL Error: {0}", ex);
                }
                return count;
            }
        }

        /// <summary>
        /// รายการ Materials แบบ paging
        /// </summary>
        /// <param name="startIndex"></param>
        /// <param name="rowCount"></param>
        /// <returns></returns>
        public IEnumerable<Material> GetPaged(int startIndex, int rowCount)
        {
            string connectionString = DbUtils.MyDbCon;
            List<Material> colNew = new List<Material>();

            using (MySqlConnection conn = new MySqlConnection(connectionString))
            {
                // LIMIT takes an offset and then a count: startIndex 20 with rowCount 10 skips 20
                // non-deleted rows and returns at most the next 10. The query has no ORDER BY, so
                // which rows fall on a page is not fixed by this statement.
                string sql = "SELECT * FROM materials where IsDeleted=0 limit @startIndex, @rowCount;";
                MySqlCommand cmd = new MySqlCommand(sql, conn);
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.AddWithValue("@startIndex", startIndex);
                cmd.Parameters.AddWithValue("@rowCount", rowCount);

                try
                {
                    conn.Open();
                    MySqlDataReader rdr = cmd.ExecuteReader();

                    while (rdr.Read())
                    {
                        // SetObj builds a new Material from the row the reader is currently on, so
                        // each loop pass adds one object to the list.
                        Material material = this.SetObj(rdr);
                        colNew.Add(material);
                    }
                    rdr.Close();
                    conn.Close();
                }
                catch (MySqlException ex)
                {
                    throw new Exception("MySQL Error: {0}", ex);
                }
                return colNew;
            }
        }

        /// <summary>
        /// รายการ Materials ทั้งหมด
        /// </summary>
        /// <returns></returns>
        public IEnumerable<Material> GetAll()
        {
            string connectionString = DbUtils.MyDbCon;
            List<Material> colNew = new List<Material>();

            using (MySqlConnection conn = new MySqlConnection(connectionString))
            {
                // Returns every non-deleted material with the highest MaterialId first; an empty
                // table yields an empty list, not null.
                string sql = "SELECT * FROM materials where IsDeleted=0 order by MaterialId desc;";
                MySqlCommand cmd = new MySqlCommand(sql, conn);
                cmd.CommandType = CommandType.Text;

                try
                {
                    conn.Open();
                    MySqlDataReader rdr = cmd.ExecuteReader();

                    while (rdr.Read())
                    {
                        Material material = this.SetObj(rdr);
                        colNew.Add(material);
                    }
                    rdr.Close();
                    conn.Close();
                }
                catch (MySqlException ex)
                {
                    throw new Exception("MySQL Error: {0}", ex);
                }
                return colNew;
            }
        }

        public Material GetSingleId(int id)
        {
            string connectionString = DbUtils.MyDbCon;
            // When no row matches, this default object is returned, so callers never receive null
            // and must look at the fields to tell whether the id was found.
            Material objNew = new Material();

            using (MySqlConnection conn = new MySqlConnection(connectionString))
            {
                // There is no IsDeleted filter here, so a material hidden by MarkDeleted can still
                // be loaded by its id.
                string sql = "SELECT * FROM materials where MaterialId=@MaterialId;";
                MySqlCommand cmd = new MySqlCommand(sql, conn);
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.AddWithValue("@MaterialId", id);

                try
                {
                    conn.Open();
                    MySqlDataReader rdr = cmd.ExecuteReader();

                    while (rdr.Read())
                    {
                        // Each row read replaces objNew, so if more than one row matched, the last
                        // one read is the one returned.
                        objNew = this.SetObj(rdr);
                    }
                    rdr.Close();
                    conn.Close();
                }
                catch (MySqlException ex)
                {
                    throw new Exception("MySQL Error: {0}", ex);
                }
                return objNew;
            }
        }

        public int MarkDeleted(int id)
        {
            string connectionString = DbUtils.MyDbCon;

            int rs = 0; // return value

            using (MySqlConnection conn = new MySqlConnection(connectionString))
            {
                // Sets IsDeleted to 1 and keeps the row; afterwards GetCount, GetPaged, GetAll,
                // Exists and Search skip it while GetSingleId still returns it. The result is the
                // affected-row count reported for the update.
                string sql = "Update materials set IsDeleted=1 where MaterialId=@MaterialId;";

                MySqlCommand cmd = new MySqlCommand(sql, conn);
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.AddWithValue("@MaterialId", id);

                try
                {
                    conn.Open();
                    rs = cmd.ExecuteNonQuery();
                    conn.Close();
                }
                catch (MySqlException ex)
                {
                    throw new Exception("MySQL Error: {0}", ex);
                }
                return rs;
            }
        }

        public bool Exists(string code)
        {
            string connectionString = DbUtils.MyDbCon;

            bool ok = false;
            using (MySqlConnection conn = new MySqlConnection(connectionString))
            {
                // Only non-deleted rows count, so a code that belongs only to a material marked
                // deleted makes this return false.
                string sql = "SELECT * FROM materials where MaterialCode=@Code and IsDeleted=0;";
                MySqlCommand cmd = new MySqlCommand(sql, conn);
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.AddWithValue("@Code", code);

                try
                {
                    conn.Open();
                    MySqlDataReader rdr = cmd.ExecuteReader();
                    // HasRows answers the question without reading any row: true when the query
                    // found at least one match.
                    ok = rdr.HasRows;
                    conn.Close();
                }
                catch (MySqlException ex)
                {
                    throw new Exception("MySQL Error: {0}", ex);
                }
                return ok;
            }
        }

        public IEnumerable<Material> Search(string keyWord)
        {
            string connectionString = DbUtils.MyDbCon;
            List<Material> colNew = new List<Material>();

            using (MySqlConnection conn = new MySqlConnection(connectionString))
            {
                // A row matches when the pattern occurs in either the code or the name; rows
                // marked deleted are left out.
                string sql = "SELECT * FROM materials where (MaterialCode like @keyword OR MaterialName like @keyword) and IsDeleted=0;";
                MySqlCommand cmd = new MySqlCommand(sql, conn);
                cmd.CommandType = CommandType.Text;
                // The keyword is wrapped in % on both sides to match it anywhere in the text:
                // "bolt" becomes "%bolt%". A null or empty keyword gives "%%", which matches every
                // non-null code or name. Any % or _ inside the keyword also acts as a wildcard.
                cmd.Parameters.AddWithValue("@keyword", "%" + keyWord + "%");

                try
                {
                    conn.Open();
                    MySqlDataReader rdr = cmd.ExecuteReader();

                    while (rdr.Read())
                    {
                        Material material = this.SetObj(rdr);
                        colNew.Add(material);
                    }
                    conn.Close();
                }
                catch (MySqlException ex)
                {
                    throw new Exception("MySQL Error: {0}", ex);
                }
                return colNew;

            }
        }

    }
}
