/*
 * Points a TokenValidation at a loopback port where nothing listens, so no management server
 * answers. Two tokens are checked, one with a GUID and one with something else after the prefix,
 * and both must validate to null. The success event must never fire. Close runs in finally even
 * when an assertion fails.
 */
using System;
using System.Net;
using System.Net.Sockets;
using VideoOS.EventServer.Authentication;
using VideoOS.EventServer.Authentication.Data;
using Xunit;

namespace VideoOS.Tests.EventServer
{
    public class EventServerAuthenticationTests
    {
        [Fact]
        public void TokenIsNotValidatedWhereTheManagementServerIsNotThere()
        {
            // Binding port 0 picks a free port. Stopping the listener leaves that port closed.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int closedPort = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            var validation = new TokenValidation("XPCO", new Uri("http://127.0.0.1:" + closedPort + "/"));
            UserId validated = null;
            validation.UserSuccesfullyValidatedEvent += (sender, user) => validated = user;
            // Started before any Validate call.
            validation.Start();
            try
            {
                Assert.Null(validation.Validate("TOKEN#" + Guid.NewGuid()));
                Assert.Null(validation.Validate("TOKEN#not-a-guid"));
                // validated stays null because the success event never fired.
                Assert.Null(validated);
            }
            finally
            {
                validation.Close();
            }
        }
    }
}
