/*
 * Passes one event notification record to the usp_EventNotification stored procedure and hands the
 * procedure's DataSet straight back to the caller. Every model field, including the send and
 * schedule values and the sent and active markers, is declared as a VarChar input. The caller's
 * flag is sent last.
 */
using System.Web;
using System.Data;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;

namespace IxneNia.DAL.Empanel
{
    public class EventNotificationDAL
    {
        /// <summary>
        /// Passed by ref on each call, so a command GetDataSet stores here persists on this
        /// instance between calls.
        /// </summary>
        private DbCommand _sqlcommand = null;
        DataAccess dataAccess = new DataAccess();

        #region Method
        /// <summary>
        /// All ten parameters are sent on every call whatever the flag, so even a flag that only
        /// reads data receives the whole model. The returned DataSet is not inspected here, and
        /// callers must read its tables themselves.
        /// </summary>
        public DataSet EventNotificationData(IxneNia.Model.Empanel.mEventNotification obj, string flag)
        {
            DataSet ds = dataAccess.GetDataSet("usp_EventNotification", ref _sqlcommand,
                                    "@EventNotificationID", SqlDbType.VarChar, obj.EventNotificationID, ParameterDirection.Input,
                                    "@EventID", SqlDbType.VarChar, obj.EventID, ParameterDirection.Input,
                                    "@NotificationTitle", SqlDbType.VarChar, obj.NotificationTitle, ParameterDirection.Input,
                                    "@NotificationSubTilte", SqlDbType.VarChar, obj.NotificationSubTilte, ParameterDirection.Input,
                                    "@NotificationSendOn", SqlDbType.VarChar, obj.NotificationSendOn, ParameterDirection.Input,
                                    "@NotificationScheduledFor", SqlDbType.VarChar, obj.NotificationScheduledFor, ParameterDirection.Input,
                                    "@NotificationHasSend", SqlDbType.VarChar, obj.NotificationHasSend, ParameterDirection.Input,
                                    "@Active", SqlDbType.VarChar, obj.Active, ParameterDirection.Input,
                                    "@InsertedBy", SqlDbType.VarChar, obj.InsertedBy, ParameterDirection.Input,
                                    "@flag", SqlDbType.VarChar, flag, ParameterDirection.Input
                                     );
            return ds;
        }
        #endregion
    }
}
