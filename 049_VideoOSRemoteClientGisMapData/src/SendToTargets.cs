namespace VideoOS.RemoteClient.GisMapData
{
    /// <summary>
    /// Specifies the targets to which items can be sent.
    /// </summary>
    public enum SendToTargets
    {
        /// <summary>
        /// Sends to the current selected view in the full screen window.
        /// </summary>
        FullScreen = -3,
        /// <summary>
        /// Sends to the current selected view in the floating window.
        /// </summary>
        FloatingWindow = -2,
        /// <summary>
        /// Sends to the current selected view.
        /// </summary>
        SelectedView = -1,
        /// <summary>
        /// Sends to the current selected view in the main window.
        /// </summary>
        MainWindow = 0,
        /// <summary>
        /// Sends to the current selected view in the floating window screen 1.
        /// </summary>
        FloatingWindowScreen1 = 1,
        /// <summary>
        /// Sends to the current selected view in the floating window screen 2.
        /// </summary>
        FloatingWindowScreen2 = 2
    }
}
