/*
 * Exercises the configuration REST client made by ConfigRestApiClientFactory against a one-shot
 * HttpListener on a free loopback port. AgainstServer starts the listener, serves exactly one
 * request on a background task, hands that request to the test for inspection and returns the
 * client call's result. Its finally block waits for the server task and closes the listener even
 * when the call throws, as in the refused-read test.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using VideoOS.EventServer.Common.ConfigRestApi.Client;
using Xunit;

namespace VideoOS.Tests.EventServer
{
    /// <summary>
    /// The configuration REST API client (102) that the event server's start makes for its event type cache,
    /// against a management server of this machine.
    /// </summary>
    public class EventServerConfigRestApiTests
    {
        /// <summary>
        /// Lets the OS assign an unused loopback port, then releases it so the HttpListener can
        /// bind the same number.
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
        /// Runs one client call against a server that answers with the given status and body; seen
        /// receives the request the server got.
        /// </summary>
        private static async Task<T> AgainstServer<T>(HttpStatusCode status, string body, Func<IConfigRestApiClient, Task<T>> call, Action<HttpListenerRequest> seen)
        {
            int port = FreePort();
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Task server = Task.Run(() =>
            {
                // GetContext blocks until the single request arrives; only that one request is
                // served.
                var context = listener.GetContext();
                // seen runs before the reply is written, so whatever it captures is set before the
                // client call completes.
                seen(context.Request);
                context.Response.StatusCode = (int)status;
                byte[] reply = Encoding.UTF8.GetBytes(body);
                context.Response.OutputStream.Write(reply, 0, reply.Length);
                context.Response.Close();
            });
            try
            {
                // The token comes from a function called by the client, which is why the request
                // header carries the literal it returns.
                var client = ConfigRestApiClientFactory.CreateInstance(new Uri("http://127.0.0.1:" + port), () => "es-token");
                return await call(client);
            }
            finally
            {
                // Waits at most five seconds for the server task, so a request that never arrived
                // cannot hang the test, then closes the listener.
                server.Wait(5000);
                listener.Close();
            }
        }

        [Fact]
        public async Task TheEventTypesAreReadFromTheConfigurationApiWithTheTokenOfTheMoment()
        {
            var id = Guid.NewGuid();
            string path = null, authorization = null;
            // The reply holds one event type with a fresh id, which the assertions find again by
            // that id.
            var eventTypes = await AgainstServer(HttpStatusCode.OK, "{\"array\":[{\"id\":\"" + id + "\",\"name\":\"Motion Started\"}]}",
                client => client.GetAlleventTypesAsync(), request => { path = request.Url.AbsolutePath; authorization = request.Headers["Authorization"]; });

            // The client asks for the eventTypes path and sends the token as a Bearer
            // authorization header.
            Assert.Equal("/api/rest/v1/eventTypes", path);
            Assert.Equal("Bearer es-token", authorization);
            Assert.Equal("Motion Started", eventTypes.Array.Single(x => x.Id == id).Name);
        }

        [Fact]
        public async Task ARefusedReadOfTheDisabledHardwareEndsInTheRequestError()
        {
            // A 401 with an empty body surfaces as HttpRequestException from the awaited call.
            await Assert.ThrowsAsync<HttpRequestException>(() =>
                AgainstServer(HttpStatusCode.Unauthorized, "", client => client.GetDisabledhardwareAsync(), request => { }));
        }
    }
}
