/*
 * Tests two ways the events-and-state subscription endpoint turns a client away. Over HTTP, a live
 * server on a free loopback port answers a request whose Authorization header uses a scheme other
 * than Bearer with 401, and the response body names Bearer. In process, a message handler made by
 * the factory accepts a connection with no headers. It then closes that connection with a
 * policy-violation status when the first command is not authenticate, or when the token in it
 * fails. Collaborators the tests do not need are null loggers, null arguments or factories that
 * return null.
 */
using System;
using System.Collections.Specialized;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Sockets;
using System.Net.WebSockets;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging.Abstractions;
using VideoOS.Central.Util;
using VideoOS.Common.EnvironmentServices;
using VideoOS.Common.WebSockets;
using VideoOS.EventServer.Common.Infrastructure.Authorization;
using VideoOS.EventServer.Common.Infrastructure.UserValidation;
using VideoOS.EventServer.Events.EventStatusSubscriptionWsApi;
using VideoOS.EventServer.Events.EventStatusSubscriptionWsApi.Protocol;
using Xunit;

namespace VideoOS.Tests.EventServer
{
    public class EventServerEventsWsApiTests
    {
        /// <summary>
        /// Binds a listener to port 0 on loopback so the OS assigns a free port, then reads that
        /// port and releases it. The port stays free only until some other socket takes it.
        /// </summary>
        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        // The events-and-state server as the event server builds it, on a port of this machine.
        // Mono's HttpListener accepts no web sockets: what stands before the upgrade is its own.
        [Fact]
        public void EndpointRefusesAConnectionWhoseAuthorizationIsNoBearerToken()
        {
            int port = FreePort();
            var server = new EventAndStatusSubscriptionServer(NullLogger.Instance, null,
                new ClientValidator(NullLogger.Instance, null, null),
                new Factory<IUserValidator>(() => null), new IEventPusher[0], null, null,
                new AppConfingReader(new NameValueCollection()), null);
            server.Start("http://127.0.0.1:" + port + "/ws/events/v1/");
            try
            {
                // The server starts listening on its own task.
                for (int i = 0; ; i++)
                {
                    // Each attempt opens and closes a plain TCP connection. The filter catches
                    // SocketException only while i < 50, so the wait gives up after 50 retries of
                    // 100 ms (about five seconds). The next failure then propagates and fails the
                    // test.
                    try { new TcpClient("127.0.0.1", port).Close(); break; }
                    catch (SocketException) when (i < 50) { Thread.Sleep(100); }
                }
                using (var client = new HttpClient())
                {
                    var request = new HttpRequestMessage(HttpMethod.Get, "http://127.0.0.1:" + port + "/ws/events/v1/");
                    // The header is present but uses the Basic scheme, so the 401 comes from the
                    // scheme check and not from a missing header.
                    request.Headers.Authorization = new AuthenticationHeaderValue("Basic", "dXNlcjpwYXNz");
                    var response = client.SendAsync(request).Result;

                    Assert.Equal(HttpStatusCode.Unauthorized, response.StatusCode);
                    Assert.Contains("Bearer", response.Content.ReadAsStringAsync().Result);
                }
            }
            finally
            {
                // Dispose runs in finally, so the server stops listening on the port even when an
                // assertion fails.
                server.Dispose();
            }
        }

        // A connection made without credentials (the late authorization of older clients): until it
        // authenticates, any other command closes it, and so does a token that fails.
        [Fact]
        public async Task ConnectionWithoutCredentialsIsClosedByAnotherCommandThanAuthenticateOrByAFailedToken()
        {
            // Only the command parser, client validator, user-validator factory and timer factory
            // are real. The paths tested here must therefore not need the null arguments.
            var factory = new MessageHandlerFactory(null, new Factory<ICommandMessageParser>(() => new CommandMessageParser()),
                new ClientValidator(NullLogger.Instance, null, null), new Factory<IUserValidator>(() => null),
                new Factory<VideoOS.Common.EnvironmentServices.ITimer>(() => new ThreadingTimerService()), TimeSpan.FromSeconds(5),
                NullLogger.Instance, null);
            // Each pair holds a message and the close description expected for it. The first is a
            // well-formed command other than authenticate. The second is an authenticate command
            // whose token carries the Basic scheme.
            foreach (var (message, reason) in new[]
            {
                ("{\"commandId\":1,\"command\":\"startSession\"}", "Authenticate message expected"),
                ("{\"commandId\":1,\"command\":\"authenticate\",\"token\":\"Basic dXNlcjpwYXNz\"}", "Unauthorized Access")
            })
            {
                // A fresh handler is made for each case, so the close caused by the first message
                // cannot affect the second.
                using (var handler = await factory.CreateAsync(1, CancellationToken.None))
                {
                    // An empty header collection is a connection that brings no credentials.
                    // Validation still succeeds, which leaves authentication to the first message.
                    Assert.True((await handler.ValidateClientAsync(new NameValueCollection(), CancellationToken.None)).IsSuccess());

                    // The handler reports the close by throwing ProcessMessageException, which
                    // carries the close status and description; it does not signal it through a
                    // return value.
                    var closed = await Assert.ThrowsAsync<ProcessMessageException>(() => handler.ProcessMessageAsync(message, CancellationToken.None));
                    Assert.Equal(WebSocketCloseStatus.PolicyViolation, closed.closeStatus.CloseStatusCode);
                    Assert.Equal(reason, closed.closeStatus.CloseDescription);
                }
            }
        }
    }
}
