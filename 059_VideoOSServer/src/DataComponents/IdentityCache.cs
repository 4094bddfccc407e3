using System.Threading;

using VideoOS.Common.Integration;
using VideoOS.Management.Common;

namespace VideoOS.Server.DataComponents
{
    /// <summary>
    /// The server's cache of identities and memberships: identities are read from the identity
    /// table of the database, memberships from the common integration's membership cache, which
    /// loads them once through the identity cache component and expands nested groups.
    /// </summary>
    internal static class IdentityCache
    {
        private static MembershipCache _membershipCache = new MembershipCache();

        /// <summary>
        /// True when the user is a member of the group or role, directly or through nested groups.
        /// </summary>
        public static bool IsMember(string userSid, string groupSid)
        {
            return _membershipCache.IsMember(() => new IdentityCacheComponent(), userSid, groupSid);
        }

        /// <summary>
        /// The identity stored for the SID, or null when there is none; with its memberships unless
        /// none are asked for.
        /// </summary>
        public static Identity ReadIdentityFromCache(string sid, QueryMembership queryMembership)
        {
            Identity identity;
            using (var component = new IdentityCacheComponent())
            {
                identity = component.ReadIdentity(sid);
            }
            if (identity != null && queryMembership != QueryMembership.None)
            {
                identity.MemberOf = _membershipCache.MemberOf(() => new IdentityCacheComponent(), sid, queryMembership);
            }
            return identity;
        }

        /// <summary>
        /// Drops the memberships held in memory; the next query loads them again.
        /// </summary>
        public static void ClearMemoryCache()
        {
            Interlocked.Exchange(ref _membershipCache, new MembershipCache()).Dispose();
        }
    }
}
