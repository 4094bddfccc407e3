/*
 * Listens on a TCP port on all interfaces and serves each connection on an accept callback. It
 * reads a single request of up to 1024 bytes, parses it with Protocol.ProcessRequest, and acts on
 * the result. Stream requests stay in a send loop until the channel asks to disconnect, the peer
 * closes, or a send fails. Parameter sets are copied into the channel, and PTZ requests are
 * forwarded to it and answered. Init must supply the host's lookup, frame and disconnect delegates
 * before listening starts; Close stops accepting, and every socket is shut down and closed after
 * its request.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Security;
using System.Text;
using System.Threading;
using VideoOS.Platform.Messaging;

namespace VideoOS.Platform.Data.MediaProviderInternal
{
    internal class ServerService
    {
        private readonly int _port;
        private readonly SecureString _securePassword;

        private const string CRLF = "\r\n";

        private TcpListener _listener;
        /// <summary>
        /// Returns the media channel for a request, or null when none exists. It is used for
        /// streams, parameter sets and PTZ.
        /// </summary>
        private Func<RequestHeader, MediaProviderChannel> _mediaRequestHandler;
        /// <summary>
        /// Called when a stream loop ends, or when a request fails after parsing, so the host can
        /// release per-session state.
        /// </summary>
        private Action<RequestHeader> _sessionDisconnected;
        /// <summary>
        /// Fetches the next frame for a channel. A null result means nothing to send this turn.
        /// </summary>
        private Func<MediaProviderChannel, RequestHeader, MediaData> _getMediaDataDelegate;
        /// <summary>
        /// Set by Close and read by AcceptCallback, so a callback that fires after Close neither
        /// serves the connection nor re-arms the listener.
        /// </summary>
        private bool _closed;
        /// <summary>
        /// Returns the metadata channel for a request, or null when none exists.
        /// </summary>
        private Func<RequestHeader, MetadataProviderChannel> _metadataRequestHandler;

        public ServerService(int port, SecureString password, IDictionary<string, string> parameters)
        {
            _port = port;
            Parameters = parameters;
            _securePassword = password;
        }

        /// <summary>
        /// Handed to ProcessRequest on every request. It supplies DriverType and the values for
        /// Param Get and GetAll.
        /// </summary>
        internal IDictionary<string, string> Parameters { get; set; }

        /// <summary>
        /// The delegates are stored before StartListen, so no accepted connection can see them
        /// unset.
        /// </summary>
        public void Init(Func<RequestHeader, MediaProviderChannel> requestHandler, Action<RequestHeader> sessionDisconnected, Func<MediaProviderChannel, RequestHeader, MediaData> getMediaDataDelegate, Func<RequestHeader, MetadataProviderChannel> metadataRequestHandler)
        {
            _mediaRequestHandler = requestHandler;
            _sessionDisconnected = sessionDisconnected;
            _getMediaDataDelegate = getMediaDataDelegate;
            _metadataRequestHandler = metadataRequestHandler;
            StartListen();
        }

        /// <summary>
        /// _closed is set before Stop, so a pending accept callback that fires during shutdown
        /// takes the skip path. Socket errors from Stop are only traced.
        /// </summary>
        public void Close()
        {
            System.Diagnostics.Trace.WriteLine("Closing listener...");
            System.Diagnostics.Trace.Flush();
            _closed = true;
            if (_listener != null)
            {
                try
                {
                    _listener.Stop();
                }
                catch (SocketException e)
                {
                    System.Diagnostics.Trace.WriteLine(e.Message);
                    System.Diagnostics.Trace.Flush();
                }
            }
            _listener = null;
            System.Diagnostics.Trace.WriteLine("Close done.");
            System.Diagnostics.Trace.Flush();
        }

        private void StartListen()
        {
            _listener = new TcpListener(IPAddress.Any, _port);
            try
            {
                System.Diagnostics.Trace.WriteLine("Start listening on port " + _port.ToString(CultureInfo.InvariantCulture));
                _listener.Start();
                // Only one accept is pending at a time; AcceptCallback posts the next one.
                _listener.BeginAcceptSocket(AcceptCallback, null);
            }
            catch (SocketException e)
            {
                System.Diagnostics.Trace.WriteLine("Failed with error: " + e.Message);
            }
            System.Diagnostics.Trace.Flush();
        }

        /// <summary>
        /// This is the function that processes requests from clients.
        /// </summary>
        /// <param name="ar"></param>
        private void AcceptCallback(IAsyncResult ar)
        {
            // Runs on a thread-pool thread and serves one request per connection. For a stream, it
            // holds that thread for the whole life of the stream.
            Socket acceptSocket = null;
            RequestHeader requestHeader = null;
            try
            {
                if (!_closed)
                {
                    try
                    {
                        // The finally posts the next accept even if this one failed, so one bad
                        // connection does not stop the listener.
                        acceptSocket = _listener.EndAcceptSocket(ar);
                    }
                    finally
                    {
                        // Call for the next client to connect
                        _listener.BeginAcceptSocket(AcceptCallback, null);
                    }

                    System.Diagnostics.Trace.WriteLine("Accepted session from " + acceptSocket.RemoteEndPoint + " in thread " + Thread.CurrentThread.ManagedThreadId + " at " + DateTime.Now.ToLongTimeString());

                    // Recieve the message requested by the client.
                    var requestBytes = new byte[1024];
                    // A single Receive is taken. Only what arrived in the first read, at most 1024
                    // bytes, is parsed as the request.
                    int recv = acceptSocket.Receive(requestBytes, 1024, SocketFlags.None);
                    string requestString = Encoding.UTF8.GetString(requestBytes, 0, recv);

                    // ProcessRequest may already have answered, with an error or a Param reply.
                    // Only the branches below write further replies.
                    requestHeader = Protocol.ProcessRequest(acceptSocket, requestString, _securePassword, Parameters);
                    if (!requestHeader.Error && requestHeader.Command == "stream")
                    {
                        // Metadata streams are served from the metadata channel's queue. Every
                        // other content type comes from the media channel through the frame
                        // delegate.
                        if (requestHeader.MediaProviderSession.MediaContent == MediaContent.MetaData)
                        {
                            HandleMetadataStream(requestHeader, acceptSocket);
                        }
                        else
                        {
                            HandleMediaStream(requestHeader, acceptSocket);
                        }
                    }
                    else if (!requestHeader.Error && requestHeader.Command == "param" && requestHeader.Action == "Set")
                    {
                        FillParameters(requestHeader);
                    }
                    else if (!requestHeader.Error && requestHeader.Command == "ptz")
                    {
                        // PTZ is routed through the media channel. If no channel is found, the
                        // reply is 406 with an empty body.
                        var channel = _mediaRequestHandler(requestHeader);
                        var httpStatusCode = HttpStatusCode.OK;
                        var result = "";
                        if (channel != null)
                        {
                            try
                            {
                                var retVal = channel.FireHandlePTZCommandEvent(requestHeader.CommandMessageId, requestHeader.CommandData);
                                // Only a GetAbsolute result produces a body, with one decimal
                                // place. For example, Pan 12.34 gives "Pan=12.3". Other commands
                                // get an empty 200.
                                if (retVal is PTZGetAbsoluteRequestData)
                                {
                                    var gar = (PTZGetAbsoluteRequestData) retVal;
                                    result = "Pan=" + String.Format(CultureInfo.InvariantCulture.NumberFormat, "{0:0.0}", gar.Pan) + CRLF +
                                             "Tilt=" + String.Format(CultureInfo.InvariantCulture.NumberFormat, "{0:0.0}", gar.Tilt) + CRLF +
                                             "Zoom=" + String.Format(CultureInfo.InvariantCulture.NumberFormat, "{0:0.0}", gar.Zoom);
                                }
                            }
                            catch (Exception exception)
                            {
                                // An exception from the channel's handler becomes a 406 whose body
                                // is the exception text.
                                httpStatusCode = HttpStatusCode.NotAcceptable;
                                result = exception.Message;
                            }
                        }
                        else
                        {
                            httpStatusCode = HttpStatusCode.NotAcceptable;
                        }
                        Protocol.SendStreamResponse(acceptSocket, httpStatusCode, result);
                    }
                }
            }
            catch (Exception e)
            {
                // Any other failure tries a 500 reply and notifies the host of disconnection.
                // Errors in either step are swallowed so the finally still runs.
                System.Diagnostics.Trace.WriteLine(e.Message);
                if (acceptSocket != null)
                {
                    try { Protocol.SendStreamResponse(acceptSocket, HttpStatusCode.InternalServerError, e.Message); }
                    catch (Exception) { }
                }
                if (requestHeader != null)
                    try
                    {
                        _sessionDisconnected(requestHeader);
                    }
                    catch
                    {
                    }
            }
            finally
            {
                // Send is shut down before Close, each step guarded separately, so one failure
                // does not skip the other.
                if (acceptSocket != null)
                {
                    try
                    {
                        acceptSocket.Shutdown(SocketShutdown.Send);
                    }
                    catch
                    {
                    }
                    try
                    {
                        acceptSocket.Close();
                    }
                    catch
                    {
                    }
                }
                System.Diagnostics.Trace.WriteLine("End thread " + Thread.CurrentThread.ManagedThreadId.ToString(CultureInfo.InvariantCulture));
                System.Diagnostics.Trace.Flush();
            }
        }

        /// <summary>
        /// The values go into the media channel's SetParameterDictionary. With no media channel,
        /// the metadata handler is only called, and its result is discarded.
        /// </summary>
        private void FillParameters(RequestHeader requestHeader)
        {
            var ch = _mediaRequestHandler(requestHeader);
            if (ch != null)
            {
                foreach (var key in requestHeader.SetParameters.Keys)
                {
                    ch.SetParameterDictionary[key] = requestHeader.SetParameters[key];
                }
            }
            else
            {
                _metadataRequestHandler(requestHeader);
            }
        }

        private void HandleMetadataStream(RequestHeader requestHeader, Socket acceptSocket)
        {
            // Mirrors HandleMediaStream, but pulls frames from the channel's metadata queue with a
            // 20 ms wait instead of sleeping by frame rate.
            var mcp = _metadataRequestHandler(requestHeader);

            if (mcp != null)
            {
                bool sendFailed = false;
                Protocol.SendStreamResponseStartMultiPart(acceptSocket);

                while (!mcp.ToBeDisconnnected && Connected(acceptSocket) && !sendFailed)
                {
                    // Incoming bytes are read and discarded so that buffered data does not make
                    // Connected report the peer as still connected.
                    if (acceptSocket.Available > 0)
                    {
                        var b = new byte[acceptSocket.Available];
                        acceptSocket.Receive(b);
                    }
                    MediaData mediaData;
                    if (mcp.GetMetadataQueue(requestHeader).TryTake(out mediaData, 20))
                    {
                        if (!Protocol.SendMediaData(acceptSocket, mediaData))
                            sendFailed = true;

                    }
                }
                // Called however the loop ended, so the host always learns that the session is
                // over.
                _sessionDisconnected.Invoke(requestHeader);
            }
            else
            {
                // An unknown channel gets a 403 after a 2-second pause.
                Thread.Sleep(2000);
                // The channel does not exist (does not seem to work very well)
                Protocol.SendStreamResponse(acceptSocket, HttpStatusCode.Forbidden);
            }
        }

        /// <summary>
        /// Loops until the channel asks to disconnect, the peer closes, or a send fails, pacing
        /// itself with a sleep derived from the session FPS.
        /// </summary>
        private void HandleMediaStream(RequestHeader requestHeader, Socket acceptSocket)
        {
            var ch = _mediaRequestHandler(requestHeader);
            if (ch != null)
            {
                bool sendFailed = false;
                Protocol.SendStreamResponseStartMultiPart(acceptSocket);

                // MinValue makes the first idle-mode turn fetch immediately.
                var nextCheckIdleTime = DateTime.MinValue;
                while (!ch.ToBeDisconnnected && Connected(acceptSocket) && !sendFailed)
                {
                    bool doDo = true;
                    // In idle mode a frame is fetched at most every 2 seconds, while the loop
                    // still wakes at the FPS interval to check the exit conditions.
                    if (ch.InIdleMode)
                    {
                        if (DateTime.Now > nextCheckIdleTime)
                        {
                            nextCheckIdleTime = DateTime.Now + TimeSpan.FromSeconds(2);
                        }
                        else
                        {
                            doDo = false;
                        }
                    }
                    if (doDo)
                    {
                        // Buffered client bytes are discarded so that a socket error is also
                        // raised for outgoing data.
                        if (acceptSocket.Available > 0)
                        {
                            // Fetch possible received data from client so that a socket error is fetched also for outgoing 
                            var b = new byte[acceptSocket.Available];
                            acceptSocket.Receive(b);
                        }

                        var mediaData = _getMediaDataDelegate(ch, requestHeader);
                        if (mediaData != null && !Protocol.SendMediaData(acceptSocket, mediaData))
                            sendFailed = true;
                    }
                    
                    // The sleep is 1000/FPS milliseconds with integer division. For example, 10
                    // fps gives 100 ms and 30 fps gives 33 ms. FPS 0 is treated as 10 so the
                    // division cannot fail.
                    var fps = requestHeader.MediaProviderSession.FPS != 0
                                  ? requestHeader.MediaProviderSession.FPS
                                  : 10; //Default to 10 fps if set to 0.
                    Thread.Sleep(1000 / fps);
                }
                _sessionDisconnected.Invoke(requestHeader);
            }
            else
            {
                Thread.Sleep(2000);
                // The channel does not exist (does not seem to work very well)
                Protocol.SendStreamResponse(acceptSocket, HttpStatusCode.Forbidden);
            }
        }

        /// <summary>
        /// Polls with a 1-microsecond timeout. A readable socket with nothing available means the
        /// peer has closed or reset, while a readable socket with data waiting still counts as
        /// connected.
        /// </summary>
        private static bool Connected(Socket socket) //Only works as long as there is no data ready to be sent.
        {
            return !(socket.Poll(1, SelectMode.SelectRead) && (socket.Available == 0));
        }
    }
}
