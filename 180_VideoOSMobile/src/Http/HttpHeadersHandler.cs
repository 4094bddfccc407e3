/*
 * Sends the request's HTTP headers back to the client as a JavaScript callback that wraps a JSON
 * object, using one shared dictionary handler.
 */
using System;
using System.Net;
using VideoOS.Mobile.Portable.Http;
using VideoOS.Mobile.Portable.Log;

namespace VideoOS.Mobile.Http
{
    using Log = VideoOS.Mobile.Portable.Log.Log;

    public class HttpHeadersHandler
    {
        private static readonly HttpDictinaryHandler Handler = new HttpDictinaryHandler();

        public static HttpStatuses Process(HttpListenerContext context)
        {
            try
            {
                var request = context.Request;

                return Handler.Process(context, request.Headers);
            }
            catch (Exception ex)
            {
                // Any exception is logged with only its message and reported as
                // InternalServerError instead of being rethrown.
                Log.Error("HttpHeadersHandler.Process", ex.Message);
                return HttpStatuses.InternalServerError;
            }
        }
    }
}
