using System;
using System.Net;
using VideoOS.Mobile.MetaChannel;
using VideoOS.Mobile.Portable;
using System.Net.WebSockets;
using VideoOS.Mobile.Configuration;
using VideoOS.Mobile.Portable.Net;
using VideoOS.Mobile.Portable.Utilities;
using VideoOS.Mobile.Helpers;
using VideoOS.Mobile.Server.Service.Configuration;
using VideoOS.Mobile.Portable.Interfaces;
using System.Linq;
using System.Threading;
using Microsoft.Extensions.Logging;

namespace VideoOS.Mobile.Server.Service.WebSockets
{
    /// <summary>
    /// The web sockets based <see cref="IListenerContext"/> implementation.
    /// </summary>
    internal class CommunicationContextWS : IListenerContext, IRequest, IResponse
    {
        private WebSocketExt _webSocket;
        private byte[] _message;
        private WebSocketMessageType _messageTypeRequest;

        WebSocketMessageType _messageTypeResponse = WebSocketMessageType.Binary;

        private HttpListenerContext _context;

        private IListenerControl _webSocketListener = null;
        /// <summary>
        /// Position in _message where the next Read starts; every context starts at 0.
        /// </summary>
        private int _nPos = 0;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="control">Controller-handle for this <see cref="IListenerContext"/></param>
        /// <param name="context">Context associated with this <see cref="IListenerContext"/></param>
        /// <param name="webSocket">webSocket associated with this <see cref="IListenerContext"/>.</param>
        /// <param name="messageType">The message-type of the <see cref="IListenerContext"/>></param>
        /// <param name="message">The original message associated with this <see cref="IListenerContext"/></param>
        /// <param name="length">Message length.</param>
        public CommunicationContextWS(IListenerControl control, HttpListenerContext context, WebSocketExt webSocket, WebSocketMessageType messageType, byte[] message, int length)
        {
            _webSocketListener = control;

            _webSocket = webSocket;
            // The message gets its own array of exactly length bytes, so later changes to the
            // caller's buffer do not affect reads. A null message leaves length zero bytes.
            // Otherwise message must hold at least length bytes, or Array.Copy throws.
            _message = new byte[length];

            _messageTypeRequest = messageType;

            _context = context;

            _nPos = 0;

            if (message != null)
            {
                System.Array.Copy(message, _message, length);
            }
        }

        /// <summary>
        /// Reads the contents of the websocket
        /// </summary>
        /// <param name="buffer">Buffer to write the stream messages to</param>
        /// <param name="nOffset">The position to start from in the buffer</param>
        /// <param name="nCount">The number of bytes to read</param>
        /// <remarks>Consider method to already filled buffer, and entire WebSocket(All Messages) can't fill-up one-buffer.</remarks>
        /// <returns>The exact number of bytes read from the request stream - this may not be the number
        /// of bytes requested if the network stream runs out</returns>
        public int Read(byte[] buffer, int nOffset, int nCount)
        {
            int nRead = nCount;
            // nOffset indexes the buffer; copied bytes land at buffer[nOffset].
            int nFirst = _nPos;

            // Update Count Read
            if ((_message.Length - nFirst) < nCount)
            {
                nRead = _message.Length - nFirst;
            }
            // Once the message is used up, nRead is 0, so callers loop until Read returns 0.
            nRead = nRead < 0 ? 0 : nRead;

            System.Array.Copy(_message, nFirst, buffer, nOffset, nRead);
            // Example: reading a 10-byte message with (buf, 0, 4) copies bytes 0-3 and leaves
            // _nPos at 4. Reading (buf, 0, 8) then returns 6 and leaves 10, and the next call
            // returns 0.
            _nPos += nRead;
            return nRead;
        }

        /// <summary>
        /// <see cref="IListenerContext.ListenerControl"/>
        /// </summary>
        public IListenerControl ListenerControl
        {
            get { return _webSocketListener; }
        }

        /// <summary>
        /// <see cref="IListenerContext.CloseConnection"/>
        /// </summary>
        public void CloseConnection()
        {
        }

        void IRequest.Close()
        {
            
        }
        string IRequest.ContentType
        {
            get
            {
                // Returns the request frame type name, "Text" or "Binary", not a MIME type.
                return _messageTypeRequest.ToString();    //Only relevant for PUT requests
            }
        }
        /// <summary>
        /// <see cref="IListenerContext.ContentLength"/>
        /// </summary>
        public int ContentLength
        {
            // Ignored, because web socket frames carry their own length.
            set { ; }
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
            //Do nothing - cannot add response headers after a web socket communication has begun
        }

        void IResponse.Close()
        {
        }
        /// <summary>
        /// <see cref="IListenerContext.WriteData"/>
        /// </summary>
        public void WriteData(byte[] data, int start, int count, bool endOfMessage)
        {
            // Without a socket the data is dropped silently.
            if (_webSocket != null)
            {
                OnDataAsync(data, start, count, endOfMessage);
            }
        }
        string IResponse.ContentType
        {
            set
            {
                // Set this before WriteData, because each send uses whichever frame type is
                // current at that moment.
                _messageTypeResponse = VideoOS.Mobile.Server.Service.WebSockets.MessageTypeConvertor.GetWebSocketMessageType(value);
            }
        }
        /// <summary>
        /// Sends the message on the actual network stream
        /// </summary>
        /// <param name="data">Array to get data from</param>
        /// <param name="start">The start position of the array</param>
        /// <param name="count">The number of bytes to write</param>
        /// <param name="endOfMessage">Used for text source to indicate that it's a complete message</param>
        private void OnDataAsync(byte[] data, int start, int count, bool endOfMessage)
        {
            var message = new ArraySegment<byte>(data, start, count);
            // With endOfMessage false this sends a fragment; the receiver joins fragments until a
            // frame arrives with endOfMessage true.
            _webSocket.Send(message, _messageTypeResponse, endOfMessage, CancellationToken.None);
        }
        public IRequest Request
        {
            // This context serves as its own request and response.
            get { return this; }
        }
        public IResponse Response
        {
            get { return this; }
        }
    }
}
