/*
 * Sends one-time-password data to the usp_EOI stored procedure through the DataAccess helper. Both
 * methods pass the same four inputs: employee id, mobile number, OTP and flag. The caller's flag
 * is therefore the only thing that separates issuing an OTP from checking one. ValidateOTP then
 * reads a single Status value out of the result, while InsertOTP hands the whole DataSet back.
 */
using System.Data;
using System.Data.SqlClient;
using IxneNia.Model.Empanel;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Web.Configuration;
using System.Data.Common;


namespace IxneNia.DAL.Empanel
{
    public class EOIDAL
    {
        /// <summary>
        /// Every GetDataSet call passes this field by ref, so whatever the helper assigns to it
        /// stays on this instance and is what the next call starts from.
        /// </summary>
        private System.Data.Common.DbCommand _sqlcommand = null;
        DataAccess dataAccess = new DataAccess();
        #region Method
        public DataSet InsertOTP(mEOI obj, string flag)
        {
            DataSet ds = dataAccess.GetDataSet("usp_EOI", ref _sqlcommand,
                                    "@EmplId", SqlDbType.VarChar, obj.EmplId, ParameterDirection.Input,
                                    "@Mobile", SqlDbType.VarChar, obj.Mobile, ParameterDirection.Input,
                                    "@OTPNo", SqlDbType.VarChar, obj.OTPNo, ParameterDirection.Input,
                                    "@flag", SqlDbType.VarChar, flag, ParameterDirection.Input
                                     );
            return ds;
        }

        public string ValidateOTP(mEOI obj, string flag)
        {
            DataSet ds = dataAccess.GetDataSet("usp_EOI", ref _sqlcommand,
                                    "@EmplId", SqlDbType.VarChar, obj.EmplId, ParameterDirection.Input,
                                    "@Mobile", SqlDbType.VarChar, obj.Mobile, ParameterDirection.Input,
                                    "@OTPNo", SqlDbType.VarChar, obj.OTPNo, ParameterDirection.Input,
                                    "@flag", SqlDbType.VarChar, flag, ParameterDirection.Input
                                     );
            // Takes the Status column of the first row of the first table. A result with no table,
            // no row or no Status column throws rather than returning a value, and a database null
            // comes back as an empty string.
            return ds.Tables[0].Rows[0]["Status"].ToString();
        }
        #endregion
    }
}
