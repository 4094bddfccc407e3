using System.Collections.Generic;
using System.Linq;
using static VideoOS.Administration.Client.StaticApp;
using VideoOS.Administration.WpfControls;
using VideoOS.Management.VmoClient;
using VideoOS.UI.Common.WPF;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// The <see cref="ConfigurationLookupHelper"/> static class can be used anywhere to reduce code needed to 
    /// look up configured server types for the <see cref="VideoOS.UI.Common.WPF.Dashboard.ConfigurableEntityRequest"/>,
    /// a common object used to find out the state of the system.
    /// </summary>
    public static class ConfigurationLookupHelper
    {
        /// <summary>
        /// Serializes concurrent callers so that only one runs the full set of management server
        /// lookups at a time.
        /// </summary>
        private static object _lockFailoverServers = new object();

        /// <summary>
        /// Get a list of all the enabled failover servers, including those in failover server groups
        /// </summary>
        /// <returns>Returns a failover server array of type <see cref="FailoverServer"/></returns>
        public static FailoverServer[] GetAllFailoverServers()
        {
            // The whole lookup, including the license check, runs under the lock.
            lock (_lockFailoverServers)
            {
                var allServers = new List<FailoverServer>();

                // Unlicensed failover returns an empty array rather than null.
                if (!HandledVmoAccess.Instance.VmoAccess(() => App.FeatureManager.IsFeatureLicensed("RecordingServerFailover")).Result)
                {
                    // No licensed failover servers
                    return allServers.ToArray();
                }

                // A failed access is skipped silently, and the groups are still searched.
                var rsSvrCollectionResult = HandledVmoAccess.Instance.VmoAccess(() => App.VmoClient.ManagementServer.FailoverServers);
                if (rsSvrCollectionResult.Success)
                {
                    foreach (var failoverServer in rsSvrCollectionResult.Result)
                    {
                        // Disabled servers are never returned, whether they are listed directly or
                        // inside a group.
                        if (failoverServer.Enabled)
                        {
                            allServers.Add(failoverServer);
                        }
                    }
                }

                var activeServers = new List<FailoverServer>();
                var rsGroups = HandledVmoAccess.Instance.VmoAccess(() => App.VmoClient.ManagementServer.FailoverServerGroups);
                if (rsGroups.Success)
                {
                    foreach (var failoverServerGroup in rsGroups.Result)
                    {
                        activeServers.AddRange(GetFailoverServersRecursive(failoverServerGroup));
                    }
                }
                // A server can appear both at top level and in one or more groups. The comparer
                // below removes those repeats. For example, a server listed directly and in two
                // groups appears three times here and once in the result.
                allServers.AddRange(activeServers);

                return allServers.Distinct(new FailoverServerComparer()).ToArray();
            }
        }

        /// <summary>
        /// Depth-first collection of the enabled servers in a group and all of its nested
        /// subgroups. It has no cycle guard, so it ends only if the group hierarchy is a tree.
        /// Duplicates are kept here and are removed by the caller.
        /// </summary>
        private static List<FailoverServer> GetFailoverServersRecursive(FailoverServerGroup serverGroup)
        {
            var list = new List<FailoverServer>();

            // If this group's server list cannot be read, the group's subgroups are still
            // searched.
            var rsSvrCollectionResult = HandledVmoAccess.Instance.VmoAccess(() => serverGroup.FailoverServers);
            if (rsSvrCollectionResult.Success)
            {
                foreach (var failoverServer in rsSvrCollectionResult.Result)
                {

                    if (failoverServer.Enabled)
                    {
                        list.Add(failoverServer);
                    }
                }
            }
            
            var rsGroups = HandledVmoAccess.Instance.VmoAccess(() => serverGroup.FailoverServerGroups);

            if (rsGroups.Success)
            {
                foreach (var subGroup in rsGroups.Result)
                {
                    list.AddRange(GetFailoverServersRecursive(subGroup));
                }
            }
            return list;
        }
    }
}
