using System;

namespace VideoOS.RemoteClient.Data.ViewGroup
{
    /// <summary>
    /// The current user's rights on a view group (the security namespace's GENERIC_READ, GENERIC_WRITE,
    /// DELETE and OPERATE actions).
    /// </summary>
    [Flags]
    public enum Permission
    {
        None = 0,
        /// <summary>
        /// The view group and its views may be read.
        /// </summary>
        Read = 1,
        /// <summary>
        /// Views and sub groups may be created in the view group.
        /// </summary>
        Create = 2,
        /// <summary>
        /// The view group may be deleted.
        /// </summary>
        Delete = 4,
        /// <summary>
        /// The view group and its views may be changed; without it the group is read-only.
        /// </summary>
        Modify = 8
    }
}
