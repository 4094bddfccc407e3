using System;

using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;

namespace VideoOS.Mobile.SDK.Portable.Server.Interfaces
{
    /// <summary>
    /// The sync interface.
    /// </summary>
    public interface IRecordingsSync
    {
        /// <summary>
        /// Command for getting sequence.
        /// </summary>
        /// <param name="sequenceParams">Sequence parameters.</param> 
        /// <param name="timeout">Break execution after timeout elapse.</param>
        /// <returns>GetSequencesResponse.</returns>
        GetSequencesResponse GetSequences(SequenceParams sequenceParams, TimeSpan timeout);

        /// <summary>
        /// Command for getting recording time.
        /// </summary>
        /// <param name="playbackParams">Playback parameters.</param>
        /// <param name="sequenceParams">Sequence parameters.</param>
        /// <param name="timeout">Break execution after timeout elapse.</param>
        /// <returns>GetRecordingTimeResponse.</returns>
        GetRecordingTimeResponse GetRecordingTime(PlaybackParams playbackParams, SequenceParams sequenceParams, TimeSpan timeout);
    }
}
