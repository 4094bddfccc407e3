namespace VideoOS.Common.Media
{
    /// <summary>
    /// This class contains helper functions to analysis a byte array containing only a jpeg to find
    /// resolutions without decoding the whole image
    /// </summary>
    public interface ISimpleJpegAnalysis
    {
        /// <summary>
        /// Determines whether the specified frame is a jpeg image.
        /// </summary>
        /// <param name="frame">The frame that should be analyzed.</param>
        /// <returns>
        ///   <c>true</c> if the frame is a valid jpeg image with start and stop markers; otherwise, <c>false</c>.
        /// </returns>
        bool IsJpeg(global::VideoOS.Common.Integration.Media.IFrame frame);

        /// <summary>
        /// Finds the video frame jpeg info from a jpeg image given as a frame.
        /// </summary>
        /// <param name="frame">The frame with the jpeg image.</param>
        /// <returns>A <see cref="VideoOS.Common.Media.VideoFrameJpegInfo"/> object with the resolution.</returns>
        VideoFrameJpegInfo FindVideoFrameJpegInfo(global::VideoOS.Common.Integration.Media.IFrame frame);
    }
}
