using System;
using System.Net;
using VideoOS.Mobile.Http;
using VideoOS.Mobile.MetaChannel;
using VideoOS.Mobile.Portable;
using System.Linq;
using System.Net.Http.Headers;
using System.Net.WebSockets;
using VideoOS.Mobile.Configuration;
using VideoOS.Mobile.Portable.Http;
using VideoOS.Mobile.Portable.Interfaces;
using VideoOS.Mobile.Portable.Net;
using VideoOS.Mobile.Portable.Utilities;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.Helpers;
using VideoOS.Mobile.Server.Service.Configuration;
using Microsoft.Extensions.Logging;

namespace VideoOS.Mobile.Server.Service.WebSockets
{
    /// <summary>
    /// The HTTP based <see cref="IListenerContext"/> implementation.
    /// </summary>
    class CommunicationContextHttp : IListenerContext, IResponse, IRequest
    {
        private HttpListenerResponse _httpResponse;
        private readonly HttpListenerContext _context;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="httpContext">httpContent associated with this /> CommunicationContext.
        /// </param>
        public CommunicationContextHttp(HttpListenerContext httpContext)
        {
            _httpResponse = httpContext.Response;
            // Every HTTP response sent through this context carries no-cache.
            _httpResponse.AddHeaderExt("Cache-Control", "no-cache");
            _context = httpContext;
        }

        /// <summary>
        /// Constructor that also takes the request method type;
        /// for GET requests the response length is left open
        /// </summary>
        /// <param name="httpContext">httpContent associated with this /> CommunicationContext.</param>
        /// <param name="methodType">Method type specified for request</param>
        public CommunicationContextHttp(HttpListenerContext httpContext, StreamParamsHelper.MethodType methodType) : this(httpContext)
        {
            if (methodType == StreamParamsHelper.MethodType.Get && httpContext.Request.ProtocolVersion > HttpVersion.Version10)
            {
                _httpResponse.SendChunked = true;
            }
        }

        /// <summary>
        /// Reads messages from the http stream and places them in a buffer
        /// </summary>
        /// <param name="buffer">Buffer to write the stream messages to</param>
        /// <param name="nOffset">The position to start from in the buffer - normally zero</param>
        /// <param name="nCount">The number of bytes to read</param>
        /// <returns>The exact number of bytes read from the request stream - this may not be the number
        /// of bytes requested if the network stream runs out</returns>
        public int Read(byte[] buffer, int nOffset, int nCount)
        {
            int read = 0;
            if (_context.Request.InputStream != null)
            {
                // Returns 0 at the end of the body or when there is no input stream. Here nOffset
                // is an ordinary buffer index.
                read = _context.Request.InputStream.Read(buffer, nOffset, nCount);
            }
            return read;
        }

        /// <summary>
        /// <see cref="IListenerContext.ListenerControl"/>
        /// </summary>
        public IListenerControl ListenerControl
        {
            // HTTP contexts have no long-lived listener control, so callers must handle null.
            get { return null; }
        }

        /// <summary>
        /// <see cref="IListenerContext.Activate"/>
        /// </summary>
        public void Activate()
        {
            return;
        }
        void IRequest.Close()
        {
        }
        /// <summary>
        /// <see cref="IListenerContext.WriteData"/>
        /// </summary>
        public void WriteData(byte[] data, int start, int count, bool endOfMessage = false)
        {
            // Data is dropped silently when the output stream cannot be written, and endOfMessage
            // has no effect over HTTP.
            if (_httpResponse.OutputStream != null && _httpResponse.OutputStream.CanWrite)
            {
                _httpResponse.OutputStream.Write(data, start, count);
            }
        }
        string IResponse.ContentType
        {
            set { _httpResponse.ContentType = value; }
        }
        /// <summary>
        /// <see cref="IListenerContext.ContentLength"/>
        /// </summary>
        public int ContentLength
        {
            // Must be set before the first WriteData, because once writing begins the response
            // headers are already fixed.
            set { _httpResponse.ContentLength64 = value; }
        }

        /// <summary>
        /// <see cref="IListenerContext.LocalEndPoint"/>
        /// </summary>
        public EndPoint LocalEndPoint
        {
            get { return _context.Request.LocalEndPoint; }
        }

        /// <summary>
        /// <see cref="IListenerContext.RemoteEndPoint"/>
        /// </summary>
        public EndPoint RemoteEndPoint
        {
            get { return _context.Request.RemoteEndPoint; }
        }

        /// <summary>
        /// <see cref="IListenerContext.AddHeader"/>
        /// </summary>
        /// <param name="name"/><param name="value"/>
        public void AddHeader(string name, string value)
        {
            _httpResponse.AddHeaderExt(name, value);
        }

        /// <summary>
        /// <see cref="IListenerContext.Request"/>
        /// </summary>
        public IRequest Request
        {
            get { return this; }
        }
        /// <summary>
        /// <see cref="IListenerContext.Response"/>
        /// </summary>
        public IResponse Response
        {
            get { return this; }
        }
        string IRequest.ContentType
        {
            get
            {
                return _context.Request.ContentType;
            }
        }

        void IResponse.Close()
        {
            try
            {
                if (_httpResponse != null)
                {
                    // The output stream is closed before the response itself. _httpResponse is
                    // then set to null, so a second Close does nothing; after Close, WriteData and
                    // the other response members must not be used.
                    _httpResponse.OutputStream.Close();
                    _httpResponse.OutputStream.Dispose();
                    _httpResponse.Close();
                    _httpResponse = null;
                }
            }
            catch (Exception e)
            {
                // Exceptions raised while closing are logged here and not rethrown to the caller.
                Log.Instance.LogError(e, "CommunicationContextHttp.IResponse.Close");
            }
        }
    }
}
