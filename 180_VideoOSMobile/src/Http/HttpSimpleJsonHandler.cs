/*
 * Runs the caller's writer delegate to fill a StringBuilder, encodes the text as UTF-8, sets the
 * response headers and writes the body. It returns the status for the caller to apply. Any
 * exception, whether from the delegate or from writing, is logged and reported as
 * InternalServerError.
 */
using System;
using System.Net;
using System.Text;
using VideoOS.Mobile.Portable.Http;

namespace VideoOS.Mobile.Http
{
    /// <summary>
    /// Answers a request with plain JSON (application/json), where HttpJsBaseHandler wraps it in a
    /// callback call.
    /// </summary>
    public class HttpSimpleJsonHandler
    {
        public static HttpStatuses Process(HttpListenerContext httpContext, HttpJsBaseHandler.WriteJsonData jsonWriter)
        {
            var response = httpContext.Response;
            try
            {
                var json = new StringBuilder();
                jsonWriter(json);

                // The length is the UTF-8 byte count, not the character count: é is one character
                // but two bytes.
                var responseBytes = Encoding.UTF8.GetBytes(json.ToString());
                response.ContentEncoding = Encoding.UTF8;
                // Headers are set before the first write to OutputStream, because HttpListener
                // sends them at that point.
                response.ContentLength64 = responseBytes.Length;
                response.ContentType = "application/json";
                response.OutputStream.Write(responseBytes, 0, responseBytes.Length);
                return HttpStatuses.OK;
            }
            catch (Exception ex)
            {
                Portable.Log.Log.Error("HttpSimpleJsonHandler.Process", ex.Message);
                return HttpStatuses.InternalServerError;
            }
        }
    }
}
