/*
 * Answers a partial range request with no body: it sets the configured content type, status 200,
 * and closes the response. IsWholeDataRange treats a header as covering everything when any item
 * starts at 0 with no end, for example "bytes=0-". The unit itself is not checked.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http.Headers;

namespace VideoOS.Mobile.Server.Service.WebSockets
{
    public class RangeRequestHandler
    {
        private readonly string _contentType;

        public RangeRequestHandler(string contentType)
        {
            _contentType = contentType;
        }

        public void OnRangeRequest(HttpListenerContext httpContext)
        {
            httpContext.Response.ContentType = _contentType;
            httpContext.Response.StatusCode = (int)HttpStatusCode.OK;
            httpContext.Response.Close();
        }
    }

    public static class RangeHeaderValueExtensions
    {
        static readonly RangeItemHeaderValue WholeDataRange = new RangeItemHeaderValue(0, null);

        public static bool IsWholeDataRange(this RangeHeaderValue rangeHeader)
        {
            return rangeHeader.Ranges.Contains(WholeDataRange);
        }
    }
}
