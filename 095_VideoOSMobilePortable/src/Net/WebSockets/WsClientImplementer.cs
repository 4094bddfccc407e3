/*
 * One object serves as client context, request and response over a single ClientWebSocket.
 * CreateRequest connects and returns itself. GetResponse runs the callback on a background task
 * that reads through Read, then closes and disposes the socket. CreateRequest must come first, and
 * a later call replaces the socket.
 */
using System;
using System.Net.WebSockets;
using VideoOS.Mobile.Portable.Interfaces;
using VideoOS.Mobile.Portable.Log;

namespace VideoOS.Mobile.Portable.Net.WebSockets
{
    public class WsClientImplementer : IClientContext, IRequest, IResponse
    {
        private ClientWebSocket _wsClient;

        public WsClientImplementer(bool isSecured)
        {
            Protocol = isSecured ? "wss://" : "ws://";
        }

        #region Implementation of IClientContext
        public string Protocol { get; private set; }

        public IRequest CreateRequest(string webAddress)
        {
            _wsClient = new ClientWebSocket();
            // Blocks until connected; a failed connect surfaces as AggregateException from Wait.
            _wsClient.ConnectAsync(new Uri(webAddress), System.Threading.CancellationToken.None).Wait();
            return this;
        }
        #endregion

        #region Implementation of IRequest

        public string Method { get; set; }

        public void GetResponse(Action<IResponse> asyncCallback)
        {
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                try
                {
                    asyncCallback(this);
                    // Close is attempted only after the callback returns, and the socket is
                    // aborted if the close handshake takes longer than two minutes.
                    if (!_wsClient
                        .CloseAsync(WebSocketCloseStatus.NormalClosure, "Websocket close request",
                            System.Threading.CancellationToken.None).Wait(new TimeSpan(0, 2, 0)))
                    {
                        _wsClient.Abort();
                    }
                }
                catch (Exception)
                {
                }
                finally
                {
                    // Disposed on every path, so reading fails until CreateRequest makes a new
                    // socket.
                    _wsClient.Dispose();
                }
            });
        }
        #endregion

        #region Implementation of IResponse

        /// <summary>
        /// Returns the byte count written at buffer[nOffset]. A closed socket, a close frame, an
        /// empty message and any error all give 0 alike. A message larger than nCount arrives over
        /// several calls.
        /// </summary>
        public int Read(byte[] buffer, int nOffset, int nCount)
        {
            int returnValue = 0;
            try
            {
                var buf = new ArraySegment<byte>(buffer, nOffset, nCount);
                if (_wsClient.State == WebSocketState.Open)
                {
                    var task = _wsClient.ReceiveAsync(buf, System.Threading.CancellationToken.None);
                    task.Wait();
                   
                    // A close frame from the server is answered with a close that is not waited
                    // on.
                    if (task.Result.MessageType == WebSocketMessageType.Close)
                    {
                        _wsClient.CloseAsync(WebSocketCloseStatus.NormalClosure, "", System.Threading.CancellationToken.None);
                    }else if (task.Result.Count > 0)
                    {
                        returnValue = task.Result.Count;
                    }
                }
            }
            catch (Exception e)
            {
                if (e is AggregateException)
                    e = (e as AggregateException).Flatten();

                Log.Log.Error("WebSocketExt.SendAsync", string.Format("Send failed with error: {0}", e.Message), null);
            }
            // Every call pauses about one millisecond before returning.
            System.Threading.Thread.Sleep(1);
            return returnValue;
        }

        #endregion
    }
}
