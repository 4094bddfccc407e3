using System;
using System.Security.Principal;

namespace VideoOS.Utilities.Windows.Http
{
    /// <summary>
    /// One account's rights on a url reservation
    /// </summary>
    public sealed class UrlReservationAccessControlEntry
    {
        /// <summary>
        /// Gives <paramref name="identity"/> the rights in <paramref name="permissionFlags"/>.
        /// </summary>
        public UrlReservationAccessControlEntry(SecurityIdentifier identity, AccessMask permissionFlags)
        {
            if (identity == null) { throw new ArgumentNullException("identity"); }
            Identity = identity;
            PermissionFlags = permissionFlags;
        }

        /// <summary>
        /// Gives <paramref name="identity"/> the right to listen and/or to delegate.
        /// </summary>
        public UrlReservationAccessControlEntry(SecurityIdentifier identity, bool listen, bool @delegate)
            : this(identity, (listen ? AccessMask.Listen : AccessMask.None) | (@delegate ? AccessMask.Delegate : AccessMask.None))
        {
        }

        /// <summary>
        /// The account
        /// </summary>
        public SecurityIdentifier Identity { get; }

        /// <summary>
        /// The rights
        /// </summary>
        public AccessMask PermissionFlags { get; }
    }
}
