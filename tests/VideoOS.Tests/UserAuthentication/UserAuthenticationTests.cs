using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using Microsoft.Extensions.Logging;
using VideoOS.Common.UserAuthentication;
using Xunit;

namespace VideoOS.Tests.UserAuthentication
{
    public class UserAuthenticationTests
    {
        private sealed class RecordingLogger : ILogger
        {
            public List<string> Entries { get; } = new List<string>();
            public IDisposable BeginScope<TState>(TState state) => null;
            public bool IsEnabled(LogLevel logLevel) => true;
            public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter)
                => Entries.Add(formatter(state, exception));
        }

        internal static int ClosedPort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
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
                Assert.Equal("Token validation failed", error.Message);
                Assert.Contains(logger.Entries, entry => entry.Contains("Failed to GetUserInfo from token"));
            }
        }
    }
}
