/*
 * Runs the API gateway REST clients against an HttpListener on a free loopback port, which stands
 * in for the gateway. The listener records every request's method, path with query, Authorization
 * header and body, and answers each one with the status and JSON body the test has set. Tests then
 * check both the request the client built and how it read the reply. Each client is built on a
 * shared HttpClient and a fake token cache that always returns the same unsigned token, so the
 * expected bearer header is known in advance.
 */
using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens.Jwt;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using VideoOS.IdentityServer.Common.Handlers;
using VideoOS.Shared.ServerAPI.ApiGatewayClient;
using VideoOS.Shared.ServerAPI.ApiGatewayClient.Config;
using VideoOS.Shared.ServerAPI.ApiGatewayClient.ServerLogs;
using VideoOS.Shared.ServerAPI.ApiGatewayClient.ServerLogsSettings;
using Xunit;

namespace VideoOS.Tests.Shared
{
    /// <summary>
    /// The API gateway REST clients against a local HTTP listener that plays the gateway: the request each operation
    /// sends (method, path, query, token, body) and how the reply is read.
    /// </summary>
    public class ApiGatewayClientConfigTests : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly Uri _baseUri;
        private readonly HttpClient _httpClient = new HttpClient();
        /// <summary>
        /// Filled by the listener thread under a lock, one entry per request in arrival order, and
        /// read by the tests after each call has completed.
        /// </summary>
        private readonly List<(string Method, string PathAndQuery, string Authorization, string Body)> _requests = new();
        /// <summary>
        /// Every request is answered with the current _status and _reply. A test changes them
        /// between calls to script each answer.
        /// </summary>
        private int _status = 200;
        private string _reply = "{}";

        public ApiGatewayClientConfigTests()
        {
            // Port 0 lets the OS pick a free port, which is read and released again for the
            // HttpListener.
            var socket = new TcpListener(IPAddress.Loopback, 0);
            socket.Start();
            var port = ((IPEndPoint)socket.LocalEndpoint).Port;
            socket.Stop();
            // HttpListener prefixes must end with a slash; every client path is resolved under
            // /API/.
            _baseUri = new Uri($"http://127.0.0.1:{port}/API/");
            _listener.Prefixes.Add(_baseUri.AbsoluteUri);
            _listener.Start();
            // The serve loop runs in the background for the whole lifetime of the test instance.
            Task.Run(ServeAsync);
        }

