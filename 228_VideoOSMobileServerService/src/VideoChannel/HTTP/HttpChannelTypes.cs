namespace VideoOS.Mobile.Server.Service.VideoChannel.HTTP
{
    /// <summary>
    /// Kinds of HTTP channel the stream processor handles.
    /// </summary>
    public enum HttpChannelTypes
    {
        /// <summary>
        /// Client/push style data channel (META data)
        /// </summary>
        DataChannel,

        /// <summary>
        /// Video channel
        /// </summary>
        VideoChannel,

        /// <summary>
        /// Audio channel (Mic in and Spk out) support
        /// </summary>
        AudioChannel
    }
}
