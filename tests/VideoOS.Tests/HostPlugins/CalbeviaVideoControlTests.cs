/*
 * Hosts CalbeviaVideoControl in a Windows Forms form the way an outside container would. It
 * creates a session through the control's ICalbeviaVideo interface and logs in, checking that a
 * failed login is both reported through LoginDone and thrown. PribeZo.BuildLoginSettings is
 * checked separately for how server type and authentication mode shape the login settings.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using Calbevia.AxWrapper;
using Calbevia.AxWrapper.Models;
using Xunit;

namespace VideoOS.Tests.HostPlugins
{
    /// <summary>
    /// The Calbevia video control (285) as an outside COM container uses it: placed in a form, it
    /// creates its server session, logs in and reports the outcome through the session's event.
    /// </summary>
    public class CalbeviaVideoControlTests
    {
        /// <summary>
        /// Reserves a port and releases it, so the address points at a loopback port with no
        /// listener.
        /// </summary>
        private static string ClosedPortAddress()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return "http://127.0.0.1:" + port + "/";
        }

        private static LoginEventArgs LoginThroughControl(ServerInfo info)
        {
            // The form gives the control a parent, as a container would. Error popups are off so
            // no dialog blocks the test.
            using (var form = new Form())
            using (var control = new CalbeviaVideoControl { ShowErrorPopups = false })
            {
                form.Controls.Add(control);
                var session = (CalbeviaSession)((ICalbeviaVideo)control).CreateServerSession();
                LoginEventArgs reported = null;
                // The handler must be attached before Login, because the event fires inside the
                // failing call.
                session.LoginDone += (sender, e) => reported = e;
                control.Session = session;
                // A failed login throws its error to the caller after the event has reported it.
                var thrown = Assert.ThrowsAny<Exception>(() => session.Login(info));
                // The exception carried by the event is the very instance that was thrown.
                Assert.Same(thrown, reported.Exception);
                return reported;
            }
        }

        [Fact]
        public void LoginToAClosedPortIsReportedAsFailedThroughTheSessionEvent()
        {
            var info = new ServerInfo { Url = ClosedPortAddress(), ServerType = ServerType.Corporate, Username = "operator", Password = "secret" };

            var reported = LoginThroughControl(info);

            // Result is a flags value: a failure clears LoggedIn and sets Exception.
            Assert.False(reported.Result.HasFlag(LoginStatus.LoggedIn));
            Assert.True(reported.Result.HasFlag(LoginStatus.Exception));
        }

        [Fact]
        public void LoginWithoutAServerUrlIsRefused()
        {
            // Only a host name is set, and without a Url the login is refused with
            // InvalidOperationException.
            var reported = LoginThroughControl(new ServerInfo { HostName = "127.0.0.1", ServerType = ServerType.Corporate });

            Assert.False(reported.Result.HasFlag(LoginStatus.LoggedIn));
            Assert.IsType<InvalidOperationException>(reported.Exception);
        }

        [Fact]
        public void LoginSettingsCarryTheServerKindAndTheModesCredentials()
        {
            var info = new ServerInfo { Url = "http://vms/", ServerType = ServerType.Enterprise, Username = "operator", Password = "secret" };

            // Enterprise maps to "XPE" with the credential registered for Basic. Corporate with
            // Windows authentication maps to "XPCO" with Negotiate.
            var enterprise = PribeZo.BuildLoginSettings(info);
            Assert.Equal("XPE", enterprise.ServerType);
            Assert.Equal("operator", enterprise.CredentialCache.GetCredential(new Uri("http://vms/"), "Basic").UserName);

            info.ServerType = ServerType.Corporate;
            info.AuthenticationMode = AuthenticationMode.Windows;
            var corporate = PribeZo.BuildLoginSettings(info);
            Assert.Equal("XPCO", corporate.ServerType);
            Assert.Equal("operator", corporate.CredentialCache.GetCredential(new Uri("http://vms/"), "Negotiate").UserName);

            info.AuthenticationMode = AuthenticationMode.Unknown;
            // An unknown authentication mode throws NotImplementedException.
            Assert.Throws<NotImplementedException>(() => PribeZo.BuildLoginSettings(info));
        }
    }
}
