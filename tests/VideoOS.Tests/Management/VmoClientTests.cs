using System;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using VideoOS.IdentityServer.Common;
using VideoOS.IdentityServer.Common.Handlers;
using VideoOS.Management.Common;
using VideoOS.Management.VmoClient;
using Xunit;

namespace VideoOS.Tests.Management
{
    public class VmoClientTests
    {
        private static Uri ClosedPortAddress()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return new Uri("http://127.0.0.1:" + port + "/");
        }

        private static ITokenCache WindowsTokenCache(Uri serverAddress)
        {
            // As the site connector builds it: the token comes from the server's own IDP.
            return new TokenCache(new IdentityServerWindowsTokenHandler(
                new IdentityServerClientSettings(new Uri(serverAddress, "Idp"), ClientTokenSettings.ManagementClientId, IdentityServerClientSettings.GrantTypeWindows)));
        }

        [Fact]
        public void ManagementServerOfClosedPortFailsWithTheClientsConnectionError()
        {
            Uri address = ClosedPortAddress();
            IServerConnection connection = new ServerConnectionFactory().Create(address, WindowsTokenCache(address));

            using (var vmoClient = new VmoClient(connection))
            {
                var error = Assert.ThrowsAny<VmoException>(() => vmoClient.ManagementServer);

                // The refused connection is what the error carries, down to the socket.
                Exception inner = error;
                while (inner.InnerException != null)
                {
                    inner = inner.InnerException;
                }
                Assert.Equal(SocketError.ConnectionRefused, Assert.IsType<SocketException>(inner).SocketErrorCode);
            }
        }

        [Fact]
        public void TokenCacheListKeepsTheHomeSiteAndRefusesAnAddressTwice()
        {
            Uri home = new Uri("http://home/");
            using (var list = new TokenCacheList())
            {
                Assert.True(list.AddHomeSite(home, WindowsTokenCache(home)));
                for (int i = 0; i < 100; i++)
                {
                    Uri site = new Uri("http://site" + i + "/");
                    Assert.True(list.Add(site, WindowsTokenCache(site)));
                }

                // A full list evicts the oldest removable cache, never the home site.
                Assert.Equal(100, list.Count);
                Assert.True(list.TryGetValue(home, out _));
                Assert.False(list.TryGetValue(new Uri("http://site0/"), out _));

                Assert.False(list.Add(new Uri("http://site1/"), WindowsTokenCache(home)));
                Assert.False(list.Remove(home));
                Assert.True(list.Remove(new Uri("http://site1/")));
            }
        }

        private static T NewVmo<T>(params object[] args)
        {
            // The objects as the server's replies make them, with no server behind them.
            return (T)Activator.CreateInstance(typeof(T), BindingFlags.Instance | BindingFlags.NonPublic, null, args, null);
        }

        private static object NewInternal(string name)
        {
            return Activator.CreateInstance(typeof(VmoClient).Assembly.GetType("VideoOS.Management.VmoClient." + name), true);
        }

        [Fact]
        public void AnAddHardwareTaskGivesItsDefinitionXmlAsText()
        {
            var task = NewVmo<AddHardwareTask>("1", NewInternal("VmoPropertyCollection"), null);
            typeof(NonCachedVmoObject).GetMethod("SetNestedPropertyValue", BindingFlags.Instance | BindingFlags.NonPublic)
                .MakeGenericMethod(typeof(string)).Invoke(task, new object[] { "InputParameters", "definitionXml", "<definition/>" });

            object definitionXml = task.DefinitionXml;
            Assert.Equal("<definition/>", definitionXml);
        }

        [Fact]
        public void ABasicUserNotYetCreatedOrWithAnUnsentEditReadsItsOwnStatus()
        {
            foreach (string id in new[] { string.Empty, Guid.NewGuid().ToString() })
            {
                var user = NewVmo<BasicUser>(id, NewInternal("VmoPropertyCollection"), NewInternal("VmoRelationCollection"), null, true);
                user.Status = BasicUserStatus.LockedOutByAdmin;

                Assert.Equal(BasicUserStatus.LockedOutByAdmin, user.Status);
            }
        }

        [Fact]
        public void AServerVersionFromAThreeOrTwoPartVersionReadsBack()
        {
            // The third part is the revision, as Parse reads "23.2.1".
            Assert.Equal(new Version(23, 2, 0, 1), new ServerVersion(new Version(23, 2, 1)).Version);
            Assert.Equal(new Version(23, 2, 0, 0), new ServerVersion(new Version(23, 2)).Version);
        }
    }
}
