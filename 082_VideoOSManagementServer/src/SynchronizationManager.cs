using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Synchronizes the Windows groups that are role members with the directory (the identity store): a group's members, as
    /// the directory lists them, are handed to the identity cache (SecurityAccessor's ActiveDirectoryIdentityAccessor), and
    /// the groups found among them are synchronized in turn, each once. Domains that fail are left as they are for the pass.
    /// </summary>
    internal static class SynchronizationManager
    {
        /// <summary>
        /// Every Windows group that is a member of a role (as the identity cache holds it). True when the cache changed.
        /// </summary>
        internal static bool FullSynchronizaionWithIdentityStore(IGeminiRequestContext requestContext)
        {
            var memberSids = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            using (IRoleComponent component = requestContext.CreateRoleComponent())
            {
                foreach (Role role in Role.QueryRoles(requestContext))
                {
                    memberSids.UnionWith(component.QueryRoleMembers(role.Id, false));
                }
            }

            var groups = IdentityCache.ReadIdentitiesFromCache(requestContext, memberSids.ToArray(), QueryMembership.None)
                .Where(identity => identity != null && identity.Type == IdentityType.WindowsGroup);
            return SynchronizeGroups(requestContext, groups);
        }

        /// <summary>
        /// The Windows group and the groups nested in it. True when the cache changed.
        /// </summary>
        internal static bool SynchronizeWindowsGroupWithIdentityStore(IGeminiRequestContext requestContext, Identity identity)
        {
            return SynchronizeGroups(requestContext, new[] { identity });
        }

        private static bool SynchronizeGroups(IGeminiRequestContext requestContext, IEnumerable<Identity> groups)
        {
            var membersToSync = new List<Identity>(groups);
            var synchronizedSids = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            var failingDomains = new List<string>();
            bool changed = false;
            using (IIdentityCacheComponent component = requestContext.CreateIdentityCacheComponent())
            {
                // The identity accessor adds the nested groups it finds to membersToSync, so the list grows while it is read.
                for (int i = 0; i < membersToSync.Count; i++)
                {
                    Identity group = membersToSync[i];
                    var accessor = IdentityAccessor.GetAccessor(group.Sid) as ActiveDirectoryAccessor;
                    if (accessor == null || !synchronizedSids.Add(group.Sid))
                    {
                        continue;
                    }

                    var identityAccessor = new ActiveDirectoryIdentityAccessor(group, membersToSync);
                    if (accessor.QueryIdentity(true, identityAccessor.ADIdentityFound, identityAccessor.ProcessADIdentity, failingDomains) != null)
                    {
                        changed |= identityAccessor.Submit(component, DateTime.UtcNow, failingDomains);
                    }
                }
            }
            return changed;
        }
    }
}
