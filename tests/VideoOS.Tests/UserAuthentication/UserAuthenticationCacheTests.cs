using System;
using System.Collections.Generic;
using VideoOS.Common.UserAuthenticationCache;
using VideoOS.Common.UserAuthenticationCache.Communication;
using VideoOS.Diagnostics.Logging;
using Xunit;

namespace VideoOS.Tests.UserAuthentication
{
    public class UserAuthenticationCacheTests
    {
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
        public void TokenOfUnreachableManagementServerIsNotAccepted()
        {
            var log = new RecordingLog();
            var serverUri = new Uri("http://127.0.0.1:" + UserAuthenticationTests.ClosedPort() + "/");
            using (var cache = UserAuthenticationCacheFactory.Create(serverUri, ServerType.XPCOManagementServer, log))
            {
                // The token is sent to the server's token validation page; with nothing listening
                // the token is not accepted, which the cache reports as null.
                Assert.Null(cache.ValidateToken("TOKEN#" + Guid.NewGuid()));
                Assert.Contains(log.Entries, entry => entry.Contains("Error validating token"));
            }
        }
    }
}
