/*
 * Writes two notifications for one event, updates the first, then selects the event's
 * notifications. The test checks that every field survives the round trip, and that a field never
 * set comes back as NULL.
 */
using System;
using System.Data;
using IxneNia.DAL.Empanel;
using IxneNia.Model.Empanel;
using Xunit;

namespace IxneNia.DAL.Tests
{
    public class EventNotificationDALTests
    {
        private readonly EventNotificationDAL dal = new EventNotificationDAL();

        [Fact]
        public void Insert_Update_and_Select_keep_the_notifications_of_an_event()
        {
            // A random event id keeps other runs' notifications out of the Select, so the count of
            // two holds.
            int eventId = new Random().Next(1, int.MaxValue);
            DateTime scheduledFor = new DateTime(2026, 12, 20, 9, 30, 0);
            mEventNotification first = new mEventNotification
            {
                EventID = eventId, NotificationTitle = "Site visit", NotificationSubTilte = "Bus at 9",
                NotificationScheduledFor = scheduledFor, Active = true, InsertedBy = "admin"
            };
            // Insert returns the new row's EventNotificationID. It is kept on first so that the
            // later Update can address that row.
            first.EventNotificationID = Convert.ToInt32(dal.EventNotificationData(first, "Insert").Tables[0].Rows[0]["EventNotificationID"]);
            mEventNotification second = new mEventNotification { EventID = eventId, NotificationTitle = "Reminder", Active = true };
            dal.EventNotificationData(second, "Insert");

            first.NotificationTitle = "Site visit moved";
            first.NotificationHasSend = true;
            first.NotificationSendOn = scheduledFor;
            // Update returns the row as it now stands, so the new title can be checked at once.
            DataRow updated = dal.EventNotificationData(first, "Update").Tables[0].Rows[0];
            Assert.Equal("Site visit moved", updated["NotificationTitle"]);

            // Select needs only EventID. The rows come back in the order they were inserted, so
            // rows[0] is the updated first notification.
            DataRowCollection rows = dal.EventNotificationData(new mEventNotification { EventID = eventId }, "Select").Tables[0].Rows;
            Assert.Equal(2, rows.Count);
            Assert.Equal(first.EventNotificationID, Convert.ToInt32(rows[0]["EventNotificationID"]));
            Assert.Equal("Site visit moved", rows[0]["NotificationTitle"]);
            Assert.Equal("Bus at 9", rows[0]["NotificationSubTilte"]);
            Assert.True(Convert.ToBoolean(rows[0]["NotificationHasSend"]));
            Assert.Equal(scheduledFor, rows[0]["NotificationSendOn"]);
            Assert.Equal(scheduledFor, rows[0]["NotificationScheduledFor"]);
            Assert.Equal("Reminder", rows[1]["NotificationTitle"]);
            Assert.False(Convert.ToBoolean(rows[1]["NotificationHasSend"]));
            // The second notification never had NotificationSendOn set, so the null DateTime was
            // stored as NULL.
            Assert.Equal(DBNull.Value, rows[1]["NotificationSendOn"]);
        }
    }
}
