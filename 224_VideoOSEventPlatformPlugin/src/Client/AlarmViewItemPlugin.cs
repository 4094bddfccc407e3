using VideoOS.Platform.Client;

namespace VideoOS.Event.PlatformPlugin.Client
{
    /// <summary>
    /// Super class for view item plugin containing all properties and methods needed for the plugin functionality
    /// </summary>
    public class AlarmViewItemPlugin : ViewItemPlugin
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AlarmViewItemPlugin"/> class.
        /// </summary>
        public AlarmViewItemPlugin()
        {
        }

        /// <summary>
        /// Id of the view item
        /// </summary>
        /// <value>Id of the view item.</value>
        public override System.Guid Id
        {
            // The ID, icon and name all come from the shared plugin definition, so they stay
            // consistent with the rest of the alarm plugin.
            get { return AlarmPluginDefinition.AlarmViewItemPluginId; }
        }

        /// <summary>
        /// Icon of the view item.
        /// </summary>
        /// <value>The icon of the view item.</value>
        public override System.Drawing.Image Icon
        {
            get { return AlarmPluginDefinition._treeNodeImageList; }
        }

        /// <summary>
        /// Name of the view item.
        /// </summary>
        /// <value>The name of the view item.</value>
        public override string Name
        {
            get { return Resources.Strings.StringResources.AlarmListPluginName; }
        }

        /// <summary>
        /// Initializes this instance of the plugin.
        /// </summary>
        public override void Init()
        {
        }

        /// <summary>
        /// Close this instance of the plugin and do all clean up that is needed.
        /// </summary>
        public override void Close()
        {
        }

        /// <summary>
        /// Generates the view item manager object that contains the plugin code behind the real view item
        /// </summary>
        /// <returns>The view item manager object</returns>
        public override ViewItemManager GenerateViewItemManager()
        {
            // A new manager is created on every call, so each view item gets its own instance.
            return new AlarmViewItemManager();
        }
    }
}
