/*
 * Exercises QueryDAL against the database, one flag per call, in three areas. The first is a
 * four-level query tree read level by level. The second is employee queries and tickets followed
 * up by comment, escalation and close. The third is CP bookings and CP tickets with their files.
 * Every call returns a DataSet whose first table the helpers read, and Sql.Run seeds or checks
 * rows no DAL call reaches. Each test keys its rows on a new id, so exact counts and lists stay
 * true while tests share one database.
 */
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

        /// <summary>
        /// Tables[0] throws when a result has no table, as an unknown flag gives. That case is
        /// therefore tested without this helper.
        /// </summary>
        private static DataRowCollection Rows(DataSet ds)
        {
            return ds.Tables[0].Rows;
        }

        /// <summary>The first column of the first table, as text.</summary>
        private static string[] Values(DataSet ds)
        {
            // Convert.ToString turns numbers into text and DBNull into an empty string, so ids
            // compare with the ToString of the ints.
            return Rows(ds).Cast<DataRow>().Select(r => Convert.ToString(r[0])).ToArray();
        }

        /// <summary>
        /// Saves one Possession query, through SaveTicket when flag is SaveTicket and through
        /// SaveQuery otherwise. It asserts that a log row was written. It returns the raised
        /// ticket's id, or 0 when TicketID comes back NULL, as with IsQueryATicket "No".
        /// </summary>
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
            // Adds a QueryMaster entry with the given text, type and parent id, and returns its
            // new QueryID. An entry with parent 0 shows up in GetMasterQuery, and its child does
            // not.
            Func<string, int, int, int> add = (name, type, parent) =>
                Convert.ToInt32(Rows(dal.AddMainQuery(name, type, parent, by, "AddMainQuery"))[0]["QueryID"]);
            int top = add(by, 1, 0);
            int child = add("Booking", 2, top);
            int grandchild = add("Payment", 3, child);
            int greatGrandchild = add("Refund", 4, grandchild);
            // Only the grandchild gets a response, written directly since no DAL call sets one.
            // GetQuery returns it below.
            Sql.Run("UPDATE QueryMaster q SET q.Response = 'Call the SPOC', q.ResponseType = 'Text' WHERE q.QueryID = @p0", grandchild);

            Assert.Contains(top.ToString(), Values(dal.GetMasterQuery("GetMasterQuery")));
            Assert.DoesNotContain(child.ToString(), Values(dal.GetMasterQuery("GetMasterQuery")));
            // GetAllQuery returns every entry with its parent, including other tests' trees. That
            // is why the Refund rows are filtered and Contains is used rather than equality.
            DataRow[] all = Rows(dal.GetAllQuery("GetAllQuery")).Cast<DataRow>().Where(r => (string)r["Query"] == "Refund").ToArray();
            Assert.Contains(all, r => Convert.ToInt32(r["QueryID"]) == greatGrandchild && Convert.ToInt32(r["ParentID"]) == grandchild);
            // GetProjectCheck returns the type of the entry asked for, 2 for the child.
            Assert.Equal(2, Convert.ToInt32(Rows(dal.GetProjectCheck(child, "GetProjectCheck"))[0]["QueryTypeID"]));
            // Each level read returns the direct children of the id given: top gives child, child
            // gives grandchild, and grandchild gives greatGrandchild. There is nothing below the
            // fourth level.
            Assert.Equal(new[] { child.ToString() }, Values(dal.GetSubQuery(top, "GetSubQuery")));
            Assert.Equal(new[] { grandchild.ToString() }, Values(dal.GetInnerQuery(child, "GetInnerQuery")));
            Assert.Equal(new[] { greatGrandchild.ToString() }, Values(dal.GetNestedInnerQuery(grandchild, "GetNestedInnerQuery")));
            Assert.Empty(Rows(dal.GetInnerNestedInnerQuery(greatGrandchild, "GetInnerNestedInnerQuery")));

            // GetQuery for the child answers with its single child row, including the response set
            // above. Single fails if more than one row comes back.
            DataRow answer = Rows(dal.GetQuery(new Query { queryID = child, queryTypeID = 2, emplID = by }, "GetQuery")).Cast<DataRow>().Single();
            Assert.Equal(new object[] { grandchild, 3, "Payment", "Call the SPOC", "Text" },
                         new[] { answer["QueryID"], answer["QueryTypeID"], answer["Query"], answer["Response"], answer["ResponseType"] });
            // GetMainQuery and GetQueryID take the id as text and return that entry's own row with
            // its parent.
            DataRow main = Rows(dal.GetMainQuery(child.ToString(), "GetMainQuery"))[0];
            Assert.Equal(new object[] { "Booking", top, by }, new[] { main["Query"], main["ParentID"], main["InsertedBy"] });
            DataRow ofGrandchild = Rows(dal.GetQueryID(grandchild.ToString(), "GetQueryID"))[0];
            Assert.Equal(new object[] { grandchild, child }, new[] { ofGrandchild["QueryID"], ofGrandchild["ParentID"] });
        }

        [Fact]
        public void A_flag_that_no_branch_knows_returns_no_table()
        {
            // A flag the procedure does not handle yields no result set, so the DataSet has no
            // table at all rather than an empty one.
            Assert.Empty(dal.GetAllQuery("NoSuchFlag").Tables);
        }

        [Fact]
        public void Saved_queries_are_logged_and_raise_a_ticket_only_when_asked()
        {
            string emplId = Sql.NewId();
            // "No" logs the query but raises no ticket, so NewTicket gives 0. "Yes" raises one
            // through either flag.
            Assert.Equal(0, NewTicket(emplId, "SaveQuery", "No"));
            int fromQuery = NewTicket(emplId, "SaveQuery", "Yes");
            int fromTicket = NewTicket(emplId, "SaveTicket", "Yes", "Possession is late", "letter.pdf");

            // All three saves are logged, whether or not they raised a ticket.
            Assert.Equal(3, Rows(dal.GetQueries(emplId, "GetQueries")).Count);
            DataSet ticketData = dal.GetTicketData(emplId, "GetTicketData");
            DataRowCollection tickets = Rows(ticketData);
            // GetTicketData lists just the two tickets, in reverse order of saving, with the
            // ticket id in the first column.
            Assert.Equal(new[] { fromTicket.ToString(), fromQuery.ToString() }, Values(ticketData));
            // The subject is the query type. The description is the ticket description when one is
            // given, and the query text otherwise.
            Assert.Equal(new object[] { "Possession", "Possession is late", "Open" }, new[] { tickets[0]["Subject"], tickets[0]["Description"], tickets[0]["Status"] });
            Assert.Equal("When is possession?", tickets[1]["Description"]);
            // Only the ticket saved with a file name gets a TicketFile row, of type Attachment.
            // Selecting over both ids shows the other ticket has none.
            DataTable files = Sql.Run("SELECT f.TicketID, f.FileName, f.FileType FROM TicketFile f WHERE f.TicketID IN (@p0, @p1)", fromQuery, fromTicket);
            Assert.Equal(new object[] { fromTicket, "letter.pdf", "Attachment" }, files.Rows.Cast<DataRow>().Single().ItemArray);
        }

        [Fact]
        public void Comment_escalate_and_close_follow_up_a_ticket()
        {
            string emplId = Sql.NewId();
            int ticketId = NewTicket(emplId, "SaveTicket", "Yes");

            // Each follow-up returns the ticket's state after it. A comment leaves it Open,
            // escalation sets IsEscalated, and closing sets Closed.
            Assert.Equal("Open", Rows(dal.SaveComment(ticketId, "Any news?", emplId, "SaveComment"))[0]["Status"]);
            Assert.Equal(true, Rows(dal.EscalateQuery(ticketId, "Still waiting", emplId, "EscalateQuery"))[0]["IsEscalated"]);
            Assert.Equal("Closed", Rows(dal.CloseQuery(ticketId, "Resolved", emplId, "CloseQuery"))[0]["Status"]);

            // The fresh employee has just this one ticket, so Rows[0] is it.
            DataRow ticket = Rows(dal.GetTicketData(emplId, "GetTicketData"))[0];
            Assert.Equal(new object[] { ticketId, "Closed", true }, new[] { ticket["TicketID"], ticket["Status"], ticket["IsEscalated"] });
            // Each of the three follow-ups writes a TicketComment row for the employee. COUNT(*)
            // comes back as a long, hence 3L.
            Assert.Equal(3L, Sql.Run("SELECT COUNT(*) FROM TicketComment c WHERE c.TicketID = @p0 AND c.EmplID = @p1", ticketId, emplId).Rows[0][0]);
        }

        /// <summary>
        /// Raises a CP ticket through GenerateTicket with every descriptive field set. It returns
        /// the id as text, the form the CP calls take.
        /// </summary>
        private string NewCPTicket(string emplId, string fileName = null)
        {
            Ticket ticket = new Ticket
            {
                subject = "Flat handover", description = "Keys not received", filename = fileName, spoc = "Ravi",
                project = "Alpha", woNumber = "WO1", flatNumber = "A-101", customerPhoneNumber = "9800000009",
                lastQuestion = "Handover", zone = "North", sfdcID = "SF1", flatCode = "FC1"
            };
            return Convert.ToString(Rows(dal.GenerateTicket(ticket, emplId, "GenerateTicket"))[0]["TicketID"]);
        }

        [Fact]
        public void CP_booking_lookups_return_the_matching_values()
        {
            // Zones named from the new id keep this CP's bookings apart from other tests. The last
            // booking belongs to another employee in the same north zone.
            string cp = Sql.NewId(), north = "North " + cp, south = "South " + cp;
            object[][] bookings =
            {
                new object[] { cp, north, "Alpha", 2025, "Q1", "WO1" },
                new object[] { cp, north, "Alpha", 2025, "Q1", "WO2" },
                new object[] { cp, north, "Beta", 2025, "Q2", "WO3" },
                new object[] { cp, south, "Gamma", 2026, "Q1", "WO4" },
                new object[] { Sql.NewId(), north, "Delta", 2026, "Q3", "WO5" },
            };
            foreach (object[] booking in bookings)
                Sql.Run("INSERT INTO CPBooking (EmplID, Zone, Project, Year, Quarter, WONumber, CustomerName) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, 'Customer')", booking);

            // Zones with a Q1 booking for the employee, each listed once although north has two.
            Assert.Equal(new[] { north, south }, Values(dal.GetZoneForEmpl(cp, "Q1", "GetZoneForEmpl")));
            // Filtered by employee, zone and quarter: Beta is Q2, and Alpha appears once for its
            // two bookings.
            Assert.Equal(new[] { "Alpha" }, Values(dal.GetCPProjects(cp, north, "Q1", "GetCPProjects")));
            // Without the quarter filter, both north projects of this employee come back.
            Assert.Equal(new[] { "Alpha", "Beta" }, Values(dal.GetCPProjectswithoutQuarter(cp, north, "GetCPProjectswithoutQuarter")));
            Assert.Equal(new[] { "2025", "2026" }, Values(dal.GetCPYear(cp, "GetCPYear")));
            // Quarters booked in 2025, the year given as text.
            Assert.Equal(new[] { "Q1", "Q2" }, Values(dal.GetCPQuarter(cp, "2025", "GetCPQuarter")));
            // The work order numbers of the employee's Q1 Alpha bookings.
            Assert.Equal(new[] { "WO1", "WO2" }, Values(dal.GetCPBooking(cp, "Q1", "Alpha", "GetCPBooking")));
            // GetProjects filters by zone alone, so the other employee's Delta is included and the
            // south Gamma is not.
            Assert.Equal(new[] { "Alpha", "Beta", "Delta" }, Values(dal.GetProjects(north, "GetProjects")));
        }

        [Fact]
        public void CP_tickets_keep_their_files_by_kind()
        {
            string cp = Sql.NewId();
            // The CP row gives the name and email that GetCPEmailAndName returns.
            Sql.Run("INSERT INTO CP (EmplID, Name, Email) VALUES (@p0, 'Asha Rao', 'asha@example.com')", cp);
            string ticketId = NewCPTicket(cp, "plan.pdf");
            // SaveCPComment and SaveChatFilename each return the ticket id. The comment's file
            // joins the ticket's attachments.
            Assert.Equal(ticketId, Values(dal.SaveCPComment(new Ticket { ticketID = ticketId, lastComment = "Receipt attached", filename = "receipt.pdf" }, cp, "SaveCPComment"))[0]);
            Assert.Equal(ticketId, Values(dal.SaveChatFilename(ticketId, cp, "chat.txt", "SaveChatFilename"))[0]);

            // The stored ticket holds the raising employee and every field passed to
            // GenerateTicket, matched column by column.
            DataRow stored = Sql.Run("SELECT * FROM Ticket t WHERE t.TicketID = @p0", ticketId).Rows[0];
            Assert.Equal(new object[] { cp, "Flat handover", "Keys not received", "Ravi", "Alpha", "WO1", "A-101", "9800000009", "Handover", "North", "SF1", "FC1" },
                         new[] { "EmplID", "Subject", "Description", "SPOC", "Project", "WONumber", "FlatNumber", "CustomerPhoneNumber", "LastQuestion", "Zone", "SFDCID", "FlatCode" }.Select(c => stored[c]));
            // Both the file given at creation and the one sent with the comment are found as
            // attachments, by ticket id, file name and kind. Neither is found under kind Chat.
            foreach (string file in new[] { "plan.pdf", "receipt.pdf" })
            {
                Ticket asked = new Ticket { ticketID = ticketId, filename = file };
                Assert.Equal(new object[] { Convert.ToInt32(ticketId), file, "Attachment" }, Rows(dal.GetFileData(asked, "Attachment", "GetFileData"))[0].ItemArray);
                Assert.Empty(Rows(dal.GetFileData(asked, "Chat", "GetFileData")));
            }
            // The chat file is stored under kind Chat and is not found as an attachment.
            Ticket chat = new Ticket { ticketID = ticketId, chatFilename = "chat.txt" };
            Assert.Equal(new object[] { Convert.ToInt32(ticketId), "chat.txt", "Chat" }, Rows(dal.GetChatData(chat, "Chat", "GetChatData"))[0].ItemArray);
            Assert.Empty(Rows(dal.GetChatData(chat, "Attachment", "GetChatData")));

            // GetEmplID returns the employee that raised the ticket.
            Assert.Equal(new[] { cp }, Values(dal.GetEmplID(ticketId, "GetEmplID")));
            // The CP's name and email come joined with the ticket's id and subject.
            Assert.Equal(new object[] { "Asha Rao", "asha@example.com", Convert.ToInt32(ticketId), "Flat handover" },
                         Rows(dal.GetCPEmailAndName(cp, ticketId, "GetCPEmailAndName"))[0].ItemArray);
        }

        [Fact]
        public void CP_tickets_are_escalated_and_closed()
        {
            string cp = Sql.NewId();
            string ticketId = NewCPTicket(cp);
            // Escalation sets IsEscalated. CheckEscalation returns the id, that flag and the
            // status, which stays Open until CloseTicket sets Closed.
            Assert.Equal(true, Rows(dal.EscalateQueryFromCP(ticketId, "EscalateQueryFromCP"))[0]["IsEscalated"]);
            Assert.Equal(new object[] { Convert.ToInt32(ticketId), true, "Open" }, Rows(dal.CheckEscalation(ticketId, "CheckEscalation"))[0].ItemArray);
            Assert.Equal("Closed", Rows(dal.CloseTicket(ticketId, "CloseTicket"))[0]["Status"]);

            string late = NewCPTicket(cp), recent = NewCPTicket(cp);
            // Only the late ticket's RaisedOn is moved eight days back. The recent one keeps its
            // own time.
            Sql.Run("UPDATE Ticket t SET t.RaisedOn = NOW() - INTERVAL 8 DAY WHERE t.TicketID = @p0", late);
            // Other late tickets in the shared table can be closed by the same call, so the list
            // is checked with Contains rather than equality.
            string[] closed = Values(dal.CloseLateTickets("CloseLateTickets"));
            Assert.Contains(late, closed);
            Assert.DoesNotContain(recent, closed);
            Assert.Equal("Closed", Rows(dal.CheckEscalation(late, "CheckEscalation"))[0]["Status"]);
            Assert.Equal("Open", Rows(dal.CheckEscalation(recent, "CheckEscalation"))[0]["Status"]);
        }
    }
}
