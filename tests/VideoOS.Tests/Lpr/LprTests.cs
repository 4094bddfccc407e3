using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Common.UserAuthentication;
using VideoOS.Log.LPRService_en_US;
using VideoOS.LogServer.Authentication;
using VideoOS.LogServer.WebService;
using VideoOS.LogServer.Writers;
using VideoOS.LPR.Common.MatchLists;
using VideoOS.LPR.Common.WCF.Client;
using VideoOS.LPR.Common.WCF.DataContracts;
using Xunit;
using StorageLegacyLogline = VideoOS.LogServer.Writers.Data.WriteLegacyLoglineParams;

namespace VideoOS.Tests.Lpr
{
    // The log clients look the log server up in the platform's configuration when one is set, and
    // the plug-in tests set it process-wide: these tests start without one, with those tests.
    [Collection("EnvironmentManager.Instance")]
    public class LprTests
    {
        public LprTests()
        {
            VideoOS.Platform.Configuration.Instance = null;
        }

        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// The log server's storage, recording the lines that reach it.
        /// </summary>
        private sealed class RecordingWriter : ILogWriter
        {
            public readonly List<StorageLegacyLogline> Lines = new List<StorageLegacyLogline>();
            public Task RegisterLogMessagesAsync(IEnumerable<VideoOS.LogServer.Writers.Data.LogMessage> messages) => Task.CompletedTask;
            public Task RegisterLegacyLogMessagesAsync(IEnumerable<VideoOS.LogServer.Writers.Data.LegacyLogMessage> messages) => Task.CompletedTask;
            public Task RegisterCategoryAsync(IEnumerable<VideoOS.LogServer.Writers.Data.LogMessageCategory> categories) => Task.CompletedTask;
            public Task RegisterSourceTypeAsync(IEnumerable<VideoOS.LogServer.Writers.Data.LogMessageSourceType> sourceTypes) => Task.CompletedTask;
            public Task WriteLoglineAsync(VideoOS.LogServer.Writers.Data.WriteLoglineParams parameters) => Task.CompletedTask;
            public Task WriteLegacyLoglineAsync(StorageLegacyLogline parameters) { lock (Lines) Lines.Add(parameters); return Task.CompletedTask; }
        }

        /// <summary>
        /// The management server's answer for a caller's token: one token of one user is known.
        /// </summary>
        private sealed class ManagementServerAuthentication : IUserAuthentication
        {
            public IUser ValidateWithToken(string token) =>
                token == "TOKEN" ? new User { Name = "basic\\operator" } : throw new UserValidationException("Token validation failed");
            public IUser ValidateWithCredentials() => throw new UserValidationException("Credential validation failed");
            public IUser ValidateWithSid(string sid) => throw new UserValidationException("Sid validation failed");
            public void VerifyPermission(IUser user, string securityNamespace, string permission) { }
            public void Dispose() { }
        }

        [Fact]
        public void LicensePlateAddedToAListReachesTheLogServerAsAnAuditLine()
        {
            var writer = new RecordingWriter();
            var baseAddress = "http://127.0.0.1:" + FreePort() + "/LogServer/";
            var host = new System.ServiceModel.ServiceHost(new LogWriterService(new VideoOS.LogServer.Logging.EmptyLogger(), writer,
                new UserAuthenticationWrapper(new ManagementServerAuthentication())));
            host.AddServiceEndpoint(typeof(ILogWriterTokenService), new BasicHttpBinding(), baseAddress + "LogWriterToken");
            host.Open();
            try
            {
                // As the LPR client plug-in's logger does: the log service's address, then one
                // entry a plate list change.
                var client = new LPRClient.Client();
                client.SetServer(baseAddress);
                client.LPRListsAdd("TOKEN", string.Empty, "workstation", null, "", DateTime.Now,
                    ueSourceType.LPRClient, ueListType.Edit_LPR_license_plate_list, "AB 123", "Stolen");

                // The client writes in the background.
                for (var i = 0; i < 100 && writer.Lines.Count == 0; i++)
                {
                    Thread.Sleep(100);
                }
            }
            finally
            {
                host.Close();
            }

            var line = Assert.Single(writer.Lines);
            Assert.Equal("LPRListsAdd", line.MessageId);
            Assert.Equal("workstation", line.Source);
            Assert.Equal("AB 123", line.Parameters["plateName"]);
            Assert.Equal("Stolen", line.Parameters["listName"]);
        }

        [Fact]
        public void LprServerThatDoesNotAnswerEndsInTheClientsCommunicationError()
        {
            // The event server's LPR plug-in calls the LPR server without login settings. Under Mono
            // the client's certificate validation setting is not implemented, so the call fails
            // as it builds the channel, before it connects; the client reports that as it reports
            // a server that does not answer.
            var wrapper = new ServerCommandClientWrapper(new Uri("http://127.0.0.1:" + FreePort() + "/"));

            var error = Assert.Throws<ServiceFaultException>(() =>
                wrapper.CallWithRetry((client, token) => client.GetVersion(token, new GetVersionParams()), "GetVersion"));

            Assert.Equal(ErrorCode.LPRServerCommunicationError, error.ErrorCode);
            Assert.StartsWith("LPRServerCommunicationError calling GetVersion.", error.Message);
        }

        [Fact]
        public void MatchListFileIsReadWithItsOwnDelimiterAndOverlongPlatesAreSkipped()
        {
            // Custom fields shown in another order than their columns are kept.
            var parser = new LicensePlateCsvParser(new[]
            {
                new LicensePlatePropertyDefinition { Name = "Colour", ColumnIndex = 1, DisplayOrder = 0 },
                new LicensePlatePropertyDefinition { Name = "Make", ColumnIndex = 0, DisplayOrder = 1 },
            });
            var file = new MemoryStream(Encoding.UTF8.GetBytes("AB 123;Red;Ford\nABCDEFGHIJKLMNOPQRSTU;Blue;Fiat\nCD 456;Green\n"));

            var plates = parser.ReadAll(new StreamReader(file)).ToList();

            Assert.Equal(";", parser.RecordDelimiter);
            Assert.Equal(new[] { "AB 123", "CD 456" }, plates.Select(p => p.LicensePlate.RegistrationNumber));
            Assert.Equal(new[] { "Ford", "Red" }, plates[0].Properties.Select(p => p.Value));
            Assert.Equal(new[] { 0, 1 }, plates[0].Properties.Select(p => p.ColumnIndex));
            // A missing trailing field leaves the property without a value.
            Assert.Equal(new[] { null, "Green" }, plates[1].Properties.Select(p => p.Value));
        }
    }
}
