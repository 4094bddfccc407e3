// Stand-in for the OWIN hosting extension of ASP.NET Web API: the OWIN context that the host
// put in the request's properties, or null when the request was not hosted through OWIN.
using System.Linq;
using Microsoft.Owin;

namespace System.Net.Http
{
    public static class OwinHttpRequestMessageExtensions
    {
        public static IOwinContext GetOwinContext(this HttpRequestMessage request)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }
            return request.Properties.Values.OfType<IOwinContext>().FirstOrDefault();
        }
    }
}
