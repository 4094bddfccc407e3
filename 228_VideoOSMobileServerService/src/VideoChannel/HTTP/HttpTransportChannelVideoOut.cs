/*
 * Streams one camera's frames to one HTTP client at a time. The constructor builds listener
 * prefixes from the virtual scheme, IP and port, and makes OnNewHttpClient the callback for each
 * request. It also creates a BaseVideoChannelOut, which does the writing and the timeout tracking;
 * its timeout raises ConnectionClose. OnStartStreaming starts the listener and publishes its port.
 * Each new request replaces the current context, and OnVideoData writes frames to that context's
 * response. In snapshot mode each request gets exactly one frame, or an empty one, and is then
 * closed.
 */
using System;
using System.Collections.Generic;
using System.Net.WebSockets;
using System.Net;

using VideoOS.Mobile.Server.Service.Configuration;
using VideoOS.Mobile.Server.Service.Logging;
using VideoOS.Mobile.TCP;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.Server.Service.MetaChannel;
using VideoOS.Mobile.Server.Service.VideoChannel;
using VideoOS.Mobile.Server.Service.VideoChannel.Base;
using VideoOS.Mobile.Portable.VideoChannel;
using VideoOS.Mobile.Utilities;
using VideoOS.Mobile.Server.Service.WebSockets;


namespace VideoOS.Mobile.Server.Service.VideoChannel.HTTP
{
    /// <summary>
    /// Implements an http based video channel server side
    /// One instance of this class handles one client request thread and one camera
    /// </summary>
    class HttpTransportChannelVideoOut : ITransportChannelVideoOut, ITransportChannelStreamOut<VideoData>
    {
        private ChannelParams _channelParams;
        private ClientRequests _clientRequests;

        private readonly HttpListenerWraper _httpListenerAsync;
        private IListenerContext _context;
        private readonly uint _pullFrameTimeoutMs;

        private readonly BaseVideoChannelOut _baseVideoChannelOut;

        public virtual string UriPreffix { get { return "http"; } }
        public virtual int UriPort { get { return InternalConfig.Config.HttpMetaChannel.Address.Port; } }
        public virtual string UriIp { get { return InternalConfig.Config.HttpMetaChannel.Address.IP; } }

        public HttpTransportChannelVideoOut(ChannelParams tChannelParams, ClientRequests clientRequests)
        {
            // The stream id and channel type are part of the prefixes, which keeps several
            // channels on the same IP and port apart.
            var uriPrefixes = HttpChannelConstants.GetPrefixes(UriPreffix, UriIp, UriPort, tChannelParams.StreamId, HttpChannelTypes.VideoChannel);
            _httpListenerAsync = new HttpListenerWraper(uriPrefixes, tChannelParams.TcpKeepAlive) { OnHttpClient = OnNewHttpClient };

            // This must come before BaseVideoChannelOut is created, because that object is given
            // the _channelParams field, which is null until this setter runs.
            this.ChannelParams = tChannelParams;
            _clientRequests = clientRequests;

            _baseVideoChannelOut = new BaseVideoChannelOut(_channelParams, clientRequests, CommunicationManager.Instance.LiveMessageTimeOut);
            _baseVideoChannelOut.TimeoutCallback = OnTimeout;

            _pullFrameTimeoutMs = (uint)InternalConfig.Config.HttpVideoChannel.PullFrameTimeout.Value.TotalMilliseconds;
        }
        
        /// <summary>
        /// Only the latest request is served: the previous context's listener control is stopped,
        /// and all later writes go to the new response.
        /// </summary>
        private void OnNewHttpClient(IListenerContext listenerContext)
        {
            if(_context != null && _context.ListenerControl != null)
                _context.ListenerControl.Stop();

            this._context = listenerContext;
            if (_context.ListenerControl != null)
                _context.ListenerControl.Activate();
            _context.Response.ContentType = InternalConfig.Config.HttpVideoChannel.Settings.ContentType;

            // For a snapshot the frame is pulled on demand through the SendNextFrame delegate. If
            // no frame arrives within the pull timeout, an empty payload stamped with the last
            // sent time is written instead. That way the request still gets an answer and is
            // closed by the snapshot branch of OnVideoData.
            if (this.ChannelParams.MethodType == VideoParamsHelper.MethodType.Snapshot)
            {
                // request a frame
                if (SendNextFrame(_pullFrameTimeoutMs) == false)
                {
                    // nothing available
                    var videoData = new VideoOS.Mobile.Portable.VideoChannel.VideoData() { Content = new byte[0], BeginTimeUtc = _baseVideoChannelOut.LastSentDateTime, EndTimeUtc = _baseVideoChannelOut.LastSentDateTime };
                    this.OnVideoData(this, new[] { videoData }, null);
                }
            }

        }

