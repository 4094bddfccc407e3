/*
 * Starts an HttpListener on a free loopback port to stand in for the recording server, then makes
 * one OutputActivate call through RecorderCommandService with AuthorizationId set. The listener
 * task serves exactly one request, keeps its raw body and answers with an empty
 * OutputActivateResponse envelope so the synchronous client call can complete. The test then
 * checks that the id appears in the part of the envelope that comes before the body.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using VideoOS.Common.Proxy.Recorder;
using Xunit;

namespace VideoOS.Tests.Shared
{
    /// <summary>
    /// The recorder's SOAP command client of the older command service against a local listener that plays the
    /// recording server: the dual authorization id that the command service hands it goes with the call.
    /// </summary>
    public class RecorderCommandSoapTests
    {
        [Fact]
        public async Task TheDualAuthorizationIdTravelsAsTheAuthorizationIdSoapHeader()
        {
            // Binding to port 0 lets the system choose a free port. The port is read and the
            // TcpListener stopped so that HttpListener can take that port under the URL prefix.
            var socket = new TcpListener(IPAddress.Loopback, 0);
            socket.Start();
            var url = "http://127.0.0.1:" + ((IPEndPoint)socket.LocalEndpoint).Port + "/RecorderCommandService/";
            socket.Stop();
            using (var listener = new HttpListener())
            {
                listener.Prefixes.Add(url);
                listener.Start();
                string request = null;
                // GetContext blocks until the client's request arrives, so serving runs on a pool
                // thread while the test thread makes the blocking call.
                var serve = Task.Run(() =>
                {
                    var context = listener.GetContext();
                    using (var reader = new StreamReader(context.Request.InputStream)) request = reader.ReadToEnd();
                    // The reply must be a well-formed SOAP envelope, because otherwise the client
                    // call would fail before the header is checked.
                    var reply = Encoding.UTF8.GetBytes("<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>" +
                        "<OutputActivateResponse xmlns=\"http://videoos.net/2/MeltaLioCSRecorderCommand\" /></soap:Body></soap:Envelope>");
                    context.Response.ContentType = "text/xml; charset=utf-8";
                    context.Response.OutputStream.Write(reply, 0, reply.Length);
                    context.Response.Close();
                });

                var client = new RecorderCommandService { Url = url, AuthorizationId = "dual-7f3a" };
                client.OutputActivate("login-token", Guid.NewGuid());
                // Awaiting the task guarantees that request has been assigned, and it rethrows any
                // failure from the serving side.
                await serve;

                // The cut stops at the first "Body>", which is the end of the opening body tag, so
                // only the envelope head and its header are searched and the login token in the
                // body cannot match. If "Body>" were missing, IndexOf would return -1 and
                // Substring would throw.
                var header = request.Substring(0, request.IndexOf("Body>", StringComparison.Ordinal));
                Assert.Contains("AuthorizationId", header);
                // The angle brackets make the match hit the element's whole text value.
                Assert.Contains(">dual-7f3a<", header);
            }
        }
    }
}
