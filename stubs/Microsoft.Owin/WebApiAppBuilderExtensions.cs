// Stand-in for the OWIN host of ASP.NET Web API (System.Web.Http.Owin): UseWebApi runs each
// request through the real Web API pipeline (HttpServer over the configuration) as an
// HttpRequestMessage that carries the OWIN context and the request's user, and writes the answer
// back to the OWIN response.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;
using System.Web.Http.Controllers;
using Microsoft.Owin;

namespace Owin
{
    public static class WebApiAppBuilderExtensions
    {
        public static IAppBuilder UseWebApi(this IAppBuilder builder, HttpConfiguration configuration)
        {
            if (configuration == null)
            {
                throw new ArgumentNullException(nameof(configuration));
            }
            // Controllers are looked for among the loaded assemblies' types; a type that this runtime
            // cannot load (a WPF control under Mono) is no controller rather than a failed request.
            if (configuration.Services.GetHttpControllerTypeResolver()?.GetType() == typeof(System.Web.Http.Dispatcher.DefaultHttpControllerTypeResolver))
            {
                configuration.Services.Replace(typeof(System.Web.Http.Dispatcher.IHttpControllerTypeResolver), new LoadableControllerTypeResolver());
            }
            var invoker = new HttpMessageInvoker(new HttpServer(configuration), true);
            return builder.Use(typeof(WebApiMiddleware), invoker, configuration);
        }

        private sealed class LoadableControllerTypeResolver : System.Web.Http.Dispatcher.DefaultHttpControllerTypeResolver
        {
            public LoadableControllerTypeResolver() : base(IsControllerType)
            {
            }

            private static bool IsControllerType(Type type)
            {
                try
                {
                    return type != null && type.IsClass && type.IsVisible && !type.IsAbstract && typeof(IHttpController).IsAssignableFrom(type)
                        && type.Name.EndsWith("Controller", StringComparison.OrdinalIgnoreCase);
                }
                catch (TypeLoadException)
                {
                    return false;
                }
            }
        }

        private sealed class WebApiMiddleware : OwinMiddleware
        {
            private readonly HttpMessageInvoker _invoker;
            private readonly HttpConfiguration _configuration;

            public WebApiMiddleware(OwinMiddleware next, HttpMessageInvoker invoker, HttpConfiguration configuration) : base(next)
            {
                _invoker = invoker;
                _configuration = configuration;
            }

            public override async Task Invoke(IOwinContext context)
            {
                IDictionary<string, object> env = context.Environment;
                string query = env["owin.RequestQueryString"] as string;
                string localPort = env.TryGetValue("server.LocalPort", out object port) ? port as string : null;
                var uri = new UriBuilder((string)env["owin.RequestScheme"], "localhost", int.Parse(localPort ?? "80", System.Globalization.CultureInfo.InvariantCulture),
                    (string)env["owin.RequestPathBase"] + (string)env["owin.RequestPath"]) { Query = query ?? string.Empty }.Uri;

                using (var request = new HttpRequestMessage(new HttpMethod(context.Request.Method), uri))
                {
                    var body = (Stream)env["owin.RequestBody"];
                    request.Content = new StreamContent(body ?? Stream.Null);
                    foreach (KeyValuePair<string, string[]> header in context.Request.Headers)
                    {
                        if (!request.Headers.TryAddWithoutValidation(header.Key, header.Value))
                        {
                            request.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                        }
                    }
                    request.Properties["MS_OwinContext"] = context;
                    request.SetRequestContext(new HttpRequestContext
                    {
                        Configuration = _configuration,
                        Principal = context.Request.User,
                        VirtualPathRoot = "/",
                    });

                    using (HttpResponseMessage response = await _invoker.SendAsync(request, CancellationToken.None).ConfigureAwait(false))
                    {
                        context.Response.StatusCode = (int)response.StatusCode;
                        context.Response.ReasonPhrase = response.ReasonPhrase;
                        IEnumerable<KeyValuePair<string, IEnumerable<string>>> headers = response.Headers;
                        if (response.Content != null)
                        {
                            headers = headers.Concat(response.Content.Headers);
                        }
                        foreach (KeyValuePair<string, IEnumerable<string>> header in headers)
                        {
                            context.Response.Headers[header.Key] = header.Value.ToArray();
                        }
                        if (response.Content != null)
                        {
                            await response.Content.CopyToAsync(context.Response.Body).ConfigureAwait(false);
                        }
                    }
                }
            }
        }
    }
}
