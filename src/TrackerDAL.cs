/*
 * Records app usage through the usp_AppTracker stored procedure. One method logs a push
 * notification against a user name and identifier, and the other logs a module view together with
 * a region. Both send mTracker fields as VarChar inputs alongside the caller's flag and return the
 * procedure's DataSet unread. They share one command field passed by reference.
 */
using System.Data;
using System.Data.SqlClient;
using IxneNia.Model.Empanel;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Web.Configuration;


namespace IxneNia.DAL.Empanel
{
    public class TrackerDAL
    {
        /// <summary>
        /// Passed by ref to GetDataSet from both methods, so a command stored here by one call is
        /// what the next call on this instance starts from.
        /// </summary>
        private System.Data.Common.DbCommand _sqlcommand = null;
        DataAccess dataAccess = new DataAccess();

        /// <summary>
        /// SP to push Push Notfication In Tracker
        /// </summary>
        /// <returns>DateSet</returns>
        public DataSet PushNotificationTracker(mTracker obj, string flag)
        {
            // Sends NotificationId where PushProjectTracker sends Module and Region. JsonData is
            // passed through as text and is not parsed or checked here.
            DataSet ds = dataAccess.GetDataSet("usp_AppTracker", ref _sqlcommand,
                                    "@UserName", SqlDbType.VarChar, obj.UserName, ParameterDirection.Input,
                                    "@Identifier", SqlDbType.VarChar, obj.Identifier, ParameterDirection.Input,
                                    "@NotificationId", SqlDbType.VarChar, obj.NotificationId, ParameterDirection.Input,
                                    "@JsonData", SqlDbType.VarChar, obj.JsonData, ParameterDirection.Input,
                                    "@flag", SqlDbType.VarChar, flag, ParameterDirection.Input
                                     );
            return ds;
        }

        /// <summary>
        /// SP to push Project View Tracker
        /// </summary>
        /// <returns>DateSet</returns>
        public DataSet PushProjectTracker(mTracker obj, string flag)
        {
            // @Region is added after @flag, the only parameter list in these files where @flag is
            // not last.
            DataSet ds = dataAccess.GetDataSet("usp_AppTracker", ref _sqlcommand,
                                    "@UserName", SqlDbType.VarChar, obj.UserName, ParameterDirection.Input,
                                    "@Identifier", SqlDbType.VarChar, obj.Identifier, ParameterDirection.Input,
                                    "@Module", SqlDbType.VarChar, obj.Module, ParameterDirection.Input,
                                    "@JsonData", SqlDbType.VarChar, obj.JsonData, ParameterDirection.Input,
                                    "@flag", SqlDbType.VarChar, flag, ParameterDirection.Input,
                                    "@Region", SqlDbType.VarChar, obj.Region, ParameterDirection.Input
                                     );
            return ds;
        }

    }
}
