namespace VideoOS.Mobile.Portable.MetaChannel
{
    /// <summary>
    /// Transport of a client connection to the mobile server: plain or TLS-secured HTTP.
    /// </summary>
    public enum ChannelTypes
    {
        Http,
        Https,
        /// <summary>Not known yet: the server is being looked up.</summary>
        FindServer,
        BinaryTcpChannel,
    }
}
