using System;
using VideoOS.Management.Common;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Provides cached membership data that should be disposed when not needed anymore.
    /// </summary>
    public interface IIdentityCacheDataProvider: IDisposable
    {
        /// <summary>
        /// Reads identity for the given Sid.
        /// </summary>
        VideoOS.Management.Common.Identity ReadIdentity(string sid);

        /// <summary>
        /// Returns list of all group memberships.
        /// </summary>
        Membership[] GetMemberships();
    }
}
