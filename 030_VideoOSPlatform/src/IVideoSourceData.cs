namespace VideoOS.Platform
{
    /// <summary>
    /// The video control calls this interface to provide shared information about video
    /// </summary>
    public interface IVideoSourceData : ISourceData
    {
        /// <summary>
        /// Status of DVA hardware capability
        /// </summary>
        string HardwareDecodingStatus { get; set; }
    }
}
