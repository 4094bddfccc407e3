/*
 * A read-only view of a native listener request. Each property reads straight through to the
 * wrapped request, and this class keeps no copy or cache of its own.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;

namespace VideoOS.Common.EnvironmentServices.Web
{
    public class HttpListenerRequest : IHttpListenerRequest
    {
        private System.Net.HttpListenerRequest _request;

        public HttpListenerRequest(System.Net.HttpListenerRequest request)
        {
            _request = request;
        }

        public bool IsWebSocketRequest => _request.IsWebSocketRequest;

        public string HttpMethod => _request.HttpMethod;

        public Uri Url => _request.Url;

        public string[] AcceptTypes => _request.AcceptTypes;

        public string ContentType => _request.ContentType;

        public NameValueCollection Headers => _request.Headers;

        public NameValueCollection QueryString => _request.QueryString;

        /// <summary>
        /// This is the native body stream itself, so anything read through one caller is consumed
        /// for every other caller.
        /// </summary>
        public Stream InputStream => _request.InputStream;

        public IPEndPoint RemoteEndPoint => _request.RemoteEndPoint;
    }
}
