/*
 * One usage record for the tracker pushes. Each push kind stores only some of these fields.
 */
namespace IxneNia.Model.Empanel
{
    public class mTracker
    {
        public string UserName { get; set; }
        public string Identifier { get; set; }
        public string NotificationId { get; set; }
        public string Module { get; set; }
        public string Region { get; set; }
        public string JsonData { get; set; }
    }
}
