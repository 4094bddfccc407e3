namespace VideoOS.UI.Common
{
    /// <summary>
    /// Different possible states for a VideoOS window
    /// </summary>
    public enum AppWindowState
    {
        /// <summary>
        /// Normal state
        /// </summary>
        Normal = 0,
        /// <summary>
        /// Minimized
        /// </summary>
        Minimized = 1,
        /// <summary>
        /// Maximized
        /// </summary>
        Maximized = 2,
    }
}
