using System.Collections.Generic;

namespace VideoOS.Mobile.VideoSource
{
    /// <summary>
    /// Generic interface for RSClient keyframes
    /// </summary>
    public interface IRsStreamMuxerItemConsumer<TData>
    {
        /// <summary>
        /// Returns the list of keyframes which need to be muxed
        /// </summary>
        List<TData> DataList { get; }

        /// <summary>
        /// The number of missing keyframes to the next composite frame
        /// </summary>
        int MissingCount { get; }
    }
}
