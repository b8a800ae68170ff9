/*
 * Gives each test its own SQLite file path, the migration target for that file, and a way to read
 * the first column of a query as strings.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Data.SQLite;
using System.IO;
using GameStore.Stubs;

namespace GameStore.Tests
{
    /// <summary>
    /// A temporary SQLite file, migrated by the tests as the example does it.
    /// </summary>
    internal static class TestDatabase
    {
        /// <summary>
        /// The static constructor runs before the first member is used, so the SQLite provider is
        /// registered before any test builds a migrator.
        /// </summary>
        static TestDatabase() => DbConfiguration.SetConfiguration(new SQLiteConfiguration());

        public static string Create() => $"Data Source={Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db")};BinaryGUID=True";

        public static DbConnectionInfo Target(string connectionString) => new DbConnectionInfo(connectionString, SQLiteConfiguration.ProviderName);

        public static List<string> Query(string connectionString, string sql)
        {
            using var connection = new SQLiteConnection(connectionString);
            connection.Open();
            using var reader = new SQLiteCommand(sql, connection).ExecuteReader();
            var values = new List<string>();
            while (reader.Read())
                values.Add(reader.GetString(0));
            return values;
        }
    }
}
