/*
 * Produces redirect responses by setting only a Location header; the status code is returned, not
 * written. Any exception while building the URL is logged and turns the result into
 * InternalServerError.
 */
using System;
using System.Net;
using VideoOS.Mobile.Http;
using Microsoft.Extensions.Logging;
using VideoOS.Mobile.CommonUtilities;
using VideoOS.Mobile.Configuration;
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.Http;
using VideoOS.Mobile.Portable.Net;

namespace VideoOS.Mobile.Server.Service.HttpHandler
{
    public class HttpRedirectHandler
    {
        public static HttpStatuses RemoveCommunicationAlias(HttpListenerContext httpContext)
        {
            HttpStatuses retVal = HttpStatuses.MovedPermanently;
            HttpListenerResponse response = httpContext.Response;
            HttpListenerRequest request = httpContext.Request;

            try
            {
                var replaceUrl = request.Url.ToString()
                    .Replace("/" + OemResources.Instance.CommunicationAlias + "/Web", "");
                response.AddHeaderExt("Location", replaceUrl);
            }
            catch (Exception ex)
            {
                retVal = HttpStatuses.InternalServerError;
                Log.Instance.LogError(ex, "HttpRedirectHandler.Process");
            }

            return retVal;
        }

        public static HttpStatuses RedirectToHttps(HttpListenerContext httpContext, int port)
        {
            HttpStatuses retVal = HttpStatuses.TemporaryRedirect;
            HttpListenerResponse response = httpContext.Response;
            HttpListenerRequest request = httpContext.Request;

            try
            {
                var replaceUrl = Uri.UriSchemeHttps
                                 + "://" + request.Url.Host
                                 + ":" + port                                 
                                 + request.Url.AbsolutePath;
                response.AddHeaderExt("Location", replaceUrl);
            }
            catch (Exception ex)
            {
                retVal = HttpStatuses.InternalServerError;
                Log.Instance.LogError(ex, "HttpToHttpsHandler.RedirectToHttps");
            }

            return retVal;
        }      
    }
}
