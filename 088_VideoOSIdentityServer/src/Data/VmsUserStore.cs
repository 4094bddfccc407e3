/*
 * Defines the ASP.NET Core Identity user store for VmsUser, using string keys and VmsUserClaim
 * claims on top of the generic EF Core store.
 */
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Identity.EntityFrameworkCore;
using VideoOS.IdentityServer.Entities;
using Microsoft.EntityFrameworkCore;

namespace VideoOS.IdentityServer.Data
{
    public class VmsUserStore : UserStore<VmsUser, IdentityRole<string>, DbContext, string, VmsUserClaim, IdentityUserRole<string>, IdentityUserLogin<string>, IdentityUserToken<string>, IdentityRoleClaim<string>>
    {
        /// <summary>
        /// Hands the wrapper context and optional describer straight to the base store, which
        /// handles a null describer.
        /// </summary>
        public VmsUserStore(IdentityDbContextWrapper context, IdentityErrorDescriber describer = null) : base(context, describer)
        {
        }
    }
}
