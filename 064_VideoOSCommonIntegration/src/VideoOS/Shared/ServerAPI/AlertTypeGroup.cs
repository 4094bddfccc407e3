/*
 * Wraps one server-supplied alert type group record and exposes its contents as read-only
 * collections, on top of the id, name and description that the Group base provides. Both
 * collection getters rebuild their lists from the stored record on every call, with no caching.
 * Repeated reads therefore yield new wrapper objects, which still compare equal through Group's
 * GroupId-based equality. Subgroups are wrapped directly from nested records, while member alert
 * types are resolved by id through the shared ServerConfiguration.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace VideoOS.Shared.ServerAPI
{
    /// <summary>
    /// AlertTypeGroup - For more information see <see href="../../understanding_videoos_platform/drarivel_server_custom_device_properties.htm" />.
    /// </summary>
    public sealed class AlertTypeGroup : Group
    {
        #region Private fields

        private VideoOS.WebService.Common.ServerCommandService.AlertTypeGroupInfo _alertTypeGroupInfo;

        #endregion

        #region Public properties

        /// <summary>
        /// Subgroups contained by this AlertTypeGroup as defined by the GroupId of this group
        /// </summary>
        public ReadOnlyCollection<AlertTypeGroup> AlertTypeGroups
        {
            get
            {
                List<AlertTypeGroup> groups = new List<AlertTypeGroup>();
                // Nested records are wrapped in their listed order, each with the same
                // ServerConfiguration, so the tree can be walked recursively.
                foreach (VideoOS.WebService.Common.ServerCommandService.AlertTypeGroupInfo groupInfo in _alertTypeGroupInfo.AlertTypeGroups)
                {
                    groups.Add(new AlertTypeGroup(ServerConfig, groupInfo));
                }
                return new ReadOnlyCollection<AlertTypeGroup>(groups);
            }
        }

        /// <summary>
        /// AlertTypes contained by this AlertTypeGroup as defined by the GroupId of this group
        /// </summary>
        public ReadOnlyCollection<AlertType> AlertTypes
        {
            get
            {
                List<AlertType> alerts = new List<AlertType>();
                foreach (Guid AlertTypeId in _alertTypeGroupInfo.AlertTypes)
                {
                    // Only ids are stored in the record; the full AlertType comes from the
                    // configuration lookup and is added as returned.
                    AlertType alert = ServerConfig.GetAlertType(AlertTypeId);
                    alerts.Add(alert);
                }
                return new ReadOnlyCollection<AlertType>(alerts);
            }
        }
        #endregion

        #region Internal constructor

        internal AlertTypeGroup(ServerConfiguration serverConfiguration, VideoOS.WebService.Common.ServerCommandService.AlertTypeGroupInfo alertTypeGroupInfo)
            : base(serverConfiguration, alertTypeGroupInfo)
        {
            _alertTypeGroupInfo = alertTypeGroupInfo;
        }

        #endregion
    }
}
