using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Platform;
using VideoOS.Platform.AccessControl.Internal.Data;
using AccessControlSystemData = VideoOS.Platform.AccessControl.Internal.Data.AccessControlSystem;

namespace VideoOS.RemoteClient.AccessControl
{
    /// <summary>
    /// What the access control login gathers from the event servers: the servers, their configured
    /// systems, categories and plug-in icons, and each system's configuration as the login got it.
    /// </summary>
    internal class AccessControlLoginInfo
    {
        public List<ServerId> EventServerIds { get; } = new List<ServerId>();

        /// <summary>
        /// The event servers of version 3.3 or later (they report downtimes).
        /// </summary>
        public List<ServerId> EventServer33Ids { get; } = new List<ServerId>();

        public Dictionary<ServerId, List<AccessControlSystemData>> ServerConfiguredAccessControlSystemsDictionary { get; } = new Dictionary<ServerId, List<AccessControlSystemData>>();

        public List<AccessControlUserDefinedCategory> UserDefinedCategories { get; } = new List<AccessControlUserDefinedCategory>();

        public Dictionary<Guid, List<AccessControlIcon>> PluginIconsDictionary { get; } = new Dictionary<Guid, List<AccessControlIcon>>();

        public Dictionary<Guid, List<AccessControlPluginCategory>> PluginCategoriesDictionary { get; } = new Dictionary<Guid, List<AccessControlPluginCategory>>();

        public Dictionary<AccessControlSystemData, string> SerializedAccessControlSystemConfigurationsDictionary { get; } = new Dictionary<AccessControlSystemData, string>();

        /// <summary>
        /// The user name that each system was logged in with; empty where the system has no
        /// personalized login.
        /// </summary>
        public Dictionary<Guid, string> PersonalizedLoginUsernameDictionary { get; } = new Dictionary<Guid, string>();

        public bool TryGetEventServerIdByACSystemId(Guid accessControlSystemId, out Guid eventServerId)
        {
            var server = ServerConfiguredAccessControlSystemsDictionary.FirstOrDefault(s => s.Value.Any(system => system.Id == accessControlSystemId)).Key;
            eventServerId = server?.Id ?? Guid.Empty;
            return server != null;
        }
    }
}
