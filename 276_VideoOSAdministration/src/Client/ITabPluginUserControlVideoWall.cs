namespace VideoOS.Administration.Client
{
    /// <summary>
    /// Defines an extended UserControl to enable custom tab to manage a VideoWall and a VideoMonitor.
    /// </summary>
    public interface ITabPluginUserControlVideoWall : ITabPluginUserControl, IPersistable
    {
        /// <summary>
        /// Gets the Video wall to manage.
        /// </summary>
        VideoOS.Management.VmoClient.VideoWall VideoWall { get;}

        /// <summary>
        /// Gets the Video Monitor to manage.
        /// </summary>
        VideoOS.Management.VmoClient.Monitor VideoMonitor { get;}

        /// <summary>
        /// Called by the client application to initialize the user control, when new VideoWall plugin object is used to manage.
        /// </summary>
        void Init();

        /// <summary>
        /// Called by the client application to control if a plugin can switch to display controls to manage a new VideoWall or VideoMonitor.
        /// </summary>
        /// <param name="videoWall">The video wall to use next.</param>
        /// <param name="videoMonitor">The Video Monitor to use next</param>
        /// <returns>True if control can be switched.</returns>
        bool AcceptControls(VideoOS.Management.VmoClient.VideoWall videoWall, VideoOS.Management.VmoClient.Monitor videoMonitor);

        /// <summary>
        /// Called by the client application to activate the plugin.
        /// </summary>
        /// <param name="chosenPreset">The Preset to use as a start up and activate Video wall with</param>
        void Activate(string chosenPreset);
    }
}
