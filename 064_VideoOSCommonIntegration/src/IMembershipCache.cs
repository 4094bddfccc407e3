using System;
using VideoOS.Management.Common;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Provides data for calculating memberships such as IsMember, MemberOf, Members
    /// </summary>
    public interface IMembershipCache
    {
        /// <summary>
        /// Returns true of false if user Sid is member of group Sid.
        /// </summary>
        bool IsMember(Func<IIdentityCacheDataProvider> getDataProvider, string userSid, string groupSid);
        /// <summary>
        /// Returns a list of group Sids a user Sid is a direct or indirect member of.
        /// </summary>
        string[] MemberOf(Func<IIdentityCacheDataProvider> getDataProvider, string userSid, QueryMembership queryMembership);
        /// <summary>
        /// Returns list of user Sids that are direct or indirect members of a group Sid.
        /// </summary>
        string[] Members(Func<IIdentityCacheDataProvider> getDataProvider, string groupSid, QueryMembership queryMembership);
    }
}
