/*
 * Runs the generated alarms and events REST clients against a local HttpListener that stands in
 * for the event server's REST API. Each test queues the answers it needs, makes its calls, and
 * then checks both the recorded requests and the parsed results. The responder serves one request
 * at a time and hands out answers in queue order, so the order of Answer calls must match the
 * order of the client's requests. The tests cover bearer tokens, the mapping of failures to
 * ApiException, the retry after a 401, how query strings are built, and bulk event posting.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using VideoOS.EventServer.Alarms.RestApi.Client;
using VideoOS.EventServer.Communication.AlarmsRestApiClient;
using Xunit;
using EventsClient = VideoOS.EventServer.Events.RestApi.Client.Client;
using PostFreeFormEventBody = VideoOS.EventServer.Events.RestApi.Client.PostFreeFormEventBody;

namespace VideoOS.Tests.EventServerCommunication
{
    /// <summary>
    /// A REST API of the event server on this machine: it records each request and answers with the
    /// next queued status and JSON body.
    /// </summary>
    internal sealed class RestApiResponder : IDisposable
    {
        /// <summary>
        /// Accepts only requests under BaseUrl's prefix.
        /// </summary>
        private readonly HttpListener _listener = new HttpListener();
        /// <summary>
        /// Pairs a status code with a JSON body; Serve consumes them first in, first out. Tests
        /// fill the queue before making any request.
        /// </summary>
        private readonly Queue<KeyValuePair<int, string>> _answers = new Queue<KeyValuePair<int, string>>();

        public RestApiResponder(string path)
        {
            // The path must end in a slash, because HttpListener requires every prefix to end with
            // one.
            BaseUrl = "http://127.0.0.1:" + EventServerSiteConfiguration.FreePort() + path;
            _listener.Prefixes.Add(BaseUrl);
            _listener.Start();
            // The serve loop runs on the thread pool and is never awaited; it ends once the
            // listener is closed.
            Task.Run(Serve);
        }

        public string BaseUrl { get; }

        /// <summary>
        /// Requests are appended in arrival order, and tests index into them by position.
        /// </summary>
        public List<Request> Requests { get; } = new List<Request>();

        public RestApiResponder Answer(int status, string json)
        {
            _answers.Enqueue(new KeyValuePair<int, string>(status, json));
            return this;
        }

        private async Task Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                // GetContextAsync throws once Dispose has closed the listener; returning here ends
                // the loop quietly.
                try { context = await _listener.GetContextAsync(); }
                catch (Exception) { return; }
                string body;
                using (var reader = new StreamReader(context.Request.InputStream))
                    body = reader.ReadToEnd();
                // The lock guards the list, which is written on the serve thread while tests read
                // it on theirs.
                lock (Requests)
                    Requests.Add(new Request { Method = context.Request.HttpMethod, PathAndQuery = context.Request.Url.PathAndQuery, Headers = context.Request.Headers, Body = body });
                // Once the queue is empty, every further request gets 500 with an empty body, so
                // an unplanned call fails as a server error.
                var answer = _answers.Count > 0 ? _answers.Dequeue() : new KeyValuePair<int, string>(500, "");
                context.Response.StatusCode = answer.Key;
                var bytes = System.Text.Encoding.UTF8.GetBytes(answer.Value);
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                // Closing the response sends it and frees the connection for the next
                // GetContextAsync.
                context.Response.Close();
            }
        }

        public void Dispose() => _listener.Close();

        internal class Request
        {
            public string Method;
            public string PathAndQuery;
            public System.Collections.Specialized.NameValueCollection Headers;
            public string Body;
        }
    }

    public class RestClientTests
    {
        /// <summary>The alarms client as the event server builds it for its own REST API.</summary>
        private static Client AlarmsClient(RestApiResponder server, Func<string> token)
            => new Client(server.BaseUrl, new HttpClient()) { BaseUrl = server.BaseUrl, BearerTokenProvider = token };

        [Fact]
        public async Task PatchingAlarmSettingsSendsTheBodyWithTheTokenAndReadsTheStoredSettings()
        {
            using (var server = new RestApiResponder("/rest/alarms/v1/")
                .Answer(200, "{\"data\":{\"closedAlarmsRetentionPeriodDays\":5,\"otherAlarmsRetentionPeriodDays\":30,\"traceEnabled\":true}}"))
            {
                var result = await AlarmsClient(server, () => "token-1").AlarmSettings_PatchAsync(
                    new PatchAlarmSettingsBody { ClosedAlarmsRetentionPeriodDays = 5, OtherAlarmsRetentionPeriodDays = 30, TraceEnabled = true });

                // Single also proves that the client made exactly one request.
                var request = server.Requests.Single();
                Assert.Equal("PATCH", request.Method);
                Assert.Equal("/rest/alarms/v1/alarmSettings", request.PathAndQuery);
                // The provider's value is sent as a bearer Authorization header.
                Assert.Equal("Bearer token-1", request.Headers["Authorization"]);
                var body = JObject.Parse(request.Body);
                Assert.Equal(5, (int)body["closedAlarmsRetentionPeriodDays"]);
                Assert.Equal(30, (int)body["otherAlarmsRetentionPeriodDays"]);
                Assert.True((bool)body["traceEnabled"]);
                // These values come from the queued answer, not from the body that was sent, so
                // the result is the stored settings as read back.
                Assert.Equal(30, result.Data.OtherAlarmsRetentionPeriodDays);
                Assert.True(result.Data.TraceEnabled);
            }
        }

        [Fact]
        public async Task AnAnswerThatIsNoSuccessIsAnApiExceptionWithItsStatusAndBody()
        {
            // The first call gets the 404 and the second gets the 401.
            using (var server = new RestApiResponder("/rest/alarms/v1/")
                .Answer(404, "{\"error\":\"no such sound\"}")
                .Answer(401, ""))
            {
                var client = AlarmsClient(server, () => "token");
                var id = Guid.NewGuid();

                // A status outside success becomes an ApiException that carries both the status
                // and the raw response body.
                var notFound = await Assert.ThrowsAsync<ApiException>(() => client.AlarmSounds_GetByIdAsync(id));
                Assert.Equal(404, notFound.StatusCode);
                Assert.Contains("no such sound", notFound.Response);
                Assert.Equal("/rest/alarms/v1/alarmSounds/" + id, server.Requests[0].PathAndQuery);
                // A direct call with a 401 throws as well; retrying happens only inside
                // WithRetryAsync.
                var unauthorized = await Assert.ThrowsAsync<ApiException>(() => client.AlarmStates_DeleteByIdAsync(id));
                Assert.Equal(401, unauthorized.StatusCode);
                Assert.Equal("DELETE", server.Requests[1].Method);
            }
        }

        [Fact]
        public async Task AnExpiredTokenIsRetriedWithAFreshOneAndOtherFailuresAreNot()
        {
            // The queued answers are 401, then 200, then 403.
            using (var server = new RestApiResponder("/rest/alarms/v1/")
                .Answer(401, "").Answer(200, "{\"data\":{\"enabled\":true,\"reasonsDetailed\":[{\"code\":\"FA\",\"data\":\"False alarm\",\"comment\":\"\"}]}}")
                .Answer(403, ""))
            {
                int tokens = 0;
                // The counter rises on each call, so the first request carries token-1 and the
                // retry carries token-2.
                var client = AlarmsClient(server, () => "token-" + ++tokens);

                // The first attempt gets the 401 and the retry gets the 200, so exactly two
                // requests are recorded.
                var reasons = await ClientWithBearerToken.WithRetryAsync(() => client.AlarmCloseReasons_GetAsync(), 3, 10);

                Assert.Equal("FA", reasons.Data.ReasonsDetailed.Single().Code);
                Assert.Equal(new[] { "Bearer token-1", "Bearer token-2" }, server.Requests.Select(r => r.Headers["Authorization"]));
                // The 403 is not retried: it adds one request, for three in all.
                var forbidden = await Assert.ThrowsAsync<ApiException>(() => ClientWithBearerToken.WithRetryAsync(() => client.AlarmCloseReasons_GetAsync(), 3, 10));
                Assert.Equal(403, forbidden.StatusCode);
                Assert.Equal(3, server.Requests.Count);
            }
        }

        [Fact]
        public async Task QueryValuesGoByTheServersNamesAndUnsetOnesAreLeftOut()
        {
            // Only one answer is queued, so the second call gets the default 500; that is why it
            // is expected to throw, even though its request is still recorded.
            using (var server = new RestApiResponder("/rest/alarms/v1/")
                .Answer(200, "{\"array\":[{\"id\":\"" + Guid.Empty + "\",\"level\":1,\"name\":\"New\"}],\"_links\":{\"prev\":null,\"next\":null}}"))
            {
                var client = AlarmsClient(server, () => "token");
                // CustomHeaders is a function, so the extra header is built for each request.
                client.CustomHeaders = () => new[] { new KeyValuePair<string, string>("client-session-id", "session") };

                // Only page is set, and the query holds nothing else.
                var states = await client.AlarmStates_GetAsync(page: 2);
                // The filter string goes out as source.id and is URL-encoded (a colon becomes %3A,
                // a quote %27, a space %20); the null parameter is left out, and size=10 follows.
                await Assert.ThrowsAsync<ApiException>(() => client.AlarmSuppression_GetAsync("equals:'cam 1'", null, 10));

                Assert.Equal("/rest/alarms/v1/alarmStates?page=2", server.Requests[0].PathAndQuery);
                Assert.Equal("session", server.Requests[0].Headers["client-session-id"]);
                Assert.Null(states._links.Next);
                Assert.Equal("New", states.Array.Single().Name);
                Assert.Equal("/rest/alarms/v1/alarmSuppression?source.id=equals%3A%27cam%201%27&size=10", server.Requests[1].PathAndQuery);
            }
        }

        [Fact]
        public async Task EventsPostedInBulkCarryTheirKindOfDataAndEachItsOwnStatus()
        {
            using (var server = new RestApiResponder("/rest/events/v1/")
                .Answer(200, "{\"array\":[{\"status\":201,\"data\":{\"id\":\"" + Guid.NewGuid() + "\",\"source\":\"site\"}},{\"status\":400,\"data\":null}]}"))
            {
                var type = Guid.NewGuid();
                // The events client takes a fixed BearerToken rather than a provider.
                var client = new EventsClient(server.BaseUrl, new HttpClient()) { BearerToken = "token" };

                // The false argument becomes triggerRules=false in the query.
                var response = await client.Events_PostBulkAsync(new[] { new PostFreeFormEventBody { Source = "site", Type = type, Data = new { action = "updated" } } }, false);

                var request = server.Requests.Single();
                Assert.Equal("POST", request.Method);
                Assert.Equal("/rest/events/v1/events/bulk?triggerRules=false", request.PathAndQuery);
                // The body is a JSON array with one element per event posted.
                var posted = (JObject)JArray.Parse(request.Body).Single();
                // The body type alone decides the datatype value "free-form", which the test never
                // sets.
                Assert.Equal("free-form", (string)posted["datatype"]);
                Assert.Equal(type, (Guid)posted["type"]);
                Assert.Equal("updated", (string)posted["data"]["action"]);
                // The overall answer is 200, yet each item keeps its own status, and they come
                // back in request order.
                Assert.Equal(new[] { 201, 400 }, response.Array.Select(item => item.Status));
            }
        }
    }
}
