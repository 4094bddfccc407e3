using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.SDK.Portable.Server.Base.Connection;

namespace VideoOS.Mobile.SDK.Portable.Server.Base
{
    /// <summary>
    /// Interface for Sync Sequences
    /// </summary>
    public interface ISyncSequences
    {
        /// <summary>
        /// Retrieves the start and end times of the video recorded at a given camera in a date range
        /// Deprecated from version 2020 R2
        /// </summary>
        GetSequencesResponse GetSequences(SequenceParams sequenceParams, System.TimeSpan timeout);
    }
}
