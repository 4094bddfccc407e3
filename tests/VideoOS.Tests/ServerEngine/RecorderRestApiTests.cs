/*
 * Hosts the server's web API in-process with OWIN and checks that a recorder registration call
 * without a token gets 401. The constructor fills a temporary folder with the shipped resources
 * and an SNMP configuration and constructs OemResources over it; Dispose refreshes OemResources
 * and deletes the folder. The configuration interfaces come from Config<T>, a transparent proxy. A
 * local HttpListener plays the identity provider.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using Microsoft.Owin.Hosting;
using VideoOS.Common.Integration;
using VideoOS.Server;
using Xunit;

namespace VideoOS.Tests.ServerEngine
{
    public sealed class RecorderRestApiTests : IDisposable
    {
        /// <summary>The shipped OEM branding package (256), which the server's build copies beside it.</summary>
        private static readonly string ShippedResources = Path.Combine(Path.GetDirectoryName(typeof(RecorderRestApiTests).Assembly.Location),
            "..", "..", "..", "..", "..", "256_VideoOSVmsUtilities", "src", "Oem", "resources.xml");

        /// <summary>
        /// xUnit creates a new instance per test, so each test gets its own folder.
        /// </summary>
        private readonly string _folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;

        private sealed class Folder : IApplicationFolderLocater
        {
            public string Path { get; set; }
            /// <summary>
            /// Returns the same folder whatever file name is asked for.
            /// </summary>
            public string GetApplicationFolder(string fileName) => Path;
        }

        /// <summary>
        /// The server configuration's members as a transparent proxy answering from its values.
        /// </summary>
        private sealed class Config<T> : RealProxy
        {
            private readonly Func<string, object> _values;
            public Config(Func<string, object> values) : base(typeof(T)) { _values = values; }
            public static T Create(Func<string, object> values) => (T)new Config<T>(values).GetTransparentProxy();
            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                // Stripping "get_" lets the lookup key on property names, so get_WebApiConfig
                // looks up "WebApiConfig". Each call returns the looked-up value with no out
                // arguments.
                return new ReturnMessage(_values(call.MethodName.Replace("get_", "")), null, 0, call.LogicalCallContext, call);
            }
        }

        public RecorderRestApiTests()
        {
            // The unsigned OEM package that the server ships (it runs it in demo mode), with the names the server's paths take.
            File.Copy(ShippedResources, Path.Combine(_folder, "resources.xml"));
            // The server's SNMP agent configuration beside it (no trap settings).
            File.WriteAllText(Path.Combine(_folder, "SNMPAGNTSRV.dll.config"), "<configuration/>");
            // Constructed with a locator that points at _folder. The object is not kept, and
            // Dispose calls OemResources.Refresh before the folder is deleted.
            new OemResources(new Folder { Path = _folder });
        }

        public void Dispose()
        {
            OemResources.Refresh();
            Directory.Delete(_folder, true);
        }

        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            // Binding port 0 lets the system choose a free port, which is read back and released
            // for the caller to bind.
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        [Fact]
        public void RecorderRegistrationWithoutTokenIsRefused()
        {
            // The identity provider's discovery document and (empty) key set, which the server's
            // token handler reads before the API starts.
            string idp = "http://127.0.0.1:" + FreePort() + "/IDP/";
            using (var identityProvider = new HttpListener())
            {
                identityProvider.Prefixes.Add(idp);
                identityProvider.Start();
                // Answer serves each request and re-arms the listener, so the discovery request
                // and the key set request are both answered.
                identityProvider.BeginGetContext(Answer, identityProvider);

                // Every member other than AuthorizationServerUri answers false.
                var webApiConfig = Config<IWebApiConfig>.Create(name => name == "AuthorizationServerUri" ? new Uri(idp) : (object)false);
                // The server configuration exposes only WebApiConfig; every other member returns
                // null.
                var config = Config<IServerConfig>.Create(name => name == "WebApiConfig" ? webApiConfig : null);
                string address = "http://127.0.0.1:" + FreePort() + "/";

                using (WebApp.Start(address, builder => VideoOS.Server.WebApi.Startup.Configuration(builder, config, new VideoOS.Common.Integration.WebApi.WebApiStatus())))
                using (var client = new HttpClient())
                {
                    var response = client.PostAsync(address + "api/recorders/" + Guid.NewGuid() + "/registration/registerrecorder",
                        new StringContent("{}", System.Text.Encoding.UTF8, "application/json")).Result;

                    // The message includes the status and body, so a failure shows what the server
                    // answered instead.
                    Assert.True(response.StatusCode == HttpStatusCode.Unauthorized, response.StatusCode + " " + response.Content.ReadAsStringAsync().Result);
                }
            }

            void Answer(IAsyncResult result)
            {
                var listener = (HttpListener)result.AsyncState;
                HttpListenerContext context;
                try
                {
                    context = listener.EndGetContext(result);
                    // Re-arms the listener before answering. After the using block closes the
                    // listener, EndGetContext throws and the catch ends the loop.
                    listener.BeginGetContext(Answer, listener);
                }
                catch (Exception)
                {
                    return;
                }
                // The issuer is the provider address without its trailing slash. jwks_uri points
                // back into this listener, so the follow-up request gets the empty key set.
                string body = context.Request.Url.AbsolutePath.EndsWith("openid-configuration", StringComparison.Ordinal)
                    ? "{\"issuer\":\"" + idp.TrimEnd('/') + "\",\"jwks_uri\":\"" + idp + "jwks\"}"
                    : "{\"keys\":[]}";
                byte[] bytes = System.Text.Encoding.UTF8.GetBytes(body);
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }
    }
}
