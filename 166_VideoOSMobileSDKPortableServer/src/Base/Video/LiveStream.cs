using System;
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.Interfaces;
using VideoOS.Mobile.Portable.Log;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.Utilities;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults.Processors;
using VideoOS.Mobile.SDK.Portable.Server.Base.Connection;
using VideoOS.Mobile.SDK.Portable.Server.HTTP;
using VideoOS.Mobile.SDK.Portable.Server.Interfaces;

namespace VideoOS.Mobile.SDK.Portable.Server.Base.Video
{
    /// <summary>
    /// Base class for video stream (Live or Playback). Handles connecting, re-connecting and some video actions.
    /// </summary>
    public abstract class LiveStream<TParams, TCapabilities, TControl> : Stream<TParams, TCapabilities, TControl>, IVideo,
        IVideoSub, IControl
        where TParams : StreamParams, new()
        where TCapabilities : StreamingDeviceCapabilities, new()
        where TControl : StreamControl<TParams>
    {
        /// <summary>
        /// The frame transport; replaced on every Initialize and disposed together with this
        /// object.
        /// </summary>
        private IVideo _iVideo;
        private readonly string _alias;
        private bool _disposed;
        /// <summary>
        /// Set when a reconnect is asked for while one is already in flight; OnReconnectFail
        /// consumes it to retry.
        /// </summary>
        private bool _reconnectRequestDuringReconnect;

        /// <summary>
        /// User configuration for stream.
        /// </summary>
        public TParams StreamParams { get; }

        internal LiveStream(BaseRequestStreamResponseDownload<TParams> response, IConnection iConnection, Connection.IOnVideoStream onVideoStream = null, string alias = "MeltaLioMobile/Video")
            : base(response, iConnection, onVideoStream, alias)
        {
            _disposed = false;
            _alias = alias;
            StreamParams = response.StreamParams;

            // Initialize is virtual, so a subclass override runs here before the subclass
            // constructor body has run.
            Initialize(response);
        }

        /// <summary>
        /// Internal response to parameter changes
        /// </summary>
        /// <param name="responseParams"></param>
        protected void OnSuccessChangeStream(BaseCommandResponse responseParams)
        {
            // Copies the values StreamControl has just stored; this relies on the control's own
            // copy running before this callback.
            StreamParams.InitFromAnother(StreamControl.StreamParams);
        }

        /// <summary>
        /// Initialize the stream with the response from a request to the server.
        /// </summary>
        /// <param name="response">The server response</param>
        public override void Initialize(RequestStreamResponse response)
        {
            base.Initialize(response);

            // The old transport is disposed before the new one is made, so a reinitialize never
            // leaves two transports delivering frames.
            Disposing.DisposeMember(ref _iVideo);
            _iVideo = HttpStreamFactory.CreateStream(_iConnection, response, _alias);
            _iVideo.NewFrame = OnVideoFrame;
        }

        /// <summary>
        /// Re-connect logic.
        /// </summary>
        /// <param name="source"></param>
        protected override void Reconnect(ReconnectSource source)
        {
            base.Reconnect(source);

            // A reconnect during Connecting is only remembered, not sent twice. It is replayed
            // only if the current attempt fails.
            if (StateChanger.State == ConnectionStates.Connecting)
            {
                _reconnectRequestDuringReconnect = true;
                return;
            }

            if (StateChanger.State == ConnectionStates.Connected)
                return;

            // The state changes before the request is sent, so a reentrant Reconnect takes the
            // Connecting branch above.
            StateChanger.ChangeState(ConnectionStates.Connecting);

            // Start the request, don't actually change parameters on our side until it succeeds (if the change fails we need to try the same
            // changes again next time.
            var command = new Command();
            command.SetCommandKind(Command.CommandKinds.RequestStream);
            StreamParams.ConvertToCommand(ref command);

            // Hook for subclasses; PlaybackVideo appends its playback position here.
            ExtendReconnectCommand(command);

            ((IConnectionInternal)Connection).SendCommandInternal(command, OnReconnectSuccess, OnReconnectFail,
                new ReconnectStreamAsyncResult(Connection, this));
        }

        /// <summary>
        /// Call to append additional parameters on the command used to do the "reconnect" to the server/device. 
        /// </summary>
        /// <param name="command">Command to append added to</param>
        public virtual void ExtendReconnectCommand(Command command) { }

        private void OnReconnectSuccess(BaseCommandResponse response)
        {
            StateChanger.ChangeState(ConnectionStates.Connected);
            // The counter is reset before Start, so the threshold check in GetNextFrame does not
            // block the resumed stream.
            ResetFailedFramesCounter();

            Start();
        }

        private void OnReconnectFail(BaseCommandResponse response)
        {
            StateChanger.ChangeState(ConnectionStates.Disconnected);

            if (_reconnectRequestDuringReconnect)
            {
                // Cleared before calling Reconnect so the retry is made once per remembered
                // request. A request remembered during an attempt that succeeds stays set.
                _reconnectRequestDuringReconnect = false;
                Reconnect(ReconnectSource.Internal);
            }
        }

        /// <summary>
        /// Delegate that gets called each time a new frame has arrived (and is parsed).
        /// </summary>
        public OnVideoFrame NewFrame { get; set; }

        private void OnVideoFrame(VideoFrame frame)
        {
            // Release video resources
            if (_disposed)
                return;

            // Order is caller handler, then failed-frame bookkeeping, then the subclass hook.
            NewFrame?.Invoke(frame);

            ProcessNextFrame(frame);

            OnNewFrame(frame);
        }

        protected virtual void OnNewFrame(VideoFrame frame)
        {

        }

        /// <summary>
        /// Tell the server that the client app is ready to receive a new video frame.  
        /// </summary>
        public void GetNextFrame()
        {
            // Release video resources
            if (_disposed)
                return;

            // Past the threshold no further frames are requested until the counter is reset, for
            // example by a successful reconnect.
            if (FailedFramesThersholdPassed())
                return;

            (_iVideo as IVideoSub)?.GetNextFrame();
        }

        protected override void Dispose(bool disposing, bool quiet)
        {
            if (_disposed == false)
            {
                if (disposing)
                {
                    Disposing.DisposeMember(ref _iVideo);
                }

                _disposed = true;
            }

            base.Dispose(disposing, quiet);
        }

        /// <summary>
        /// Start the video stream
        /// </summary>
        public void Start()
        {
            (_iVideo as IControl)?.Start();
        }

        /// <summary>
        /// Stop the video stream
        /// </summary>
        public void Stop()
        {
            (_iVideo as IControl)?.Stop();
        }

        private void ProcessNextFrame(VideoFrame frame)
        {
            // A null frame counts as a failed frame.
            ProcessFrame(frame != null);
        }

        protected override void OnFialedFrame()
        {
            base.OnFialedFrame();

            // Only pull streams are restarted after a failed frame.
            if (StreamParams != null && StreamParamsHelper.MethodType.Pull == StreamParams.MethodType)
                Start();
        }
    }
}
