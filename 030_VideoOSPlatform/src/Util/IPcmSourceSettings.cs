namespace VideoOS.Platform.Util
{
    /// <summary>
    /// PCM source settings from ConfigurationItem 
    /// </summary>
    public interface IPcmSourceSettings
    {
        /// <summary>
        /// ChannelType
        /// </summary>
        PcmSourceSettings.ChannelsType Channels { get; }
        /// <summary>
        /// BitsPerSampleType
        /// </summary>
        PcmSourceSettings.BitsPerSampleType BitsPerSample { get; }
        /// <summary>
        /// Sampling rate as an unsigned value, so it can never be negative; pairs with Channels and
        /// BitsPerSample to describe the PCM format.
        /// </summary>
        uint SamplingRate { get; }
    }
}
