using System.Net;

namespace VideoOS.Mobile.Http
{
    /// <summary>
    /// Adds response headers. A header added twice keeps both values (the file handler adds
    /// Cache-Control twice for images).
    /// </summary>
    public static class HttpHeadersExt
    {
        public static void AddHeaderExt(this HttpListenerResponse response, string name, string value)
        {
            response.Headers.Add(name, value);
        }
    }
}
