/*
 * Wraps the usp_Query stored procedure, which serves a parent-linked set of queries, user query
 * logs, tickets with comments, files and chat transcripts, and CP lookups by year, quarter, zone
 * and project. Each method builds its own set of named input parameters, always ending with @Flag,
 * and hands them to DataAccess.GetDataSet. The DataSet comes back unchanged, leaving callers to
 * read its tables. Many methods send exactly the same parameters, so the caller's flag alone
 * selects what the procedure does for them. All methods on an instance share one command field
 * passed by reference.
 */
using System.Data;
using System.Data.SqlClient;
using IxneNia.Model.Empanel;
using Microsoft.Practices.EnterpriseLibrary.Data;


namespace IxneNia.DAL.Empanel
{
    public class QueryDAL
    {
        /// <summary>
        /// Every method passes this field by ref, so whatever GetDataSet assigns to it is what the
        /// next call on the same instance starts from. Calls made through one instance all go
        /// through this single field.
        /// </summary>
        private System.Data.Common.DbCommand _sqlcommand = null;
        DataAccess dataAccess = new DataAccess();

        /// <summary>
        /// this method is used to Get Master Query
        /// </summary>
        /// <returns>QueryID,Query</returns>
        public DataSet GetMasterQuery(string flag)
        {
            // Sends only @Flag, exactly like GetAllQuery, so the two return different data only if
            // callers pass different flag values.
            DataSet ds = dataAccess.GetDataSet("usp_Query", ref _sqlcommand,
                                    "@Flag", SqlDbType.VarChar, flag, ParameterDirection.Input
                                     );
            return ds;
        }
        /// <summary>
        /// Same single-parameter list as GetMasterQuery; any difference in the rows returned comes
        /// from the flag.
        /// </summary>
        public DataSet GetAllQuery(string flag)
        {
            DataSet ds = dataAccess.GetDataSet("usp_Query", ref _sqlcommand,
                                    "@Flag", SqlDbType.VarChar, flag, ParameterDirection.Input
                                     );
            return ds;
        }
        /// <summary>
        /// Looks up by parent id plus flag, with the id declared as Int here, while the level
        /// lookups below declare the same kind of id as VarChar.
        /// </summary>
        public DataSet GetProjectCheck(int parentID, string flag)
        {
            DataSet ds = dataAccess.GetDataSet("usp_Query", ref _sqlcommand,
                                    "@ParentID", SqlDbType.Int, parentID, ParameterDirection.Input,
                                    "@Flag", SqlDbType.VarChar, flag, ParameterDirection.Input
                                     );
            return ds;
        }
        public DataSet AddMainQuery(string mainQuery, int queryTypeID, int parentID, string insertedBy, string flag)
        {
            DataSet ds = dataAccess.GetDataSet("usp_Query", ref _sqlcommand,
                                    "@QueryName", SqlDbType.VarChar, mainQuery, ParameterDirection.Input,
                                    "@QueryTypeID", SqlDbType.Int, queryTypeID, ParameterDirection.Input,
                                    "@ParentID", SqlDbType.Int, parentID, ParameterDirection.Input,
                                    "@InsertedBy", SqlDbType.VarChar, insertedBy, ParameterDirection.Input,
                                    "@Flag", SqlDbType.VarChar, flag, ParameterDirection.Input
                                     );
            return ds;
        }
        /// <summary>
        /// GetSubQuery, GetInnerQuery, GetNestedInnerQuery and GetInnerNestedInnerQuery all send
        /// the same two parameters: the parent id declared VarChar, and the flag. Each level is
        /// therefore reached only through the id and flag the caller supplies.
        /// </summary>
        public DataSet GetSubQuery(int parentID, string flag)
        {
            DataSet ds = dataAccess.GetDataSet("usp_Query", ref _sqlcommand,
                                    "@ParentID", SqlDbType.VarChar, parentID, ParameterDirection.Input,
                                    "@Flag", SqlDbType.VarChar, flag, ParameterDirection.Input
                                     );
            return ds;
        }
        /// <summary>
        /// Same parameters as GetSubQuery; only the caller's flag distinguishes this level from the
        /// others.
        /// </summary>
        public DataSet GetInnerQuery(int parentID, string flag)
        {
            DataSet ds = dataAccess.GetDataSet("usp_Query", ref _sqlcommand,
                                    "@ParentID", SqlDbType.VarChar, parentID, ParameterDirection.Input,
                                    "@Flag", SqlDbType.VarChar, flag, ParameterDirection.Input
                                     );
            return ds;
        }
        /// <summary>
        /// Same parameters as GetSubQuery; only the caller's flag distinguishes this level.
        /// </summary>
        public DataSet GetNestedInnerQuery(int parentID, string flag)
        {
            DataSet ds = dataAccess.GetDataSet("usp_Query", ref _sqlcommand,
                                    "@ParentID", SqlDbType.VarChar, parentID, ParameterDirection.Input,
                                    "@Flag", SqlDbType.VarChar, flag, ParameterDirection.Input
                                     );
            return ds;
        }
        /// <summary>
        /// Same parameters as GetSubQuery; only the flag separates this deepest level from the
        /// three above.
        /// </summary>
        public DataSet GetInnerNestedInnerQuery(int parentID, string flag)
        {
            DataSet ds = dataAccess.GetDataSet("usp_Query", ref _sqlcommand,
                                    "@ParentID", SqlDbType.VarChar, parentID, ParameterDirection.Input,
                                    "@Flag", SqlDbType.VarChar, flag, ParameterDirection.Input
                                     );
            return ds;
        }
        /// <returns>QueryID,QueryTypeID,ResponseType,Query,Response</returns>
        public DataSet GetQuery(Query query, string flag)
        {
            // Binds query.queryID to @ParentID, so the id of the selected query reaches the
            // procedure as a parent id. queryTypeID and emplID go along, all declared VarChar.
            DataSet ds = dataAccess.GetDataSet("usp_Query", ref _sqlcommand,
                                    "@QueryTypeID", SqlDbType.VarChar, query.queryTypeID, ParameterDirection.Input,
                                    "@ParentID", SqlDbType.VarChar, query.queryID, ParameterDirection.Input,
                                    "@EmplID", SqlDbType.VarChar, query.emplID, ParameterDirection.Input,
                                    "@Flag", SqlDbType.VarChar, flag, ParameterDirection.Input
                                     );
            return ds;
        }
        /// <summary>
        /// Logs a user's query with its type, description and IsQueryATicket value. SaveTicket
        /// sends these same four fields and adds the ticket description and file name.
        /// </summary>
        public DataSet SaveQuery(QueryLog queryData, string flag)
        {
            DataSet ds = dataAccess.GetDataSet("usp_Query", ref _sqlcommand,
                                    "@EmplID", SqlDbType.VarChar, queryData.EmplID, ParameterDirection.Input,
                                    "@QueryType", SqlDbType.VarChar, queryData.QueryType, ParameterDirection.Input,
                                    "@QueryDescription", SqlDbType.VarChar, queryData.QueryDescription, ParameterDirection.Input,
                                    "@IsQueryATicket", SqlDbType.VarChar, queryData.IsQueryATicket, ParameterDirection.Input,
                                    "@Flag", SqlDbType.VarChar, flag, ParameterDirection.Input
                                     );
            return ds;
        }
        /// <summary>
        /// Employee id and quarter narrow the lookup, and the resulting DataSet is passed back
        /// unread.
        /// </summary>
        public DataSet GetZoneForEmpl(string emplID, string quarter, string flag)
        {
            DataSet ds = dataAccess.GetDataSet("usp_Query", ref _sqlcommand,
                                    "@EmplID", SqlDbType.VarChar, emplID, ParameterDirection.Input,
                                    "@Quarter", SqlDbType.VarChar, quarter, ParameterDirection.Input,
                                    "@Flag", SqlDbType.VarChar, flag, ParameterDirection.Input
                                     );
            return ds;
        }
        public DataSet GetCPProjects(string emplID, string zone, string quarter, string flag)
        {
            DataSet ds = dataAccess.GetDataSet("usp_Query", ref _sqlcommand,
                                    "@EmplID", SqlDbType.VarChar, emplID, ParameterDirection.Input,
                                    "@Zone", SqlDbType.VarChar, zone, ParameterDirection.Input,
                                    "@Quarter", SqlDbType.VarChar, quarter, ParameterDirection.Input,
                                    "@Flag", SqlDbType.VarChar, flag, ParameterDirection.Input
                                     );
            return ds;
        }
        public DataSet GetCPProjectswithoutQuarter(string emplID, string zone, string flag)
        {
            // Leaves @Quarter out of the parameter list entirely instead of sending an empty
            // value.
            DataSet ds = dataAccess.GetDataSet("usp_Query", ref _sqlcommand,
                                    "@EmplID", SqlDbType.VarChar, emplID, ParameterDirection.Input,
                                    "@Zone", SqlDbType.VarChar, zone, ParameterDirection.Input,
                                    "@Flag", SqlDbType.VarChar, flag, ParameterDirection.Input
                                     );
            return ds;
        }
        public DataSet GetCPYear(string emplID, string flag)
        {
            // Sends just the employee id and flag; GetCPQuarter sends the same pair plus @Year.
            DataSet ds = dataAccess.GetDataSet("usp_Query", ref _sqlcommand,
                                    "@EmplID", SqlDbType.VarChar, emplID, ParameterDirection.Input,
                                    "@Flag", SqlDbType.VarChar, flag, ParameterDirection.Input
                                     );
            return ds;
        }
        public DataSet GetCPQuarter(string emplID, string year, string flag)
        {
            // Adds the year to the employee lookup, with the year passed as a string, not a
            // number.
            DataSet ds = dataAccess.GetDataSet("usp_Query", ref _sqlcommand,
                                    "@EmplID", SqlDbType.VarChar, emplID, ParameterDirection.Input,
                                    "@Year", SqlDbType.VarChar, year, ParameterDirection.Input,
                                    "@Flag", SqlDbType.VarChar, flag, ParameterDirection.Input
                                     );
            return ds;
        }
        /// <summary>
        /// Narrows by employee, quarter and project together, with all three declared VarChar.
        /// </summary>
        public DataSet GetCPBooking(string emplID, string quarter, string project, string flag)
        {
            DataSet ds = dataAccess.GetDataSet("usp_Query", ref _sqlcommand,
                                    "@EmplID", SqlDbType.VarChar, emplID, ParameterDirection.Input,
                                    "@Quarter", SqlDbType.VarChar, quarter, ParameterDirection.Input,
                                    "@Project", SqlDbType.VarChar, project, ParameterDirection.Input,
                                    "@Flag", SqlDbType.VarChar, flag, ParameterDirection.Input
                                     );
            return ds;
        }
        public DataSet GetQueryID(string parentID, string flag)
        {
            // The argument named parentID is bound to @QueryID, not @ParentID. GetMainQuery sends
            // the same parameter pair, so the two differ only by flag.
            DataSet ds = dataAccess.GetDataSet("usp_Query", ref _sqlcommand,
                                    "@QueryID", SqlDbType.VarChar, parentID, ParameterDirection.Input,
                                    "@Flag", SqlDbType.VarChar, flag, ParameterDirection.Input
                                     );
            return ds;
        }
        public DataSet GetProjects(string zone, string flag)
        {
            // Lookup by zone alone with no employee id, unlike GetCPProjects, which also sends the
            // employee and quarter.
            DataSet ds = dataAccess.GetDataSet("usp_Query", ref _sqlcommand,
                                    "@Zone", SqlDbType.VarChar, zone, ParameterDirection.Input,
                                    "@Flag", SqlDbType.VarChar, flag, ParameterDirection.Input
                                     );
            return ds;
        }
        public DataSet SaveTicket(QueryLog queryData, string flag)
        {
            // The first four parameters match SaveQuery. Only the flag and the two extra inputs,
            // TicketDescription and the file name taken from queryData.Filename, set a ticket
            // apart from a plain query log.
            DataSet ds = dataAccess.GetDataSet("usp_Query", ref _sqlcommand,
                                    "@EmplID", SqlDbType.VarChar, queryData.EmplID, ParameterDirection.Input,
                                    "@QueryType", SqlDbType.VarChar, queryData.QueryType, ParameterDirection.Input,
                                    "@QueryDescription", SqlDbType.VarChar, queryData.QueryDescription, ParameterDirection.Input,
                                    "@IsQueryATicket", SqlDbType.VarChar, queryData.IsQueryATicket, ParameterDirection.Input,
                                    "@TicketDescription", SqlDbType.VarChar, queryData.TicketDescription, ParameterDirection.Input,
                                    "@FileName", SqlDbType.VarChar, queryData.Filename, ParameterDirection.Input,
                                    "@Flag", SqlDbType.VarChar, flag, ParameterDirection.Input
                                     );
            return ds;
        }

