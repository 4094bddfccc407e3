/*
 * Tests user authentication through the management server's services. The OAuth test uses an
 * identity provider stub and a stub server. The token resolves to a user through the server
 * command service, and that user is confirmed through the security service. A second test checks
 * that the shared user cache raises its log-on event for every subscriber. A third checks that a
 * token sent to a closed port is rejected with UserValidationException and a logged reason.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Microsoft.Extensions.Logging;
using VideoOS.Common.UserAuthentication;
using VideoOS.IdentityServer.Common;
using VideoOS.IdentityServer.Common.Handlers;
using VideoOS.Tests.IdentityServer;
using VideoOS.Tests.WebService;
using Xunit;

namespace VideoOS.Tests.UserAuthentication
{
    public class UserAuthenticationTests
    {
        /// <summary>
        /// Keeps each formatted message; BeginScope returns null, so no scope is tracked.
        /// </summary>
        private sealed class RecordingLogger : ILogger
        {
            public List<string> Entries { get; } = new List<string>();
            public IDisposable BeginScope<TState>(TState state) => null;
            public bool IsEnabled(LogLevel logLevel) => true;
            public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter)
                => Entries.Add(formatter(state, exception));
        }

        /// <summary>
        /// Binds port 0, reads the port the system chose and releases it, so nothing listens there
        /// afterwards; the cache tests use it too.
        /// </summary>
        internal static int ClosedPort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>The security service's answer for the account CORP\Alice.</summary>
        internal const string AliceIdentity =
            "<ReadIdentitiesResponse xmlns=\"http://schemas.videoos/SecurityService/2008/05/Vmo/01\">" +
            "<ReadIdentitiesResult xmlns:a=\"http://schemas.datacontract.org/2004/07/VideoOS.Management.Common\"><a:Identity>" +
            "<a:AccountName>Alice</a:AccountName><a:Domain>CORP</a:Domain><a:Sid>S-1-5-21-1-2-3-1001</a:Sid><a:Type>WindowsUser</a:Type>" +
            "</a:Identity></ReadIdentitiesResult></ReadIdentitiesResponse>";

        [Fact]
        public void TokenIsResolvedToItsUserWhomTheSecurityServiceConfirms()
        {
            // With a token cache both services are called over plain SOAP with the bearer token.
            using (var idp = new IdpStub())
            using (var tokenCache = new TokenCache(new IdentityServerTokenHandler(
                       new IdentityServerClientSettings(idp.Address, "test-client"), "managementserver", "secret")))
            using (var server = new ManagementServerResponder(new Dictionary<string, string>
            {
                ["/ManagementServer/ServerCommandServiceOAuth.svc"] =
                    "<GetUserInfoResponse xmlns=\"http://videoos.net/2/MeltaLioCSServerCommand\"><GetUserInfoResult>" +
                    "<name>WINNT://CORP/Alice</name><sid>S-1-5-21-1-2-3-1001</sid></GetUserInfoResult></GetUserInfoResponse>",
                ["/ManagementServer/SecurityServiceOAuth.svc"] = AliceIdentity
            }))
            using (IUserAuthentication authentication = UserAuthenticationFactory.CreateOAuth(server.Address, tokenCache, new RecordingLogger()))
            {
                IUser user = authentication.ValidateWithToken("TOKEN#" + Guid.NewGuid() + "#127.0.0.1//ServerConnector#");

                Assert.Equal(@"corp\alice", user.Name);
                Assert.Equal("S-1-5-21-1-2-3-1001", user.Sid);
                // The server command service's WINNT:// form is asked for as domain\account.
                Assert.Contains(server.Requests, request => request.StartsWith("/ManagementServer/SecurityServiceOAuth.svc") && request.Contains(@"corp\alice"));
            }
        }

        [Fact]
        public void EveryLogOnSubscriberHearsOfANewUser()
        {
            // The factory hands out one cache for the process, so the user is one no other test logs on.
            IUserCache cache = UserCacheFactory.Create(new Uri("http://localhost:" + ClosedPort() + "/"), new RecordingLogger());
            // Both handlers must signal; the 10 second wait allows the event to be raised on
            // another thread.
            using (var heard = new CountdownEvent(2))
            {
                cache.UserLogOnEvent += (sender, e) => heard.Signal();
                cache.UserLogOnEvent += (sender, e) => heard.Signal();

                // The account is new to the cache, so adding it is expected to raise
                // UserLogOnEvent for each subscriber.
                cache.AddOrUpdateUser(new User { Name = @"corp\bob", Sid = "S-1-5-21-1-2-3-1002" });

                Assert.True(heard.Wait(TimeSpan.FromSeconds(10)));
            }
        }

        [Fact]
        public void TokenOfUnreachableManagementServerFailsValidation()
        {
            var logger = new RecordingLogger();
            var serverUri = new Uri("http://127.0.0.1:" + ClosedPort() + "/");
            using (IUserAuthentication authentication = UserAuthenticationFactory.Create(serverUri, logger))
            {
                // A well-formed token is sent to the server command service; with nothing
                // listening the token is rejected with the part's own error.
                var error = Assert.Throws<UserValidationException>(() => authentication.ValidateWithToken("TOKEN#" + Guid.NewGuid() + "#127.0.0.1//ServerConnector#"));
                // The caller sees only this generic message; the cause is in the logged entry.
                Assert.Equal("Token validation failed", error.Message);
                Assert.Contains(logger.Entries, entry => entry.Contains("Failed to GetUserInfo from token"));
            }
        }
    }
}
