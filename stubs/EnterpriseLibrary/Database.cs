// Stand-in for Enterprise Library's Data Access block (Microsoft.Practices.EnterpriseLibrary.Data), which
// NuGet does not serve here: only the members that IxneNia.DAL.DataAccess calls. It runs the stored
// procedure on MariaDB, which stands in for SQL Server, through MySqlConnector.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using MySqlConnector;

namespace Microsoft.Practices.EnterpriseLibrary.Data
{
    public abstract class Database
    {
        private readonly string connectionString;

        protected Database(string connectionString)
        {
            this.connectionString = connectionString;
        }

        public DbCommand GetStoredProcCommand(string storedProcedureName)
        {
            return new MySqlCommand(storedProcedureName) { CommandType = CommandType.StoredProcedure };
        }

        /// <summary>
        /// Runs the procedure and returns a table for each result set. Every parameter of the procedure
        /// that the command leaves out is sent as NULL, as SQL Server's defaults would give.
        /// </summary>
        public DataSet ExecuteDataSet(DbCommand command)
        {
            MySqlCommand procedure = (MySqlCommand)command;
            using (MySqlConnection connection = new MySqlConnection(connectionString))
            {
                connection.Open();
                procedure.Connection = connection;
                foreach (string name in ParameterNames(connection, procedure.CommandText))
                {
                    if (!procedure.Parameters.Contains(name))
                        procedure.Parameters.AddWithValue(name, DBNull.Value);
                }
                DataSet dataSet = new DataSet();
                new MySqlDataAdapter(procedure).Fill(dataSet);
                return dataSet;
            }
        }

        private static List<string> ParameterNames(MySqlConnection connection, string procedureName)
        {
            List<string> names = new List<string>();
            using (MySqlCommand lookup = new MySqlCommand(
                "SELECT p.PARAMETER_NAME FROM information_schema.PARAMETERS p " +
                "WHERE p.SPECIFIC_SCHEMA = DATABASE() AND p.SPECIFIC_NAME = @procedure AND p.PARAMETER_NAME IS NOT NULL", connection))
            {
                lookup.Parameters.AddWithValue("@procedure", procedureName);
                using (MySqlDataReader reader = lookup.ExecuteReader())
                {
                    while (reader.Read())
                        names.Add(reader.GetString(0));
                }
            }
            return names;
        }
    }
}
