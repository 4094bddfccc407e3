// Stand-in for Microsoft.Owin.Hosting with Katana's HttpListener server: WebApp.Start builds the
// pipeline of the startup and serves it on an HttpListener at the given address
// ("http://+:port/"), with each request as an OWIN environment.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Microsoft.Owin.Builder;

namespace Microsoft.Owin.Hosting
{
    public static class WebApp
    {
        public static IDisposable Start(string url, Action<global::Owin.IAppBuilder> startup)
        {
            if (url == null)
            {
                throw new ArgumentNullException(nameof(url));
            }
            var builder = new AppBuilder();
            startup(builder);
            var server = new ListenerServer(url.EndsWith("/", StringComparison.Ordinal) ? url : url + "/", builder.Build());
            server.Start();
            return server;
        }

        private sealed class ListenerServer : IDisposable
        {
            private readonly HttpListener _listener = new HttpListener();
            private readonly OwinMiddleware _pipeline;

            public ListenerServer(string prefix, OwinMiddleware pipeline)
            {
                _listener.Prefixes.Add(prefix);
                _pipeline = pipeline;
            }

            public void Start()
            {
                _listener.Start();
                Task.Run(AcceptLoop);
            }

            private async Task AcceptLoop()
            {
                while (_listener.IsListening)
                {
                    HttpListenerContext listenerContext;
                    try
                    {
                        listenerContext = await _listener.GetContextAsync().ConfigureAwait(false);
                    }
                    catch (Exception) when (!_listener.IsListening)
                    {
                        return;
                    }
                    catch (HttpListenerException)
                    {
                        return;
                    }
                    _ = Task.Run(() => Process(listenerContext));
                }
            }

            private async Task Process(HttpListenerContext listenerContext)
            {
                HttpListenerRequest request = listenerContext.Request;
                HttpListenerResponse response = listenerContext.Response;
                var responseHeaders = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase);
                var responseBody = new MemoryStream();
                var environment = new Dictionary<string, object>(StringComparer.Ordinal)
                {
                    ["owin.RequestMethod"] = request.HttpMethod,
                    ["owin.RequestScheme"] = request.Url.Scheme,
                    ["owin.RequestPathBase"] = string.Empty,
                    ["owin.RequestPath"] = request.Url.AbsolutePath,
                    ["owin.RequestQueryString"] = request.Url.Query.TrimStart('?'),
                    ["owin.RequestHeaders"] = request.Headers.AllKeys.ToDictionary(k => k, k => request.Headers.GetValues(k), StringComparer.OrdinalIgnoreCase),
                    ["owin.RequestBody"] = request.InputStream,
                    ["owin.ResponseHeaders"] = responseHeaders,
                    ["owin.ResponseBody"] = responseBody,
                    ["server.RemoteIpAddress"] = request.RemoteEndPoint?.Address.ToString(),
                    ["server.LocalPort"] = request.LocalEndPoint?.Port.ToString(System.Globalization.CultureInfo.InvariantCulture),
                };
                var context = new OwinContext(environment);
                try
                {
                    await _pipeline.Invoke(context).ConfigureAwait(false);
                    response.StatusCode = context.Response.StatusCode;
                    if (context.Response.ReasonPhrase != null)
                    {
                        response.StatusDescription = context.Response.ReasonPhrase;
                    }
                    foreach (KeyValuePair<string, string[]> header in responseHeaders)
                    {
                        if (header.Key.Equals("Content-Length", StringComparison.OrdinalIgnoreCase))
                        {
                            continue;
                        }
                        foreach (string value in header.Value)
                        {
                            response.AppendHeader(header.Key, value);
                        }
                    }
                    response.ContentLength64 = responseBody.Length;
                    responseBody.Position = 0;
                    await responseBody.CopyToAsync(response.OutputStream).ConfigureAwait(false);
                }
                catch (Exception)
                {
                    response.StatusCode = 500;
                }
                finally
                {
                    response.Close();
                }
            }

            public void Dispose()
            {
                if (_listener.IsListening)
                {
                    _listener.Stop();
                }
                _listener.Close();
            }
        }
    }
}
