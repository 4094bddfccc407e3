namespace VideoOS.Common.Integration.Media
{
    /// <summary>
    /// Sub codec for Codec type.
    /// </summary>
    public enum SubCodec
    {
        /// <summary>
        /// The data format is not overly specific as to what is within the data. The data may be a stream and is
        /// StreamPufferSize bytes long or there may be specialized tags within the data that may
        /// or may not be further interpreted depending on when the data is being interpreted.   
        /// Data packets are recurring based on internal criteria.
        /// </summary>
        Unspecified = 0
    }
}
