using VideoOS.Platform.Client;

namespace VideoOS.IM.Plugin.Client
{
    /// <summary>
    /// The IncidentManagerPluginWorkSpaceViewItemManager handles the loading and saving the configuration string as well as creating the user control for pane 
    /// </summary>
    public class IncidentManagerPluginWorkSpaceViewItemManager : ViewItemManager
    {
        /// <summary>
        /// Creation of the IncidentManagerPluginWorkSpaceViewItemManager 
        /// </summary>
        public IncidentManagerPluginWorkSpaceViewItemManager() :
            base("IncidentManagerPluginWorkSpaceViewItemManager")
        { }

        /// <summary>
        /// The GenerateViewItemWpfUserControl generate the WPF User Control
        /// </summary>
        public override ViewItemWpfUserControl GenerateViewItemWpfUserControl()
        {
            // A new WPF control is made each time the platform asks for one.
            return new IncidentManagerPluginWorkSpaceViewItemWpfUserControl();
        }
    }
}
