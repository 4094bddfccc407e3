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
        Playback = 1
    }
}
