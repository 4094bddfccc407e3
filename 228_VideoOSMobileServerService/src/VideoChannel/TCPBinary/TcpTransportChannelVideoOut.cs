/*
 * Streams one camera's frames to a raw TCP client. A listener bound to the channel's host address
 * accepts connections, and each accepted client replaces the stream that frames are written to.
 * OnVideoData hands BaseVideoChannelOut a writer over that stream, or null when no client has
 * connected. BaseVideoChannelOut calls OnTimeout after a fixed 30 s timeout, which raises
 * ConnectionClose. OnStartStreaming starts the listener and writes its actual local endpoint back
 * into the channel params. OnStopStreaming stops the listener and closes the socket and stream,
 * and OnClose does nothing.
 */
using System;
using System.Collections.Generic;

using System.Net;
using System.Net.Sockets;

using VideoOS.Mobile.TCP;
using VideoOS.Mobile.Utilities;
using VideoOS.Mobile.Portable.VideoChannel;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.Server.Service.MetaChannel;
using VideoOS.Mobile.Server.Service.Configuration;
using VideoOS.Mobile.Server.Service.VideoChannel;
using VideoOS.Mobile.Server.Service.VideoChannel.Base;
using VideoOS.Mobile.Server.Service.Logging;

namespace VideoOS.Mobile.Server.Service.VideoChannel.TCPBinary
{
    /// <summary>
    /// Implements a tcp binary based video channel server side
    /// One instance of this class handles one client request thread and one camera
    /// </summary>
    class TcpTransportChannelVideoOut : ITransportChannelVideoOut, ITransportChannelStreamOut<VideoData>
    {
        private readonly TcpListenerExt _tcpListener;
        private ChannelParams _channelParams;

        private TcpClient _tcpClient;
        private NetworkStream _networkStream;

        private readonly ClientRequests _clientRequests;
        private readonly BaseVideoChannelOut _baseVideoChannelOut;
        
        public TcpTransportChannelVideoOut(ChannelParams tChannelParams, ClientRequests clientRequests)
        {
            // The listener uses the host address given in the channel params at construction.
            _tcpListener = new TcpListenerExt(tChannelParams.HostAddress.IP, tChannelParams.HostAddress.Port) { OnNewTcpClient = OnNewTcpClient } ;

            // This must precede the creation of BaseVideoChannelOut, which is given the
            // _channelParams field.
            this.ChannelParams = tChannelParams;
            _clientRequests = clientRequests;
            // The 30 second timeout is fixed here, while the HTTP channel takes its timeout from
            // CommunicationManager.
            _baseVideoChannelOut = new BaseVideoChannelOut(_channelParams, _clientRequests, new TimeSpan(0, 0, 30));
            _baseVideoChannelOut.TimeoutCallback = OnTimeout;
        }
        
        /// <summary>
        /// The latest client wins: later writes go to its stream, and the previous client is not
        /// closed here.
        /// </summary>
        public void OnNewTcpClient(TcpClient tNewClient)
        {
            VideoOS.Mobile.Windows.Log.Log.Debug("Changed TCP Client", "TcpBinaryChannel.OnNewTcpClient");
            this._tcpClient = tNewClient;
            this._networkStream = _tcpClient.GetStream();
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

        public bool OnVideoData(object sender, IEnumerable<VideoData> videoData, object events)
        {
            bool connectionStatus = false;

            try
            {
                // The adapter passes data, offset and count to NetworkStream.Write and ignores the
                // fourth argument. With no client the writer is null, and no per-write callback is
                // supplied.
                connectionStatus = _baseVideoChannelOut.OnStreamData(
                    _networkStream != null ? (d, s, c, e) => _networkStream.Write(d, s, c) : (OnData)null, videoData, events, null);
            }
            catch (Exception exc)
            {
                // Any exception is logged and reported as false; the client and stream are kept.
                VideoOS.Mobile.Windows.Log.Log.Error("TcpBinaryChannel.OnJPEGData", exc.Message);
            }

            return connectionStatus;
        }
        
        private void OnTimeout()
        {
            if (ConnectionClose != null)
            {
                this.ConnectionClose(_channelParams);
            }
        }
        
        public void OnStartStreaming()
        {
            _tcpListener.Start();
            // The endpoint is read after Start, and both IP and port are written back so the
            // channel params hold the address actually in use.
            var tLocalEndpoint = (System.Net.IPEndPoint)_tcpListener.LocalEndpoint;
            _channelParams.HostAddress.IP = tLocalEndpoint.Address.ToString();
            _channelParams.HostAddress.Port = tLocalEndpoint.Port;
        }

        public void OnStopStreaming()
        {
            // The listener is stopped before the client socket and stream are closed.
            _tcpListener.Stop();
            
            // Kill the socket connections
            if (_tcpClient != null)
            {
                _tcpClient.Close();
            }
            if(_networkStream != null)
            {
                _networkStream.Close();
            }
        }

        /// <summary>
        /// Empty: all cleanup for this channel happens in OnStopStreaming.
        /// </summary>
        public void OnClose()
        {
            
        }
            
        #endregion

    }
}
