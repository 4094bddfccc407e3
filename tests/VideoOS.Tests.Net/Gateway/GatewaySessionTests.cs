using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Microsoft.Extensions.Logging.Abstractions;
using VideoOS.GatewayService.Command;
using VideoOS.GatewayService.Session;
using VideoOS.Platform;
using VideoOS.Platform.Login;
using VideoOS.Platform.OAuth;
using VideoOS.Platform.SDK;
using VideoOS.Platform.SDK.OAuth;
using Xunit;

namespace VideoOS.Tests.Gateway
{
    /// <summary>
    /// The gateway's sessions (282) and camera commands (061) over the SDK's MultiUserEnvironment, as its
    /// Startup joins them: one session a user, logged in with the user's bearer token.
    /// </summary>
    public class GatewaySessionTests
    {
        /// <summary>An unsigned access token of a user (the SDK reads its claims only).</summary>
        internal static string Token(string subject, string id)
        {
            static string Part(string json) => Convert.ToBase64String(Encoding.UTF8.GetBytes(json)).TrimEnd('=').Replace('+', '-').Replace('/', '_');
            long exp = DateTimeOffset.UtcNow.AddHours(1).ToUnixTimeSeconds();
            return Part("{\"alg\":\"none\",\"typ\":\"JWT\"}") + "." + Part("{\"sub\":\"" + subject + "\",\"jti\":\"" + id + "\",\"exp\":" + exp + "}") + ".";
        }

        private static Uri ClosedPortUri()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return new Uri("http://127.0.0.1:" + port);
        }

        [Fact]
        public void AUserWhoseLoginFailsIsRefusedAndACameraCommandOnAContextNotLoggedInEndsInTheSdksError()
        {
            // The gateway's start: the environment over its management server (here a closed port), master only.
            Uri server = ClosedPortUri();
            MultiUserEnvironment.InitializeUsingUserContext(false, server, new ManualDrarivelTokenCache(Token("gateway", "1")), "Gateway", true);
            var sessions = new SessionHandler(NullLoggerFactory.Instance);

            var refused = Assert.Throws<UnauthorizedAccessException>(() => sessions.GetUserContext("browser-1", Token("user-1", "2")));
            Assert.False(string.IsNullOrEmpty(refused.Message));

            // A user context that is not logged in holds no configuration: the camera is not found.
            UserContext notLoggedIn = MultiUserEnvironment.CreateUserContext(new ManualDrarivelTokenCache(Token("user-1", "3")), "Basic");
            var executer = new CommandExecuter();
            var error = Assert.Throws<PathNotFoundDRARIVELException>(() => executer.GetLiveJpeg(Guid.NewGuid(), notLoggedIn, 320, 240));
            Assert.Equal("Camera not found.", error.Message);
        }
    }
}
