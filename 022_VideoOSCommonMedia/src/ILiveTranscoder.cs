using System;

namespace VideoOS.Common.Media
{
    /// <summary>
    /// Optimized for live, but can also be used for playback.
    /// </summary>
    public interface ILiveTranscoder : IDisposable
    {
        /// <summary>
        /// When immediateImageRequired is true, the transcoder returns what it has now instead of
        /// waiting for later frames.
        /// </summary>
        JpegWithTime ConvertToJpeg(global::VideoOS.Common.Integration.Media.GenericGop gop, int frameIndex, int qualityLevel,
            double resizeFactor, global::VideoOS.Common.Integration.Media.PrivacyMaskConfiguration privacyMask, VideoFrameJpegInfo frameJpegInfo, bool immediateImageRequired);

        /// <summary>
        /// This is the size-bounded variant of the live conversion, with the same immediate-image
        /// rule.
        /// </summary>
        JpegWithTime ConvertToJpeg(global::VideoOS.Common.Integration.Media.GenericGop gop, int frameIndex, int maxWidth, int maxHeight, bool keepAspectRatio, bool allowUpsizing, global::VideoOS.Common.Integration.Media.PrivacyMaskConfiguration privacyMask, bool immediateImageRequired);

        /// <summary>
        /// Converts the latest frame into the requested index.
        /// </summary>
        /// <param name="gop">The source group of pictures.</param>
        /// <param name="frameIndex">Index of the frame.</param>
        /// <param name="immediateImageRequired">If <c>true</c> an image is required immediately.</param>
        /// <returns>A bitmap, or null if immediateImageRequired and no image is available.</returns>
        IBitmapWrapper DecodeLatestToIndexBitmap(global::VideoOS.Common.Integration.Media.GenericGop gop, int frameIndex, bool immediateImageRequired);
    }
}
