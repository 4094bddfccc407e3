using System;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using Calbevia.AxWrapper;
using Calbevia.AxWrapper.Models;
using Calbevia.AxWrapper.ServiceClients;
using Xunit;

namespace VideoOS.Tests.HostPlugins
{
    /// <summary>
    /// The Calbevia video control (285) as an outside COM container uses it: placed in a form, it
    /// creates its server session, logs in and reports the outcome through the session's event.
    /// </summary>
    public class CalbeviaVideoControlTests
    {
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
            using (var form = new Form())
            using (var control = new CalbeviaVideoControl { ShowErrorPopups = false })
            {
                form.Controls.Add(control);
                var session = (CalbeviaSession)((ICalbeviaVideo)control).CreateServerSession();
                LoginEventArgs reported = null;
                session.LoginDone += (sender, e) => reported = e;
                control.Session = session;
                // A failed login throws its error to the caller after the event has reported it.
                var thrown = Assert.ThrowsAny<Exception>(() => session.Login(info));
                Assert.Same(thrown, reported.Exception);
                return reported;
            }
        }

        [Fact]
        public void LoginToAClosedPortIsReportedAsFailedThroughTheSessionEvent()
        {
            var info = new ServerInfo { Url = ClosedPortAddress(), ServerType = ServerType.Corporate, Username = "operator", Password = "secret" };

            var reported = LoginThroughControl(info);

            Assert.False(reported.Result.HasFlag(LoginStatus.LoggedIn));
            Assert.True(reported.Result.HasFlag(LoginStatus.Exception));
        }

        [Fact]
        public void LoginWithoutAServerUrlIsRefused()
        {
            var reported = LoginThroughControl(new ServerInfo { HostName = "127.0.0.1", ServerType = ServerType.Corporate });

            Assert.False(reported.Result.HasFlag(LoginStatus.LoggedIn));
            Assert.IsType<InvalidOperationException>(reported.Exception);
        }

        [Fact]
        public void ServerCommandAddressFollowsTheServerType()
        {
            Assert.Equal("http://vms/ServerAPI/ServerCommandService.asmx",
                ServerCommandSession.BuildUrl(ServerType.Corporate, "vms", 0, ConnectionScheme.Http).ToString());
            Assert.Equal("https://vms:8443/ServerCommandService/ServerCommandService.asmx",
                ServerCommandSession.BuildUrl(ServerType.Enterprise | ServerType.Recorder, "vms", 8443, ConnectionScheme.Https).ToString());
            Assert.Throws<ArgumentOutOfRangeException>(() => ServerCommandSession.BuildUrl(ServerType.Recorder, "vms", 80, ConnectionScheme.Http));
        }

        [Fact]
        public void ConnectCallCarriesTheTokenAndOnlyEnterpriseCredentials()
        {
            var camera = new CameraInfo();
            var corporate = new RecorderInfo { ServerType = ServerType.Corporate | ServerType.Recorder, Username = "operator", Password = "secret" };
            var enterprise = new RecorderInfo { ServerType = ServerType.Enterprise | ServerType.Recorder, Username = "operator", Password = "secret" };

            var call = ImageServerSession.CreateConnectCall(corporate, camera, "token1");
            Assert.Equal("token1", call.ConnectParam.ConnectionToken);
            Assert.Null(call.Username);
            Assert.Equal("operator", ImageServerSession.CreateConnectCall(enterprise, camera, "token1").Username);

            var otherRecorder = new RecorderInfo { Id = Guid.NewGuid() };
            Assert.Throws<InvalidOperationException>(() => ImageServerSession.CreateConnectCall(otherRecorder, camera, "token1"));
        }
    }
}
