using VideoOS.Platform.Util.AdaptiveStreaming;

namespace VideoOS.Mobile.VideoSource
{
    /// <summary>
    /// Interface for an instance of IVideoSource which can produce an adaptive-streaming video stream for both live and playback modes.
    /// </summary>
    public interface IAdaptiveStreamingVideo
    {
        /// <summary>
        /// This provides the interface into the stream selection parameters if adaptive streaming is configured for this item
        /// </summary>
        IStreamSelectionParams StreamSelectionParams { get; }

    }
}