        /// <summary>
        /// Handles one request at a time until the listener stops. Closing the listener makes
        /// GetContextAsync throw, which ends the loop. The request body is read in full before the
        /// reply is sent.
        /// </summary>
        private async Task ServeAsync()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try { context = await _listener.GetContextAsync(); }
                catch (Exception) { return; }
                string body;
                using (var reader = new StreamReader(context.Request.InputStream)) body = reader.ReadToEnd();
                lock (_requests) _requests.Add((context.Request.HttpMethod, context.Request.Url.PathAndQuery, context.Request.Headers["Authorization"], body));
                var bytes = Encoding.UTF8.GetBytes(_reply);
                context.Response.StatusCode = _status;
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            // Closing the listener ends ServeAsync; the HttpClient shared by all the clients is
            // disposed afterwards.
            _listener.Close();
            _httpClient.Dispose();
        }

        /// <summary>
        /// A new client is built for each call, but all of them share the HttpClient and the base
        /// URI.
        /// </summary>
        private ApiGatewayClientConfig Client() => new ApiGatewayClientConfig(_httpClient, new FakeTokenCache(), _baseUri);

        [Fact]
        public async Task ListOfChildItemsIsReadFromTheArrayWithTheCachesToken()
        {
            var parent = Guid.NewGuid();
            var child = Guid.NewGuid();
            // The reply carries a field that the item type does not declare, so the test can check
            // where that field ends up.
            _reply = "{\"array\":[{\"id\":\"" + child + "\",\"displayName\":\"Lobby\",\"relations\":{\"self\":{\"type\":\"cameraGroups\",\"id\":\"" + child + "\"}},\"unknownField\":7}]}";

            var response = await Client().GetAllcameraGroupsInAcameraGroupsAsync(parent, CancellationToken.None);

            var group = Assert.Single(response.Array);
            Assert.Equal(child, group.Id);
            Assert.Equal("Lobby", group.DisplayName);
            Assert.Equal(child, group.Relations.Self.Id);
            // Fields no property declares keep their plain values, which the command service reads by casting.
            Assert.Equal(7L, group.AdditionalProperties["unknownField"]);
            var request = Assert.Single(_requests);
            // Child items are requested under the parent's ID, and a GET carries no query.
            Assert.Equal(("GET", "/API/rest/v1/cameraGroups/" + parent + "/cameraGroups"), (request.Method, request.PathAndQuery));
            // The token cache's raw token is sent as a bearer token.
            Assert.Equal("Bearer " + FakeTokenCache.Raw, request.Authorization);
        }

        [Fact]
        public async Task PatchSendsOnlyTheNamedFields()
        {
            var id = Guid.NewGuid();
            // Four properties are set but only two are named, so the body must leave out GisPoint
            // and Icon.
            var body = new Cameras { Id = id, ShortName = "Door", GisPoint = "POINT (1 2)", Icon = 3 };

            await Client().PatchCameraByIdAsync(id, body, new HashSet<string> { "Id", "ShortName" }, CancellationToken.None);

            var request = Assert.Single(_requests);
            Assert.Equal(("PATCH", "/API/rest/v1/cameras/" + id), (request.Method, request.PathAndQuery));
            // Named properties are sent under their camel-cased JSON names, and nothing else is
            // included.
            Assert.True(JToken.DeepEquals(new JObject { ["id"] = id.ToString(), ["shortName"] = "Door" }, JObject.Parse(request.Body)));
        }

        [Fact]
        public async Task TaskIsPostedByNameAndItsResultKeptByFieldName()
        {
            var monitor = Guid.NewGuid();
            _reply = "{\"result\":{\"state\":\"Success\"}}";

            var response = await Client().PostTaskForMonitorsAsync(new ApplyMonitorState_RequestBody { MonitorState = "<monitor/>" }, monitor, CancellationToken.None);

            Assert.Equal("Success", response.Result.AdditionalProperties["state"].ToString());
            var request = Assert.Single(_requests);
            // The body's type decides the task name, which is sent as the task query parameter on
            // the monitor's URL.
            Assert.Equal(("POST", "/API/rest/v1/monitors/" + monitor + "?task=ApplyMonitorState"), (request.Method, request.PathAndQuery));
            // The body is serialised under camel-cased names, here monitorState.
            Assert.Equal("<monitor/>", (string)JObject.Parse(request.Body)["monitorState"]);
        }

        [Fact]
        public async Task ErrorRepliesThrowWithTheirStatusAndBody()
        {
            _status = 404;
            _reply = "{\"httpCode\":404,\"details\":[{\"errorText\":\"No such view\"}]}";
            // A 404 reply is thrown as a typed exception whose Result is the parsed error body;
            // its details are read from the reply's details array.
            var notFound = await Assert.ThrowsAsync<ApiGatewayClientConfigException<Error404>>(() => Client().GetviewsByIdAsync(null, Guid.NewGuid(), CancellationToken.None));
            Assert.Equal(404, ((IApiGatewayClientException)notFound).StatusCode);
            Assert.Equal("No such view", notFound.Result.ErrorDetails.Single().ErrorText);

            _status = 500;
            _reply = "{\"fault\":\"down\"}";
            // A status the operation does not declare is thrown as the untyped exception, which
            // carries the status code and the raw reply text.
            var unexpected = await Assert.ThrowsAsync<ApiGatewayClientConfigException>(() => Client().GetAllsitesAsync(CancellationToken.None));
            Assert.Equal(500, unexpected.StatusCode);
            Assert.Equal(_reply, unexpected.Response);

            // A 200 answer is not the 201 that an add expects.
            _status = 200;
            await Assert.ThrowsAsync<ApiGatewayClientConfigException>(() => Client().PostviewGroupsByIdviewsAsync(new Views(), Guid.NewGuid(), CancellationToken.None));
        }

        [Fact]
        public async Task ServerLogEntryIsPostedAndSettingsRead()
        {
            // The log entry is posted first; the reply is changed only afterwards, so the settings
            // read gets its own answer.
            await new ApiGatewayClientServerLogs(_httpClient, new FakeTokenCache(), _baseUri).ServerLogsAsync(new ServerLogsBody { LogType = "Audit", LogEntryID = "1", Description = "Exported" }, CancellationToken.None);
            _reply = "{\"logLevel\":\"Warning\",\"culture\":\"da-DK\"}";
            var settings = await new ApiGatewayClientServerLogsSettings(_httpClient, new FakeTokenCache(), _baseUri).GetAsync(CancellationToken.None);

            Assert.Equal(("Warning", "da-DK"), (settings.LogLevel, settings.Culture));
            // Requests are recorded in the order they were sent: the POST of the entry and then
            // the GET of the settings.
            Assert.Equal(("POST", "/API/rest/v1/serverLogs"), (_requests[0].Method, _requests[0].PathAndQuery));
            Assert.True(JToken.DeepEquals(new JObject { ["logType"] = "Audit", ["logEntryID"] = "1", ["description"] = "Exported" }, JObject.Parse(_requests[0].Body)));
            Assert.Equal(("GET", "/API/rest/v1/serverLogsSettings"), (_requests[1].Method, _requests[1].PathAndQuery));
        }

        /// <summary>
        /// Hands every client the same fixed token and never expires or fetches one.
        /// </summary>
        internal sealed class FakeTokenCache : ITokenCache
        {
            /// <summary>
            /// An unsigned JWT with the alg none header, one issuer claim and an empty signature
            /// part, so that JwtSecurityToken can read it without a key.
            /// </summary>
            internal static readonly string Raw = Base64Url("{\"alg\":\"none\",\"typ\":\"JWT\"}") + "." + Base64Url("{\"iss\":\"test-issuer\"}") + ".";

            /// <summary>
            /// Base64url as JWTs use it: padding is trimmed and + and / are replaced by - and _.
            /// </summary>
            private static string Base64Url(string json) => Convert.ToBase64String(Encoding.UTF8.GetBytes(json)).TrimEnd('=').Replace('+', '-').Replace('/', '_');

            public Task<JwtSecurityToken> RefreshToken() => RefreshToken(CancellationToken.None);
            /// <summary>
            /// Each refresh parses the same raw string into a new token, so every request carries
            /// an identical bearer value.
            /// </summary>
            public Task<JwtSecurityToken> RefreshToken(CancellationToken cancellationToken) => Task.FromResult(new JwtSecurityToken(Raw));
            public bool IsTokenExpired() => false;
            public Task Start() => Task.CompletedTask;
            public Task Start(CancellationToken cancellationToken) => Task.CompletedTask;
            public Task Stop() => Task.CompletedTask;
            public string GetClaimValue(string key) => null;
            public string UserName => "tester";
            public void Dispose() { }
        }
    }
}
