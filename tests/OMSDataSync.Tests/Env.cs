using Dapper;
using MySql.Data.MySqlClient;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace OMSDataSync.Tests
{
    /// <summary>
    /// What every test runs against: the local MariaDB schema (scripts/services.sh), the sync server
    /// stand-in on its real ports with a data folder of the tests' own, and station 592 as the
    /// branch that Main would have read from oms_leopards.control.
    /// </summary>
    public static class Env
    {
        public const int Branch = 592;
        public static readonly string Root = "/tmp/omsdatasync-tests";
        public static readonly string Store = Path.Combine(Root, "store");

        static Env()
        {
            Directory.CreateDirectory(Store);
            SyncServer.Program.Start(Store);
            typeof(Program).GetField("branches", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new List<int> { Branch });
        }

        /// <summary>
        /// Empties the stand-in's store and every local table, and puts the branch in control.
        /// </summary>
        public static void Reset()
        {
            if (Directory.Exists(Root))
                Directory.Delete(Root, true);
            Directory.CreateDirectory(Store);
            using (var conn = new MySqlConnection(globalVariables.connString))
            {
                var tables = conn.Query<string>("select concat(table_schema, '.', table_name) from information_schema.tables where table_type = 'BASE TABLE' and table_schema in ('oms_leopards', 'oms_leopards_online', 'elrolia', 'lcs')");
                conn.Execute(string.Join(";", tables.Select(t => "truncate table " + t)));
                conn.Execute("insert into oms_leopards.control values (@Branch)", new { Branch });
            }
        }

        public static void Sql(string sql, object param = null)
        {
            using (var conn = new MySqlConnection(globalVariables.connString))
                conn.Execute(sql, param);
        }

        public static List<T> Rows<T>(string sql)
        {
            using (var conn = new MySqlConnection(globalVariables.connString))
                return conn.Query<T>(sql).ToList();
        }

        /// <summary>
        /// Puts rows in the stand-in's store, to answer downloads of that model.
        /// </summary>
        public static void Publish(string model, params object[] rows)
        {
            File.WriteAllText(Path.Combine(Store, model + ".json"), JsonConvert.SerializeObject(rows));
        }

        /// <summary>
        /// The rows that reached the stand-in through uploads to this controller.
        /// </summary>
        public static JArray Uploaded(string controller)
        {
            string path = Path.Combine(Store, "uploads", controller + ".json");
            return File.Exists(path) ? JArray.Parse(File.ReadAllText(path)) : new JArray();
        }

        public static List<string> ErrorScreens()
        {
            return Uploaded("ErrorLog").Select(e => (string)e["Error_Screen"]).ToList();
        }
    }
}
