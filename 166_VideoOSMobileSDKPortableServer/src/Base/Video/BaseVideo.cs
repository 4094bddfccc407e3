using System;
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.Utilities;

namespace VideoOS.Mobile.SDK.Portable.Server.Base.Video
{
    /// <summary>
    /// Base for one video stream. State and a failed-frame count are driven from frame results, and
    /// a reconnect is triggered on repeated failures. An optional IOnVideoStream listener is told
    /// about creation and disposal.
    /// </summary>
    public class BaseVideo : IDisposable, IDisposableQuiet, IErrorResult, IBaseVideo, IVideoReconnection
    {
        protected enum ReconnectSource
        {
            Internal,
            External
        }

        protected IStateChangeInternal StateChanger { get { return _stateChanger; } }

        /// <summary>
        /// IState interface for the connection state of the object
        /// </summary>
        public IStateChange StateChange
        {
            get { return _stateChanger; }
        }

        /// <summary>
        /// Capabilities interface for the connection state of the object
        /// </summary>
        public ICapabilities Capabilities
        {
            get { return _cameraCapabilities; }
        }

        public ICameraCapabilities CameraCapabilities
        {
            get { return _cameraCapabilities; }
        }

        /// <summary>
        /// A new stream starts Disconnected until the first successful frame.
        /// </summary>
        private readonly StateChanger _stateChanger = new StateChanger(ConnectionStates.Disconnected);
        private readonly CameraCapabilities _cameraCapabilities = new CameraCapabilities();
        /// <summary>
        /// Consecutive failed frames that trigger one internal reconnect.
        /// </summary>
        private const int FailedFramesTrigger = 3; 
        private readonly IConnection _iConnection;
        private RequestStreamResponse _reqStreamResponse;
        private readonly IErrorResult _iErrorResult;
        private readonly Connection.IOnVideoStream _iOnVideoStream;
        private bool _disposed;
        private int _consecutiveFailedFrames;

        internal BaseVideo(RequestStreamResponse response, IConnection iConnection, Connection.IOnVideoStream onVideoStream = null, string alias = "MeltaLioMobile/Video"/*never used*/)
        {
            _disposed = false;
            _iConnection = iConnection;
            _iErrorResult = _iConnection as IErrorResult;
            _iOnVideoStream = onVideoStream;
            // Initialize runs before RegisterCreation, so the listener already sees VideoID and
            // capabilities.
            Initialize(response);
            RegisterCreation();
        }

        /// <summary>
        /// Initialize/Update the implementation attributes from the RequestStreamResponse
        /// </summary>
        /// <param name="response">The response</param>
        public void Initialize(RequestStreamResponse response)
        {
            // May be called again to refresh from a new response. The response must not be null.
            _reqStreamResponse = response;
            _cameraCapabilities.InitFromCommand(response.OutputParams);
        }

        private void RegisterCreation()
        {
            if (_iOnVideoStream != null)
                _iOnVideoStream.CreatedVideo(this);
        }

        private void RegisterDestruction()
        {
            if (_iOnVideoStream != null)
                _iOnVideoStream.DestroyedVideo(this);
        }

        /// <summary>
        /// Tries to reconnect to source
        /// </summary>
        public void Reconnect()
        {
            Reconnect(ReconnectSource.External);
        }

        /// <summary>
        /// Does nothing here; subclasses perform the reconnect. ProcessFrame passes Internal and
        /// the public Reconnect passes External.
        /// </summary>
        protected virtual void Reconnect(ReconnectSource source)
        {
        }

        /// <summary>
        /// Destructor for disposing internals.
        /// </summary>
        ~BaseVideo()
        {
            // Skips the managed path, so finalization neither sends StopRequestStream nor
            // notifies the listener.
            Dispose(false, false);
        }

        public void Dispose()
        {
            DisposeInternal(true, false);
        }

        public void DisposeQuiet()
        {
            DisposeInternal(true, true);
        }

        private void DisposeInternal(bool disposing, bool quiet)
        {
            Dispose(disposing, quiet);
            // Suppressed after disposal so the finalizer does not run it again.
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing, bool quiet)
        {
            // The _disposed flag makes repeat calls no-ops. Quiet skips StopRequestStream but
            // still unregisters from the listener.
            if (!_disposed)
            {
                if (disposing)
                {
                    // remove registration.
                    if (!quiet)
                        CloseStream();
                    RegisterDestruction();
                }
                _disposed = true;
            }
        }

        /// <summary>
        /// Gets a synchronous error code
        /// </summary>
        public Command.CommandResultTypes Result
        {
            get { return _iErrorResult.Result; }
        }

        /// <summary>
        /// Gets an asynchronous error message from the command invocation issued by <see cref="RequestStreamImpl"/>
        /// </summary>
        public string ErrorMessage
        {
            get { return _iErrorResult.ErrorMessage; }
        }

        /// <summary>
        /// Gets an extended error code from the command invocation issued by <see cref="RequestStreamImpl"/> (if any).
        /// </summary>
        public ErrorCodes ErrorCode
        {
            get { return _iErrorResult.ErrorCode; }
        }

        /// <summary>
        /// Gets the unique video ID for this particular video object (which might be one out of many in the system)
        /// </summary>
        public Guid VideoID
        {
            get { return _reqStreamResponse.VideoId; }
        }

        internal IConnection Connection
        {
            get { return _iConnection; }
        }

        private bool CloseStream(TimeSpan timeout)
        {
            IAsyncResult result = CloseStream();
            _iConnection.ProcessResult(result, timeout);
            return result.IsCompleted;
        }

        private IAsyncResult CloseStream()
        {
            Command command = new Command();
            command.SetCommandKind(Command.CommandKinds.StopRequestStream);
            // The server identifies the stream by the VideoId from the request reply.
            command.InputParams.Add(new Parameter("VideoId", _reqStreamResponse.VideoId.ToString()));
            return _iConnection.SendCommand(command);
        }

        protected void ResetFailedFramesCounter()
        {
            _consecutiveFailedFrames = 0;
        }

        protected void IncrementFailedFramesCounter()
        {
            _consecutiveFailedFrames++;
        }

        protected bool FailedFramesThersholdReached()
        {
            // With failures 1 and 2, OnFialedFrame runs. At 3 the state becomes Disconnected and a
            // reconnect fires. From 4 on, OnFialedFrame runs again until a success resets the
            // count.
            return _consecutiveFailedFrames == FailedFramesTrigger; // using equality to make sure this is true only one
        }

        protected bool FailedFramesThersholdPassed()
        {
            return _consecutiveFailedFrames >= FailedFramesTrigger;
        }

        protected void ProcessFrame(bool success)
        {
            if (!success)
            {
                // Moves to Disconnecting on each failure unless already Disconnected. So after the
                // third failure the state stays Disconnected.
                if (StateChanger.State != ConnectionStates.Disconnected)
                    StateChanger.ChangeState(ConnectionStates.Disconnecting);
                IncrementFailedFramesCounter();
                if (FailedFramesThersholdReached())
                {
                    StateChanger.ChangeState(ConnectionStates.Disconnected);
                    Reconnect(ReconnectSource.Internal);
                }
                else
                    OnFialedFrame();
            }
            else
            {
                // Any good frame sets Connected and clears the count, so the next reconnect again
                // needs three failures in a row.
                StateChanger.ChangeState(ConnectionStates.Connected);
                ResetFailedFramesCounter();
            }
        }

        protected virtual void OnFialedFrame()
        {
        }
    }
}
