using System;
using System.Drawing;
using VideoOS.Platform;
using VideoOS.Platform.Admin;

namespace VideoOS.ProcessingServer.Plugin.Admin.UI
{
    /// <summary> 
    /// The Tab in the Admin plugin
    /// </summary> 
    public class ProcessingServerTabPlugin : TabPlugin
    {
        /// <summary>
        /// Kept only so that every generated control receives the same dispatcher instance.
        /// </summary>
        TokenDispatcher _tokenDispatcher;
        public ProcessingServerTabPlugin(TokenDispatcher tokenDispatcher)
        {
            _tokenDispatcher = tokenDispatcher;
        }

        /// <summary>
        /// Gets called when plugin is starting. Do any initialization here.
        /// </summary> 
        public override void Init()
        {
        }

        /// <summary>
        /// Gets called when plugin is shutting down. Do any release of resources here.
        /// </summary>        
        public override void Close()
        {
        }

        /// <summary>
        /// A new UserControl will be required. The Item represents the selected Camera in the system.
        /// </summary> 
        /// <param name="item">The selected item in the system.</param> 
        /// <returns>The TabUserControl to display in the tab.</returns> 
        public override TabUserControl GenerateUserControl(Item item)
        {
            // A new control is created on every call, so per-camera state belongs in the control
            // and not in this plugin.
            return new ProcessingServerTabUserControl(item, _tokenDispatcher);
        }

        /// <summary>
        /// Is the tab going to be visible for currently selected item.
        /// </summary>
        /// <param name="associatedItem">The item.</param>
        /// <returns>True when the tab is visible</returns>
        public override bool IsVisible(Item associatedItem)
        {
            // Always true, so the tab is shown for every camera whatever the item.
            return true;
        }

        /// <summary>
        /// The kind of item the tab is shown for
        /// </summary>
        public override Guid AssociatedKind
        {
            get
            {
                // Restricts the tab to camera items; IsVisible is only asked about items of this
                // kind.
                return Kind.Camera;
            }
        }

        /// <summary>
        /// A Unique ID of the tab
        /// </summary>
        public override Guid Id
        {
            get
            {
                // Taken from the shared definition so the tab keeps one stable identity; changing
                // it makes the tab a different tab to the host.
                return ProcessingServerDefinition.s_processingServerTabPluginId;
            }
        }

        /// <summary>
        /// The icon for the tab. This will be displayed on the tab in the admin plugin.
        /// </summary>
        public override Image Icon
        {
            get
            {
                return ProcessingServerDefinition.ProcessingServerImage;
            }
        }

        /// <summary>
        /// The name (seen in the tab in the admin plugin)
        /// </summary> 
        public override string Name
        {
            get
            {
                // Fixed text shown on the tab header.
                return "Processing server";
            }
        }
    }
}
