using System.Windows.Forms;
using VideoOS.Common.Integration.Configuration;

namespace VideoOS.Administration.Client
{
    /// <summary>
    /// Defines an extended UserControl to enable custom tab in the management client.
    /// </summary>
    public interface ITabPluginUserControl : IPersistable
    {
        /// <summary>
        /// Passes the main application instance and the configuration manager used to access data from the management server to the plugin.
        /// </summary>
        /// <param name="app">The application.</param>
        /// <param name="configurationManager">The configuration manager.</param>
        /// <param name="masterImageList">ImageList to use in the tab.</param>
        void Init(App app, ConfigurationManager configurationManager, ImageList masterImageList);

        /// <summary>
        /// Called by the client application when the tabplugins cleanup call is invoked.
        /// </summary>
        void Deinitialize();

        /// <summary>
        /// Called when the user control tab get the focus.
        /// </summary>
        void Activate();

        /// <summary>
        /// Gives the plugin a chance to properly deal with a control deactivation event. This method should store the data in the controls before control deactivation.
        /// </summary>
        void Deactivate();

        /// <summary>
        /// Handles events from the plugin (through event type). Currently only Reload is supported.
        /// </summary>
        event TabPluginEventHandler TabPluginEvent;

        /// <summary>
        /// Gets the tab text of the plugin tab.
        /// </summary>
        string TabText { get; }

        /// <summary>
        /// Gets the icon of the plugin tab.
        /// </summary>
        System.Drawing.Icon TabIcon { get; }

        /// <summary>
        /// Gets the tool tip of the plugin tab.
        /// </summary>
        string ToolTipText { get; }

        /// <summary>
        /// Gets the help topic that should be shown when pressing F1 when in the user control tab.
        /// </summary>
        string HelpTopic { get; }
    }
}
