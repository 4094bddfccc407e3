namespace VideoOS.EventServer.Maps.Domain.Drarivel
{
    /// <summary>
    /// Log categories used by plugins.
    /// </summary>
    public enum MapPluginLogType
    {
        Info,
        Error,
        Debug,
        Audit,
        // A value the event server (026) uses: trace messages, which its map plug-in event handler drops.
        Trace
    }
}
