/*
 * One notification of an event. Either DateTime may stay null, and a SendOn left unset is read
 * back from the database as NULL.
 */
using System;

namespace IxneNia.Model.Empanel
{
    public class mEventNotification
    {
        public int EventNotificationID { get; set; }
        public int EventID { get; set; }
        public string NotificationTitle { get; set; }
        public string NotificationSubTilte { get; set; }
        public DateTime? NotificationSendOn { get; set; }
        public DateTime? NotificationScheduledFor { get; set; }
        public bool NotificationHasSend { get; set; }
        public bool Active { get; set; }
        public string InsertedBy { get; set; }
    }
}
