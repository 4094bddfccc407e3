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
        Audit
    }
}
