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
        Error,
        // Values the event server (026) uses: an item whose state its plug-in does not give, and
        // a container item that only holds configured items.
        Unknown,
        Configured
    }
}
