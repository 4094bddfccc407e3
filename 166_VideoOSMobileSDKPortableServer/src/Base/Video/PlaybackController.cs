using System;
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.Interfaces;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.Utilities;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;
using VideoOS.Mobile.SDK.Portable.Server.Base.Connection;
using VideoOS.Mobile.SDK.Portable.Server.HTTP;
using VideoOS.Mobile.SDK.Portable.Server.Interfaces;

namespace VideoOS.Mobile.SDK.Portable.Server.Base.Video
{
    /// <summary>
    /// Client-side representation for playback control requests
    /// The interface consists only media commands using synchronous or asynchronous request/response 
    /// </summary>
    public class PlaybackController : IErrorResult, IVideo, IVideoSub, IControl
    {
        public PlaybackControllerCommands PlaybackControl { get; }

        private readonly RequestPlaybackControllerResponse _response;
        private readonly string _alias;

        private readonly IConnection _iConnection;
        private readonly IErrorResult _iErrorResult;
        private readonly IConnectionAsync _iAsyncMode;
        private readonly IConnectionSync _iSyncMode;

        private IVideo _iVideo;
        private bool _disposed;

        internal PlaybackController(RequestPlaybackControllerResponse response, IConnection iConnection, string alias = "MeltaLioMobile/Video")
        {
            _response = response;
            ControllerId = response.VideoId;
            _alias = alias;
            _iConnection = iConnection;
            // These are plain as-casts and end up null for a connection lacking the interface.
            // Result, ErrorMessage and ErrorCode then fail on access.
            _iErrorResult = _iConnection as IErrorResult;
            _iAsyncMode = _iConnection as IConnectionAsync;
            _iSyncMode = _iConnection as IConnectionSync;
            // The transport exists before PlaybackControl is built. Its commands target
            // ControllerId.
            Initialize(response);
            // The second argument is null unless iConnection is a Connection.Connection.
            PlaybackControl = new PlaybackControllerCommands(iConnection, (iConnection as Connection.Connection)?.Video, ControllerId);
        }

        /// <summary>
        /// Initialize the stream with the response from a request to the server.
        /// </summary>
        /// <param name="response">The server response</param>
        public void Initialize(RequestPlaybackControllerResponse response)
        {
            // The previous transport is disposed first, so reinitializing never leaves two
            // transports running.
            Disposing.DisposeMember(ref _iVideo);
            _iVideo = HttpStreamFactory.CreateStream(_iConnection, response, _alias);
            _iVideo.NewFrame = OnVideoFrame;
        }

        /// <summary>
        /// Result type of last ...Async (request/response methods)
        /// Out Values - <see cref="CommandResultTypes"/> 
        /// </summary>
        public Command.CommandResultTypes Result => _iErrorResult.Result;

        /// <summary>
        /// Error message of last ...Async (request/response methods)
        /// In Error Cases - <see cref="ErrorCodes"/>.
        /// </summary>
        public string ErrorMessage => _iErrorResult.ErrorMessage;

        /// <summary>
        /// Error code of last ...Async (request/response methods) 
        /// In Error Cases - <see cref="ErrorCodes"/> 
        /// </summary>
        public ErrorCodes ErrorCode => _iErrorResult.ErrorCode;


        /// <summary>
        /// Delegate that gets called each time a new frame has arrived (and is parsed).
        /// </summary>
        public OnVideoFrame NewFrame { get; set; }


        /// <summary>
        /// Controller Video Id / or Camera Id, depends on Controller Server side implementation
        /// </summary>
        public Guid ControllerId { get; }

        /// <summary>
        /// Unlike LiveStream, frames are only forwarded here; no failed-frame counting or reconnect
        /// applies.
        /// </summary>
        private void OnVideoFrame(VideoFrame frame)
        {
            // Release video resources
            if (_disposed)
                return;

            NewFrame?.Invoke(frame);
        }

        #region IVideo

        /// <summary>
        /// Tell the server that the client app is ready to receive a new video frame.  
        /// </summary>
        public void GetNextFrame()
        {
            // Release video resources
            if (_disposed)
                return;

            (_iVideo as IVideoSub)?.GetNextFrame();
        }

        /// <summary>
        /// Finalizer.
        /// </summary>
        ~PlaybackController()
        {
            Dispose(false);
        }

        /// <summary>
        /// Dispose this object, causes it to be stopped and can not be used to get more frames. Calling this is optional (but recommended).
        /// You can still kill your app at any time without calling this. Object will just stop running.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose function do to special VideoOS implementations.
        /// </summary>
        /// <param name="disposing">True if disposing, else false.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed == false)
            {
                // Stop and the transport disposal both run only when disposing is true.
                if (disposing)
                {
                    Stop();
                    Disposing.DisposeMember(ref _iVideo);
                }

                // Set once the work is done, so repeated calls do nothing.
                _disposed = true;
            }
        }

        /// <summary>
        /// Start the video stream
        /// </summary>
        public void Start()
        {
            // Pattern match makes Start a no-op when the transport is null or lacks IControl; Stop
            // behaves the same.
            if (_iVideo is IControl control)
                control.Start();
        }

        /// <summary>
        /// Stop the video stream
        /// </summary>
        public void Stop()
        {
            if (_iVideo is IControl control)
                control.Stop();
        }
        #endregion

    }
}
