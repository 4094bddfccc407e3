namespace VideoOS.Mobile.Server.Service.VideoSource
{
    /// <summary>
    /// Represents control over remote station streaming.
    /// </summary>
    public interface IRsControl
    {
        /// <summary>
        /// Create RemoteStation channel.
        /// </summary>
        bool CreateRsChannel();

        /// <summary>
        /// Initialize RemoteStation channel.
        /// </summary>
        bool InitRsChannel();

        /// <summary>
        /// Close RemoteStation channel.
        /// </summary>
        bool CloseRsChannel();
    }

    /// <summary>
    /// Event handler for events received from Surveillance Server
    /// </summary>
    public delegate void OnEventData(object data);
}
