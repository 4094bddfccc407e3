using Microsoft.AspNetCore.Http;

namespace VideoOS.GatewayService.Helpers
{
    /// <summary>
    /// Interface for HTTP context utilities
    /// </summary>
    public interface IHttpContextUtilities
    {
        T GetHeaderValueAs<T>(HttpContext context, string headerName);

        string GetRequestIP(HttpContext httpContext);

        /// <returns>false is there's no token, true if token exists</returns>
        bool GetBearerToken(string authorization, out string token);

        /// <summary>
        /// Paired with the bearer token to resolve the user context.
        /// </summary>
        string GetHttpContextSessionId(HttpContext httpContext);

        /// <summary>
        /// Get the raw data from body
        /// </summary>
        string GetDataFromBody(HttpRequest request);
    }
}
