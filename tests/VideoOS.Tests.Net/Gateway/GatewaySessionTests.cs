/*
 * Checks how the gateway's SessionHandler turns a caller session id and a user's bearer token into
 * an SDK UserContext. The first test runs against the real MultiUserEnvironment pointed at a port
 * nothing listens on. The other tests pass the counting Environment double through the handler's
 * four-argument constructor. Token builds the unsigned tokens that every test hands in. The
 * double's flags are flipped between calls, so one handler meets failing, unconnected and
 * successful logins in turn. The idle test relies on the handler's own cleanup, so the interval
 * and timeout are passed in short enough for the logout to arrive inside its polling loop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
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
    [Collection("SDK multi-user environment")]
    public class GatewaySessionTests
    {
        /// <summary>An unsigned access token of a user (the SDK reads its claims only).</summary>
        internal static string Token(string subject, string id)
        {
            // Encodes as Base64url without padding, as JWT segments are written: a 44-byte JSON
            // text encodes to 60 characters whose last is '=', so 59 remain, and every '+' and '/'
            // becomes '-' and '_'.
            static string Part(string json) => Convert.ToBase64String(Encoding.UTF8.GetBytes(json)).TrimEnd('=').Replace('+', '-').Replace('/', '_');
            // The expiry is in Unix seconds, one hour from now, so the token outlives any single
            // test.
            long exp = DateTimeOffset.UtcNow.AddHours(1).ToUnixTimeSeconds();
            // Builds a header with alg none, a payload of subject, jti and exp, and an empty
            // signature segment after the last dot. Different ids give different token strings for
            // the same user, which is how the tests tell a first token from a refreshed one.
            return Part("{\"alg\":\"none\",\"typ\":\"JWT\"}") + "." + Part("{\"sub\":\"" + subject + "\",\"jti\":\"" + id + "\",\"exp\":" + exp + "}") + ".";
        }

        private static Uri ClosedPortUri()
        {
            // Port 0 lets the OS pick a free loopback port. Stopping the listener straight after
            // reading the port leaves nothing listening behind the returned URI.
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
            // MultiUserEnvironment is called statically, so its state is process-wide. The
            // Collection attribute on the class keeps xUnit from running this test in parallel
            // with the other tests of that collection.
            MultiUserEnvironment.InitializeUsingUserContext(false, server, new ManualDrarivelTokenCache(Token("gateway", "1")), "Gateway", true);
            // No environment is injected here, so this handler's logins go to the management
            // server behind the closed port.
            var sessions = new SessionHandler(NullLoggerFactory.Instance);

            // The failed login reaches the caller as UnauthorizedAccessException with a non-empty
            // message.
            var refused = Assert.Throws<UnauthorizedAccessException>(() => sessions.GetUserContext("browser-1", Token("user-1", "2")));
            Assert.False(string.IsNullOrEmpty(refused.Message));

            // A user context that is not logged in holds no configuration: the camera is not found.
            UserContext notLoggedIn = MultiUserEnvironment.CreateUserContext(new ManualDrarivelTokenCache(Token("user-1", "3")), "External");
            var executer = new CommandExecuter();
            // Any new Guid works here: with no configuration loaded, no camera id can be found,
            // and the 320×240 size is never used.
            var error = Assert.Throws<PathNotFoundDRARIVELException>(() => executer.GetLiveJpeg(Guid.NewGuid(), notLoggedIn, 320, 240));
            Assert.Equal("Camera not found.", error.Message);
        }

        /// <summary>An environment whose logins succeed (or not, or are not connected), counting what it is asked.</summary>
        private class Environment : IMultiUserEnvironmentWrapper
        {
            /// <summary>
            /// When set, Login throws the SDK's invalid-credentials exception, but only after
            /// Logins has counted the attempt.
            /// </summary>
            public bool LoginFails;
            /// <summary>
            /// This is the answer IsLoggedIn gives for every context and server. False models a
            /// login that returned without error yet left the user unconnected.
            /// </summary>
            public bool Connected = true;
            public int Logins;
            /// <summary>
            /// Holds the contexts passed to Logout, in call order. The lock is there because the
            /// handler's cleanup may call Logout off the test thread.
            /// </summary>
            public readonly List<UserContext> LoggedOut = new List<UserContext>();

            public UserContext CreateUserContext(IDrarivelTokenCache tokenCache)
            {
                var userContext = new UserContext();
                // Each context gets one login settings entry carrying the caller's token cache,
                // which lets a test read back the token a session was last given.
                userContext.AddLoginSettings(new LoginSettings(GetServerUri(), tokenCache, Guid.Empty, "127.0.0.1", false));
                return userContext;
            }

            public void Login(UserContext userContext)
            {
                Logins++;
                if (LoginFails)
                    throw new InvalidCredentialsDRARIVELException("127.0.0.1");
            }

            public bool IsLoggedIn(UserContext userContext, Uri serverUri) => Connected;

            public void Logout(UserContext userContext)
            {
                lock (LoggedOut)
                    LoggedOut.Add(userContext);
            }

            /// <summary>
            /// This is a fixed address only. Login and IsLoggedIn here never contact a server.
            /// </summary>
            public Uri GetServerUri() => new Uri("http://127.0.0.1:1/");
        }

        /// <summary>
        /// Injects the double together with an explicit cleanup interval and idle timeout.
        /// </summary>
        private static SessionHandler Sessions(Environment environment, TimeSpan cleanupInterval, TimeSpan sessionTimeout) =>
            new SessionHandler(NullLoggerFactory.Instance, environment, cleanupInterval, sessionTimeout);

        [Fact]
        public void AUsersSessionIsKeptPerCallerSessionAndTakesTheUsersRefreshedToken()
        {
            var environment = new Environment();
            var sessions = Sessions(environment, TimeSpan.FromHours(1), TimeSpan.FromHours(1));
            string first = Token("user-1", "a"), refreshed = Token("user-1", "b");

            UserContext context = sessions.GetUserContext("browser-1", first);
            // Same caller session and same user: the kept context comes back, without a second
            // login, and its token cache now holds the refreshed token.
            Assert.Same(context, sessions.GetUserContext("browser-1", refreshed));
            Assert.Equal(1, environment.Logins);
            Assert.Equal(refreshed, ((ManualDrarivelTokenCache)context.LoginSettings.First().IdentityTokenCache).Token);

            // Another session of the same user, and the same session id of another user, log in apart.
            Assert.NotSame(context, sessions.GetUserContext("browser-2", refreshed));
            // The session id matches the first call but the subject is user-2, so the sessions are
            // kept apart by both id and user.
            Assert.NotSame(context, sessions.GetUserContext("browser-1", Token("user-2", "c")));
            // One login each for browser-1/user-1, browser-2/user-1 and browser-1/user-2 makes 3.
            Assert.Equal(3, environment.Logins);
        }

        [Fact]
        public void ALoginThatFailsOrLeavesTheUserNotConnectedIsRefusedAndNotKept()
        {
            var environment = new Environment { LoginFails = true };
            var sessions = Sessions(environment, TimeSpan.FromHours(1), TimeSpan.FromHours(1));

            // Login throws, so this is attempt 1 and nothing is kept.
            Assert.Throws<UnauthorizedAccessException>(() => sessions.GetUserContext("browser-1", Token("user-1", "a")));
            environment.LoginFails = false;
            environment.Connected = false;
            // Login succeeds but IsLoggedIn reports false, so attempt 2 is refused with the
            // handler's fixed message.
            var refused = Assert.Throws<UnauthorizedAccessException>(() => sessions.GetUserContext("browser-1", Token("user-1", "a")));
            Assert.Equal("Failed to login user", refused.Message);

            environment.Connected = true;
            // Only now is a session stored. Three logins in all shows that neither refused attempt
            // left a session behind to be reused.
            sessions.GetUserContext("browser-1", Token("user-1", "a"));
            Assert.Equal(3, environment.Logins);
            // A null token is an argument error, not an authorization refusal.
            Assert.Throws<ArgumentNullException>(() => sessions.GetUserContext("browser-1", null));
        }

        [Fact]
        public async Task AnIdleSessionIsLoggedOutAndTheUsersNextCallLogsInAgain()
        {
            var environment = new Environment();
            // Cleanup runs every 50 ms and logs out sessions idle for more than 200 ms.
            var sessions = Sessions(environment, TimeSpan.FromMilliseconds(50), TimeSpan.FromMilliseconds(200));
            UserContext context = sessions.GetUserContext("browser-1", Token("user-1", "a"));

            // Polls for up to 100 × 50 ms = 5 s and stops as soon as anything has been logged out.
            for (int i = 0; i < 100 && environment.LoggedOut.Count == 0; i++)
                await Task.Delay(50);

            // Exactly the one idle context was logged out, and only once.
            Assert.Equal(new[] { context }, environment.LoggedOut);
            // The logged-out session was dropped, so the same caller and user get a new context
            // from a second login.
            Assert.NotSame(context, sessions.GetUserContext("browser-1", Token("user-1", "a")));
            Assert.Equal(2, environment.Logins);
        }
    }
}
