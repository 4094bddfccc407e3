/*
 * Base for every video stream. It keeps the server's stream response, which supplies StreamId, and
 * capabilities parsed from that response. It also holds a state changer and a stream control built
 * by the subclass, and reports creation and destruction to an optional observer. A non-quiet
 * dispose sends a CloseStream command. Failed frames are counted through ProcessFrame; the third
 * one in a row moves the state to Disconnected and calls Reconnect. Error properties forward to
 * the connection.
 */
using System;
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.Log;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.Utilities;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;
using VideoOS.Mobile.SDK.Portable.Server.Base.Connection;
using VideoOS.Mobile.SDK.Portable.Server.HTTP;
using VideoOS.Mobile.SDK.Portable.Server.Interfaces;

namespace VideoOS.Mobile.SDK.Portable.Server.Base
{
    public abstract class Stream<TParams, TCapabilities, TControl> : IDisposable, IDisposableQuiet, IErrorResult, IBaseStream, IStreamReconnection
        where TParams : StreamParams, new()
        where TCapabilities  : StreamingDeviceCapabilities, new()
        where TControl : StreamControl<TParams>
    {
        private readonly StateChanger _stateChanger = new StateChanger(ConnectionStates.Disconnected);

        private readonly TCapabilities _deviceCapabilities = new TCapabilities();

        private RequestStreamResponse _reqStreamResponse;
        private readonly IErrorResult _iErrorResult;
        private readonly IOnVideoStream _iOnVideoStream;
        
        private bool _disposed;

        protected readonly IConnection _iConnection;

        /// <summary>
        /// Called from the base constructor, before any derived constructor body runs, so overrides
        /// cannot rely on fields that constructor sets.
        /// </summary>
        internal abstract TControl CreateStreamControl(IConnection connection, Guid streamId);

        protected IStateChangeInternal StateChanger { get { return _stateChanger; } }
        public IStateChange StateChange { get { return _stateChanger; } }
        public ICapabilities Capabilities { get { return (ICapabilities)_deviceCapabilities; } }
        public TCapabilities DeviceCapabilities { get { return _deviceCapabilities; } }
        public TControl StreamControl { get; }

        /// <summary>
        /// Initialize must run first because StreamId and CreateStreamControl read the stored
        /// response; the observer receives this stream before StreamControl is assigned.
        /// </summary>
        internal Stream(RequestStreamResponse response, IConnection iConnection, IOnVideoStream onVideoStream = null,
            string alias = "MeltaLioMobile/Video")
        {
            _disposed = false;

            _iConnection = iConnection;
            _iErrorResult = _iConnection as IErrorResult;
            _iOnVideoStream = onVideoStream;

            Initialize(response);

            RegisterCreation();

            this.StreamControl = this.CreateStreamControl(iConnection, response.VideoId);
        }

        /// <summary>
        /// Virtual and called from the constructor; re-running it replaces the response, so
        /// StreamId follows the latest one.
        /// </summary>
        public virtual void Initialize(RequestStreamResponse response)
        {
            _reqStreamResponse = response;
            _deviceCapabilities.InitFromCommand(response.OutputParams);
        }

        private void RegisterCreation()
        {
            _iOnVideoStream?.CreatedVideo(this);
        }

        private void RegisterDestruction()
        {
            _iOnVideoStream?.DestroyedVideo(this);
        }
        public void Reconnect()
        {
            Reconnect(ReconnectSource.External);
        }
        /// <summary>
        /// Only logs here; subclasses supply the actual reconnection.
        /// </summary>
        protected virtual void Reconnect(ReconnectSource source)
        {
            Logger.Instance.Log(LogContent.Warning, "BaseVideo.Reconnect()", "Reconnect has been trigered !" + source.ToString());
        }

        /// <summary>
        /// Finalizer skips the managed Dispose path, so it neither sends CloseStream nor notifies
        /// the video observer.
        /// </summary>
        ~Stream()
        {
            Dispose(false, true);
        }

        /// <summary>
        /// Dispose sends CloseStream; DisposeQuiet skips the command but still notifies the
        /// observer.
        /// </summary>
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
            GC.SuppressFinalize(this);
        }

