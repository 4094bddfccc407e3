using System.Linq;
using System.Windows.Controls;

namespace VideoOS.Platform.Client
{
    /// <summary>
    /// Handles the embedding of the plugin as part of the Client ToolbarPluginPanel
    /// </summary>
    public class ToolbarPluginWpfUserControl : UserControl
    {
        /// <summary>
        /// called if the plugin is reloaded into a context
        /// In global plugins end-users have the option to define both persistent an non-persistent windows.
        /// In Local Plugins end-users only have non-persistent windows to choose from.
        /// </summary>
        public virtual void Init()
        {
        }

        /// <summary>
        /// called if the plugin is referenced in the GUI clean-up methods and is being removed from context
        /// In global plugins end-users have the option to define both persistent an non-persistent windows.
        /// In Local Plugins end-users only have non-persistent windows to choose from.
        /// </summary>
        public virtual void Close()
        {
        }
    }
}
