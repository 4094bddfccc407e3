/*
 * Tests the SDK Connection's Connect against a local HttpListener that acts as the server. The
 * listener reads the posted CommunicationEntry and answers with a Connect response carrying a
 * connection id, a public key and a timeout. The test then checks both the request and what
 * Connection took from the reply. A second test connects to a port with no listener and checks the
 * SDK's error result and final state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using VideoOS.Mobile.Portable.Encryption;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.MetaChannel.Serializers;
using VideoOS.Mobile.Portable.Utilities;
using VideoOS.Mobile.SDK.Portable.Server.Base;
using VideoOS.Mobile.SDK.Portable.Server.Base.Connection;
using Xunit;

namespace VideoOS.Tests.MobileSdk
{
    public class ConnectionConnectTests
    {
        /// <summary>
        /// Bounds both the client's call and the wait for the server task.
        /// </summary>
        private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(20);

        public ConnectionConnectTests()
        {
            VideoOS.Mobile.Windows.Environment.Instance.Initialize();
        }

        /// <summary>
        /// Binding port 0 makes the OS pick a free loopback port. The listener is then stopped, so
        /// the port is free when returned but not reserved.
        /// </summary>
        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// Parses the body with the same CommandsSeparator the SDK uses. The callback keeps the
        /// last entry, and null is returned if no complete entry was found.
        /// </summary>
        private static CommunicationEntry ReadEntry(byte[] body)
        {
            CommunicationEntry received = null;
            var separator = new CommandsSeparator(MessageSerializerFactory.CreateSerializer<CommunicationEntry>("text/xml"))
            {
                MessageEvent = entry => received = entry
            };
            separator.ProcessBuffer(new ByteBuffer(body, 0, body.Length), true);
            return received;
        }

        [Fact]
        public void Connect_PostsTheConnectCommand_AndTakesTheServersAnswer()
        {
            var port = FreePort();
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            var serverKey = new DHEncryption();
            var connectionId = Guid.NewGuid();
            string path = null, contentType = null;
            CommunicationEntry request = null;
            // Serves exactly one request on a worker task, because GetContext blocks until the
            // client posts.
            var server = Task.Run(() =>
            {
                var context = listener.GetContext();
                path = context.Request.Url.AbsolutePath;
                contentType = context.Request.ContentType;
                var body = new MemoryStream();
                context.Request.InputStream.CopyTo(body);
                request = ReadEntry(body.ToArray());

                // The answer carries the request's CommandNumber back to the client.
                var answer = new Command { CommandNumber = request.Command.CommandNumber };
                answer.SetCommandType(Command.CommandTypes.Response);
                answer.SetCommandKind(Command.CommandKinds.Connect);
                answer.SetCommandResult(Command.CommandResultTypes.ResultOk);
                answer.OutputParams.Add(new Parameter("ConnectionId", connectionId.ToString()));
                // The server's public key comes from its own DHEncryption. The 30-second timeout
                // is read back from the connection later in the test.
                answer.OutputParams.Add(new Parameter("PublicKey", serverKey.GetPublicKey()));
                answer.OutputParams.Add(new Parameter("Timeout", "30"));
                var reply = new MemoryStream();
                MessageSerializerFactory.CreateSerializer<CommunicationEntry>("text/xml")
                    .Serialize(new CommunicationEntry { Command = answer }, reply);
                // The bytes are CR LF CR LF, the blank line that ends a message; Entry in
                // CommunicationChannelTests appends the same delimiter.
                reply.Write(new byte[] { 13, 10, 13, 10 }, 0, 4);
                context.Response.ContentType = "text/xml";
                context.Response.OutputStream.Write(reply.ToArray(), 0, (int)reply.Length);
                context.Response.Close();
            });

            var connection = new Connection(ChannelTypes.Http, "127.0.0.1", (uint)port);
            try
            {
                var response = connection.Connect(null, Timeout);
                // Waits for the server task so that the values it captured are complete before
                // they are checked.
                server.Wait(Timeout);

                // The client posts to this fixed communication path.
                Assert.Equal("/MeltaLioMobile/Communication/", path);
                Assert.StartsWith("text/xml", contentType);
                Assert.Equal(Command.CommandKinds.Connect, request.Command.GetCommandKind());
                Assert.Equal(Command.CommandTypes.Command, request.Command.GetCommandType());
                // The client's own public key travels as the PublicKey input parameter.
                Assert.False(string.IsNullOrEmpty(request.Command.GetDictionary(Command.ParamsType.Input)["PublicKey"]));

                Assert.Equal(Command.CommandResultTypes.ResultOk, response.Result);
                Assert.Equal(connectionId.ToString(), connection.ConnectionId);
                // The "30" Timeout output parameter becomes ServerCapabilities.ConnectionTimeoutS.
                Assert.Equal(30, connection.ServerCapabilities.ConnectionTimeoutS);
                // StateChange holds the last state event, which after a successful connect is
                // Connected.
                Assert.Equal(ConnectionStates.Connected, ((ConnectionEventArgs)connection.StateChange.GetState()).State);
            }
            finally
            {
                // Runs even when an assertion fails, so the connection and the listener's port are
                // released.
                connection.DisposeQuiet();
                listener.Close();
            }
        }

        [Fact]
        public void Connect_ToAClosedPort_EndsInTheSdksOwnError()
        {
            // Nothing listens on the port that FreePort just released, so the connection is
            // refused.
            var connection = new Connection(ChannelTypes.Http, "127.0.0.1", (uint)FreePort());
            try
            {
                var response = connection.Connect(null, Timeout);

                Assert.Equal(Command.CommandResultTypes.ResultError, response.Result);
                // A refused connection comes back as a ResultError response with
                // ErrorCodes.Unknown and a message, not as an exception.
                Assert.Equal(ErrorCodes.Unknown, response.ErrorCode);
                Assert.False(string.IsNullOrEmpty(response.ErrorMessage));
                Assert.Equal(ConnectionStates.Disconnected, ((ConnectionEventArgs)connection.StateChange.GetState()).State);
            }
            finally
            {
                connection.DisposeQuiet();
            }
        }
    }
}