        protected enum ReconnectSource
        {
            Internal,
            External
        }

        /// <summary>
        /// Only the first call acts, and only the managed path sends CloseStream or notifies the
        /// observer.
        /// </summary>
        protected virtual void Dispose(bool disposing, bool quiet)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    if (!quiet)
                        CloseStream();

                    RegisterDestruction();
                }
                _disposed = true;
            }
        }


        /// <summary>
        /// These three properties need a connection that implements IErrorResult; otherwise
        /// _iErrorResult is null and reading them throws.
        /// </summary>
        public Command.CommandResultTypes Result { get { return _iErrorResult.Result; } }
        public string ErrorMessage { get { return _iErrorResult.ErrorMessage; } }
        public ErrorCodes ErrorCode { get { return _iErrorResult.ErrorCode; } }

        public Guid StreamId { get { return _reqStreamResponse.VideoId; } }

        internal IConnection Connection { get { return _iConnection; } }

        /// <summary>
        /// Sends CloseStream, waits up to timeout through the connection and returns whether the
        /// command completed.
        /// </summary>
        private bool CloseStream(TimeSpan timeout)
        {
            var result = CloseStream();

            _iConnection.ProcessResult(result, timeout);

            return result.IsCompleted;
        }

        private IAsyncResult CloseStream()
        {
            var command = new Command();
            command.SetCommandKind(Command.CommandKinds.CloseStream);
            command.InputParams.Add(new Parameter("VideoId", _reqStreamResponse.VideoId.ToString()));

            return _iConnection.SendCommand(command);
        }

        /// <summary>
        /// Number of consecutive failed frames that triggers the Disconnected state and an internal
        /// reconnect.
        /// </summary>
        private const int FailedFramesTrigger = 3;
        private int _consecutiveFailedFrames;

        protected void ResetFailedFramesCounter()
        {
            _consecutiveFailedFrames = 0;
        }

        protected void IncrementFailedFramesCounter()
        {
            _consecutiveFailedFrames++;
        }

        /// <summary>
        /// Equality makes the reconnect fire once, when the count first hits 3, rather than on
        /// every later failure.
        /// </summary>
        protected bool FailedFramesThersholdReached()
        {
            return (_consecutiveFailedFrames == FailedFramesTrigger);
        }

        /// <summary>
        /// Greater-or-equal, so callers stay gated while the count stays above the trigger.
        /// </summary>
        protected bool FailedFramesThersholdPassed()
        {
            return (_consecutiveFailedFrames >= FailedFramesTrigger);
        }

        /// <summary>
        /// Trace: failures 1 and 2 set Disconnecting and call OnFialedFrame. Failure 3 sets
        /// Disconnected and calls Reconnect(Internal), and failure 4 only calls OnFialedFrame. Any
        /// success sets Connected and resets the count to 0.
        /// </summary>
        protected void ProcessFrame(bool success)
        {
            if (!success)
            {
                // Once Disconnected, further failures leave the state there instead of moving it
                // back to Disconnecting.
                if (StateChanger.State != ConnectionStates.Disconnected)
                    StateChanger.ChangeState(ConnectionStates.Disconnecting);
                IncrementFailedFramesCounter();
                if (FailedFramesThersholdReached())
                {
                    StateChanger.ChangeState(ConnectionStates.Disconnected);
                    Reconnect(ReconnectSource.Internal);
                }
                else
                {
                    OnFialedFrame();
                }
            }
            else
            {
                StateChanger.ChangeState(ConnectionStates.Connected);
                ResetFailedFramesCounter();
            }
        }

        /// <summary>
        /// Empty hook called for each failure that does not trigger the reconnect.
        /// </summary>
        protected virtual void OnFialedFrame()
        {
        }
    }
}