        #region ITransportChannelVideoOut implementation

        public ChannelParams ChannelParams
        {
            get { return _channelParams; }
            set { _channelParams = value; }
        }

        public OnConnectionClose ConnectionClose { get; set; }
        
        public SendNextFrameRequest SendNextFrame { get; set; }

        public bool OnStreamData(object sender, IEnumerable<VideoData> streamData, object events)
        {
            return OnVideoData(sender, streamData, events);
        }

        /// <summary>
        /// The write target is the current response's WriteData, or null when no client context
        /// exists. The return value is whatever BaseVideoChannelOut reports, and false when an
        /// exception is caught.
        /// </summary>
        public bool OnVideoData(object sender, IEnumerable<VideoData> videoData, object events)
        {
            bool connectionStatus = false;

            try
            {            
                OnData writeData = null;
                if (_context != null && _context.Response != null)
                {
                    writeData = _context.Response.WriteData;
                }

                // The last argument is a per-write callback that receives the total length; this
                // channel ignores it.
                connectionStatus = _baseVideoChannelOut.OnStreamData(writeData, videoData, events, (unTotalLen) =>
                {
                } 
                );

                // Special behaviour for snapshots

                if (this.ChannelParams.MethodType == VideoParamsHelper.MethodType.Snapshot)
                {
                    // After a snapshot is delivered, the response is closed and the context is
                    // cleared, so later frames are not written to it. The next request supplies a
                    // fresh context.
                    CloseResponse(_context);
                    _context = null;
                }

            }
            catch (HttpListenerException exHLE)
            {
                // After HTTP or WebSocket failures the context is cleared, so frames are dropped
                // until a new client connects. Other exceptions are only logged, and the context
                // is kept.
                ProcessOnVideoDataException(exHLE, "HttpListenerException");
            }
            catch (WebSocketException exWSe)
            {
                ProcessOnVideoDataException(exWSe, "WebSocketException");
            }
            catch (Exception generalExc)
            {
                VideoOS.Mobile.Windows.Log.Log.Error("HttpVideoChannel.OnVideoData - Exception", generalExc.Message);
            }

            return connectionStatus;
        }
        
        private void ProcessOnVideoDataException(Exception tExc, string exceptionType)
        {
            VideoOS.Mobile.Windows.Log.Log.Error("HttpVideoChannel.OnVideoData - " + exceptionType, tExc.Message);
            this._context = null;
        }

        /// <summary>
        /// Any error from closing is swallowed, so snapshot delivery still goes on to clear the
        /// context.
        /// </summary>
        private void CloseResponse(IListenerContext context)
        {
            try
            {
                if(context != null &&
                    context.Response != null)
                context.Response.Close();
            }
            catch (Exception)
            { }
        }
        
        /// <summary>
        /// Called by BaseVideoChannelOut when no message arrives within LiveMessageTimeOut. It
        /// reports this channel's params to the ConnectionClose handler, if one is set.
        /// </summary>
        private void OnTimeout()
        {
            if (ConnectionClose != null)
            {
                this.ConnectionClose(_channelParams);
            }
        }
        
        public void OnStartStreaming()
        {
            // Writes the port from UriPort into HostAddress. For the secure subclass this is the
            // secure meta channel port.
            _httpListenerAsync.Start();

            // Update the server port to channelParams
            _channelParams.HostAddress.Port = UriPort;
        }
    
        /// <summary>
        /// OnClose is the separate step that closes the listener after this stop.
        /// </summary>
        public void OnStopStreaming()
        {
            if(_context != null)
                _context = null;
            if(_httpListenerAsync != null)
                 _httpListenerAsync.Stop();
        }
    
        public void OnClose()
        {
            if (_httpListenerAsync != null)
                _httpListenerAsync.Close();
        }
                
        #endregion

    }
}
