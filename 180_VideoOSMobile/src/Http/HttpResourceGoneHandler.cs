using System.Net;
using VideoOS.Mobile.Portable.Http;

namespace VideoOS.Mobile.Http
{
    /// <summary>
    /// This handler produces a http gone error.
    /// It can be used to indicate that a request is no longer available.
    /// </summary>
    public class HttpResourceGoneHandler
    {
#region static methods
        /// <summary>
        /// A shared instance that always reports Gone (410).
        /// </summary>
        public static HttpFixedStatusCodeHandler Instance = new HttpFixedStatusCodeHandler(HttpStatuses.Gone);

        public static HttpStatuses Process(HttpListenerContext context)
        {
            return Instance.Process(context);
        }
#endregion
    }
}