        public DataSet GetQueries(string userID, string flag)
        {
            DataSet ds = dataAccess.GetDataSet("usp_Query", ref _sqlcommand,
                                    "@EmplID", SqlDbType.VarChar, userID, ParameterDirection.Input,
                                    "@Flag", SqlDbType.VarChar, flag, ParameterDirection.Input
                                     );
            return ds;
        }

        public DataSet SaveComment(int ticketID, string comment, string userID, string flag)
        {
            DataSet ds = dataAccess.GetDataSet("usp_Query", ref _sqlcommand,
                                    "@TicketID", SqlDbType.Int, ticketID, ParameterDirection.Input,
                                    "@Comment", SqlDbType.VarChar, comment, ParameterDirection.Input,
                                    "@EmplID", SqlDbType.VarChar, userID, ParameterDirection.Input,
                                    "@Flag", SqlDbType.VarChar, flag, ParameterDirection.Input
                                     );
            return ds;
        }

        /// <summary>
        /// Same four parameters as SaveComment; the flag alone makes this a close rather than a
        /// comment or an escalation.
        /// </summary>
        public DataSet CloseQuery(int ticketID, string comment, string userID, string flag)
        {
            DataSet ds = dataAccess.GetDataSet("usp_Query", ref _sqlcommand,
                                    "@TicketID", SqlDbType.Int, ticketID, ParameterDirection.Input,
                                    "@Comment", SqlDbType.VarChar, comment, ParameterDirection.Input,
                                    "@EmplID", SqlDbType.VarChar, userID, ParameterDirection.Input,
                                    "@Flag", SqlDbType.VarChar, flag, ParameterDirection.Input
                                     );
            return ds;
        }

