namespace VideoOS.Recorder
{
    /// <summary>
    /// Settings for the frame media database consumer.
    /// </summary>
    public interface IFrameMediaDbConsumerConfig
    {
        /// <summary>
        /// number used when calculating framerate from configuration value
        /// </summary>
        double FramerateConstant { get; }
    }
}
