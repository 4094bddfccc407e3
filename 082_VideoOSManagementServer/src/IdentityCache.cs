using System.Linq;
using System.Threading;
using VideoOS.Common.Integration;
using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// The server's cache of identities and memberships: identities are read from the identity table
    /// through the request's identity cache component, memberships from the common integration's
    /// membership cache, which loads them once through that component and expands nested groups (as
    /// the server engine's identity cache does).
    /// </summary>
    internal static class IdentityCache
    {
        private static MembershipCache _membershipCache = new MembershipCache();

        /// <summary>
        /// True when the user is a member of the group or role, directly or through nested groups.
        /// </summary>
        internal static bool IsMember(IGeminiRequestContext requestContext, string userSid, string groupSid)
        {
            return _membershipCache.IsMember(requestContext.CreateIdentityCacheComponent, userSid, groupSid);
        }

        /// <summary>
        /// The identity stored for the SID, or null when there is none; with its memberships unless
        /// none are asked for.
        /// </summary>
        internal static Identity ReadIdentityFromCache(IGeminiRequestContext requestContext, string sid, QueryMembership queryMembership)
        {
            Identity identity;
            using (IIdentityCacheComponent component = requestContext.CreateIdentityCacheComponent())
            {
                identity = component.ReadIdentity(sid);
            }
            if (identity != null && queryMembership != QueryMembership.None)
            {
                identity.MemberOf = _membershipCache.MemberOf(requestContext.CreateIdentityCacheComponent, sid, queryMembership);
            }
            return identity;
        }

        /// <summary>
        /// The identities of the SIDs, in their order; null where none is stored.
        /// </summary>
        internal static Identity[] ReadIdentitiesFromCache(IGeminiRequestContext requestContext, string[] sids, QueryMembership queryMembership)
        {
            return sids.Select(sid => ReadIdentityFromCache(requestContext, sid, queryMembership)).ToArray();
        }

        /// <summary>
        /// Drops the memberships held in memory; the next query loads them again.
        /// </summary>
        internal static void ClearMemoryCache()
        {
            Interlocked.Exchange(ref _membershipCache, new MembershipCache()).Dispose();
        }
    }
}
