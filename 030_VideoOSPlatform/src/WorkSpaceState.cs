namespace VideoOS.Platform
{
    /// <summary>
    /// State of a workspace.
    /// </summary>
    public enum WorkSpaceState
    {
        /// <summary>Normal state.</summary>
        Normal,
        /// <summary>Setup state.</summary>
        Setup,
    }
}
