using System;

namespace VideoOS.Common.Media
{
    /// <summary>
    /// Recorded means that no skipped picture is available - the hourglass shows up if
    /// a skipped frame is requested.
    /// </summary>
    public interface IBrowseTranscoder : IDisposable
    {
        /// <summary>
        /// displayIndex selects a frame within the GOP. resizeFactor scales the output, and
        /// frameJpegInfo describes the source JPEG.
        /// </summary>
        global::VideoOS.Platform.Primitives.ReadOnlySharedBuffer ConvertToJpeg(global::VideoOS.Common.Integration.Media.GenericGop gop, int displayIndex, int qualityLevel, double resizeFactor, global::VideoOS.Common.Integration.Media.PrivacyMaskConfiguration privacyMask, VideoFrameJpegInfo frameJpegInfo);

        /// <summary>
        /// This overload bounds the output by maxWidth and maxHeight instead of using a scale
        /// factor.
        /// </summary>
        global::VideoOS.Platform.Primitives.ReadOnlySharedBuffer ConvertToJpeg(global::VideoOS.Common.Integration.Media.GenericGop gop, int displayIndex, int maxWidth, int maxHeight, bool keepAspectRatio, bool allowUpsizing, global::VideoOS.Common.Integration.Media.PrivacyMaskConfiguration privacyMask);
    }
}
