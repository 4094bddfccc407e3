/*
 * Disposable identity cache component that extends the integration library's identity cache data
 * provider with updating, deleting and expiry-based cleanup of identities.
 */
using System;
using System.Collections.Generic;

using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Interface to identity cache component.
    /// </summary>
    public interface IIdentityCacheComponent : VideoOS.Common.Integration.IIdentityCacheDataProvider, System.IDisposable
    {
        #region IIdentityCacheDataProvider members

        /// <summary>
        /// Because initialCall is passed by ref, the method can change the caller's flag, so the
        /// caller must pass a variable rather than a value.
        /// </summary>
        bool UpdateIdentity(Identity identity, bool updateMembers, ICollection<Identity> membersList, DateTime currentUtcTime, bool finalCall, ref bool initialCall, ICollection<string> failingDomains);

        void DeleteIdentity(string sid, bool isAdSync);

        void CleanupDeletedIdentities(int expiryDay);

        #endregion // IIdentityCacheDataProvider members
    }
}
