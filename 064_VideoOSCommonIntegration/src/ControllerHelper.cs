using System;
using System.Linq;
using System.Net.Http;
using System.Web;
using System.Web.Http;
using Microsoft.Owin;

namespace VideoOS.Common.Integration
{  
    /// <summary>
    /// Contains a general set of helper functions
    /// </summary>
    public interface IControllerHelper
    {
        /// <summary>
        /// Gets the client address from the request.
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        string GetClientAddress(HttpRequestMessage request);
    }

    /// <summary>
    /// Contains a general set of helper function for Web APIs.
    /// </summary>
    public class ControllerHelper : IControllerHelper
    {
        /// <summary>
        /// Gets the client address from the request.
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public string GetClientAddress(HttpRequestMessage request)
        {
            // Asp.Net WebApi hosting
            IOwinContext owinContext = request.GetOwinContext();
            // Null when the request was not hosted through OWIN; the caller then gets null.
            if (owinContext != null)
            {
                var remoteIpAddress = owinContext.Request.RemoteIpAddress;
                if (remoteIpAddress.Equals("::1", StringComparison.OrdinalIgnoreCase))
                {
                    // this is a locahlhost based IPv6 address. Just use localhost instead, because
                    // that is what the machine currently is. 127.0.0.1 might change over time with the same
                    // host, so better to use localhost.
                    remoteIpAddress = "localhost";
                }

                return remoteIpAddress;
            }

            return null;
        }
    }
}
