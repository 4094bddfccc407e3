namespace VideoOS.Mobile.SDK.Server
{
    /// <summary>
    /// End point of the server connection.
    /// </summary>
    interface IConnectionEndPoint 
    {
        /// <summary>
        /// What address did the SDK connected to.
        /// </summary>
        string IpAddress { get; }

        /// <summary>
        /// What TCP port did the SDK connect to.
        /// </summary>
        uint Port { get; }
    }
}
