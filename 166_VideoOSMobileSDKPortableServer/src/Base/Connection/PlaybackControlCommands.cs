using System;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;
using VideoOS.Mobile.SDK.Portable.Server.Interfaces;

namespace VideoOS.Mobile.SDK.Portable.Server.Base.Connection
{
    /// <summary>
    /// Implements IPlaybackControl(IPlaybackBase) commands for sending directly on a Connection object.
    /// </summary>
    public class PlaybackControlCommands : PlaybackBase, IPlaybackControlAsync
    {
        private readonly Guid _videoId;

        /// <summary>
        /// Creates an instance.
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="videoId">VideoId for sending commands to.</param>
        public PlaybackControlCommands(IConnection connection, Guid videoId) : base(connection, Command.CommandKinds.ChangeStream,
            null, (command) => command.InputParams.Add(new Parameter("VideoId", videoId.ToString())))
        {
            // Kept only as a field; commands get the id through the hook captured in the base
            // constructor call.
            _videoId = videoId;
        }

        #region IPlaybackControlAsync
        /// <summary>
        /// Seek to the exact position or other seek types in DB.
        /// </summary>
        /// <param name="seekType">Only supports:
        /// PreviousFrame, NextFrame, PreviousSequence, NextSequence, Exact, IFrameNext, IFramePrevious</param>
        /// <param name="onSuccess">Called when succesfully replies.</param>
        /// <param name="onFail">Called when communication fails or if server replies with an error.</param>
        public IAsyncResult GoToDbPosition(PlaybackParamsHelper.SeekType seekType, OnResponse<BaseCommandResponse> onSuccess = null, OnResponse<BaseCommandResponse> onFail = null)
        {
            // The seek type is passed on without checking, so an unsupported value reaches the
            // server and is rejected there through onFail.
            return SendChangeStreamsCommand((playbackParams) => { playbackParams.SeekType = seekType; }, onSuccess, onFail);
        }
        #endregion IPlaybackControlAsync

        #region IPlaybackControlSync
        /// <summary>
        /// Seek to the exact position or other seek types in DB.
        /// </summary>
        /// <param name="seekType">Only supports:
        /// PreviousFrame, NextFrame, PreviousSequence, NextSequence, Exact, IFrameNext, IFramePrevious</param>
        /// <param name="timeout"></param>
        public BaseCommandResponse GoToDbPosition(PlaybackParamsHelper.SeekType seekType, TimeSpan timeout)
        {
            // Casting null to the callback type selects the callback overload of GoToDbPosition
            // instead of this one.
            IAsyncResult asyncResult = GoToDbPosition(seekType, (OnResponse<BaseCommandResponse>)null, (OnResponse<BaseCommandResponse>)null);
            return _connection.ProcessResult(asyncResult, timeout);
        }
        #endregion IPlaybackControlSync
    }
}
