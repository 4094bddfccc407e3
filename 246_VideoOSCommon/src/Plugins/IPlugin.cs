using VideoOS.Common.Media;

namespace VideoOS.Common.Plugins
{
    /// <summary>
    /// Base interface for all plugins.
    /// </summary>
    public interface IPlugin
    {
        /// <summary>
        /// A plugin may call this event handler to send some information (strings) to the ManagementClient and the SmartClient.
        /// The information will be presented to the user using a tool tip.
        /// Wire up to this event to receive information.
        /// </summary>
        event System.EventHandler<PluginEventArgs> PluginEvent;

        /// <summary>
        /// Does this plugin instance do anything.
        /// </summary>
        bool IsEnabled { get; set; }

        /// <summary>
        /// Process frame function, which is called by the system.
        /// In this function plugins can inspect and manipulate video.
        /// </summary>
        void ProcessFrame(IFrame frame);

        /// <summary>
        /// Set configuration from a previous created XML definition.
        /// </summary>
        /// <param name="xmlConfig">XML configuration</param>
        void SetConfiguration(string xmlConfig);
    }
}
