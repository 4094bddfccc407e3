namespace VideoOS.Server
{
    /// <summary>
    /// Starts the configuration channels of external plug-ins (the server's status "Starting
    /// external plugin configuration channels"). No external plug-in and no channel of theirs is
    /// in the tree, so there is nothing to start.
    /// </summary>
    internal static class ExternalPluginConfig
    {
        internal static void Initialize(Server server)
        {
        }
    }
}
