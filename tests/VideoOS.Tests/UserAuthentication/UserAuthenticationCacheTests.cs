/*
 * Tests the user authentication cache in two cases: against a stub management server that answers
 * fixed paths, and against a closed port. ValidateToken returns null in both, so the tests tell
 * the two paths apart by the requests the stub recorded and by the entries of a log that keeps
 * every level.
 */
using System;
using System.Collections.Generic;
using VideoOS.Common.UserAuthenticationCache;
using VideoOS.Common.UserAuthenticationCache.Communication;
using VideoOS.Diagnostics.Logging;
using VideoOS.Tests.WebService;
using Xunit;

namespace VideoOS.Tests.UserAuthentication
{
    public class UserAuthenticationCacheTests
    {
        /// <summary>
        /// Every level is enabled, so each message is kept; the format overloads go through
        /// string.Format.
        /// </summary>
        private sealed class RecordingLog : ILog
        {
            public List<string> Entries { get; } = new List<string>();
            public bool IsDebugEnabled => true;
            public bool IsInfoEnabled => true;
            public bool IsWarningEnabled => true;
            public bool IsErrorEnabled => true;
            public void LogDebug(string entry) => Entries.Add(entry);
            public void LogDebug(string entryFormat, params object[] args) => Entries.Add(string.Format(entryFormat, args));
            public void LogInfo(string entry) => Entries.Add(entry);
            public void LogInfo(string entryFormat, params object[] args) => Entries.Add(string.Format(entryFormat, args));
            public void LogWarning(string entry) => Entries.Add(entry);
            public void LogWarning(string entryFormat, params object[] args) => Entries.Add(string.Format(entryFormat, args));
            public void LogError(string entry) => Entries.Add(entry);
            public void LogError(string entryFormat, params object[] args) => Entries.Add(string.Format(entryFormat, args));
            public void Flush() { }
        }

        [Fact]
        public void TokenIsResolvedByTheServersValidationPageToTheUserThatIsThenVerified()
        {
            var log = new RecordingLog();
            using (var server = new ManagementServerResponder(new Dictionary<string, string>
            {
                ["/ServerConnector/tokenvalidation.xml"] = "<methodresponse><user>WINNT://CORP/Alice</user></methodresponse>"
            }))
            using (var cache = UserAuthenticationCacheFactory.Create(server.Address, ServerType.XPCOManagementServer, log))
            {
                var token = Guid.NewGuid().ToString();

                // The user is then verified by the security service over Windows message security
                // (WSHttpBinding), which Mono's WCF lacks, so here the token ends unconfirmed.
                Assert.Null(cache.ValidateToken("TOKEN#" + token));
                // The token goes in the query string with its "#" encoded as %23; StartsWith
                // allows further parameters after it.
                Assert.Contains(server.Requests, request => request.StartsWith("/ServerConnector/tokenvalidation.xml?token=TOKEN%23" + token));
                Assert.Contains(log.Entries, entry => entry.Contains(@"Failed to verify the identity of 'corp\alice'"));
            }
        }

        [Fact]
        public void TokenOfUnreachableManagementServerIsNotAccepted()
        {
            var log = new RecordingLog();
            // ClosedPort comes from UserAuthenticationTests and gives a loopback port that nothing
            // listens on.
            var serverUri = new Uri("http://127.0.0.1:" + UserAuthenticationTests.ClosedPort() + "/");
            using (var cache = UserAuthenticationCacheFactory.Create(serverUri, ServerType.XPCOManagementServer, log))
            {
                // The token is sent to the server's token validation page; with nothing listening
                // the token is not accepted, which the cache reports as null.
                Assert.Null(cache.ValidateToken("TOKEN#" + Guid.NewGuid()));
                // The failed call to the validation page is logged as "Error validating token".
                Assert.Contains(log.Entries, entry => entry.Contains("Error validating token"));
            }
        }
    }
}