        /// <summary>
        /// Same four parameters as SaveComment and CloseQuery; the flag alone selects escalation.
        /// </summary>
        public DataSet EscalateQuery(int ticketID, string comment, string userID, string flag)
        {
            DataSet ds = dataAccess.GetDataSet("usp_Query", ref _sqlcommand,
                                    "@TicketID", SqlDbType.Int, ticketID, ParameterDirection.Input,
                                    "@Comment", SqlDbType.VarChar, comment, ParameterDirection.Input,
                                    "@EmplID", SqlDbType.VarChar, userID, ParameterDirection.Input,
                                    "@Flag", SqlDbType.VarChar, flag, ParameterDirection.Input
                                     );
            return ds;
        }

        /// <summary>
        /// Employee-scoped ticket lookup; which tickets and columns come back is decided by the
        /// procedure for this flag.
        /// </summary>
        public DataSet GetTicketData(string emplID, string flag)
        {
            DataSet ds = dataAccess.GetDataSet("usp_Query", ref _sqlcommand,
                                    "@EmplID", SqlDbType.VarChar, emplID, ParameterDirection.Input,
                                    "@Flag", SqlDbType.VarChar, flag, ParameterDirection.Input
                                     );
            return ds;
        }

        /// <summary>
        /// Sends twelve fields of the Ticket plus the employee id and flag, fourteen parameters in
        /// all, every one declared VarChar. ticketID is not among them, so any id for the new
        /// ticket has to be read from the returned DataSet.
        /// </summary>
        public DataSet GenerateTicket(Ticket queryJson, string emplID, string flag)
        {
            DataSet ds = dataAccess.GetDataSet("usp_Query", ref _sqlcommand,
                                    "@Subject", SqlDbType.VarChar, queryJson.subject, ParameterDirection.Input,
                                    "@Description", SqlDbType.VarChar, queryJson.description, ParameterDirection.Input,
                                    "@Filename", SqlDbType.VarChar, queryJson.filename, ParameterDirection.Input,
                                    "@SPOC", SqlDbType.VarChar, queryJson.spoc, ParameterDirection.Input,
                                    "@Project", SqlDbType.VarChar, queryJson.project, ParameterDirection.Input,
                                    "@WONumber", SqlDbType.VarChar, queryJson.woNumber, ParameterDirection.Input,
                                    "@FlatNumber", SqlDbType.VarChar, queryJson.flatNumber, ParameterDirection.Input,
                                    "@CustomerPhoneNumber", SqlDbType.VarChar, queryJson.customerPhoneNumber, ParameterDirection.Input,
                                    "@LastQuestion", SqlDbType.VarChar, queryJson.lastQuestion, ParameterDirection.Input,
                                    "@Zone", SqlDbType.VarChar, queryJson.zone, ParameterDirection.Input,
                                    "@SFDCID", SqlDbType.VarChar, queryJson.sfdcID, ParameterDirection.Input,
                                    "@FlatCode", SqlDbType.VarChar, queryJson.flatCode, ParameterDirection.Input,
                                    "@EmplID", SqlDbType.VarChar, emplID, ParameterDirection.Input,
                                    "@Flag", SqlDbType.VarChar, flag, ParameterDirection.Input
                                     );
            return ds;
        }

