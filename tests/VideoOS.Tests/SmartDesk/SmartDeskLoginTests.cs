using System;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using SELRANO.SmartDesk.Alarm;
using SELRANO.SmartDesk.Alarm.Util;
using Xunit;

namespace VideoOS.Tests.SmartDesk
{
    /// <summary>
    /// The SmartDesk alarm desk (002) logging in as its start-up thread does, its alarm list, and
    /// the desks' registration messages (003).
    /// </summary>
    public class SmartDeskLoginTests
    {
        private static int ClosedPort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private static void SetField(object target, string name, object value)
        {
            typeof(SmartDeskForm).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
        }

        // The form's login reads only the connection fields that readConfiguration fills, so the
        // form is taken without its constructor (which would show the login dialog).
        [Fact]
        public void LoginToAClosedPortFindsNoSiteAndFails()
        {
            VideoOS.Platform.SDK.Environment.Initialize();
            var desk = (SmartDeskForm)FormatterServices.GetUninitializedObject(typeof(SmartDeskForm));
            SetField(desk, "serverUrl", "127.0.0.1:" + ClosedPort());
            SetField(desk, "user", "operator");
            SetField(desk, "password", "secret");
            SetField(desk, "authentication", 0);

            var login = typeof(SmartDeskForm).GetMethod("LoginToMultiSiteCalbeviaServer", BindingFlags.Instance | BindingFlags.NonPublic);
            Assert.False((bool)login.Invoke(desk, null));
        }

        // A listed alarm whose state changes is shown again with its Id in the first column.
        [Fact]
        public void AlarmListShowsAnUpdatedAlarmUnderItsId()
        {
            using (var list = new AlarmListForm(null))
            {
                var alarm = new VideoOS.Platform.Proxy.Alarm.AlarmLine
                    { LocalId = 7, Id = Guid.NewGuid(), Timestamp = DateTime.UtcNow, Name = "Door", SourceName = "Cam", StateName = "New", State = 1 };
                list.updateAlarmList(alarm, true);
                list.updateAlarmList(new VideoOS.Platform.Proxy.Alarm.AlarmLine
                    { LocalId = 7, Id = alarm.Id, Timestamp = alarm.Timestamp, Name = "Door", SourceName = "Cam", StateName = "In progress", State = 4 }, false);

                var rows = (ListView)typeof(AlarmListForm).GetField("listViewAlarms", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(list);
                var row = rows.Items[0];
                Assert.Equal("7", row.Text);
                Assert.Equal("Door", row.SubItems[2].Text);
                Assert.Equal("In progress", row.SubItems[7].Text);
            }
        }

        // A registration is renewed 30 seconds after its date and dropped after 40.
        [Fact]
        public void RegistrationIsRenewedAfterThirtySecondsAndDroppedAfterForty()
        {
            var fresh = new SmartDeskMessaging.RegistrationData { IsRegistred = true, RegDate = DateTime.Now.AddSeconds(-10) };
            var due = new SmartDeskMessaging.RegistrationData { IsRegistred = true, RegDate = DateTime.Now.AddSeconds(-35) };
            var expired = new SmartDeskMessaging.RegistrationData { IsRegistred = true, RegDate = DateTime.Now.AddSeconds(-45) };

            Assert.False(SmartDeskMessaging.UpdateRequired(fresh));
            Assert.True(SmartDeskMessaging.UpdateRequired(due));
            Assert.True(SmartDeskMessaging.UpdateRequired(new SmartDeskMessaging.RegistrationData { RegDate = DateTime.Now }));
            Assert.False(SmartDeskMessaging.RemoveRequired(due));
            Assert.True(SmartDeskMessaging.RemoveRequired(expired));
        }
    }
}
