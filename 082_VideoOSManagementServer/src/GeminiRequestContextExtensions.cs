namespace VideoOS.Management.Server
{
    internal static class GeminiRequestContextExtensions
    {
        /// <summary>
        /// The request's title: the name of the web method it entered; null when it entered none (the request
        /// logger then skips it).
        /// </summary>
        internal static string Title(this IGeminiRequestContext requestContext)
        {
            return requestContext.Method?.Name;
        }
    }
}