        public DataSet SaveCPComment(Ticket queryJson, string emplID, string flag)
        {
            // Takes the comment text from queryJson.lastComment and the ticket id from the Ticket,
            // declared VarChar, whereas SaveComment sends an int declared Int. An attached file
            // name goes along as @FileName.
            DataSet ds = dataAccess.GetDataSet("usp_Query", ref _sqlcommand,
                                    "@EmplID", SqlDbType.VarChar, emplID, ParameterDirection.Input,
                                    "@TicketID", SqlDbType.VarChar, queryJson.ticketID, ParameterDirection.Input,
                                    "@Comment", SqlDbType.VarChar, queryJson.lastComment, ParameterDirection.Input,
                                    "@FileName", SqlDbType.VarChar, queryJson.filename, ParameterDirection.Input,
                                    "@Flag", SqlDbType.VarChar, flag, ParameterDirection.Input
                                     );
            return ds;
        }

        

        /// <summary>
        /// Stores a chat file name against a ticket and employee; GetChatData later passes a chat
        /// file name and ticket id back in.
        /// </summary>
        public DataSet SaveChatFilename(string ticketID, string emplID, string chatFilename, string flag)
        {
            DataSet ds = dataAccess.GetDataSet("usp_Query", ref _sqlcommand,
                                    "@TicketID", SqlDbType.VarChar, ticketID, ParameterDirection.Input,
                                    "@ChatFilename", SqlDbType.VarChar, chatFilename, ParameterDirection.Input,
                                    "@EmplID", SqlDbType.VarChar, emplID, ParameterDirection.Input,
                                    "@Flag", SqlDbType.VarChar, flag, ParameterDirection.Input
                                     );
            return ds;
        }

