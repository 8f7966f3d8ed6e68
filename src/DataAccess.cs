using System.Data;
using System.Data.Common;
using System.Web.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;

namespace IxneNia.DAL
{
    /// <summary>
    /// Runs a stored procedure for the DAL classes on the database of the connection string IxneNia.
    /// </summary>
    public class DataAccess
    {
        /// <summary>
        /// The parameters come in fours: name, SqlDbType, value, ParameterDirection. The command is
        /// handed back through command.
        /// </summary>
        /// <returns>a table for each result set of the procedure</returns>
        public DataSet GetDataSet(string procedureName, ref DbCommand command, params object[] parameters)
        {
            SqlDatabase database = new SqlDatabase(WebConfigurationManager.ConnectionStrings["IxneNia"].ConnectionString);
            command = database.GetStoredProcCommand(procedureName);
            for (int i = 0; i < parameters.Length; i += 4)
            {
                string name = (string)parameters[i];
                database.AddParameter(command, name, (SqlDbType)parameters[i + 1], (ParameterDirection)parameters[i + 3],
                                      name, DataRowVersion.Default, parameters[i + 2]);
            }
            return database.ExecuteDataSet(command);
        }
    }
}
