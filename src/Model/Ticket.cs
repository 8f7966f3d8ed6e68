/*
 * Text fields of one CP ticket. GenerateTicket takes the descriptive ones. SaveCPComment,
 * GetFileData and GetChatData take ticketID with lastComment, filename or chatFilename.
 */
namespace IxneNia.Model.Empanel
{
    public class Ticket
    {
        public string subject { get; set; }
        public string description { get; set; }
        public string filename { get; set; }
        public string spoc { get; set; }
        public string project { get; set; }
        public string woNumber { get; set; }
        public string flatNumber { get; set; }
        public string customerPhoneNumber { get; set; }
        public string lastQuestion { get; set; }
        public string zone { get; set; }
        public string sfdcID { get; set; }
        public string flatCode { get; set; }
        public string ticketID { get; set; }
        public string lastComment { get; set; }
        public string chatFilename { get; set; }
    }
}
