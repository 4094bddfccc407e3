using System;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;
using VideoOS.Mobile.SDK.Portable.Server.Interfaces;

namespace VideoOS.Mobile.SDK.Portable.Server.Base.Connection
{
    /// <summary>
    /// Implements IPlaybackBase commands using given function to send custom change stream command.
    /// </summary>
    public class PlaybackBase : IPlaybackBaseAsync
    {
        protected readonly IConnection _connection;

        /// <summary>
        /// Command kind used for every request from this instance; subclasses pick ChangeStream for
        /// a single video or ControllerChangeStreams for a controller.
        /// </summary>
        private readonly Command.CommandKinds _changeStreamCommand;
        /// <summary>
        /// Optional hook run on every request's PlaybackParams after the per-call setter; may be
        /// null.
        /// </summary>
        private readonly Action<PlaybackParams> _onParamsGlobal;
        /// <summary>
        /// Optional hook run on every fully built Command just before it is sent; may be null.
        /// </summary>
        private readonly Action<Command> _onCommandGlobal;

        /// <summary>
        /// Creates an instance.
        /// </summary>
        /// <param name="connection">Connection to use for sending</param>
        /// <param name="changeStreamCommand">Command to send change stream command.</param>
        /// <param name="onParams">Method called with PlaybackParams before sending.</param>
        /// <param name="onCommand">Method called with command (with all parameters set) before sending.</param>
        public PlaybackBase(IConnection connection, Command.CommandKinds changeStreamCommand, Action<PlaybackParams> onParams, Action<Command> onCommand)
        {
            _connection = connection;
            _changeStreamCommand = changeStreamCommand;
            _onParamsGlobal = onParams;
            _onCommandGlobal = onCommand;
        }

        /// <summary>
        /// Sends a ChangeStream command.
        /// </summary>
        /// <param name="onParams">Method called with PlaybackParams added when sending.</param>
        /// <param name="onSuccess">Called when succesfully replies.</param>
        /// <param name="onFail">Called when communication fails or if server replies with an error.</param>
        protected IAsyncResult SendChangeStreamsCommand(Action<PlaybackParams> onParams, OnResponse<BaseCommandResponse> onSuccess = null, OnResponse<BaseCommandResponse> onFail = null)
        {
            // Each call builds a fresh Command and PlaybackParams, so no state carries over from
            // one request to the next and instances can be shared between callers.
            Command tr = new Command();
            tr.SetCommandKind(_changeStreamCommand);

            PlaybackParams playbackParams = new PlaybackParams();
            // The per-call setter runs before the constructor-supplied one, so a value set
            // globally (such as the controller id) overrides anything the caller set for the same
            // property.
            onParams?.Invoke(playbackParams);
            _onParamsGlobal?.Invoke(playbackParams);
            // Parameters are copied into the command here, so any PlaybackParams change made after
            // this line is not sent.
            playbackParams.ConvertToCommand(ref tr);

            // The global command hook runs last, after ConvertToCommand, so the parameters it adds
            // (such as VideoId) sit alongside the playback parameters and cannot be cleared by
            // them.
            _onCommandGlobal?.Invoke(tr);

            // Returns as soon as the command is handed to the connection; the reply arrives later
            // through onSuccess or onFail, and either callback may be null.
            return _connection.SendCommand(tr, onSuccess, onFail);
        }

        #region IPlaybackBase

        /// <summary>
        /// Requests playback speed change.
        /// </summary>
        /// <param name="speed">Speed to change to (0 = freeze)</param>
        /// <param name="onSuccess">Called when succesfully replies.</param>
        /// <param name="onFail">Called when communication fails or if server replies with an error.</param>
        public IAsyncResult ChangeSpeed(double speed, OnResponse<BaseCommandResponse> onSuccess = null,
            OnResponse<BaseCommandResponse> onFail = null)
        {
            return SendChangeStreamsCommand((playbackParams) => { playbackParams.Speed = speed; }, onSuccess, onFail);
        }

        /// <summary>
        /// Go to a exact timestamp.
        /// </summary>
        /// <param name="utcTime">Utc time to go to</param>
        /// <param name="onSuccess">Called when succesfully replies.</param>
        /// <param name="onFail">Called when communication fails or if server replies with an error.</param>
        public IAsyncResult GoToTime(DateTime utcTime, OnResponse<BaseCommandResponse> onSuccess = null,
            OnResponse<BaseCommandResponse> onFail = null)
        {
            return SendChangeStreamsCommand((playbackParams) =>
            {
                // Exact seek needs both the seek type and the time; a seek type with no time gives
                // the server no target.
                playbackParams.SeekType = PlaybackParamsHelper.SeekType.Time;
                playbackParams.Time = utcTime;
            }, onSuccess, onFail);
        }

        /// <summary>
        /// Goes to next sequence.
        /// </summary>
        /// <param name="onSuccess">Called when succesfully replies.</param>
        /// <param name="onFail">Called when communication fails or if server replies with an error.</param>
        public IAsyncResult GotoNextSequence(OnResponse<BaseCommandResponse> onSuccess = null,
            OnResponse<BaseCommandResponse> onFail = null)
        {
            return SendChangeStreamsCommand((playbackParams) =>
            {
                playbackParams.SeekType = PlaybackParamsHelper.SeekType.SequenceNext;
            }, onSuccess, onFail);
        }

