namespace VideoOS.Common.EnvironmentServices.Web
{
    /// <summary>
    /// Adapts the framework's content headers to IHttpContentHeaders; it holds the same collection.
    /// </summary>
    internal sealed class HttpContentHeaders : IHttpContentHeaders
    {
        internal HttpContentHeaders(System.Net.Http.Headers.HttpContentHeaders headers)
        {
            Inner = headers;
        }

        internal System.Net.Http.Headers.HttpContentHeaders Inner { get; }
    }
}
