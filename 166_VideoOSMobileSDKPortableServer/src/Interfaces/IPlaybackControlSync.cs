using System;

using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;


namespace VideoOS.Mobile.SDK.Portable.Server.Interfaces
{
    /// <summary>
    /// The sync interface.
    /// </summary>
    public interface IPlaybackControlSync : IPlaybackBaseSync
    {
        /// <summary>
        /// Command for going to database position.
        /// </summary>
        /// <param name="seekType">Seek type.</param>
        /// <param name="timeout">Break execution after timeout elapse.</param>
        /// <returns>BaseCommandResponse.</returns>
        BaseCommandResponse GoToDbPosition(PlaybackParamsHelper.SeekType seekType, TimeSpan timeout);
    }
}
