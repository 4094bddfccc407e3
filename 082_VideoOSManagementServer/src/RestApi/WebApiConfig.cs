using System;
using System.Linq;
using System.Net.Http.Formatting;
using System.Web.Http;
using System.Web.Http.Dispatcher;
using System.Web.Http.ExceptionHandling;

namespace VideoOS.Management.Server.RestApi
{
    public static class WebApiConfig
    {
        public static void Register(HttpConfiguration config)
        {
            if (config == null)
            {
                throw new ArgumentNullException("config");
            }

            // A type that the runtime cannot load (a field of a type it lacks) is no controller,
            // instead of failing the controller search.
            config.Services.Replace(typeof(IHttpControllerTypeResolver), new VideoOS.Common.Integration.WebApi.LoadableControllerTypeResolver());

            // Attribute routes must be mapped for the route attributes on controllers to be
            // reachable.
            config.MapHttpAttributeRoutes();

            // Register filter for handling of Open id tokens
            config.Filters.Add(new RestApiAuthorizationFilter());

            // Add filter for forcing 'Authorize' handling on controllers
            config.Filters.Add(new AuthorizeAttribute());

            // Only application/xml is removed; other XML media types stay supported.
            var found = config.Formatters.XmlFormatter.SupportedMediaTypes.FirstOrDefault(t => t.MediaType == "application/xml");
            config.Formatters.XmlFormatter.SupportedMediaTypes.Remove(found);

            // Add Json formatter
            config.Formatters.Add(new JsonMediaTypeFormatter());

            // swallow exceptions for logging
            config.Services.Replace(typeof(IExceptionHandler), new RestApiExceptionHandler());
        }
    }
}
