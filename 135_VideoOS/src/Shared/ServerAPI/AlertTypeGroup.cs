using System.Collections.Generic;
using System.Collections.ObjectModel;
using VideoOS.Common.Proxy.Server;

namespace VideoOS.Shared.ServerAPI
{
    using AlertTypeGroupInfo = VideoOS.Common.Proxy.Server.WCF.AlertTypeGroupInfo;
    /// <summary>
    /// Represents a group of alert types in an <see cref="ServerConfiguration"/>.
    /// </summary>
    public sealed class AlertTypeGroup : Group
    {
        /// <summary>
        /// A read-through view over the server info; nothing here caches the lists.
        /// </summary>
        private AlertTypeGroupInfo _alertTypeGroupInfo;

        /// <summary>Gets a list of all child alert type groups under this group, not including nested child groups.</summary>
        public ReadOnlyCollection<AlertTypeGroup> AlertTypeGroups 
        {
            get
            {
                // Builds new wrapper objects on each read, so two reads give different instances
                // for the same group.
                List<AlertTypeGroup> list = new List<AlertTypeGroup>();
                foreach(AlertTypeGroupInfo alertTypeGroupInfo in _alertTypeGroupInfo.AlertTypeGroups)
                {
                    list.Add(new AlertTypeGroup(ServerConfig, alertTypeGroupInfo));
                }
                return new ReadOnlyCollection<AlertTypeGroup>(list);
            }
        }

        /// <summary>
        /// Gets a list of all alert types under this alert type group
        /// </summary>
        public ReadOnlyCollection<AlertType> AlertTypes
        {
            get
            {
                List<AlertType> list = new List<AlertType>();
                foreach (System.Guid alertTypeId in _alertTypeGroupInfo.AlertTypes)
                {
                    // The result of GetAlertType is added as-is, so whatever it returns for an
                    // unknown id ends up in the list.
                    AlertType at = ServerConfig.GetAlertType(alertTypeId);
                    list.Add(at);
                }
                return new ReadOnlyCollection<AlertType>(list);

            }
        }

        internal AlertTypeGroup(IServerConfiguration serverConfiguration, AlertTypeGroupInfo alertTypeGroupInfo)
            : base(serverConfiguration, alertTypeGroupInfo)
        {
            _alertTypeGroupInfo = alertTypeGroupInfo;
        }
    }
}
