/*
 * Builds the log server's writer and reader WCF hosts over its SQL Server storage factory, wraps
 * them in its Service and drives them through the generated clients. RecordingLog captures what
 * both sides log, so the tests can see how far a call got. A client entry reaches the server's
 * writer, and the database error returns to the client as a fault. A reader query without a token,
 * or with one the management server never confirms, is refused before anything is audited. The
 * writer service fills in the token's user. Service starts and stops a host that Start leaves
 * alone on request.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.Threading.Tasks;
using VideoOS.Common.UserAuthentication;
using VideoOS.Diagnostics.Logging;
using VideoOS.LogServer;
using VideoOS.LogServer.AuditLog;
using VideoOS.LogServer.Authentication;
using VideoOS.LogServer.Cache;
using VideoOS.LogServer.Communication.LogReaderServiceReference;
using VideoOS.LogServer.Communication.Writers;
using VideoOS.LogServer.PerformanceCounters;
using VideoOS.LogServer.Readers;
using VideoOS.LogServer.Storage;
using VideoOS.LogServer.WebService;
using VideoOS.Utilities.Database;
using Xunit;
using ClientLogLevel = VideoOS.LogServer.Communication.LogWriterServiceReference.LogLevel;
using ClientPermissionType = VideoOS.LogServer.Communication.LogWriterServiceReference.PermissionType;

namespace VideoOS.Tests.LogServer
{
    /// <summary>
    /// The log server's WCF hosts as Program builds them, started by its Service, on a local port;
    /// their endpoints bind BasicHttp, as the server's configuration does on this machine. The
    /// resources.xml that Program reads first must carry the product's signature, which no file
    /// here has, so the hosts are built here from that point on.
    /// </summary>
    // The log clients look the log server up in the platform's configuration when one is set, and
    // the plug-in tests set it process-wide: these tests start without one, with those tests.
    [Collection("EnvironmentManager.Instance")]
    public class LogServerTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so every test here starts with the platform
        /// configuration cleared.
        /// </summary>
        public LogServerTests()
        {
            VideoOS.Platform.Configuration.Instance = null;
        }

        /// <summary>
        /// An ILog that keeps every entry as text and prefixes errors with "ERROR ". Every level
        /// reports as enabled. Entries returns a copy taken under the same lock that Add uses,
        /// since server threads log concurrently.
        /// </summary>
        internal sealed class RecordingLog : ILog
        {
            private readonly List<string> _entries = new List<string>();
            public string[] Entries { get { lock (_entries) return _entries.ToArray(); } }
            public bool IsDebugEnabled => true;
            public bool IsInfoEnabled => true;
            public bool IsWarningEnabled => true;
            public bool IsErrorEnabled => true;
            public void LogDebug(string entry) => Add(entry);
            /// <summary>
            /// The formatted overloads apply string.Format before storing, so entries hold final
            /// text for the StartsWith and Contains checks.
            /// </summary>
            public void LogDebug(string entryFormat, params object[] args) => Add(string.Format(entryFormat, args));
            public void LogInfo(string entry) => Add(entry);
            public void LogInfo(string entryFormat, params object[] args) => Add(string.Format(entryFormat, args));
            public void LogWarning(string entry) => Add(entry);
            public void LogWarning(string entryFormat, params object[] args) => Add(string.Format(entryFormat, args));
            public void LogError(string entry) => Add("ERROR " + entry);
            public void LogError(string entryFormat, params object[] args) => Add("ERROR " + string.Format(entryFormat, args));
            public void Flush() { }
            private void Add(string entry) { lock (_entries) _entries.Add(entry); }
        }

        /// <summary>
        /// The management server's answer for a caller's token: one token of one user is known.
        /// </summary>
        private sealed class ManagementServerAuthentication : IUserAuthentication
        {
            /// <summary>
            /// Only the exact token "TOKEN" is valid, giving user basic\operator. Any other token,
            /// credentials or a SID throws UserValidationException.
            /// </summary>
            public IUser ValidateWithToken(string token) =>
                token == "TOKEN" ? new User { Name = "basic\\operator" } : throw new UserValidationException("Token validation failed");
            public IUser ValidateWithCredentials() => throw new UserValidationException("Credential validation failed");
            public IUser ValidateWithSid(string sid) => throw new UserValidationException("Sid validation failed");
            /// <summary>
            /// Permission checks always pass, so a refusal can only come from validating the token.
            /// </summary>
            public void VerifyPermission(IUser user, string securityNamespace, string permission) { }
            public void Dispose() { }
        }

        /// <summary>
        /// Binds port 0 on loopback, reads the assigned port and releases it; each test takes its
        /// own, so hosts do not collide.
        /// </summary>
        internal static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// Program's writer and reader hosts over its SQL Server storage (no database here).
        /// </summary>
        private static Service StartLogServer(RecordingLog log, IUserAuthentication userAuthentication, Uri baseAddress)
        {
            // The server's counters, as its installer makes them.
            if (!PerformanceCounterCategory.Exists("VideoOS Log Server"))
            {
                // The category is created only when it does not exist, so later runs and tests
                // reuse it with these three counters.
                PerformanceCounterCategory.Create("VideoOS Log Server", "", PerformanceCounterCategoryType.SingleInstance, new CounterCreationDataCollection
                {
                    new CounterCreationData("Uptime log count", "", PerformanceCounterType.NumberOfItems64),
                    new CounterCreationData("Reading frequency (logs/sec)", "", PerformanceCounterType.RateOfCountsPerSecond64),
                    new CounterCreationData("Writing frequency (logs/sec)", "", PerformanceCounterType.RateOfCountsPerSecond64),
                });
            }

            // One wrapper around the given authentication serves both the writer and the reader.
            var userAuthenticationWrapper = new UserAuthenticationWrapper(userAuthentication);
            var storageFactory = new SqlServerFactory(log, new PerformanceCountersHandler(),
                new SqlConnectionManager(new SqlConnectionSecureStorage(SqlConnectionServerType.LogServer)));
            // Each ServiceHost is built around a ready service instance, so its dependencies are
            // fixed here. Each host gets one BasicHttp endpoint under baseAddress.
            var logWriterServiceHost = new System.ServiceModel.ServiceHost(new LogWriterService(log, storageFactory.CreateLogWriter(), userAuthenticationWrapper));
            // baseAddress ends with "/", so this gives .../LogServer/LogWriterToken.
            logWriterServiceHost.AddServiceEndpoint(typeof(ILogWriterTokenService), new BasicHttpBinding(), baseAddress + "LogWriterToken");
            // The reader reads through a query-session reader with a memory cache. It audits reads
            // through a second writer from the same storage factory.
            var logReaderServiceHost = new System.ServiceModel.ServiceHost(new LogReaderService(log,
                new QuerySessionLogReader(new MemoryCacheWrapper<ILogReader>(), storageFactory), userAuthenticationWrapper,
                new AuditLogger(storageFactory.CreateLogWriter())));
            logReaderServiceHost.AddServiceEndpoint(typeof(VideoOS.LogServer.WebService.ILogReaderTokenService), new BasicHttpBinding(), baseAddress + "LogReaderToken");

            // Service receives a factory for its named hosts, and both are flagged to open when
            // Start runs.
            var service = new Service(log, () => new[]
            {
                new NamedCommunicationObject { Service = logReaderServiceHost, ServiceName = "LogReader", ShouldBeStarted = true },
                new NamedCommunicationObject { Service = logWriterServiceHost, ServiceName = "LogWriter", ShouldBeStarted = true },
            });
            service.Start();
            return service;
        }

        [Fact]
        public async Task LogEntryFromTheClientEndsAtTheDatabase()
        {
            var serverLog = new RecordingLog();
            var clientLog = new RecordingLog();
            var baseAddress = new Uri("http://127.0.0.1:" + FreePort() + "/LogServer/");
            var messageId = Guid.NewGuid();
            // Leaving the using block disposes the Service, after the client writer has been
            // disposed inside it.
            using (StartLogServer(serverLog, new ManagementServerAuthentication(), baseAddress))
            {
                // The client is built from the base address alone and logs into clientLog.
                var writer = LogWriterFactory.Create(clientLog, baseAddress);
                // Sends the valid "TOKEN", the fresh messageId and the source "Gate camera"; the
                // server log is later searched for those two values.
                await writer.WriteLoglineTokenAsync("TOKEN", messageId, new Dictionary<string, string> { { "Camera", "Gate" } },
                    DateTime.UtcNow, "Gate camera", null, null, "Recording Server", null, null, ClientLogLevel.Info,
                    ClientPermissionType.Default);
                ((IDisposable)writer).Dispose();
            }

            // The server's writer takes the entry to its stored procedure; the database driver's
            // error (here its native library is missing) comes back to the client as a fault.
            Assert.Contains(serverLog.Entries, entry => entry.StartsWith("MessageTypeId: '" + messageId + "'") && entry.Contains("SourceName: 'Gate camera'"));
            // The fault reaches the client's LogError, so its entry carries the "ERROR " prefix
            // and names the database client library.
            Assert.Contains(clientLog.Entries, entry => entry.StartsWith("ERROR Fault error") && entry.Contains("Microsoft.Data.SqlClient"));
        }

        [Fact]
        public async Task ReaderQueryWithoutTokenIsRefused()
        {
            var serverLog = new RecordingLog();
            var baseAddress = new Uri("http://127.0.0.1:" + FreePort() + "/LogServer/");
            // The program's own authentication, against a management server that does not answer.
            var managementServer = new Uri("http://127.0.0.1:" + FreePort() + "/");
            // The real authentication is pointed at a port with no listener and logs through a
            // wrapper into serverLog.
            using (StartLogServer(serverLog, UserAuthenticationFactory.Create(managementServer, new VideoOS.Utilities.Telemetry.LegacyLogWrapper(serverLog)), baseAddress))
            using (var client = new LogReaderTokenServiceClient(new BasicHttpBinding(), new EndpointAddress(baseAddress + "LogReaderToken")))
            {
                // Without a token the caller's own identity is asked for, which plain HTTP does not carry.
                var refusal = await Assert.ThrowsAsync<FaultException>(() => client.StartQuerySessionTokenAsync(null, new VideoOS.LogServer.Communication.LogReaderServiceReference.StartQuerySessionParams
                {
                    QueryFilters = new QueryFilters { LogType = LogType.System, FromTime = DateTime.UtcNow.AddDays(-1), ToTime = DateTime.UtcNow }
                }));
                // Only checks that the fault message mentions the user.
                Assert.Contains("user", refusal.Message);
            }

            // Refused before the read is audited (written to the database).
            Assert.DoesNotContain(serverLog.Entries, entry => entry.StartsWith("MessageTypeId"));
        }

        [Fact]
        public async Task ReaderQueryWithTokenThatTheManagementServerDoesNotConfirmIsRefused()
        {
            var serverLog = new RecordingLog();
            var baseAddress = new Uri("http://127.0.0.1:" + FreePort() + "/LogServer/");
            var managementServer = new Uri("http://127.0.0.1:" + FreePort() + "/");
            using (StartLogServer(serverLog, UserAuthenticationFactory.Create(managementServer, new VideoOS.Utilities.Telemetry.LegacyLogWrapper(serverLog)), baseAddress))
            using (var client = new LogReaderTokenServiceClient(new BasicHttpBinding(), new EndpointAddress(baseAddress + "LogReaderToken")))
            {
                // The token is "TOKEN#" plus a fresh guid, so it differs on every run.
                // ThrowsAnyAsync also accepts subclasses of FaultException, unlike ThrowsAsync
                // above.
                await Assert.ThrowsAnyAsync<FaultException>(() => client.StartQuerySessionTokenAsync("TOKEN#" + Guid.NewGuid(),
                    new VideoOS.LogServer.Communication.LogReaderServiceReference.StartQuerySessionParams
                    {
                        QueryFilters = new QueryFilters { LogType = LogType.Audit, FromTime = DateTime.UtcNow.AddDays(-1), ToTime = DateTime.UtcNow }
                    }));
            }

            // The management server was asked about the token (and did not answer).
            Assert.Contains(serverLog.Entries, entry => entry.Contains("Failed to GetUserInfo from token"));
            Assert.DoesNotContain(serverLog.Entries, entry => entry.StartsWith("MessageTypeId"));
        }

        /// <summary>
        /// An ILogWriter that keeps only the parameters of the last WriteLoglineAsync call; every
        /// other register or write completes at once and is dropped.
        /// </summary>
        private sealed class RecordingWriter : VideoOS.LogServer.Writers.ILogWriter
        {
            public VideoOS.LogServer.Writers.Data.WriteLoglineParams Written;
            public Task RegisterLogMessagesAsync(IEnumerable<VideoOS.LogServer.Writers.Data.LogMessage> messages) => Task.CompletedTask;
            public Task RegisterLegacyLogMessagesAsync(IEnumerable<VideoOS.LogServer.Writers.Data.LegacyLogMessage> messages) => Task.CompletedTask;
            public Task RegisterCategoryAsync(IEnumerable<VideoOS.LogServer.Writers.Data.LogMessageCategory> categories) => Task.CompletedTask;
            public Task RegisterSourceTypeAsync(IEnumerable<VideoOS.LogServer.Writers.Data.LogMessageSourceType> sourceTypes) => Task.CompletedTask;
            public Task WriteLoglineAsync(VideoOS.LogServer.Writers.Data.WriteLoglineParams parameters) { Written = parameters; return Task.CompletedTask; }
            public Task WriteLegacyLoglineAsync(VideoOS.LogServer.Writers.Data.WriteLegacyLoglineParams parameters) => Task.CompletedTask;
        }

        [Fact]
        public async Task EntryWithoutUserIsWrittenUnderTheTokensUser()
        {
            var writer = new RecordingWriter();
            // The writer service is built directly, without a host, around the recording writer
            // and the fake authentication.
            var service = new LogWriterService(new RecordingLog(), writer, new UserAuthenticationWrapper(new ManagementServerAuthentication()));

            await service.WriteLoglineTokenAsync("TOKEN", new VideoOS.LogServer.WebService.DataContracts.WriteLoglineParams { Source = "Gate camera", Parameters = new Dictionary<string, string>() });

            // Trace: the request names no user, so the token's user basic\operator is written in
            // upper case, with an empty location.
            Assert.Equal("BASIC\\OPERATOR", writer.Written.User);
            Assert.Equal("", writer.Written.UserLocation);
            // "OTHER" fails validation. With no WCF channel in between, the caller sees
            // UserValidationException itself instead of a fault.
            await Assert.ThrowsAsync<UserValidationException>(() => service.WriteLoglineTokenAsync("OTHER", new VideoOS.LogServer.WebService.DataContracts.WriteLoglineParams()));
        }

        [Fact]
        public void LegacyServiceFollowsTheAnonymousLoggingSwitch()
        {
            // The legacy host is built around an instance with the recording writer and gets one
            // BasicHttp endpoint on a free port.
            var host = new System.ServiceModel.ServiceHost(new VideoOS.LogServer.WebService.LegacyLogServer.LegacyLogServerService(new RecordingLog(), new RecordingWriter()));
            host.AddServiceEndpoint(typeof(VideoOS.LogServer.WebService.LegacyLogServer.LogServicePortType), new BasicHttpBinding(), "http://127.0.0.1:" + FreePort() + "/LogServer/");
            var log = new RecordingLog();
            // ShouldBeStarted is false, so Start leaves the host in Created, as the next assert
            // shows.
            using (var service = new Service(log, () => new[] { new NamedCommunicationObject { Service = host, ServiceName = "LegacyLogServer", ShouldBeStarted = false } }))
            {
                service.Start();
                Assert.Equal(CommunicationState.Created, host.State);

                // Starts, stops and starts the host, then starts it again while it is already
                // running.
                service.StartSingleService("LegacyLogServer");
                service.StopSingleService("LegacyLogServer");
                service.StartSingleService("LegacyLogServer");
                service.StartSingleService("LegacyLogServer");
            }

            // The expected log is started, stopped, started, then one stopped by the time the
            // Service is disposed. The repeated start adds no second started entry.
            Assert.Equal(new[] { "LegacyLogServer started", "LegacyLogServer stopped", "LegacyLogServer started", "LegacyLogServer stopped" }, log.Entries);
        }
}
}
