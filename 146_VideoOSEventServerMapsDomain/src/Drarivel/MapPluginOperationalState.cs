namespace VideoOS.EventServer.Maps.Domain.Drarivel
{
    /// <summary>
    /// Item health shown on the map.
    /// </summary>
    public enum MapPluginOperationalState
    {
        Ok,
        Warning,
        Disabled,
        Error
    }
}
