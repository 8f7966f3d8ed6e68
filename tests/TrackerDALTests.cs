/*
 * Pushes one usage record through each of TrackerDAL's two push calls. The AppTracker table is
 * then read directly to check what each stored. The user name is a new id, so the select finds
 * just these two rows.
 */
using System;
using System.Data;
using IxneNia.DAL.Empanel;
using IxneNia.Model.Empanel;
using Xunit;

namespace IxneNia.DAL.Tests
{
    public class TrackerDALTests
    {
        private readonly TrackerDAL dal = new TrackerDAL();

        [Fact]
        public void Each_push_stores_a_record_of_its_kind_with_the_fields_it_sends()
        {
            mTracker usage = new mTracker
            {
                UserName = Sql.NewId(), Identifier = "device-1", NotificationId = "N42",
                Module = "Projects", Region = "North", JsonData = "{\"screen\":\"home\"}"
            };

            // Each push returns the TrackerID of the record it stored. Distinct ids show that two
            // records were written.
            int notificationRecord = Convert.ToInt32(dal.PushNotificationTracker(usage, "Notification").Tables[0].Rows[0]["TrackerID"]);
            int projectRecord = Convert.ToInt32(dal.PushProjectTracker(usage, "Project").Tables[0].Rows[0]["TrackerID"]);

            Assert.NotEqual(notificationRecord, projectRecord);
            DataRowCollection rows = Sql.Run("SELECT * FROM AppTracker t WHERE t.UserName = @p0 ORDER BY t.TrackerID", usage.UserName).Rows;
            Assert.Equal(2, rows.Count);
            // Ordering by TrackerID puts the notification record first. It keeps NotificationId
            // with Module and Region NULL, the project record does the reverse, and both keep the
            // JSON.
            Assert.Equal(new object[] { notificationRecord, "Notification", "N42", DBNull.Value, DBNull.Value, usage.JsonData },
                         new[] { rows[0]["TrackerID"], rows[0]["Kind"], rows[0]["NotificationId"], rows[0]["Module"], rows[0]["Region"], rows[0]["JsonData"] });
            Assert.Equal(new object[] { projectRecord, "Project", DBNull.Value, "Projects", "North", usage.JsonData },
                         new[] { rows[1]["TrackerID"], rows[1]["Kind"], rows[1]["NotificationId"], rows[1]["Module"], rows[1]["Region"], rows[1]["JsonData"] });
        }
    }
}
