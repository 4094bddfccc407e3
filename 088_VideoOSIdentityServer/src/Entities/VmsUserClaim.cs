/*
 * Identity user claim that also records the login provider it came from and its created and
 * modified dates.
 */
using System;
using Microsoft.AspNetCore.Identity;
using VideoOS.IdentityServer.Model;

namespace VideoOS.IdentityServer.Entities
{
    public class VmsUserClaim : IdentityUserClaim<string>, IModifiedAware
    {
        public string LoginProvider { get; set; }
        public DateTime CreatedDate { get; set; }
        public DateTime ModifiedDate { get; set; }
    }
}
