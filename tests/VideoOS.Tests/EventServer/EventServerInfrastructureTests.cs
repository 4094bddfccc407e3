/*
 * Tests two pieces of event-server infrastructure. The first is the version written into the event
 * server's registration data and read back from it. The second is the recorder status client,
 * which talks SOAP to a recorder. One client test points it at a loopback port with no listener
 * and checks that the communication error comes out without a new login. The other serves one
 * canned SOAP reply from an HttpListener on a background task, then checks both the session id the
 * client parses and the token found in the captured request body.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;
using VideoOS.EventServer.Common.Infrastructure;
using VideoOS.EventServer.Common.Infrastructure.Registration;
using VideoOS.EventServer.Communication.Corporate;
using Xunit;

namespace VideoOS.Tests.EventServer
{
    public class EventServerInfrastructureTests
    {
        /// <summary>
        /// Assigns a free port through a loopback listener bound to port 0, then releases it for
        /// the test to reuse.
        /// </summary>
        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// The fake records every member call by name in Calls, which lets a test check which
        /// session members the client touched. Only the Token getter is given a result.
        /// </summary>
        private static InterfaceFake<IServerSessionInfo> Session()
        {
            return new InterfaceFake<IServerSessionInfo>().On("get_Token", a => "recorder-token");
        }

        [Fact]
        public void TheEventServersRegisteredVersionIsReadBackAsItWasWritten()
        {
            // Revision 0 writes no letter, and 'a' stands for revision 1.
            Assert.Equal(new Version(25, 2, 0, 0), EventServerCustomData.GetEventServerVersion(EventServerCustomData.GetEventServerServiceData(25, 2, 0)));
            // The third argument becomes the fourth version part: 1 gives 25.2.0.1.
            Assert.Equal(new Version(25, 2, 0, 1), EventServerCustomData.GetEventServerVersion(EventServerCustomData.GetEventServerServiceData(25, 2, 1)));
        }

        [Fact]
        public void RecorderStatusClientAgainstAClosedPortEndsInItsConnectionErrorWithoutLoggingInAgain()
        {
            var session = Session();
            // The port had no listener a moment ago and none is started, so the connection is
            // refused.
            var client = new RecorderStatusService2Central(session.Object, new Uri("http://127.0.0.1:" + FreePort() + "/"), Guid.NewGuid());

            Assert.ThrowsAny<CommunicationException>(() => client.StartStatusSession());
            // Not a token fault: rethrown as it came, and no new login through the command service.
            Assert.DoesNotContain(session.Calls, c => c.Key == "get_CommandService");
        }

        [Fact]
        public void RecorderStatusClientSendsItsTokenAndReadsTheSessionIdOfTheRecordersReply()
        {
            const string ns = "http://videoos.net/2/MeltaLioCSRecorderStatus2";
            var sessionId = Guid.NewGuid();
            int port = FreePort();
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            string request = null;
            // The task serves exactly one request. GetContext blocks until the client posts, and
            // the whole body is kept in request for the assertion below.
            Task server = Task.Run(() =>
            {
                var context = listener.GetContext();
                using (var reader = new StreamReader(context.Request.InputStream))
                {
                    request = reader.ReadToEnd();
                }
                // The result element holds the Guid in its default string form, which is what the
                // client's return value is compared against.
                byte[] reply = Encoding.UTF8.GetBytes(
                    "<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>" +
                    "<StartStatusSessionResponse xmlns=\"" + ns + "\"><StartStatusSessionResult>" + sessionId +
                    "</StartStatusSessionResult></StartStatusSessionResponse></soap:Body></soap:Envelope>");
                context.Response.ContentType = "text/xml; charset=utf-8";
                context.Response.OutputStream.Write(reply, 0, reply.Length);
                context.Response.Close();
            });
            try
            {
                var client = new RecorderStatusService2Central(Session().Object, new Uri("http://127.0.0.1:" + port + "/"), Guid.NewGuid());

                Assert.Equal(sessionId, client.StartStatusSession());
                // The wait gives the task time to store the request body before it is parsed. Wait
                // returns false after five seconds instead of throwing.
                server.Wait(5000);
                XNamespace xns = ns;
                // The token must appear as a token element in the recorder namespace, directly
                // under the single StartStatusSession element.
                Assert.Equal("recorder-token", XDocument.Parse(request).Descendants(xns + "StartStatusSession").Single().Element(xns + "token").Value);
            }
            finally
            {
                // The listener is closed in finally, so the port is released even if the client
                // call or an assertion fails.
                listener.Close();
            }
        }
    }
}
