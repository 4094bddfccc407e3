namespace VideoOS.Shared.ServerAPI.Interface
{
    /// <summary>
    /// Permission token for smart wall actions
    /// </summary>
    public enum SmartWallActionPermissionToken
    {
        /// <summary>
        /// No permission
        /// </summary>
        None = 0,

        /// <summary>
        /// Playback permission
        /// </summary>
        Playback = 1,

        /// <summary>
        /// Connecting a view to a smart wall monitor (the client's (240) connect button asks for it); own value. The command
        /// services have no permission name for it, so its check ends refused.
        /// </summary>
        SmartWallMonitor = 2
    }
}
