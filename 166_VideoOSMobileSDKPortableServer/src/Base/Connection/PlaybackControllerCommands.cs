using System;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;
using VideoOS.Mobile.SDK.Portable.Server.Interfaces;

namespace VideoOS.Mobile.SDK.Portable.Server.Base.Connection
{
    /// <summary>
    /// Implements IPlaybackController commands.
    /// </summary>
    public class PlaybackControllerCommands : PlaybackBase, IPlaybackControllerAsync
    {
        private readonly Guid _controllerId;
        private readonly VideoCommands _videoCommands;

        /// <summary>
        /// Creates an instance.
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="videoCommands">Videocommands to handle RequestStream.</param>
        /// <param name="playbackControllerId">PlaybackControllerId for commands and streams.</param>
        public PlaybackControllerCommands(IConnection connection, VideoCommands videoCommands, Guid playbackControllerId)
            : base(connection, Command.CommandKinds.ChangeMultipleStreams,
                (playbackParams) => playbackParams.ControllerId = playbackControllerId, null)
        {
            _controllerId = playbackControllerId;
            _videoCommands = videoCommands;
        }

        #region IPlaybackControllerAsync

        /// <summary>
        /// Both arguments are ref so that a null playbackParams can be replaced and the new object
        /// handed back to the caller's request.
        /// </summary>
        private void CheckSetRequestStreamParams(ref VideoParams videoParams, ref PlaybackParams playbackParams)
        {
            // SignalType is always forced to Playback, overwriting any value the caller set on
            // videoParams.
            videoParams.SignalType = StreamParamsHelper.SignalType.Playback;

            // Null playbackParams is allowed; a new one is made so the controller id can still be
            // attached.
            if(playbackParams == null)
                playbackParams = new PlaybackParams();
            playbackParams.ControllerId = _controllerId;
        }

        /// <summary>
        /// Requests a playback stream.
        /// </summary> 
        /// <param name="videoParams">Required properties:
        /// SignalType. RequestId is assigned. Can only stream one Video at a time.</param>
        /// <param name="playbackParams">Optional.</param>
        /// <param name="onSuccess">Called when succesfully replies.</param>
        /// <param name="onFail">Called when communication fails or if server replies with an error.</param>
        public IAsyncResult RequestPlaybackStream(VideoParams videoParams, PlaybackParams playbackParams = null,
            OnResponse<RequestStreamResponsePlayback> onSuccess = null, OnResponse<RequestStreamResponsePlayback> onFail = null)
        {
            // Runs before the request so the stream is bound to this controller even when no
            // playback parameters were given.
            CheckSetRequestStreamParams(ref videoParams, ref playbackParams);

            // The raw stream responses are wrapped in RequestStreamResponsePlayback for both
            // success and failure; a null callback only skips the call.
            return _videoCommands.RequestStream(videoParams, playbackParams,
                (response) => { onSuccess?.Invoke(new RequestStreamResponsePlayback(response)); },
                (response) => { onFail?.Invoke(new RequestStreamResponsePlayback(response)); });
        }

        /// <summary>
        /// Requests a playback stream.
        /// </summary> 
        /// <param name="videoParams">Required properties:
        /// SignalType. RequestId is assigned. Can only stream one Video at a time.</param>
        /// <param name="playbackParams">Optional.</param>
        /// <param name="timeout"></param>
        public RequestStreamResponsePlayback RequestPlaybackStream(VideoParams videoParams,
            PlaybackParams playbackParams, TimeSpan timeout)
        {
            CheckSetRequestStreamParams(ref videoParams, ref playbackParams);

            // Blocking form; the wrapped response comes back from RequestStream after it waits up
            // to the timeout.
            return new RequestStreamResponsePlayback(
                _videoCommands.RequestStream(videoParams, playbackParams, timeout));
        }
        #endregion IPlaybackControllerAsync
    }
}
