namespace VideoOS.Common.EnvironmentServices.Web
{
    /// <summary>
    /// Adapts the framework's response headers to IHttpResponseHeaders; it holds the same collection.
    /// </summary>
    internal sealed class HttpResponseHeaders : IHttpResponseHeaders
    {
        internal HttpResponseHeaders(System.Net.Http.Headers.HttpResponseHeaders headers)
        {
            Inner = headers;
        }

        internal System.Net.Http.Headers.HttpResponseHeaders Inner { get; }
    }
}
