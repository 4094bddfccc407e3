using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;

namespace VideoOS.IdentityServer.Extensions
{
    public static class HttpResponseExtensions
    {
        /// <summary>
        /// Sets the HttpResponse objects StatusCode property to a specific value when the HttpResponse object beings sending its headers.
        /// </summary>
        /// <param name="response">
        /// The HttpResponse object to set a custom HTTP status code on.
        /// </param>
        /// <param name="httpStatusCode">
        /// The custom HTTP status code to set on the HttpResponse object.
        /// </param>
        public static void SetHttpStatusCodeOverride(this HttpResponse response, int httpStatusCode)
        {
            response.OnStarting(() =>
            {
                response.StatusCode = httpStatusCode;
                return Task.CompletedTask;
            });
        }
    }
}
