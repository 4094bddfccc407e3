/*
 * Serves one accepted socket. The constructor registers it with the server and starts a background
 * thread, which opens the stream (TLS 1.2 when encryption is on), reads one request line and its
 * headers under a read lock, and passes the shared reader to a handler cached per request type. A
 * handler that calls a keep-alive method starts the next reader thread, and a thread count shared
 * by these threads closes the connection when it falls to zero. All output goes through
 * WriteEncoded under a write lock, which Close also takes before disposing the stream. Close runs
 * once: it stops and closes every handler and unregisters from the server.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using VideoOS.Platform.Primitives;
using VideoOS.Recorder.Tracing;

namespace VideoOS.Recorder.WebServer
{
    /// <summary>
    /// One accepted client connection of the recorder's web server. Its requests are read on request
    /// threads of its own: each request goes to the request handler of its kind (one handler a kind
    /// for the life of the connection), and a handler that keeps the connection alive has the next
    /// request read on another thread while it works. The connection closes when its last request
    /// thread ends, when a request is malformed (after its HTTP error is written) or when it is
    /// signalled to close.
    /// </summary>
    internal sealed class WebConnection : IWebConnection
    {
        /// <summary>The header with which a client is told when to try again.</summary>
        public const string HttpHeaderRetryAfter = "Retry-After";

        /// <summary>Request threads that a handler's keep-alive may start; a forced keep-alive
        /// starts one regardless.</summary>
        private const int MaxNumberOfThreads = 4;

        /// <summary>
        /// Shared by all connections, it gives each one a readable number (1, 2, 3, ...) used in
        /// thread names, traces and logs next to the Guid.
        /// </summary>
        private static long _alternateIdCounter;

        private readonly WebServer _server;
        private readonly Socket _socket;
        /// <summary>
        /// Serializes writes so that output from handlers and from error paths never interleaves on
        /// the stream, and keeps Close from disposing the stream in the middle of a write.
        /// </summary>
        private readonly object _writeLock = new object();
        /// <summary>
        /// Lets only one request thread read from the stream at a time, and also guards opening the
        /// stream.
        /// </summary>
        private readonly object _readLock = new object();
        /// <summary>
        /// Handlers are created once per request type and reused by every later request of that
        /// type; the dictionary itself serves as their lock.
        /// </summary>
        private readonly Dictionary<WebRequestType, IRequestHandler> _requestHandlers = new Dictionary<WebRequestType, IRequestHandler>();
        private Stream _stream;
        private WebRequestReader _requestReader;
        private IWebConnectionTrace _connectionTrace;
        /// <summary>
        /// Counts live request threads and changes only through Interlocked; reaching zero closes
        /// the connection.
        /// </summary>
        private int _numberOfThreads;
        /// <summary>
        /// Each reader clears it before reading, and a handler's keep-alive call sets it; true
        /// means the next reader thread for this request has already been started.
        /// </summary>
        private volatile bool _keepAlive;
        private volatile bool _closing;
        /// <summary>
        /// Stays 0 until Close runs; Interlocked.Exchange lets the body of Close run only once.
        /// </summary>
        private int _closed;

        /// <summary>
        /// Registers the connection with its server and starts reading its first request; a server
        /// that is stopping refuses it, and the socket is closed.
        /// </summary>
        public WebConnection(WebServer server, Socket socket)
        {
            _server = server;
            _socket = socket;
            Id = Guid.NewGuid();
            AlternateId = Interlocked.Increment(ref _alternateIdCounter);
            // An endpoint that is not an IP endpoint gives an empty address.
            RemoteIPAddress = (socket.RemoteEndPoint as IPEndPoint)?.Address.ToString() ?? string.Empty;
            WebServerEventSource.Instance.WebConnection_Created(AlternateId, server.Port, RemoteIPAddress);

            // Either refusal closes the raw socket here. No stream exists yet and no thread is
            // started, so the connection stays unregistered.
            if (!server.AcceptRequests || !server.RegisterConnection(this))
            {
                server.ConnectsRejected?.Increment();
                socket.Close();
                return;
            }
            server.ConnectsOk?.Increment();
            StartRequestThread();
        }

        public Guid Id { get; private set; }

        public long AlternateId { get; private set; }

        public string RemoteIPAddress { get; private set; }

        public bool KeepAlive
        {
            get { return _keepAlive; }
        }

        public int NumberOfThreads
        {
            get { return _numberOfThreads; }
        }

        #region Requests

        /// <summary>
        /// Reads one request and hands it to its handler. The stream (TLS where the server's
        /// encryption is enabled) is opened by the first request thread.
        /// </summary>
        public void RequestReaderThread()
        {
            // The count rises before anything can fail, so the decrement in finally always pairs
            // with it.
            int threads = Interlocked.Increment(ref _numberOfThreads);
            WebServerEventSource.Instance.WebConnection_RequestThread_Start(AlternateId, threads);
            try
            {
                IRequestHandler handler;
                lock (_readLock)
                {
                    // A closing connection starts no new read; the finally still decrements the
                    // count and may close.
                    if (_closing)
                        return;
                    // The stream is opened on the first reader thread, so the TLS handshake runs
                    // on a request thread rather than in the constructor.
                    if (_stream == null)
                        OpenStream();

                    // Cleared for each request, so the keep-alive state reflects only this
                    // request's handler; WriteHttpResult then reports close unless that handler
                    // asked to keep alive.
                    _keepAlive = false;
                    WebServerEventSource.Instance.WebConnection_ResolveRequestStart(AlternateId, RemoteIPAddress);
                    try
                    {
                        // False ends the thread quietly, with no response written.
                        if (!_requestReader.ReadRequestLine())
                            return;
                        _requestReader.ReadMessageHeaders();
                    }
                    finally
                    {
                        WebServerEventSource.Instance.WebConnection_ResolveRequestStop();
                    }
                    _server.WebRequests?.Increment();
                    // The handler is resolved while the read lock is still held but runs after it
                    // is released, so a keep-alive thread can read the next request while this one
                    // is handled.
                    handler = GetRequestHandler(_requestReader.RequestType);
                }

                // An unknown request type is answered with 400 and Connection: close; returning
                // ends this thread, and the connection closes once no other thread remains.
                if (handler == null)
                {
                    WriteHttpError(400, ResolveHttpReasonPhrase(400), false);
                    return;
                }

                WebServerEventSource.Instance.WebConnection_HandleRequestStart(AlternateId, _requestReader.RequestType);
                try
                {
                    // The handler reads any body from the shared reader; the next reader thread
                    // uses the same reader and is only started when a keep-alive method is called.
                    handler.HandleRequest(_requestReader);
                }
                finally
                {
                    WebServerEventSource.Instance.WebConnection_HandleRequestStop();
                }
            }
            catch (WebHttpException e)
            {
                // A malformed or refused request is answered with its status, and the connection
                // closes.
                WebServer.LogDebug(this, "Request refused: " + e.HttpCode.ToString(CultureInfo.InvariantCulture) + " " + e.Message);
                // Write failures are only logged there, because the client may already be gone.
                TryWriteHttpError(e.HttpCode, e.Message);
            }
            catch (WebException e)
            {
                WebServer.LogDebug(this, "Invalid request: " + e.Message);
                TryWriteHttpError(400, ResolveHttpReasonPhrase(400));
            }
            catch (IOException e)
            {
                WebServer.LogDebug(this, "Connection lost: " + e.Message);
            }
            catch (ObjectDisposedException)
            {
                // Closed while reading or writing.
            }
            catch (SocketException e)
            {
                WebServer.LogDebug(this, "Connection lost: " + e.Message);
            }
            catch (AuthenticationException e)
            {
                WebServer.LogDebug(this, "TLS authentication failed: " + e.Message);
            }
            catch (Exception e)
            {
                WebServer.LogException(this, e);
            }
            finally
            {
                // The last thread to finish closes the connection; a single request handled
                // without keep-alive drops the count from 1 to 0.
                threads = Interlocked.Decrement(ref _numberOfThreads);
                WebServerEventSource.Instance.WebConnection_RequestThread_Stop(AlternateId, threads);
                if (threads == 0)
                    Close();
            }
        }

        private void OpenStream()
        {
            // The NetworkStream owns the socket, so disposing the stream in Close also closes the
            // socket.
            Stream stream = new NetworkStream(_socket, true);
            if (_server.EncryptionConfiguration.Enabled)
            {
                var sslStream = new SslStream(stream, false);
                // No client certificate is required and only TLS 1.2 is offered; a failed
                // handshake surfaces in the reader thread as AuthenticationException.
                sslStream.AuthenticateAsServer(_server.FindServerCertificate(_server.EncryptionConfiguration.CertificateHash), false, SslProtocols.Tls12, false);
                stream = sslStream;
            }
            _stream = stream;
            // The reader is created once with the stream and reused for every request on the
            // connection.
            _requestReader = new WebRequestReader(stream, RecorderConfig.Instance.WebServer.RequestMaxSize);
        }

        private IRequestHandler GetRequestHandler(WebRequestType requestType)
        {
            lock (_requestHandlers)
            {
                IRequestHandler handler;
                if (!_requestHandlers.TryGetValue(requestType, out handler))
                {
                    // A null from the server is not cached, so the server is asked again on the
                    // next request of that type.
                    handler = _server.CreateRequestHandler(requestType, this);
                    if (handler != null)
                        _requestHandlers[requestType] = handler;
                }
                return handler;
            }
        }

        private void StartRequestThread()
        {
            // A background thread doesn't keep the process alive, and the name carries the
            // AlternateId for diagnostics.
            var thread = new Thread(RequestReaderThread)
            {
                IsBackground = true,
                Name = "WebConnection " + AlternateId.ToString(CultureInfo.InvariantCulture)
            };
            thread.Start();
        }

        /// <summary>
        /// The handler keeps the connection open: the next request is read on another thread while
        /// the handler works, as long as the connection has fewer than its maximum of threads.
        /// </summary>
        public void RequestKeepAlive()
        {
            KeepAliveInternal(false);
        }

        /// <summary>
        /// As <see cref="RequestKeepAlive"/>, whatever the number of threads.
        /// </summary>
        public void ForceKeepAlive()
        {
            KeepAliveInternal(true);
        }

        private void KeepAliveInternal(bool force)
        {
            WebServerEventSource.Instance.WebConnection_KeepAlive(AlternateId, RemoteIPAddress, _numberOfThreads, MaxNumberOfThreads, force);
            // Only one keep-alive per request is honoured: a second call, or a call on a closing
            // connection, starts nothing.
            if (_keepAlive || _closing)
                return;
            // Without force, a connection already at MaxNumberOfThreads (4) starts no next reader
            // and _keepAlive stays false, so WriteHttpResult then reports Connection: close.
            if (!force && _numberOfThreads >= MaxNumberOfThreads)
                return;
            // Set before the thread starts so that a second call sees it; the new thread clears it
            // only after it holds the read lock.
            _keepAlive = true;
            StartRequestThread();
        }

        /// <summary>
        /// Stops and closes the connection if one of its handlers serves the device (its
        /// configuration changed).
        /// </summary>
        public void StopConnectionForDevice(Guid idDevice)
        {
            bool serves = false;
            lock (_requestHandlers)
            {
                foreach (IRequestHandler handler in _requestHandlers.Values)
                {
                    if (handler.IsHandlerForDevice(idDevice))
                    {
                        // Each matching handler is stopped, and the connection closes once, after
                        // all of them.
                        handler.Stop(false);
                        serves = true;
                    }
                }
            }
            if (serves)
                SignalClose();
        }

        public void CheckAndWrite100Continue(StringDictionary messageHeaders)
        {
            // Only an Expect value of 100-continue (in any case, with surrounding spaces ignored)
            // gets the interim response; null headers or a missing Expect header write nothing.
            string expect = messageHeaders?["Expect"];
            if (expect != null && expect.Trim().Equals("100-continue", StringComparison.OrdinalIgnoreCase))
                WriteAscii("HTTP/1.1 100 Continue\r\n\r\n");
        }

        #endregion

        #region Closing

        public void SignalClose()
        {
            WebServerEventSource.Instance.WebConnection_SignalClose(AlternateId, 0);
            // Closes at once, unlike the overload that waits.
            Close();
        }

        /// <summary>
        /// Closes the connection after the wait, so that what was written can still reach the
        /// client.
        /// </summary>
        public void SignalClose(TimeSpan waitTime)
        {
            WebServerEventSource.Instance.WebConnection_SignalClose(AlternateId, (int)waitTime.TotalMilliseconds);
            // Set now so that no further reads or keep-alives start during the wait; the close
            // itself runs as a thread pool continuation.
            _closing = true;
            Task.Delay(waitTime).ContinueWith(t => Close());
        }

        private void Close()
        {
            // Set even when another caller has already closed, so readers stop either way.
            _closing = true;
            // Only the first caller gets past this point, so the last reader thread and a
            // SignalClose that race each other still close the connection once.
            if (Interlocked.Exchange(ref _closed, 1) != 0)
                return;
            WebServerEventSource.Instance.WebConnection_CloseStart(AlternateId, RemoteIPAddress);
            try
            {
                // Tells the reader that the stream is about to close before it is disposed.
                _requestReader?.SignalStreamClosing();
                lock (_requestHandlers)
                {
                    foreach (IRequestHandler handler in _requestHandlers.Values)
                    {
                        // A handler that throws doesn't keep the others from being closed.
                        try
                        {
                            handler.Stop(false);
                            handler.Close();
                        }
                        catch (Exception e)
                        {
                            WebServer.LogException(this, e, "Closing request handler");
                        }
                    }
                    _requestHandlers.Clear();
                }
                WebServerEventSource.Instance.WebConnection_CloseNetworkStream(AlternateId, RemoteIPAddress);
                // Taken so that a write in progress finishes before the stream is disposed; later
                // writes see _closed and throw ObjectDisposedException.
                lock (_writeLock)
                {
                    // With no stream yet the socket is closed directly; otherwise the stream owns
                    // the socket.
                    if (_stream != null)
                        _stream.Dispose();
                    else
                        _socket.Close();
                }
            }
            finally
            {
                // Unregistration runs even if closing threw.
                _server.UnregisterConnection(this);
                WebServerEventSource.Instance.WebConnection_CloseStop();
            }
        }

        #endregion

        #region Writing

        public void WriteEncoded(byte[] bytesToWrite, int offset, int size)
        {
            lock (_writeLock)
            {
                // A write after close, or before the first reader has opened the stream, fails
                // with ObjectDisposedException, which reader threads catch quietly.
                if (_stream == null || _closed != 0)
                    throw new ObjectDisposedException("WebConnection");
                _stream.Write(bytesToWrite, offset, size);
                // Flushed after each write so that each response or part is pushed through the
                // stream at once.
                _stream.Flush();
            }
        }

        public void WriteAscii(string str)
        {
            byte[] bytes = Encoding.ASCII.GetBytes(str);
            WriteEncoded(bytes, 0, bytes.Length);
        }

        public void WriteUtf8(string str)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(str);
            WriteEncoded(bytes, 0, bytes.Length);
        }

        public void WriteDataResponseAscii(string stringData1, IReadOnlyBuffer byteData, string stringData2)
        {
            WriteDataResponseAscii(new[] { stringData1 }, new[] { byteData }, stringData2);
        }

        /// <summary>
        /// Writes each header followed by its data, then the end, in one piece.
        /// </summary>
        public void WriteDataResponseAscii(string[] headerData, IReadOnlyBuffer[] byteData, string headerEnd)
        {
            // Everything is assembled in memory first so that it goes out in one locked write and
            // can't interleave with another thread's output.
            using (var buffer = new MemoryStream())
            {
                for (int i = 0; i < headerData.Length; i++)
                {
                    byte[] header = Encoding.ASCII.GetBytes(headerData[i] ?? string.Empty);
                    buffer.Write(header, 0, header.Length);
                    // A header without matching data (byteData null or shorter, or a null entry)
                    // is written alone; data entries beyond headerData are ignored.
                    if (byteData != null && i < byteData.Length && byteData[i] != null)
                    {
                        byte[] data = new byte[byteData[i].Length];
                        byteData[i].CopyTo(0, data, 0, byteData[i].Length);
                        buffer.Write(data, 0, data.Length);
                    }
                }
                byte[] end = Encoding.ASCII.GetBytes(headerEnd ?? string.Empty);
                buffer.Write(end, 0, end.Length);
                // GetBuffer avoids a copy, but only the first Length bytes are valid, hence the
                // explicit count.
                WriteEncoded(buffer.GetBuffer(), 0, (int)buffer.Length);
            }
        }

        /// <summary>
        /// Writes a header, the data and a footer in one piece (the live feeds' parts).
        /// </summary>
        public void WriteDataResponseUtf8(string header, IReadOnlyBuffer data, string footer)
        {
            byte[] head = Encoding.UTF8.GetBytes(header ?? string.Empty);
            byte[] foot = Encoding.UTF8.GetBytes(footer ?? string.Empty);
            // A 10-byte header, 1000 data bytes and a 2-byte footer make a 1012-byte array, with
            // the data at offset 10 and the footer at 1010.
            var bytes = new byte[head.Length + (int)(data?.Length ?? 0) + foot.Length];
            Buffer.BlockCopy(head, 0, bytes, 0, head.Length);
            if (data != null)
                data.CopyTo(0, bytes, head.Length, data.Length);
            // The footer is placed from the end, which equals the header length plus the data
            // length.
            Buffer.BlockCopy(foot, 0, bytes, bytes.Length - foot.Length, foot.Length);
            WriteEncoded(bytes, 0, bytes.Length);
        }

        public void WriteHttpResult(int httpStatusCode, string httpReasonPhrase)
        {
            // Uses the connection's current keep-alive state, so the Connection header follows
            // whether the handler asked to keep alive.
            WriteHttpResponse(httpStatusCode, httpReasonPhrase, null, null, null, _keepAlive);
        }

        public void WriteHttpResult(int httpStatusCode, string httpReasonPhrase, string contentType, string body, bool keepAlive)
        {
            WriteHttpResponse(httpStatusCode, httpReasonPhrase, contentType, null, body, keepAlive);
        }

        public void WriteHttpResult(int httpStatusCode, string httpReasonPhrase, NameValueCollection extraHeaders, string body, string requestId, string methodName)
        {
            TraceWriteDebug(string.Format(CultureInfo.InvariantCulture, "{0} {1}: {2}", methodName, requestId, httpStatusCode));
            WriteHttpResponse(httpStatusCode, httpReasonPhrase, "text/xml; charset=utf-8", extraHeaders, body, _keepAlive);
        }

        public void WriteHttpError(int status, string message, bool keepAlive)
        {
            WriteHttpResponse(status, ResolveHttpReasonPhrase(status), "text/plain; charset=utf-8", null, message, keepAlive);
        }

        public void WriteSoapResult(SoapVersion soapVersion, int status, string reasonPhrase, string body)
        {
            WriteSoapResult(soapVersion, status, reasonPhrase, body, null);
        }

        public void WriteSoapResult(SoapVersion soapVersion, int status, string reasonPhrase, string body, NameValueCollection extraHeaders)
        {
            string contentType = soapVersion == SoapVersion.Soap12 ? "application/soap+xml; charset=utf-8" : "text/xml; charset=utf-8";
            WriteHttpResponse(status, reasonPhrase, contentType, extraHeaders, body, _keepAlive);
        }

        private void WriteHttpResponse(int status, string reasonPhrase, string contentType, NameValueCollection extraHeaders, string body, bool keepAlive)
        {
            byte[] content = Encoding.UTF8.GetBytes(body ?? string.Empty);
            var header = new StringBuilder();
            // A null reason phrase falls back to the standard phrase for the status.
            header.AppendFormat(CultureInfo.InvariantCulture, "HTTP/1.1 {0} {1}\r\n", status, reasonPhrase ?? ResolveHttpReasonPhrase(status));
            if (!string.IsNullOrEmpty(contentType))
                header.Append("Content-Type: ").Append(contentType).Append("\r\n");
            if (extraHeaders != null)
            {
                // Extra headers are copied as given, one line each.
                foreach (string name in extraHeaders.AllKeys)
                    header.Append(name).Append(": ").Append(extraHeaders[name]).Append("\r\n");
            }
            // Content-Length counts the UTF-8 bytes of the body, not its characters, so "é" counts
            // as 2.
            header.Append("Content-Length: ").Append(content.Length.ToString(CultureInfo.InvariantCulture)).Append("\r\n");
            // Only tells the client whether the connection stays open; closing is decided by the
            // reader threads.
            header.Append(keepAlive ? "Connection: keep-alive\r\n" : "Connection: close\r\n");
            header.Append("\r\n");
            // The header and body are joined into one buffer so the whole response goes out in a
            // single write.
            byte[] head = Encoding.ASCII.GetBytes(header.ToString());
            var bytes = new byte[head.Length + content.Length];
            Buffer.BlockCopy(head, 0, bytes, 0, head.Length);
            Buffer.BlockCopy(content, 0, bytes, head.Length, content.Length);
            WriteEncoded(bytes, 0, bytes.Length);
        }

        private void TryWriteHttpError(int status, string message)
        {
            try
            {
                WriteHttpError(status, message, false);
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is SocketException)
            {
                WebServer.LogDebug(this, "Unable to write the error: " + e.Message);
            }
        }

        /// <summary>
        /// The standard reason phrase of an HTTP status code.
        /// </summary>
        public static string ResolveHttpReasonPhrase(int httpStatusCode)
        {
            return System.Web.HttpWorkerRequest.GetStatusDescription(httpStatusCode);
        }

        #endregion

        #region Tracing

        public void ConfigureTracing(IWebConnectionTrace connectionTrace)
        {
            _connectionTrace = connectionTrace;
        }

        public bool IsTraceEnabled
        {
            // Tracing stays off until a trace object is configured and enabled.
            get { return _connectionTrace != null && _connectionTrace.IsEnabled; }
        }

        public bool IsPayloadTraceEnabled
        {
            get { return IsTraceEnabled && _connectionTrace.IsPayloadTraceEnabled; }
        }

        public void TraceRequestStart(string methodName, string traceData)
        {
            Trace("RequestStart", methodName + " " + traceData);
        }

        public void TraceRequestEnd()
        {
            Trace("RequestEnd", string.Empty);
        }

        public void TraceWriteDebug(string traceData)
        {
            Trace("Debug", traceData);
        }

        public void TraceWriteHttpRequest(string requestLine, StringDictionary headers)
        {
            if (!IsTraceEnabled)
                return;
            var text = new StringBuilder(requestLine);
            if (headers != null)
            {
                foreach (string key in headers.Keys)
                    text.Append("\r\n").Append(key).Append(": ").Append(headers[key]);
            }
            Trace("HttpRequest", text.ToString());
        }

        public void TraceWriteHttpRequestBody(byte[] body, HttpContentType contentType)
        {
            if (!IsPayloadTraceEnabled || body == null)
                return;
            // Text XML bodies are traced as UTF-8 text and others as Base64, so binary payloads
            // stay printable.
            Trace("HttpRequestBody", contentType == HttpContentType.TextXml ? Encoding.UTF8.GetString(body) : Convert.ToBase64String(body));
        }

        private void Trace(string category, string message)
        {
            if (!IsTraceEnabled)
                return;
            WebServerEventSource.Instance.WebConnection_TraceMessage(AlternateId, category, message);
            // The logger may be null, and the event source gets the message either way.
            _connectionTrace.Logger?.LogDebug("[{AlternateId}] [{Category}] {Message}", AlternateId, category, message);
        }

        #endregion
    }
}
