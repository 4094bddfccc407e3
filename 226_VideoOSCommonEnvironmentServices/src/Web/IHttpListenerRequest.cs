/*
 * Read-only properties of an incoming request: method, URL, accepted types, content type, headers,
 * query string, body stream, remote endpoint, and whether it asks for a WebSocket.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;

namespace VideoOS.Common.EnvironmentServices.Web
{
    public interface IHttpListenerRequest
    {
        bool IsWebSocketRequest { get; }
        string HttpMethod { get; }
        Uri Url { get; }
        string[] AcceptTypes { get; }
        string ContentType { get; }
        NameValueCollection Headers { get; }
        NameValueCollection QueryString { get; }
        Stream InputStream { get; }
        IPEndPoint RemoteEndPoint { get; }
    }
}
