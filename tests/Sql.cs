using System;
using System.Configuration;
using System.Data;
using MySqlConnector;

namespace IxneNia.DAL.Tests
{
    /// <summary>
    /// The tests' own SQL, for data that no DAL call writes or reads; values go in as @p0, @p1, ...
    /// </summary>
    internal static class Sql
    {
        public static DataTable Run(string sql, params object[] values)
        {
            using (MySqlConnection connection = new MySqlConnection(ConfigurationManager.ConnectionStrings["IxneNia"].ConnectionString))
            using (MySqlCommand command = new MySqlCommand(sql, connection))
            {
                for (int i = 0; i < values.Length; i++)
                    command.Parameters.AddWithValue("@p" + i, values[i]);
                DataTable table = new DataTable();
                new MySqlDataAdapter(command).Fill(table);
                return table;
            }
        }

        /// <summary>A new id, so that tests sharing the database do not see each other's rows.</summary>
        public static string NewId()
        {
            return Guid.NewGuid().ToString("N").Substring(0, 12);
        }
    }
}
