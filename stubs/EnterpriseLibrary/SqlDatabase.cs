// Stand-in for Enterprise Library's SqlDatabase (see Database.cs): SQL Server is stood in for by MariaDB.
using System.Data;
using System.Data.Common;

namespace Microsoft.Practices.EnterpriseLibrary.Data.Sql
{
    public class SqlDatabase : Database
    {
        public SqlDatabase(string connectionString) : base(connectionString)
        {
        }

        /// <summary>
        /// Adds the parameter with its value as it is; the procedure's declared parameter types convert
        /// it, as SQL Server converts what a VarChar parameter carries.
        /// </summary>
        public void AddParameter(DbCommand command, string name, SqlDbType dbType, ParameterDirection direction,
                                 string sourceColumn, DataRowVersion sourceVersion, object value)
        {
            DbParameter parameter = command.CreateParameter();
            parameter.ParameterName = name;
            parameter.Direction = direction;
            parameter.SourceColumn = sourceColumn;
            parameter.SourceVersion = sourceVersion;
            parameter.Value = value;
            command.Parameters.Add(parameter);
        }
    }
}
