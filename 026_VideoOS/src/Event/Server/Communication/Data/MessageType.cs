namespace VideoOS.Event.Server.Communication.Data
{
    /// <summary>
    /// Numeric values go between components, so existing values must keep their numbers.
    /// </summary>
    public enum MessageType
    {
        // IN - messages are recieved from the recording servers
        Unknown,
        InData,
        InConnected,
        InDisconnect,
        InDisconnected,
        InAlive,
        InConfigLoaded,
        InConfigLoadedForUser,

        // OUT - messages are sent to the High Availability Servers
        OutConnect = 10,
        OutDisconnect,
        OutReloadConfig,

        // OUT - messages are sent to the Recording Servers
        Shutdown = 13
    }
}
