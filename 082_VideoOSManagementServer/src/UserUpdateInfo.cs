using System;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Keeping track of the last time user was updated and 'is' changed (individually)
    /// </summary>
    internal class UserUpdateInfo
    {
        /// <summary>
        /// New entries start at LastModifiedMinValue, so they are always older than any real IDP
        /// time.
        /// </summary>
        public UserUpdateInfo(Guid id, DateTime lastModified)
        {
            Id = id;
            // Set under a lock on this instance, which ClaimToRoleMapper and UserUpdatedCache both
            // use.
            LastModified = lastModified;
        }

        /// <summary>
        /// UserId for user
        /// </summary>
        public Guid Id { get; }

        /// <summary>
        /// Last modified timestamp - only for user log in there are changes
        /// </summary>
        public DateTime LastModified { get; set; }
    }
}
