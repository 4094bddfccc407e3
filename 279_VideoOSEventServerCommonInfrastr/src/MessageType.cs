namespace VideoOS.EventServer.Common.Infrastructure
{
    /// <summary>
    /// Types of messages that the event server node (worker) uses to internally communicate with other threads.
    /// </summary>
    public enum MessageType
    {
        /// <summary>
        /// Unknown.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Incoming data.
        /// </summary>
        InData = 1,

        /// <summary>
        /// Incoming connection detected.
        /// </summary>
        InConnected = 2,

        /// <summary>
        /// Incoming connection disconnect.
        /// </summary>
        InDisconnect = 3,

        /// <summary>
        /// Incoming connection disconnected.
        /// </summary>
        InDisconnected = 4,

        /// <summary>
        /// Incoming heart beat.
        /// </summary>
        InAlive = 5,

        /// <summary>
        /// Incoming configuration is loaded.
        /// </summary>
        InConfigLoaded = 6,

        /// <summary>
        /// Incoming configuration is loaded from this user.
        /// </summary>
        InConfigLoadedForUser = 7,

        /// <summary>
        /// Outgoing connect.
        /// </summary>
        OutConnect = 10,

        /// <summary>
        /// Outgoing disconnect.
        /// </summary>
        OutDisconnect = 11,

        /// <summary>
        /// Outgoing reload configuration.
        /// </summary>
        OutReloadConfig = 12,

        /// <summary>
        /// Shutdown.
        /// </summary>
        Shutdown = 13
    }
}
