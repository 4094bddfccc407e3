/*
 * Starts the mobile server's MainThread on a free loopback port for each test and talks to it over
 * HTTP. It uses both the SDK Connection and raw serialized CommunicationEntry posts. The server
 * assembly is referenced under the MobileServer extern alias, and the using aliases below name its
 * types through it. Dispose stops the server after each test.
 */
extern alias MobileServer;

using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.MetaChannel.Serializers;
using VideoOS.Mobile.Portable.Utilities;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.SDK.Portable.Server.Base.Connection;
using Xunit;
using InternalConfig = MobileServer::VideoOS.Mobile.Server.Service.Configuration.InternalConfig;
using CommunicationManager = MobileServer::VideoOS.Mobile.Server.Service.MetaChannel.CommunicationManager;
using MainThread = MobileServer::VideoOS.Mobile.Server.Service.MainThread.MainThread;

namespace VideoOS.Tests.MobileServer
{
    /// <summary>
    /// The mobile server's communication channel as its work (MainThread) serves it on its configured port (its
    /// program stops before, at the signed OEM branding that is not in the tree), with the SDK's own client.
    /// </summary>
    public class CommunicationChannelTests : IDisposable
    {
        private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(20);
        private readonly int _port;
        private readonly MainThread _server = new MainThread();

        public CommunicationChannelTests()
        {
            VideoOS.Mobile.Windows.Environment.Instance.Initialize();
            // Port 0 lets the OS choose a free port, which is released before the server binds it.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            _port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            // InternalConfig.Config is static, so the address must be set before Start, and each
            // test instance overwrites it with its own port.
            InternalConfig.Config.HttpMetaChannel.Address.IP = "127.0.0.1";
            InternalConfig.Config.HttpMetaChannel.Address.Port = _port;
            _server.Start();
        }

        public void Dispose()
        {
            _server.Stop();
        }

        /// <summary>
        /// Posts the body as text/xml and parses the reply with CommandsSeparator, returning the
        /// answered Command. A reply without a complete entry leaves received null, and the last
        /// line then throws a NullReferenceException.
        /// </summary>
        private Command Post(string body)
        {
            var client = new WebClient();
            client.Headers[HttpRequestHeader.ContentType] = "text/xml";
            // UploadData sends the body with POST.
            var answer = client.UploadData("http://127.0.0.1:" + _port + "/MeltaLioMobile/Communication/", Encoding.UTF8.GetBytes(body));
            CommunicationEntry received = null;
            new CommandsSeparator(MessageSerializerFactory.CreateSerializer<CommunicationEntry>("text/xml")) { MessageEvent = entry => received = entry }
                .ProcessBuffer(new ByteBuffer(answer, 0, answer.Length), true);
            return received.Command;
        }

        /// <summary>
        /// Builds one command of the given kind for a connection id, serialized as a
        /// CommunicationEntry and ended by the blank line that separates messages. Connect is built
        /// with a null id.
        /// </summary>
        private static string Entry(string connectionId, Command.CommandKinds kind)
        {
            var command = new Command();
            command.SetCommandType(Command.CommandTypes.Command);
            command.SetCommandKind(kind);
            var stream = new MemoryStream();
            MessageSerializerFactory.CreateSerializer<CommunicationEntry>("text/xml").Serialize(new CommunicationEntry { ConnectionId = connectionId, Command = command }, stream);
            return Encoding.UTF8.GetString(stream.ToArray()) + "\r\n\r\n";
        }

        [Fact]
        public void TheSdkConnectsAndItsLoginIsAnsweredWithTheServersOwnResult()
        {
            var connection = new Connection(ChannelTypes.Http, "127.0.0.1", (uint)_port);
            try
            {
                var connect = connection.Connect(null, Timeout);
                Assert.Equal(Command.CommandResultTypes.ResultOk, connect.Result);
                // Connect assigns a connection id in GUID form.
                Assert.True(Guid.TryParse(connection.ConnectionId, out _));

                var login = connection.LogIn(new LoginSettingsParams { LoginType = UserType.Basic, UserName = "operator", Password = "secret", ClientType = ClientTypes.MobileClient }, null, Timeout);

                // The login is answered with the server's own error, ProcomErrorUnKnownReason,
                // while the connection itself succeeded.
                Assert.Equal(Command.CommandResultTypes.ResultError, login.Result);
                Assert.Equal(ErrorCodes.ProcomErrorUnKnownReason, login.ErrorCode);
            }
            finally
            {
                connection.DisposeQuiet();
            }
        }

