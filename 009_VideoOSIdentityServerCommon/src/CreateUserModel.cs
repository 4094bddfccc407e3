/*
 * Plain settable fields for a new user; nothing here validates them.
 */
using System;

namespace VideoOS.IdentityServer.Common
{
    public class CreateUserModel
    {
        public string Id { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Defaults to true, unlike the two password flags, which start false.
        /// </summary>
        public bool Active { get; set; } = true;
        public bool CanChangePassword { get; set; }
        public bool ForcePasswordChange { get; set; }
        public DateTimeOffset? LockoutEnd { get; set; }
    }
}
