using System;
using System.Collections.Generic;
using System.Drawing;
using VideoOS.Platform.Client;
using VideoOS.RemoteClient.AccessControl.Resources;

namespace VideoOS.RemoteClient.AccessControl.QuadaRo
{
    /// <summary>
    /// A plugin to be used in the workspace window. 
    /// </summary>
    public class AccessControlWorkSpacePlugin : WorkSpacePlugin
    {
        /// <summary>
        /// Gets the Id.
        /// </summary>
        public override Guid Id => AccessControlManager.AccessControlWorkSpacePluginId;

        /// <summary>
        /// Gets the name.
        /// </summary>
        public override string Name => Strings.ACCESS_CONTROL_TITLE;

        public override void Init()
        {
            // One rectangle over the whole 1000 by 1000 layout space gives a single view item
            // filling the workspace.
            ViewAndLayoutItem.Layout = new Rectangle[] { new Rectangle(0, 0, 1000, 1000) };
            ViewAndLayoutItem.Name = Name;
            // The view item goes in slot 0, the only slot of the layout above, with no properties.
            ViewAndLayoutItem.InsertViewItemPlugin(0, new AccessControlWorkSpaceViewItemPlugin(), new Dictionary<string, string>());
        }

        public override void Close()
        {
        }

        /// <summary>
        /// Back to the old provided UI
        /// </summary>
        public override bool IsSetupStateSupported { get { return false; } }
    }
}
