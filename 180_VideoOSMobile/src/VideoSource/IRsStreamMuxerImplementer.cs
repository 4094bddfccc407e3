using System.Collections.Generic;

namespace VideoOS.Mobile.VideoSource
{
    /// <summary>
    /// Interface for an adaptive streaming stream muxer implementer
    /// </summary>
    public interface IRsStreamMuxerImplementer<TData>
    {
        /// <summary>
        /// Processes the collection of keyframes and calls the callback with the muxed frames
        /// </summary>
        /// <param name="datas">The keyframe collection</param>
        /// <param name="onMuxedData">The callback</param>
        /// <returns>Remaining bits from a frame which were not successfully muxed</returns>
        IList<IRsStreamMuxerItemConsumer<TData>> Process(IList<IRsStreamMuxerItemConsumer<TData>> datas, OnStreamData<TData> onMuxedData);
    }
}