        public DataSet GetChatData(Ticket queryData, string fileType, string flag)
        {
            DataSet ds = dataAccess.GetDataSet("usp_Query", ref _sqlcommand,
                                    "@ChatFileName", SqlDbType.VarChar, queryData.chatFilename, ParameterDirection.Input,
                                    "@TicketID", SqlDbType.VarChar, queryData.ticketID, ParameterDirection.Input,
                                    "@FileType", SqlDbType.VarChar, fileType, ParameterDirection.Input,
                                    "@Flag", SqlDbType.VarChar, flag, ParameterDirection.Input
                                     );
            return ds;
        }

        /// <summary>
        /// Reads by file name and ticket id, with fileType passed through unchanged, mirroring
        /// GetChatData.
        /// </summary>
        public DataSet GetFileData(Ticket queryData, string fileType, string flag)
        {
            DataSet ds = dataAccess.GetDataSet("usp_Query", ref _sqlcommand,
                                    "@FileName", SqlDbType.VarChar, queryData.filename, ParameterDirection.Input,
                                    "@TicketID", SqlDbType.VarChar, queryData.ticketID, ParameterDirection.Input,
                                    "@FileType", SqlDbType.VarChar, fileType, ParameterDirection.Input,
                                    "@Flag", SqlDbType.VarChar, flag, ParameterDirection.Input
                                     );
            return ds;
        }

