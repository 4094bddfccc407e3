using System;

using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;

namespace VideoOS.Mobile.SDK.Portable.Server.Interfaces
{
    /// <summary>
    /// The async interface.
    /// </summary>
    public interface IPlaybackControlAsync : IPlaybackBaseAsync
    {
        /// <summary>
        /// Command for going to database position.
        /// </summary>
        /// <param name="seekType">Seek type.</param>
        /// <param name="onSuccess">The on success action.</param>
        /// <param name="onFail">The on fail action.</param>
        /// <returns>IAsyncResult.</returns>
        IAsyncResult GoToDbPosition(PlaybackParamsHelper.SeekType seekType,
            OnResponse<BaseCommandResponse> onSuccess = null,
            OnResponse<BaseCommandResponse> onFail = null);
    }
}