        [Fact]
        public void TheServerDescribesItselfAsAUpnpDeviceAndListsItsConnectionMethods()
        {
            var client = new WebClient();

            // The device description's presentation URL points back at the configured address and
            // port.
            Assert.Contains("<presentationURL>http://127.0.0.1:" + _port + "/</presentationURL>", client.DownloadString("http://127.0.0.1:" + _port + "/deviceDesc.xml"));
            // The configuration document is JSON containing a ConnectionMethods array.
            Assert.Contains("\"ConnectionMethods\":[", client.DownloadString("http://127.0.0.1:" + _port + "/MeltaLioMobile/Configuration"));
        }

        [Fact]
        public void AMalformedCommandIsAnsweredParserError()
        {
            // An unclosed element followed by the message delimiter reaches the parser, which
            // answers ParserError.
            var answer = Post("<Communication><Command>\r\n\r\n");

            Assert.Equal(Command.CommandResultTypes.ResultError, answer.GetCommandResultType());
            Assert.Equal(ErrorCodes.ParserError, answer.GetErrorCode());
        }

        [Fact]
        public void CommandsNeedAKnownConnectionAndALogin()
        {
            // A random id that Connect never issued is refused with WrongConnectionID.
            Assert.Equal(ErrorCodes.WrongConnectionID, Post(Entry(Guid.NewGuid().ToString(), Command.CommandKinds.GetViews)).GetErrorCode());

            // Connect returns the new id among its output parameters.
            var connectionId = Post(Entry(null, Command.CommandKinds.Connect)).GetDictionary(Command.ParamsType.Output)["ConnectionId"];
            // A known connection that has not logged in is refused with ProcomErrorLogInFailed.
            Assert.Equal(ErrorCodes.ProcomErrorLogInFailed, Post(Entry(connectionId, Command.CommandKinds.GetViews)).GetErrorCode());
            // Disconnect succeeds without a login and removes the id, so the next command with
            // that id is refused as unknown.
            Assert.Equal(ErrorCodes.Ok, Post(Entry(connectionId, Command.CommandKinds.Disconnect)).GetErrorCode());
            Assert.Equal(ErrorCodes.WrongConnectionID, Post(Entry(connectionId, Command.CommandKinds.LiveMessage)).GetErrorCode());
        }

        [Fact]
        public void AConnectionIdleLongerThanItsTimeoutIsDropped()
        {
            // LiveMessageTimeOut belongs to the server's shared CommunicationManager, so the
            // original value is restored in finally for later tests.
            var timeout = CommunicationManager.Instance.LiveMessageTimeOut;
            CommunicationManager.Instance.LiveMessageTimeOut = TimeSpan.FromSeconds(1);
            try
            {
                var connectionId = Post(Entry(null, Command.CommandKinds.Connect)).GetDictionary(Command.ParamsType.Output)["ConnectionId"];
                // LiveMessage is accepted on a connection that has not logged in.
                Assert.Equal(ErrorCodes.Ok, Post(Entry(connectionId, Command.CommandKinds.LiveMessage)).GetErrorCode());
                // 1.5 s is longer than the 1 s timeout set above.
                System.Threading.Thread.Sleep(1500);

                // The idle connection has been dropped, so its id is now unknown.
                Assert.Equal(ErrorCodes.WrongConnectionID, Post(Entry(connectionId, Command.CommandKinds.LiveMessage)).GetErrorCode());
            }
            finally
            {
                CommunicationManager.Instance.LiveMessageTimeOut = timeout;
            }
        }
    }
}
