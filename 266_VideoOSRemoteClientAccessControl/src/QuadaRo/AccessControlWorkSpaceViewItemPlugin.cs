using System;
using VideoOS.Platform.Client;
using VideoOS.Platform.UI.Controls;
using VideoOS.RemoteClient.AccessControl.Resources;

namespace VideoOS.RemoteClient.AccessControl.QuadaRo
{
    public class AccessControlWorkSpaceViewItemPlugin : ViewItemPlugin
    {

        /// <summary>
        /// Fixed id by which the client refers to this view item plugin; changing it breaks
        /// references to it.
        /// </summary>
        private static Guid AccessControlWorkSpaceViewItemPluginId = new Guid("6EBFD21A-D65F-45F8-97FB-DA0D30D785FB");

        /// <summary>
        /// Gets the Id.
        /// </summary>
        public override Guid Id => AccessControlWorkSpaceViewItemPluginId;

        /// <summary>
        /// Gets the icon, to be used in the setup mode to drag&amp;drop the item into a viewplace.
        /// </summary>
        public override VideoOSIconSourceBase IconSource => null;

        /// <summary>
        /// Gets the name to be used the setup mode in a drag&amp;drop operation.
        /// </summary>
        public override string Name => Strings.VIEWITEM_NAME;

        public override void Init()
        {
        }

        public override void Close()
        {
        }

        /// <summary>
        /// Return true, if this view should not be available for selection in the setup mode.
        /// </summary>
        public override bool HideSetupItem => true;

        /// <summary>
        /// This function is calleed from client when a new instance of this plugin ie created.
        /// </summary>
        /// <returns>
        /// A newly created instance of the ViewItemManager class
        /// </returns>
        public override ViewItemManager GenerateViewItemManager()
        {
            return new AccessControlWorkSpaceViewItemManager();
        }
    }
}
