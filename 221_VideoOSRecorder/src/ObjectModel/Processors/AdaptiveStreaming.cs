namespace VideoOS.Recorder.ObjectModel.Processors
{
    /// <summary>
    /// Stream settings for adaptive streaming.
    /// </summary>
    public class AdaptiveStreaming
    {
        /// <summary>
        /// The type of adaptive streaming.
        /// </summary>
        public AdaptiveStreamingType AdaptiveStreamingType { get; private set; }
        /// <summary>
        /// The size to stream
        /// </summary>
        public Size Size { get; private set; }

        /// <summary>
        /// A specific resolution wanted for the stream in this tier/layer.
        /// </summary>
        public AdaptiveStreaming(AdaptiveStreamingType adaptiveStreamingType, int width, int height)
        {
            this.AdaptiveStreamingType = adaptiveStreamingType;
            // Width and height are not validated, so zero or negative values pass through
            // unchanged.
            this.Size = new Size(width, height);
        }
        /// <summary>
        /// Any resolution allowable for the system, anything goes.
        /// </summary>
        public AdaptiveStreaming(AdaptiveStreamingType adaptiveStreamingType)
        {
            this.AdaptiveStreamingType = adaptiveStreamingType;
            // A size of -1 by -1 marks "any resolution"; code reading Size must test for this
            // sentinel rather than treat it as real dimensions.
            this.Size = new Size(-1, -1);
        }
    }
}
