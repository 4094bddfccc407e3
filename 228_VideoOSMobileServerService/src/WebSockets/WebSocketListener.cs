/*
 * Runs the server side of one accepted WebSocket connection and keeps a registry of open
 * connections. WebSocketListener completes the handshake in its constructor. Its cycle task then
 * reads frames through WebSocketExt, joins them into a message of at most 25600 bytes, and passes
 * each complete message to OnNewWebSocketMessage. When the socket leaves the Open state or hits a
 * socket error, Stop shuts it down and raises OnWebSocketClosed. WebSocketManager, a singleton,
 * holds registered listeners and drops them when that callback fires. At intervals of more than
 * ten seconds it also stops those whose socket is not open and that were registered over ten
 * seconds earlier.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.WebSockets;
using System.Threading;
using Microsoft.Extensions.Logging;
using VideoOS.Mobile.MetaChannel;
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.Interfaces;
using VideoOS.Mobile.Portable.Utilities;

namespace VideoOS.Mobile.Server.Service.WebSockets
{

    public class WebSocketListener : IListenerControl, IControl
    {

        /// <summary>
        /// Both the per-frame receive buffer and each assembled request use this size, so a whole
        /// message, across all its frames, holds at most 25600 bytes.
        /// </summary>
        private const int MaxMessageSize = 25600;
        private readonly byte[] _receiveBuffer = new byte[MaxMessageSize];
        private const int MessageBufferSize = MaxMessageSize;

	    /// <summary>
	    /// _request and _length accumulate the frames of the message in progress; _length counts
	    /// the valid bytes.
	    /// </summary>
	    private byte[] _request;
        private int _length;
        private WebSocketExt _webSocket;
        private WebSocketMessageType _messageType;

        private readonly HttpListenerContext _listenerContext;
        private readonly CycleTaskMember _cycleTask;
        private bool _bActive;

        /// <summary>
        /// Two minutes, the time the constructor waits for the handshake.
        /// </summary>
        private readonly TimeSpan _timeoutMs = new TimeSpan(0,2,0);

        public WebSocketListener(HttpListenerContext listenerContext)
        {
            _listenerContext = listenerContext;
            ProcessWebSocketRequest(listenerContext);
            // The cycle task is created here, but StartTask is called only in Start.
            _cycleTask = new CycleTaskMember(TaskFunc, null, null, 10);
        }

        /// <summary>
        /// One pass handles at most one frame. A close frame closes the socket, an oversized
        /// message closes it with MessageTooBig, and a frame marked EndOfMessage completes the
        /// message.
        /// </summary>
        private void TaskFunc()
        {
            try
            {
                if (WebSocket != null)
                {
                    // A socket that left Open, for example after a close frame handled on an
                    // earlier pass, is stopped here, which also raises OnWebSocketClosed.
                    if (WebSocket.State != WebSocketState.Open)
                    {
                        Stop();
                        return;
                    }
                    var buffer = new ArraySegment<byte>(_receiveBuffer);
                    // Blocks until the read queue delivers a frame; a null result means the read
                    // failed and was logged, and this pass does nothing more.
                    var receiveResult = WebSocket.Read(buffer, CancellationToken.None);
                    if (receiveResult != null)
                    {
                        if (receiveResult.MessageType == WebSocketMessageType.Close)
                        {
                            // Only closes here; the next pass sees the non-Open state and calls
                            // Stop.
                            WebSocket.Close(WebSocketCloseStatus.NormalClosure, "", CancellationToken.None);
                            return;
                        }

                        _messageType = receiveResult.MessageType;

                        // Rejects a frame that would overflow the request buffer. For example,
                        // after a 20000-byte frame _length is 20000, so a following 10000-byte
                        // frame exceeds the 5600 bytes left and the connection closes with
                        // MessageTooBig.
                        if (receiveResult.Count < 0 || receiveResult.Count > _request.Length - _length)
                        {
                            _length = 0;
                            WebSocket.Close(WebSocketCloseStatus.MessageTooBig, "", CancellationToken.None);
                            return;
                        }

                        // Frame data starts at index 0 of _receiveBuffer because the segment
                        // covers the whole array from offset 0.
                        Array.Copy(buffer.Array, 0, _request, _length, receiveResult.Count);
                        _length += receiveResult.Count;

                        if (receiveResult.EndOfMessage)
                        {
                            // The finished array goes to the handler and a fresh one replaces it,
                            // so the next message cannot overwrite bytes the handler still reads.
                            var request = _request;
                            var length = _length;
                            _request = new byte[MaxMessageSize];
                            _length = 0;
                            InvokeNewWebSocketMessage(new CommunicationContextWS(this, _listenerContext, WebSocket, _messageType, request, length));
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                // Unwrapping the AggregateException lets a WebSocketException inside it be
                // recognised below.
                if (exception is AggregateException ae)
                {
                    exception = ae.Flatten();
                    if (exception.InnerException != null)
                    {
                        exception = exception.InnerException;
                    }
                }
                // Only socket errors stop the listener; other exceptions are dropped and the next
                // pass reads again.
                if (exception is WebSocketException)
                {
                    Stop();
                }
            }

        }

        /// <summary>
        /// Runs from the constructor, so constructing a listener blocks on the handshake. It then
        /// starts the WebSocketExt queues and allocates the first request buffer.
        /// </summary>
        private void ProcessWebSocketRequest(HttpListenerContext listenerContext)
        {
            var task = listenerContext.AcceptWebSocketAsync(null);
            task.Wait(_timeoutMs);

            var context = task.Result;
            _webSocket = new WebSocketExt(context.WebSocket);
            _webSocket.Start();
            _request = new byte[MaxMessageSize];
        }

        public OnHttpClientWraper OnNewWebSocketMessage { get; set; }

        public WebSocketExt WebSocket => _webSocket;
        private void InvokeNewWebSocketMessage(IListenerContext listenerContext)
        {
            OnNewWebSocketMessage?.Invoke(listenerContext);
        }

        public void Start()
        {
            _cycleTask.StartTask();
        }
        /// <summary>
        /// Called from the cycle task and from WebSocketManager. Any exception, including one from
        /// the OnWebSocketClosed handler, is logged rather than thrown.
        /// </summary>
        public void Stop()
        {
            try
            {
                _cycleTask.SignalTaskToStop();
                _webSocket.Stop();
                
                // The handler receives the WebSocketExt, not the listener, and that object is what
                // WebSocketManager.UnRegister matches against.
                HandleOnWebSocketClosed(_webSocket);
            }
            catch (Exception exception)
            {
                Log.Instance.LogError(exception, "WebSocketListener.Stop, HandleOnWebSocketClosed failed ");
            }
        }

        public void Activate()
        {
            _bActive = true;
        }

        public IControl InnerContext => _webSocket;
        public Action<IControl> OnWebSocketClosed { get; set; }
        public bool IsActive => _bActive;

        private void HandleOnWebSocketClosed(IControl webSocketExt)
        {
            OnWebSocketClosed?.Invoke(webSocketExt);
        }
    }

    /// <summary>
    /// Singleton created when the type loads; its constructor starts the sweep task, and listeners
    /// join through RegisterWebSockets.
    /// </summary>
    public class WebSocketManager : IDisposable
    {
        private readonly CycleTaskMember _cycleTaskMember;
        private DateTime _lastCheckedTime;

        private static readonly WebSocketManager _instance = new WebSocketManager();
        public static WebSocketManager Instance => _instance;
        private readonly List<WebSocketContext> _openedWebSockets = new List<WebSocketContext>();

        private readonly object _lockObject = new object();
        private readonly TimeSpan _wsTimeoutMs = new TimeSpan(0, 0, 10);
        private WebSocketManager()
        {
            _lastCheckedTime = DateTime.UtcNow;
            _cycleTaskMember = new CycleTaskMember(TaskFunc, null, null, 10);
            _cycleTaskMember.StartTask();
        }

        /// <summary>
        /// Sweeps only when more than ten seconds have passed since the last sweep. An entry is
        /// closed when its socket is not Open and it was registered over ten seconds ago, or when
        /// reading its state throws. For example, a listener registered at 0 s whose socket closes
        /// at 3 s is removed at the first sweep after 10 s.
        /// </summary>
        private void TaskFunc()
        {
            var webSocketsToClose = new List<WebSocketContext>();
            var currentTime = DateTime.UtcNow;

            if (currentTime - _lastCheckedTime > _wsTimeoutMs)
            {
                lock (_lockObject)
                {
                    foreach (var wsctx in _openedWebSockets)
                    {
                        bool bNotOpen = false;
                        try
                        {
                            bNotOpen =
                                (wsctx.WebSocketListener.WebSocket.State != WebSocketState.Open) &&
                                (currentTime - wsctx.CreationTimeUtc > _wsTimeoutMs);
                        }
                        catch (Exception)
                        {
                            bNotOpen = true;
                        }

                        if (bNotOpen)
                        {
                            webSocketsToClose.Add(wsctx);
                        }
                    }

                    // Entries are removed after the loop, since removing them while enumerating
                    // the list would throw.
                    foreach (var context in webSocketsToClose)
                    {
                        _openedWebSockets.Remove(context);
                    }
                }

                _lastCheckedTime = currentTime;
            }

            // Stop runs outside the lock; its OnWebSocketClosed callback reaches UnRegister, which
            // finds nothing because the entry was already removed.
            foreach (var context in webSocketsToClose)
            {
                try
                {
                    context.WebSocketListener.Stop();
                }
                catch (Exception exception)
                {
                    Log.Instance.LogError(exception, "WebSocketManager.TaskFunc");
                }
            }
        }

        /// <summary>
        /// Overwrites any earlier OnWebSocketClosed handler, so closing the listener removes its
        /// entry from this manager.
        /// </summary>
        public void RegisterWebSockets(WebSocketListener listener)
        {
            listener.OnWebSocketClosed = OnWebSocketClosed;

            var wsc = new WebSocketContext
            {
                CreationTimeUtc = DateTime.UtcNow,
                WebSocketListener = listener
            };

            lock (_lockObject)
            {
                _openedWebSockets.Add(wsc);
            }
        }

        private void OnWebSocketClosed(IControl control)
        {
            UnRegister(control);
        }
        public void UnRegister(IControl control)
        {
            if (control != null)
            {
                lock (_lockObject)
                {
                    // Matches by reference against the listener's WebSocketExt, the object that
                    // the closed callback passes.
                    var webSocketContext = _openedWebSockets.Find(t => t.WebSocketListener.WebSocket == control);
                    if (webSocketContext != null)
                    {
                        _openedWebSockets.Remove(webSocketContext);
                    }
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Stop runs inside the lock, and each Stop calls UnRegister on the same thread, which
        /// re-enters the lock and removes the entry; the loop therefore walks a copy of the list.
        /// </summary>
        protected virtual void Dispose(bool bDisposing)
        {
            _cycleTaskMember.SignalTaskToStop();
            lock (_lockObject)
            {
                foreach (var webSocketContext in _openedWebSockets.ToArray())
                {
                    webSocketContext.WebSocketListener.Stop();
                }
            }
        }

        public static void DeInitialize()
        {
            _instance?.Dispose();
        }
    }

    /// <summary>
    /// Pairs a listener with its registration time, which gives a new socket ten seconds before the
    /// sweep can remove it.
    /// </summary>
    public class WebSocketContext
    {
        public WebSocketListener WebSocketListener { get; set; }

        public DateTime CreationTimeUtc { get; set; }

    }


}
