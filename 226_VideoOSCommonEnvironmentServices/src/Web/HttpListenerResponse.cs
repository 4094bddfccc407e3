/*
 * Adapts the framework's listener response to IHttpListenerResponse. Because this class shares its
 * name, the wrapped type is always written with its System.Net prefix.
 */
using System.IO;
using System.Net;

namespace VideoOS.Common.EnvironmentServices.Web
{
    /// <summary>
    /// Pass-through to the inner listener response; every member acts on it directly.
    /// </summary>
    public class HttpListenerResponse : IHttpListenerResponse
    {
        private readonly System.Net.HttpListenerResponse _response;

        public HttpListenerResponse(System.Net.HttpListenerResponse response)
        {
            _response = response;
        }

        public string ContentType
        {
            get => _response.ContentType;
            set => _response.ContentType = value;
        }

        public long ContentLength64
        {
            get => _response.ContentLength64;
            set => _response.ContentLength64 = value;
        }

        public WebHeaderCollection Headers
        {
            get => _response.Headers;
            set => _response.Headers = value;
        }

        /// <summary>
        /// The response's headers, status and length are sent with the first write to this stream,
        /// so set them before writing.
        /// </summary>
        public Stream OutputStream => _response.OutputStream;

        public int StatusCode
        {
            get => _response.StatusCode;
            set => _response.StatusCode = value;
        }

        public string StatusDescription
        {
            get => _response.StatusDescription;
            set => _response.StatusDescription = value;
        }

        public void Close()
        {
            // Sends the response and releases the connection.
            _response.Close();
        }

        /// <summary>
        /// The framework type implements Dispose explicitly, so it is reached through an
        /// IDisposable cast.
        /// </summary>
        public void Dispose()
        {
            ((System.IDisposable)_response).Dispose();
        }
    }
}
