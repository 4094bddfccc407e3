using System;
using System.Linq;
using VideoOS.Mobile.MetaChannel;
using static VideoOS.Mobile.MetaChannel.Command;
using VideoOS.Mobile.VideoChannel;
using VideoOS.Mobile.SDK.Server.HTTP;
using VideoOS.Mobile.SDK.Server.TCP;
using VideoOS.Mobile.Utilities;

// Do not change the namespace even though the file is being moved
namespace VideoOS.Mobile.SDK.Server
{
    /// <summary>
    /// Download stream: control commands go over the meta connection, and frames arrive through the
    /// channel picked in the constructor.
    /// </summary>
    public class Video : BaseVideo, ISyncVideo, IVideo, IVideoSub, IAsyncVideo
    {
        #region Sync functions

        /// <summary>
        /// Change the video stream via a call to the server, if the video is stopped then it will be resumed
        /// It is a synchronious call.
        /// </summary>
        /// <param name="tVideoParams">new parameters for the video, they may be specified only partially without the need to specify the unchanged values</param>
        /// <param name="timeout">time after which the call will return even the answer from the server was not received</param>
        /// <returns>true if the server confirmed the call, false if not</returns>
        public bool ChangeStream(VideoParams tVideoParams, TimeSpan timeout)
        {
            IAsyncResult iar = ChangeStream(tVideoParams);
            Connection.ProcessResult(iar, timeout);
            return iar.IsCompleted;
        }

        /// <summary>
        /// Pause the video stream on the server
        /// It is a synchronious call.
        /// </summary>
        /// <param name="timeout">time after which the call will return even the answer from the server was not received</param>
        /// <returns>true if the server confirmed the call, false if not</returns>
        public bool PauseStream(TimeSpan timeout)
        {
            IAsyncResult iar = PauseStream();
            Connection.ProcessResult(iar, timeout);
            return iar.IsCompleted;
        }

        /// <summary>
        /// Resume the video stream on the server
        /// It is a synchronious call.
        /// </summary>
        /// <param name="timeout">time after which the call will return even the answer from the server was not received</param>
        /// <returns>true if the server confirmed the call, false if not</returns>
        public bool ResumeStream(TimeSpan timeout)
        {
            IAsyncResult iar = ResumeStream();
            Connection.ProcessResult(iar, timeout);
            return iar.IsCompleted;
        }

        /// <summary>
        /// Request for the next frame to the server
        /// It is a synchronious call.
        /// </summary>
        /// <param name="timeout">time after which the call will return even the answer from the server was not received</param>
        /// <returns>true if the server confirmed the call, false if not</returns>
        public bool RequestNextFrame(TimeSpan timeout)
        {
            IAsyncResult iar = RequestNextFrame();
            Connection.ProcessResult(iar, timeout);
            return iar.IsCompleted;
        }

        #endregion

        private IVideo _iVideo;

        private bool _disposed;
        /// <summary>
        /// TCP, HTTP and HTTPS are supported; any other channel type throws before the object is
        /// usable.
        /// </summary>
        internal Video(RequestStreamResponseDownload response, IConnection iConnection, string alias = Constants.HttpVideoAlias)
            : base(response, iConnection, alias)
        {
            _disposed = false;
            switch (response.ChannelType)
            {
                case ChannelTypes.Tcp:
                    _iVideo = new TcpVideo(response, iConnection as IConnectionEndPoint);     // IVideo implementation
                    break;

                case ChannelTypes.Http:
                    _iVideo = new HttpVideo(response, alias, iConnection as IConnectionEndPoint);
                    break;

                case ChannelTypes.HttpSecure:
                    _iVideo = new HttpSecureVideo(response, alias, iConnection as IConnectionEndPoint);     // IVideo implementation
                    break;
                default:
                    throw new NotImplementedException("Video.Video - video channel type not implemented");
            }

        }

        #region Implementation of IVideo & IVideoSub

        /// <summary>
        /// Forwards to the channel object, so the handler is set on the object that receives the
        /// frames.
        /// </summary>
        public OnVideoFrame NewFrame
        {
            get { return _iVideo.NewFrame; }
            set { _iVideo.NewFrame = value; }
        }

        public void GetNextFrame()
        {
            (_iVideo as IVideoSub).GetNextFrame();
        }

        #endregion
        /// <summary>
        /// Disposes the channel first; then base.Dispose sends CloseStream to the server.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    Disposing.DisposeMember(ref _iVideo);
                }
                _disposed = true;
            }
            base.Dispose(disposing);
        }


        #region Asynchronious functions

        /// <summary>
        /// Change the video stream via a call to the server, if the video is stopped then it will be resumed
        /// The function will return immediately and will call OnChangeStreamResult delegate registered in registration params 
        /// to be called the async call with a response.
        /// It is a asynchronious call.
        /// </summary>
        /// <param name="tVideoParams">new parameters for the video, they may be specified only partially without the need to specify the unchanged values</param>
        /// <returns>IAsyncResult for the async call, this parameter may be used to pass to GUI thread or to communication channel
        /// for a synchronization call</returns>
        public IAsyncResult ChangeStream(VideoParams tVideoParams)
        {
            Command cmd = new Command();
            cmd.SetCommandKind(Command.CommandKinds.ChangeStream);

            // The stream's own VideoID replaces any VideoId the caller set, and the caller's
            // params object is changed.
            tVideoParams.VideoId = VideoID;
            tVideoParams.ConvertToCommand(ref cmd);

            return Connection.SendCommand(cmd);
        }

        /// <summary>
        /// Pause the video stream on the server, the function will return immediately and will call OnPauseStreamResult delegate
        /// registered in registration params to be called the async call with a response
        /// It is a asynchronious call.
        /// </summary>
        /// <returns>IAsyncResult for the async call, this parameter may be used to pass to GUI thread or to communication channel
        /// for a synchronization call</returns>
        public IAsyncResult PauseStream()
        {
            Command cmd = new Command();
            cmd.SetCommandKind(Command.CommandKinds.PauseStream);
            cmd.InputParams.Add(new Parameter("VideoId", VideoID.ToString()));

            return Connection.SendCommand(cmd);
        }

        /// <summary>
        /// Resume the video stream on the server, the function will return immediately and will call OnResumeStreamResult delegate
        /// registered in registration params to be called the async call with a response
        /// It is a asynchronious call.
        /// </summary>
        /// <returns>IAsyncResult for the async call, this parameter may be used to pass to GUI thread or to communication channel
        /// for a synchronization call</returns>
        public IAsyncResult ResumeStream()
        {
            Command cmd = new Command();
            cmd.SetCommandKind(Command.CommandKinds.ResumeStream);
            cmd.InputParams.Add(new Parameter("VideoId", VideoID.ToString()));

            return Connection.SendCommand(cmd);
        }

        /// <summary>
        /// Request for the next frame to the server, it is usable when video is paused
        /// The function will return immediately and will call OnRequestNextFrameResult delegate
        /// registered in registration params to be called the async call with a response
        /// It is a asynchronious call.
        /// </summary>
        /// <returns>IAsyncResult for the async call, this parameter may be used to pass to GUI thread or to communication channel
        /// for a synchronization call</returns>
        public IAsyncResult RequestNextFrame()
        {
            (_iVideo as IVideoSub).GetNextFrame();
            Command cmd = new Command();
            cmd.SetCommandKind(Command.CommandKinds.RequestNextFrame);
            cmd.InputParams.Add(new Parameter("VideoId", VideoID.ToString()));

            return Connection.SendCommand(cmd);
        }

        #endregion
    }
}
