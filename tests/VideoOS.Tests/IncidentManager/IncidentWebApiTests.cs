/*
 * Drives the incident manager plug-in's data access classes against a local HttpListener that
 * plays its web API. IncidentManagerHost makes the current site point at the listener's port and
 * registers login settings holding a fixed token, which becomes the Bearer header the API sees.
 * IncidentWebApi gives its queued answers in order and records every request, so the tests can
 * check method, path, header and body. Each test sets EnvironmentManager.Instance, which is why
 * the tests share a collection that xUnit does not run in parallel.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using VideoOS.IM.Common.Dto.DtoModels.Implementations.Incident;
using VideoOS.IM.Common.Dto.DtoModels.Implementations.User;
using VideoOS.IM.Common.GlobalDefinitions.Configuration;
using VideoOS.IM.Common.Service.Abstractions;
using VideoOS.IM.Common.Service.Common;
using VideoOS.IM.Plugin.Localization.Resources;
using VideoOS.IM.Plugin.Service.DALImplementation;
using VideoOS.IM.Plugin.Service.ExternalAgents;
using VideoOS.IM.Plugin.Service.Uris.IM;
using VideoOS.Platform;
using VideoOS.Platform.Common.OAuth;
using VideoOS.Platform.Login;
using VideoOS.Tests.Platform;
using Xunit;

namespace VideoOS.Tests.IncidentManager
{
    /// <summary>A host logged on to a site at this machine, as the Smart Client is after its login.</summary>
    internal class IncidentManagerHost : TestHostEnvironment
    {
        /// <summary>An identity token as the identity provider hands it out after the login (a JWT; unsigned here).</summary>
        public static readonly string Token = Base64Url("{\"alg\":\"none\",\"typ\":\"JWT\"}") + "." + Base64Url("{\"name\":\"operator\"}") + ".";

        /// <summary>
        /// Built once from the listener's port and returned as CurrentSite.
        /// </summary>
        private readonly FQID _site;

        /// <summary>
        /// Plain base64 made URL-safe as JWT segments use it: padding dropped, '+' becomes '-' and
        /// '/' becomes '_'.
        /// </summary>
        private static string Base64Url(string json) => Convert.ToBase64String(Encoding.UTF8.GetBytes(json)).TrimEnd('=').Replace('+', '-').Replace('/', '_');

        public IncidentManagerHost(int port)
        {
            _site = new FQID(new ServerId("XPCO", "127.0.0.1", port, Guid.NewGuid()), FolderType.No, Kind.Server);
            // Cleared first, so settings left by an earlier test's host on another port cannot be
            // picked up.
            LoginSettingsCache.Clear();
            // Keyed by the site's URI and holding Token, which the Authorization assert checks as
            // the Bearer value.
            LoginSettingsCache.AddLoginSettings(new LoginSettings(_site.ServerId.Uri, new ManualDrarivelTokenCache(Token), _site.ServerId.Id, "site", false));
        }

        public override FQID CurrentSite => _site;
    }

    /// <summary>The incident manager's web API on this machine: it records each request and gives the answers it was handed.</summary>
    internal sealed class IncidentWebApi : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        /// <summary>
        /// One answer is dequeued per request in arrival order; when the queue is empty, the reply
        /// is 404 with an empty body.
        /// </summary>
        private readonly Queue<(int Status, string Body)> _answers = new Queue<(int, string)>();

        /// <summary>
        /// Filled under a lock on the list itself; the tests read it after the call that caused
        /// each request has returned.
        /// </summary>
        public List<(string Method, string Path, string Authorization, string Body)> Requests { get; } = new List<(string, string, string, string)>();

        public int Port { get; }

        public IncidentWebApi(params (int Status, string Body)[] answers)
        {
            // Port 0 lets the OS pick a free loopback port, which is released and then used for
            // the prefix.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            foreach (var answer in answers)
                _answers.Enqueue(answer);
            _listener.Prefixes.Add("http://127.0.0.1:" + Port + "/");
            _listener.Start();
            // The serving loop runs on the thread pool without being awaited and ends when Dispose
            // closes the listener.
            Task.Run(Serve);
        }

        private async Task Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                // Closing the listener makes the pending GetContextAsync throw, which ends the
                // loop.
                try { context = await _listener.GetContextAsync(); }
                catch (Exception) { return; }
                string body;
                using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                    body = reader.ReadToEnd();
                lock (Requests)
                    Requests.Add((context.Request.HttpMethod, context.Request.RawUrl, context.Request.Headers["Authorization"], body));
                // This loop answers one request at a time, so after construction only this thread
                // touches the queue.
                var answer = _answers.Count > 0 ? _answers.Dequeue() : (Status: 404, Body: "");
                context.Response.StatusCode = answer.Status;
                var bytes = Encoding.UTF8.GetBytes(answer.Body);
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        public void Dispose() => _listener.Close();
    }

    [Collection("EnvironmentManager.Instance")]
    public class IncidentWebApiTests
    {
        /// <summary>
        /// Its id and name must show up as ModifiedUserId and ModifiedUserName in the bodies the
        /// data access set sends.
        /// </summary>
        private static readonly DtoCalbeviaUser Operator = new DtoCalbeviaUser { CalbeviaUserId = "S-1-5-21-7", UserName = "operator" };

        /// <summary>The data access set as the plug-in creates it in the Smart Client.</summary>
        private static ADtoDAL PluginDal(IncidentWebApi api)
        {
            EnvironmentManager.Instance = new IncidentManagerHost(api.Port);
            return new DtoRemoteServiceMsUserForcedDAL(WebApiUriProvider.Instance, WebApiClient.Instance, Operator);
        }

        [Fact]
        public void CreatingAnIncidentPostsItToTheWebApiAndReturnsTheStoredIncident()
        {
            using (var api = new IncidentWebApi((200, "{\"Success\":true,\"Value\":{\"Id\":42,\"Description\":\"Break-in\"}}")))
            {
                // Local kind, so converting it to UTC below changes the value unless the machine
                // runs on UTC.
                var start = new DateTime(2024, 3, 1, 10, 0, 0, DateTimeKind.Local);
                var response = PluginDal(api).GetIncidentDAL().Create(new DtoIncident { Description = "Break-in", Start = start });

                Assert.True(response.Success);
                Assert.Equal(42, response.Value.Id);
                var request = api.Requests.Single();
                Assert.Equal("POST", request.Method);
                Assert.Equal("/IncidentManager/api/Incident", request.Path);
                Assert.Equal("Bearer " + IncidentManagerHost.Token, request.Authorization);
                // DateParseHandling.None keeps Start as its raw string; otherwise Json.NET would
                // turn it into a DateTime before the test can parse its offset.
                JObject body = JObject.Load(new JsonTextReader(new StringReader(request.Body)) { DateParseHandling = DateParseHandling.None });
                Assert.Equal("Break-in", (string)body["Description"]);
                Assert.Equal("S-1-5-21-7", (string)body["ModifiedUserId"]);
                Assert.Equal("operator", (string)body["ModifiedUserName"]);
                // Comparing instants in UTC accepts any offset the body writes, as long as the
                // moment matches.
                Assert.Equal(start.ToUniversalTime(), DateTimeOffset.Parse((string)body["Start"]).UtcDateTime);
            }
        }

        [Fact]
        public void AnErrorStatusComesBackAsTheOperationsErrorAndAForbiddenOneAsUnauthorized()
        {
            // Consumed in order: 404 by Create, 403 by Update, 201 by Delete.
            using (var api = new IncidentWebApi((404, ""), (403, ""), (201, "{\"Success\":true}")))
            {
                var dal = PluginDal(api).GetIncidentDAL();

                var notFound = dal.Create(new DtoIncident { Description = "a" });
                Assert.False(notFound.Success);
                // A 404 gives the generic create failure message and no value.
                Assert.Equal(Strings.CannotCreateIncidentProject, notFound.Message);
                Assert.Null(notFound.Value);

                var forbidden = dal.Update(new DtoIncident { Id = 7, Description = "b" });
                Assert.False(forbidden.Success);
                // A 403 gives the unauthorized message and caption instead of the operation's own
                // message.
                Assert.Equal(Strings.UnauthorizedAccessMessage, forbidden.Message);
                Assert.Equal(Strings.UnauthorizedAccessCaption, forbidden.Caption);

                // Only 200 is success.
                Assert.False(dal.Delete(7).Success);

                // Update and Delete pass the id in the query string of the same resource path that
                // Create posts to.
                Assert.Equal(new[] { "POST /IncidentManager/api/Incident", "PUT /IncidentManager/api/Incident?id=7", "DELETE /IncidentManager/api/Incident?id=7" },
                    api.Requests.Select(r => r.Method + " " + r.Path));
            }
        }

        [Fact]
        public void ManagerOptionsAreReadFromTheirGlobalSettingAndSavedBackIntoIt()
        {
            var stored = new ManagerOptions { IncidentExtendedPropsConfig = new IncidentProperties { CustomTextLogo = "Site A" } };
            // Two settings are listed. The ManagerOptions entry holds the serialized options as a
            // JSON string, which JsonConvert.ToString quotes and escapes. The entry "Other" must
            // be skipped.
            string list = "{\"Success\":true,\"Value\":[{\"Id\":3,\"GlobalSettingsIndentificator\":\"Other\",\"ValueJSon\":\"{}\"},"
                          + "{\"Id\":5,\"GlobalSettingsIndentificator\":\"ManagerOptions\",\"ValueJSon\":" + JsonConvert.ToString(JsonConvert.SerializeObject(stored)) + "}]}";
            // The first answer serves the read of the settings list, and the second serves the
            // save.
            using (var api = new IncidentWebApi((200, list), (200, "{\"Success\":true,\"Value\":{\"Id\":5}}")))
            {
                // As the options pages do: read the shared options, change them, save them through a data access set.
                ADtoDAL dal = PluginDal(api);
                var changed = ADtoDAL.GlobalSettingsManager.ManagerOptionInstance;
                // "Site A" exists only in the ManagerOptions entry of the first answer, so the
                // options were read from there.
                Assert.Equal("Site A", changed.IncidentExtendedPropsConfig.CustomTextLogo);
                changed.IncidentExtendedPropsConfig.CustomTextLogo = "Site B";
                Assert.True(dal.SaveChangedGlobalSettingsToDb(changed));

                // The last request, because the read of the list comes before the save.
                var put = api.Requests.Last();
                // The save goes to id 5, the id of the stored ManagerOptions entry.
                Assert.Equal("PUT /IncidentManager/api/GlobalSettings?id=5", put.Method + " " + put.Path);
                var saved = JObject.Parse(put.Body);
                Assert.Equal("ManagerOptions", (string)saved["GlobalSettingsIndentificator"]);
                // ValueJSon is a serialized string, so the new text is looked for inside it rather
                // than in a parsed object.
                Assert.Contains("Site B", (string)saved["ValueJSon"]);
            }
        }
    }
}
