using System;

using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;

namespace VideoOS.Mobile.SDK.Portable.Server.Interfaces
{
    /// <summary>
    /// The async interface.
    /// </summary>
    public interface IRecordingsAsync
    {
        /// <summary>
        /// Command for getting sequence.
        /// </summary>
        /// <param name="sequenceParams">Sequence parameters.</param>
        /// <param name="onSuccess">The on success action.</param>
        /// <param name="onFail">The on fail action.</param>
        /// <returns>IAsyncResult.</returns>
        IAsyncResult GetSequences(SequenceParams sequenceParams,
            OnResponse<GetSequencesResponse> onSuccess = null,
            OnResponse<GetSequencesResponse> onFail = null);

        /// <summary>
        /// Command for getting recording time.
        /// </summary>
        /// <param name="playbackParams">Playback parameters.</param>
        /// <param name="sequenceParams">Sequence parameters.</param>
        /// <param name="onSuccess">The on success action.</param>
        /// <param name="onFail">The on fail action.</param>
        /// <returns>IAsyncResult.</returns>
        IAsyncResult GetRecordingTime(PlaybackParams playbackParams, SequenceParams sequenceParams, 
            OnResponse<GetRecordingTimeResponse> onSuccess = null,
            OnResponse<GetRecordingTimeResponse> onFail = null);
    }
}
