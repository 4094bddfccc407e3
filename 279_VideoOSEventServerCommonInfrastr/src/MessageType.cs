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
        Shutdown = 13,

        /// <summary>
        /// Asks a recorder's status session for the state of its items.
        /// </summary>
        ItemStateRequest = 14,

        /// <summary>
        /// The names the status handler and its server and recorder sessions (264) give the
        /// messages above: a server alive, registered (connected), lost, unregistered (closed) or
        /// with its configuration loaded; connect, disconnect (exit), reload and shut down.
        /// </summary>
        Alive = InAlive,

        UpdateAlive = InAlive,

        ConnectionComplete = InConnected,

        Registered = InConnected,

        ConnectionLost = InDisconnect,

        ConnectionClosed = InDisconnected,

        UnRegistered = InDisconnected,

        ConfigurationChanged = InConfigLoaded,

        ConnectServer = OutConnect,

        DisconnectServer = OutDisconnect,

        Exit = OutDisconnect,

        TriggerUpdateConfiguration = OutReloadConfig,

        ShutDown = Shutdown,

        /// <summary>
        /// Values the event server (026) uses: items added to and removed from a server's queue, a
        /// packet handler's own message, access control configuration and item authorization
        /// changes, and session requests of the empty packet handler.
        /// </summary>
        AddItem = 15,

        RemoveItem = 16,

        PackageHandlerMessage = 17,

        AccessControlConfigurationChanged = 18,

        SignalItemAuthorizationUpdated = 19,

        SessionCreateRequest = 20,

        SessionCloseRequest = 21
    }
}
