/*
 * Supplies the mobile server's fixed identity to the login layer through ILoginConfigSpecific:
 * type, plugin and item GUIDs, a communication alias, version and description, each taken from
 * shared constants or literals.
 */
using System;
using VideoOS.Mobile.LoginThread;

namespace VideoOS.Mobile.Server.Service.MainThread
{
    internal class LoginConfigSpecific : ILoginConfigSpecific
    {
        public Guid ServerTypeId => VideoOS.Mobile.SDK.Portable.Server.Base.Constants.MobileServiceType;

        public Guid ServerPluginId => VideoOS.Mobile.Management.Definitions.MobilePluginId;

        public Guid ServerItemType => VideoOS.Mobile.Management.Definitions.MobileKind;

        /// <summary>
        /// Unlike its neighbours this getter has a block body, but it behaves the same way and
        /// returns one constant literal on every read.
        /// </summary>
        public string CommunicationAlias
        {
            get
            {
                return "MeltaLioMobile/Communication";
            }
        }

        public string ServerVersion => VideoOS.Mobile.SDK.Portable.Version.Constants.ServerVersion;

        public string ServerDescription => "Mobile Server Service";
    }
}
