using VideoOS.Mobile.Portable.Interfaces;
using VideoOS.Mobile.VideoSource;

namespace VideoOS.Mobile.Server.Service.VideoSegmentation
{
    /// <summary>
    /// Abstract <see cref="IControl"/> for segmented video
    /// implements <see cref="VideoOS.Mobile.VideoSource.IAdaptiveStreamingVideo"/> so it can be used with <see cref="Portable.VideoChannel.StreamHandle"/>
    /// </summary>
    internal abstract class SegmenterBase : IControl, IAdaptiveStreamingVideo
    {
        /// <summary>
        /// Both callbacks are set by the owner; errors and segments are silently dropped while they
        /// are null.
        /// </summary>
        public OnSegmentationError OnSegmentationError { get; set; }
        public OnSegmentReady OnSegmentReady { get; set; }


        /// <summary>
        /// Safe to call with no subscriber; the invocation is skipped when OnSegmentationError is
        /// null.
        /// </summary>
        public void ReportSegmentationError(SegmenterErrorCode code)
        {
            OnSegmentationError?.Invoke(code);
        }

        public abstract void Start();
        public abstract void Stop();
        public abstract VideoOS.Platform.Util.AdaptiveStreaming.IStreamSelectionParams StreamSelectionParams { get; }
    }
}
