using System;

using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;

namespace VideoOS.Mobile.SDK.Portable.Server.Interfaces
{
    /// <summary>
    /// The sync interface.
    /// </summary>
    public interface IPlaybackBaseSync
    {
        /// <summary>
        /// Command for changing speed.
        /// </summary>
        /// <param name="speed">Speed.</param>
        /// <param name="timeout">Break execution after timeout elapse.</param>
        /// <returns>BaseCommandResponse.</returns>
        BaseCommandResponse ChangeSpeed(double speed, TimeSpan timeout);

        /// <summary>
        /// Command for going to time.
        /// </summary>
        /// <param name="utcTime">Time specified in utc.</param>
        /// <param name="timeout">Break execution after timeout elapse.</param>
        /// <returns>BaseCommandResponse.</returns>
        BaseCommandResponse GoToTime(DateTime utcTime, TimeSpan timeout);

        /// <summary>
        /// Command for going to previous sequence.
        /// </summary>
        /// <param name="timeout">Break execution after timeout elapse.</param>
        /// <returns>BaseCommandResponse.</returns>
        BaseCommandResponse GotoPreviousSequence(TimeSpan timeout);

        /// <summary>
        /// Command for going to next sequence.
        /// </summary>
        /// <param name="timeout">Break execution after timeout elapse.</param>
        /// <returns>BaseCommandResponse.</returns>
        BaseCommandResponse GotoNextSequence(TimeSpan timeout);

        /// <summary>
        /// Command for going to previous frame.
        /// </summary>
        /// <param name="timeout">Break execution after timeout elapse.</param>
        /// <returns>BaseCommandResponse.</returns>
        BaseCommandResponse GotoPreviousFrame(TimeSpan timeout);

        /// <summary>
        /// Command for going to next frame.
        /// </summary>
        /// <param name="timeout">Break execution after timeout elapse.</param>
        /// <returns>BaseCommandResponse.</returns>
        BaseCommandResponse GotoNextFrame(TimeSpan timeout);
    }
}
