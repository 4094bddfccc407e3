/*
 * Loads a snapshot of failover groups and failover servers for one recording server, for use while
 * a single request is handled. The constructor runs every query up front and fills public lists.
 * Callers then read those lists directly or call the lookup helpers, which use only the snapshot
 * and never query again. The groups and the unassigned servers are both queried under the same
 * fixed parent id. Servers that are free or already assigned to the given recorder are gathered as
 * the ones that recorder may pick.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.Management.Server.ConfigurationApi
{
    internal class FailoverServerInformation
    {
        /// <summary>
        /// The free server whose hot standby recorder id equals the current recorder, or null if
        /// none matches; if several match, the last one enumerated wins.
        /// </summary>
        internal FailoverServer HotStandbyForCurrent;
        /// <summary>
        /// Every failover group found under the fixed parent id, in query order.
        /// </summary>
        internal List<ServerGroup> FailoverGroups = new List<ServerGroup>();
        /// <summary>
        /// Servers that belong to a failover group; kept apart from the unused list, which is built
        /// from a separate query.
        /// </summary>
        internal List<FailoverServer> FailoverServers = new List<FailoverServer>();
        /// <summary>
        /// Servers this recorder may choose as hot standby: unassigned ones plus the one already
        /// assigned to it.
        /// </summary>
        internal List<FailoverServer> UnusedFailoverServers = new List<FailoverServer>();

        internal FailoverServerInformation(IGeminiRequestContext requestContext, string currentRecorderId)
        {
            // For each group, its member servers are queried right away, so FailoverServers
            // follows group order.
            foreach (ServerGroup failoverGroup in ServerGroup.QueryServerGroupsByParentGroupId(requestContext, ServerGroup.EnumStructureType.FailoverGroup, "6A85FFC3-C134-4338-A072-024817CB5820"))
            {
                FailoverGroups.Add(failoverGroup);
                foreach (FailoverServer failoverServer in FailoverServer.QueryFailoverServers(requestContext, failoverGroup.Id))
                    FailoverServers.Add(failoverServer);
            }
            // Parsed once so each server's id can be compared as a Guid, not as text; a non-GUID
            // recorder id throws here.
            var currentRecorderGuid = new Guid(currentRecorderId);
            foreach (FailoverServer failoverServer in FailoverServer.QueryFailoverServers(requestContext, "6A85FFC3-C134-4338-A072-024817CB5820"))
            {
                // An unassigned server stores the empty GUID in its canonical lowercase string
                // form, and this is an exact string match.
                if (failoverServer.HotStandbyRecorderId == Guid.Empty.ToString())
                {
                    UnusedFailoverServers.Add(failoverServer);
                }
                else if (new Guid(failoverServer.HotStandbyRecorderId) == currentRecorderGuid)
                {
                    // The recorder's own current hot standby stays selectable, so resubmitting the
                    // unchanged value still passes validation.
                    UnusedFailoverServers.Add(failoverServer);
                    HotStandbyForCurrent = failoverServer;
                }
            }
        }

        internal bool GroupExist(string id)
        {
            // The empty GUID is the "not used" choice, so it counts as an existing group even
            // though no group has that id.
            if (id == Guid.Empty.ToString())
                return true;
            // Ids are matched without regard to case, so "abc…" and "ABC…" name the same group.
            return FailoverGroups.FirstOrDefault(g => string.Equals(g.Id, id, StringComparison.OrdinalIgnoreCase)) != null;
        }

        internal bool UnusedServerExist(string id)
        {
            // Only the unused list is searched, so a server assigned to another recorder is
            // rejected.
            return UnusedFailoverServers.FirstOrDefault(g => string.Equals(g.Id, id, StringComparison.OrdinalIgnoreCase)) != null;
        }
    }
}
