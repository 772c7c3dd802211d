using System;
using System.IO;
using BarcodeTracker.DbService;
using MySql.Data.MySqlClient;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BarcodeTracker.Tests
{
    /// <summary>
    /// Puts the databases in their shipped state: a fresh copy of the shipped SQLite file where
    /// App.config's liteDbCon points, and the shipped MySQL schema on the MariaDB that its dbhost
    /// row names.
    /// </summary>
    public static class TestDb
    {
        public static void FreshLite()
        {
            File.Copy(Path.Combine(AppContext.BaseDirectory, "BarcodeTracker.db"),
                Path.Combine(AppContext.BaseDirectory, "BarcodeTracker.test.db"), true);
        }

        public static void FreshMySql()
        {
            FreshLite();
            string schema = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "mysql-schema.sql"));
            using (MySqlConnection con = new MySqlConnection(DbUtils.MyDbCon))
            {
                con.Open();
                new MySqlCommand("DROP TABLE IF EXISTS meetings, pharmacies, materials, printedcopies;", con).ExecuteNonQuery();
                new MySqlCommand(schema, con).ExecuteNonQuery();
            }
        }
    }
}
