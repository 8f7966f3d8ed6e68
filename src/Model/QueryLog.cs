/*
 * Carries one employee query, with an optional ticket description and file name, for SaveQuery and
 * SaveTicket.
 */
namespace IxneNia.Model.Empanel
{
    public class QueryLog
    {
        public string EmplID { get; set; }
        public string QueryType { get; set; }
        public string QueryDescription { get; set; }
        public string IsQueryATicket { get; set; }
        public string TicketDescription { get; set; }
        public string Filename { get; set; }
    }
}
