namespace VideoOS.Common.Media
{
    /// <summary>
    /// Defines width and height of a video frame.
    /// </summary>
    public class VideoSize
    {
        /// <summary>
        /// Creates new instance of <see cref="VideoSize"/>.
        /// </summary>
        /// <param name="width">Width of video.</param>
        /// <param name="height">Height of video.</param>
        public VideoSize(int width, int height)
        {
            Width = width;
            Height = height;
        }

        /// <summary>
        /// Gets or sets width of video.
        /// </summary>
        public int Width { get; set; }

        /// <summary>
        /// Gets or sets height of video.
        /// </summary>
        public int Height { get; set; }

        /// <summary>
        /// Returns true if the instance contains valid information.
        /// </summary>
        public bool HasValue
        {
            // False for the -1 by -1 size reported when analysis fails, and for zero sizes.
            get { return this.Width > 0 && this.Height > 0; }
        }
    }
}
