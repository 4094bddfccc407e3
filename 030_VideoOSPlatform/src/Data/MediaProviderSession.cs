namespace VideoOS.Platform.Data
{
    /// <summary>
    /// MediaProviderSession
    /// </summary>
    public class MediaProviderSession
    {
        /// <summary>
        /// Channel
        /// </summary>
        public int Channel { get; set; }

        /// <summary>
        /// Application custom data
        /// </summary>
        public object ApplicationCustomData { get; set; }

        /// <summary>
        /// FPS
        /// </summary>
        public int FPS { get; set; }

        /// <summary>
        /// MediaContent
        /// </summary>
        public MediaContent MediaContent { get; set; }
        /// <summary>
        /// ImageWidth
        /// </summary>
        public int ImageWidth { get; set; }
        /// <summary>
        /// ImageHeight
        /// </summary>
        public int ImageHeight { get; set; }
        /// <summary>
        /// Quality
        /// </summary>
        public int Quality { get; set; }
        /// <summary>
        /// GopLength
        /// </summary>
        public int GopLength { get; set; }
    }
}