        /// <summary>
        /// Sends only the ticket id and flag, with no user or comment, unlike CloseQuery.
        /// </summary>
        public DataSet CloseTicket(string ticketID, string flag)
        {
            DataSet ds = dataAccess.GetDataSet("usp_Query", ref _sqlcommand,
                                    "@TicketID", SqlDbType.VarChar, ticketID, ParameterDirection.Input,
                                    "@Flag", SqlDbType.VarChar, flag, ParameterDirection.Input
                                     );
            return ds;
        }

        /// <summary>
        /// Sends no ticket, user or date, so which tickets this affects is decided entirely inside
        /// the procedure for the given flag.
        /// </summary>
        public DataSet CloseLateTickets(string flag)
        {
            DataSet ds = dataAccess.GetDataSet("usp_Query", ref _sqlcommand,
                                    "@Flag", SqlDbType.VarChar, flag, ParameterDirection.Input
                                     );
            return ds;
        }
        /// <summary>
        /// Pairs an employee id with a ticket id in one lookup, both declared VarChar.
        /// </summary>
        public DataSet GetCPEmailAndName(string emplID, string ticketID, string flag)
        {
            DataSet ds = dataAccess.GetDataSet("usp_Query", ref _sqlcommand,
                                    "@EmplID", SqlDbType.VarChar, emplID, ParameterDirection.Input,
                                    "@TicketID", SqlDbType.VarChar, ticketID, ParameterDirection.Input,
                                    "@Flag", SqlDbType.VarChar, flag, ParameterDirection.Input
                                     );
            return ds;
        }
        /// <summary>
        /// Sends only the ticket id, as a string, with no comment or user, unlike EscalateQuery.
        /// </summary>
        public DataSet EscalateQueryFromCP(string ticketID, string flag)
        {
            DataSet ds = dataAccess.GetDataSet("usp_Query", ref _sqlcommand,
                                    "@TicketID", SqlDbType.VarChar, ticketID, ParameterDirection.Input,
                                    "@Flag", SqlDbType.VarChar, flag, ParameterDirection.Input
                                     );
            return ds;
        }

        /// <summary>
        /// Same parameter pair as GetQueryID, so the flag alone separates the two.
        /// </summary>
        public DataSet GetMainQuery(string queryID, string flag)
        {
            DataSet ds = dataAccess.GetDataSet("usp_Query", ref _sqlcommand,
                                    "@QueryID", SqlDbType.VarChar, queryID, ParameterDirection.Input,
                                    "@Flag", SqlDbType.VarChar, flag, ParameterDirection.Input
                                     );
            return ds;
        }

        /// <summary>
        /// Returns the DataSet for the caller to inspect; nothing here decides whether a ticket
        /// counts as escalated.
        /// </summary>
        public DataSet CheckEscalation(string ticketID, string flag)
        {
            DataSet ds = dataAccess.GetDataSet("usp_Query", ref _sqlcommand,
                                    "@TicketID", SqlDbType.VarChar, ticketID, ParameterDirection.Input,
                                    "@Flag", SqlDbType.VarChar, flag, ParameterDirection.Input
                                     );
            return ds;
        }
        /// <summary>
        /// Ticket id in, DataSet out; callers must read the employee id from its tables themselves.
        /// </summary>
        public DataSet GetEmplID(string ticketID, string flag)
        {
            DataSet ds = dataAccess.GetDataSet("usp_Query", ref _sqlcommand,
                                    "@TicketID", SqlDbType.VarChar, ticketID, ParameterDirection.Input,
                                    "@Flag", SqlDbType.VarChar, flag, ParameterDirection.Input
                                     );
            return ds;
        }



    }
}
