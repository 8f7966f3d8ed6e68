using System;
using System.Data;
using System.Linq;
using IxneNia.DAL.Empanel;
using IxneNia.Model.Empanel;
using Xunit;

namespace IxneNia.DAL.Tests
{
    public class QueryDALTests
    {
        private readonly QueryDAL dal = new QueryDAL();

        private static DataRowCollection Rows(DataSet ds)
        {
            return ds.Tables[0].Rows;
        }

        private static int[] Column(DataSet ds, string name)
        {
            return Rows(ds).Cast<DataRow>().Select(r => Convert.ToInt32(r[name])).ToArray();
        }

        private int NewTicket(string emplId, string flag, string isQueryATicket, string ticketDescription = null, string fileName = null)
        {
            QueryLog log = new QueryLog
            {
                EmplID = emplId, QueryType = "Possession", QueryDescription = "When is possession?",
                IsQueryATicket = isQueryATicket, TicketDescription = ticketDescription, Filename = fileName
            };
            DataRow saved = Rows(flag == "SaveTicket" ? dal.SaveTicket(log, flag) : dal.SaveQuery(log, flag))[0];
            Assert.NotEqual(DBNull.Value, saved["QueryLogID"]);
            return saved["TicketID"] == DBNull.Value ? 0 : Convert.ToInt32(saved["TicketID"]);
        }

        [Fact]
        public void Query_tree_is_read_level_by_level()
        {
            string by = Sql.NewId();
            Func<string, int, int, int> add = (name, type, parent) =>
                Convert.ToInt32(Rows(dal.AddMainQuery(name, type, parent, by, "AddMainQuery"))[0]["QueryID"]);
            int top = add(by, 1, 0);
            int child = add("Booking", 2, top);
            int grandchild = add("Payment", 3, child);
            int greatGrandchild = add("Refund", 4, grandchild);
            Sql.Run("UPDATE QueryMaster q SET q.Response = 'Call the SPOC', q.ResponseType = 'Text' WHERE q.QueryID = @p0", grandchild);

            Assert.Contains(top, Column(dal.GetMasterQuery("GetMasterQuery"), "QueryID"));
            Assert.DoesNotContain(child, Column(dal.GetMasterQuery("GetMasterQuery"), "QueryID"));
            DataRow[] all = Rows(dal.GetAllQuery("GetAllQuery")).Cast<DataRow>().Where(r => (string)r["Query"] == "Refund").ToArray();
            Assert.Contains(all, r => Convert.ToInt32(r["QueryID"]) == greatGrandchild && Convert.ToInt32(r["ParentID"]) == grandchild);
            Assert.Equal(2, Convert.ToInt32(Rows(dal.GetProjectCheck(child, "GetProjectCheck"))[0]["QueryTypeID"]));
            Assert.Equal(new[] { child }, Column(dal.GetSubQuery(top, "GetSubQuery"), "QueryID"));
            Assert.Equal(new[] { grandchild }, Column(dal.GetInnerQuery(child, "GetInnerQuery"), "QueryID"));
            Assert.Equal(new[] { greatGrandchild }, Column(dal.GetNestedInnerQuery(grandchild, "GetNestedInnerQuery"), "QueryID"));
            Assert.Empty(Rows(dal.GetInnerNestedInnerQuery(greatGrandchild, "GetInnerNestedInnerQuery")));

            DataRow answer = Rows(dal.GetQuery(new Query { queryID = child, queryTypeID = 2, emplID = by }, "GetQuery")).Cast<DataRow>().Single();
            Assert.Equal(new object[] { grandchild, 3, "Payment", "Call the SPOC", "Text" },
                         new[] { answer["QueryID"], answer["QueryTypeID"], answer["Query"], answer["Response"], answer["ResponseType"] });
            DataRow main = Rows(dal.GetMainQuery(child.ToString(), "GetMainQuery"))[0];
            Assert.Equal(new object[] { "Booking", top, by }, new[] { main["Query"], main["ParentID"], main["InsertedBy"] });
            DataRow ofGrandchild = Rows(dal.GetQueryID(grandchild.ToString(), "GetQueryID"))[0];
            Assert.Equal(new object[] { grandchild, child }, new[] { ofGrandchild["QueryID"], ofGrandchild["ParentID"] });
        }

        [Fact]
        public void A_flag_that_no_branch_knows_returns_no_table()
        {
            Assert.Empty(dal.GetAllQuery("NoSuchFlag").Tables);
        }

        [Fact]
        public void Saved_queries_are_logged_and_raise_a_ticket_only_when_asked()
        {
            string emplId = Sql.NewId();
            Assert.Equal(0, NewTicket(emplId, "SaveQuery", "No"));
            int fromQuery = NewTicket(emplId, "SaveQuery", "Yes");
            int fromTicket = NewTicket(emplId, "SaveTicket", "Yes", "Possession is late", "letter.pdf");

            Assert.Equal(3, Rows(dal.GetQueries(emplId, "GetQueries")).Count);
            DataSet ticketData = dal.GetTicketData(emplId, "GetTicketData");
            DataRowCollection tickets = Rows(ticketData);
            Assert.Equal(new[] { fromTicket, fromQuery }, Column(ticketData, "TicketID"));
            Assert.Equal(new object[] { "Possession", "Possession is late", "Open" }, new[] { tickets[0]["Subject"], tickets[0]["Description"], tickets[0]["Status"] });
            Assert.Equal("When is possession?", tickets[1]["Description"]);
            DataTable files = Sql.Run("SELECT f.TicketID, f.FileName, f.FileType FROM TicketFile f WHERE f.TicketID IN (@p0, @p1)", fromQuery, fromTicket);
            Assert.Equal(new object[] { fromTicket, "letter.pdf", "Attachment" }, files.Rows.Cast<DataRow>().Single().ItemArray);
        }

        [Fact]
        public void Comment_escalate_and_close_follow_up_a_ticket()
        {
            string emplId = Sql.NewId();
            int ticketId = NewTicket(emplId, "SaveTicket", "Yes");

            Assert.Equal("Open", Rows(dal.SaveComment(ticketId, "Any news?", emplId, "SaveComment"))[0]["Status"]);
            Assert.Equal(true, Rows(dal.EscalateQuery(ticketId, "Still waiting", emplId, "EscalateQuery"))[0]["IsEscalated"]);
            Assert.Equal("Closed", Rows(dal.CloseQuery(ticketId, "Resolved", emplId, "CloseQuery"))[0]["Status"]);

            DataRow ticket = Rows(dal.GetTicketData(emplId, "GetTicketData"))[0];
            Assert.Equal(new object[] { ticketId, "Closed", true }, new[] { ticket["TicketID"], ticket["Status"], ticket["IsEscalated"] });
            Assert.Equal(3L, Sql.Run("SELECT COUNT(*) FROM TicketComment c WHERE c.TicketID = @p0 AND c.EmplID = @p1", ticketId, emplId).Rows[0][0]);
        }
    }
}
