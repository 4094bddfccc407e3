namespace VideoOS.RemoteClient.Application.UI.Panels.ViewModels.PropertiesPanel
{
    /// <summary>
    /// Initial split mode for the ipix wpf users controls.
    /// </summary>
    public enum CameraPropertiesIpixSplitMode
    {
        /// <summary>
        /// Initialize with one tile in the ipix user control
        /// </summary>
        SplitModeOneByOne = 0,
        /// <summary>
        /// Initialize with four tiles in the ipix user control
        /// </summary>
        SplitModeTwoByTwo = 1,
    }
}
