namespace VideoOS.Mobile.Portable.MetaChannel
{
    /// <summary>
    /// Serialisation of the meta-channel messages; chosen from the content type by
    /// MessageTypeFactory.
    /// </summary>
    public enum MessageTypes
    {
        Xml = 0,
        Json,

        /// <summary>
        /// Json when the server supports it, else Xml.
        /// </summary>
        Auto,
    }
}
