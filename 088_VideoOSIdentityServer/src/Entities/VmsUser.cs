/*
 * User account extending the ASP.NET Core Identity user with a description, password-change flags
 * and created and modified dates from IModifiedAware, plus navigation collections for its claims
 * and external logins.
 */
using System;
using System.Collections.Generic;
using Microsoft.AspNetCore.Identity;
using VideoOS.IdentityServer.Model;

namespace VideoOS.IdentityServer.Entities
{
    public class VmsUser : IdentityUser, IModifiedAware
    {
        public string Description { get; set; }
        public bool CanChangePassword { get; set; }
        public bool ForcePasswordChange { get; set; }
        public DateTime CreatedDate { get; set; }
        public DateTime ModifiedDate { get; set; }
        public virtual ICollection<VmsUserClaim> Claims { get; set; }
        public virtual ICollection<IdentityUserLogin<string>> Logins { get; set; }
    }
}
