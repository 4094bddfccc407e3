using System;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using VideoOS.Platform;
using VideoOS.Platform.Login;
using Xunit;
using SdkEnvironment = VideoOS.Platform.SDK.Environment;

namespace VideoOS.Tests.PlatformSdk
{
    /// <summary>
    /// The standalone SDK's start: Initialize, AddServer and Login to a management server that is not there.
    /// </summary>
    public class EnvironmentLoginTests
    {
        private static Uri ClosedPortUri()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return new Uri("http://127.0.0.1:" + port);
        }

        [Fact]
        public void LoginToAClosedPortEndsInTheSdksLoginException()
        {
            SdkEnvironment.Initialize();
            Uri uri = ClosedPortUri();
            // A basic user: the server command service's basic binding (Mono's WCF has no Windows message security).
            SdkEnvironment.AddServer(new LoginSettings(uri, new NetworkCredential("user", "password"), Guid.Empty, uri.DnsSafeHost, false) { IsBasicUser = true });

            var exception = Assert.IsType<DRARIVELException>(Record.Exception(() => SdkEnvironment.Login(uri)));

            Assert.Contains("Host name: 127.0.0.1", exception.Message);
            Assert.IsType<EndpointNotFoundException>(exception.InnerException);
            Assert.False(SdkEnvironment.IsLoggedIn(uri));
        }

        [Fact]
        public void AnEmptyServerAddressIsRefusedBeforeAnyLogin()
        {
            SdkEnvironment.Initialize();
            var empty = new LoginSettings(new Uri("", UriKind.Relative), new NetworkCredential("user", "password"), Guid.Empty, "", false);

            Assert.Throws<ArgumentException>(() => SdkEnvironment.AddServer(empty));
        }
    }
}