        /// <summary>
        /// Goes to previous sequence.
        /// </summary>
        /// <param name="onSuccess">Called when succesfully replies.</param>
        /// <param name="onFail">Called when communication fails or if server replies with an error.</param>
        public IAsyncResult GotoPreviousSequence(OnResponse<BaseCommandResponse> onSuccess = null,
            OnResponse<BaseCommandResponse> onFail = null)
        {
            return SendChangeStreamsCommand((playbackParams) =>
            {
                playbackParams.SeekType = PlaybackParamsHelper.SeekType.SequencePrevious;
            }, onSuccess, onFail);
        }

        /// <summary>
        /// Goes to next frame.
        /// </summary>
        /// <param name="onSuccess">Called when succesfully replies.</param>
        /// <param name="onFail">Called when communication fails or if server replies with an error.</param>
        public IAsyncResult GotoNextFrame(OnResponse<BaseCommandResponse> onSuccess = null,
            OnResponse<BaseCommandResponse> onFail = null)
        {
            return SendChangeStreamsCommand((playbackParams) =>
            {
                playbackParams.SeekType = PlaybackParamsHelper.SeekType.FrameNext;
            }, onSuccess, onFail);
        }

        /// <summary>
        /// Goes to previous frame.
        /// </summary>
        /// <param name="onSuccess">Called when succesfully replies.</param>
        /// <param name="onFail">Called when communication fails or if server replies with an error.</param>
        public IAsyncResult GotoPreviousFrame(OnResponse<BaseCommandResponse> onSuccess = null,
            OnResponse<BaseCommandResponse> onFail = null)
        {
            return SendChangeStreamsCommand((playbackParams) =>
            {
                playbackParams.SeekType = PlaybackParamsHelper.SeekType.FramePrevious;
            }, onSuccess, onFail);
        }
        #endregion IPlaybackBase

        #region IPlaybackBaseSync

        /// <summary>
        /// Requests playback speed change.
        /// </summary>
        /// <param name="speed">Speed to change to (0 = freeze)</param>
        /// <param name="timeout"></param>
        public BaseCommandResponse ChangeSpeed(double speed, TimeSpan timeout)
        {
            // The casts to the callback delegate type pick the callback overload; a bare null
            // could match more than one overload and fail to compile.
            IAsyncResult asyncResult = ChangeSpeed(speed, (OnResponse<BaseCommandResponse>)null, (OnResponse<BaseCommandResponse>)null);
            // Blocks the calling thread until the reply arrives or the timeout passes, so it
            // should not run on a thread the reply depends on.
            return _connection.ProcessResult(asyncResult, timeout);
        }

        /// <summary>
        /// Go to a exact timestamp.
        /// </summary>
        /// <param name="utcTime">Utc time to go to</param>
        /// <param name="timeout"></param>
        public BaseCommandResponse GoToTime(DateTime utcTime, TimeSpan timeout)
        {
            IAsyncResult asyncResult = GoToTime(utcTime, (OnResponse<BaseCommandResponse>)null, (OnResponse<BaseCommandResponse>)null);
            return _connection.ProcessResult(asyncResult, timeout);
        }

        /// <summary>
        /// Goes to previous sequence.
        /// </summary>
        /// <param name="timeout"></param>
        public BaseCommandResponse GotoPreviousSequence(TimeSpan timeout)
        {
            IAsyncResult asyncResult = GotoPreviousSequence((OnResponse<BaseCommandResponse>)null, (OnResponse<BaseCommandResponse>)null);
            return _connection.ProcessResult(asyncResult, timeout);
        }

        /// <summary>
        /// Goes to next sequence.
        /// </summary>
        /// <param name="timeout"></param>
        public BaseCommandResponse GotoNextSequence(TimeSpan timeout)
        {
            IAsyncResult asyncResult = GotoNextSequence((OnResponse<BaseCommandResponse>)null, (OnResponse<BaseCommandResponse>)null);
            return _connection.ProcessResult(asyncResult, timeout);
        }

        /// <summary>
        /// Goes to previous frame.
        /// </summary>
        /// <param name="timeout"></param>
        public BaseCommandResponse GotoPreviousFrame(TimeSpan timeout)
        {
            IAsyncResult asyncResult = GotoPreviousFrame((OnResponse<BaseCommandResponse>)null, (OnResponse<BaseCommandResponse>)null);
            return _connection.ProcessResult(asyncResult, timeout);
        }

        /// <summary>
        /// Goes to next frame.
        /// </summary>
        /// <param name="timeout"></param>
        public BaseCommandResponse GotoNextFrame(TimeSpan timeout)
        {
            IAsyncResult asyncResult = GotoNextFrame((OnResponse<BaseCommandResponse>)null, (OnResponse<BaseCommandResponse>)null);
            return _connection.ProcessResult(asyncResult, timeout);
        }

        #endregion IPlaybackBaseSync
    }
}
