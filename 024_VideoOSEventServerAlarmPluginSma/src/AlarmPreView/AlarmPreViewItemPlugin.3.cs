using VideoOS.Platform.Client;
using System;
using System.Windows.Forms;
using System.Drawing;
using VideoOS.Platform;
using VideoOS.EventServer.AlarmPlugin.Shared.Resources.Strings;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmPreView
{
    /// <summary>
    /// Plug-in registration when the Smart Client components are active.
    /// </summary>
    public class AlarmPreViewItemPlugin : ViewItemPlugin
    {
        /// <summary>
        /// The constructor for this plugin. This is called once per application execution. 
        /// </summary>
        public AlarmPreViewItemPlugin()
        {
        }

        /// <summary>
        /// Returns plugin ID.
        /// </summary>
        public override Guid Id { get { return AlarmPluginDefinition.AlarmPreviewItemPluginId; } }

        /// <summary>
        /// Returns Icon/Image that is used. User can select another icon for this controls
        /// with ImageFile property of ViewItem/ViewLayout setup.
        /// </summary>
        public override Image Icon { get { return AlarmPluginDefinition._treeNodeImagePreview; } }

        /// <summary>
        /// Returns Name.
        /// </summary>
        public override string Name { get { return StringResources.AlarmPreViewPluginName; } }

        /// <summary>
        /// If the plugin supports being printed by Smart Client "Print Pictures", it will have a printing button in the task toolbar.
        /// </summary>
        public override bool IsPrintEnabled => false;

        /// <summary>
        /// Called when each ViewItem/ViewLayout setup user control is being initialized.
        /// This is also a good place for initializing your background technologies.
        /// </summary>
        public override void Init()
        {
        }

        /// <summary>
        /// Called when Smart Client is closing. No regular Smart Client functionality is available when called.
        /// </summary>
        public override void Close()
        {
        }

        /// <summary>
        /// Return the ViewItemManager associated with this type of ViewItemPlugin.
        /// If the ViewItemPlugin does not (currently) support any settings to be made as part of a Setup Wizard, 
        /// like size of an output window, return null. The these settings can then instead be set by changing the Properties of the ViewItem.
        /// </summary>
        /// <returns>ViewItemManager.</returns>
        public override ViewItemManager GenerateViewItemManager()
        {
            {
                // A new manager is returned on every call, and nothing is shared between calls.
                // Returning a manager rather than null is what offers the properties control with
                // the four checkboxes, because that control is produced by the manager's
                // GeneratePropertiesUserControl.
                return new AlarmPreViewItemManager();
            }
        }
    }
}
