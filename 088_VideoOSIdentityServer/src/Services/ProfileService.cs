/*
 * Supplies user claims to Duende IdentityServer and decides whether a subject is still active.
 * Subjects signed in through Windows authentication, marked by an amr claim of "wia", are served
 * from their own claims and are always treated as active. Other subjects are looked up through
 * VmsUserManager. Their profile is built from the username, the modification time and their stored
 * claims, and they are active only if they are found and not locked out.
 */
using Duende.IdentityServer.Extensions;
using Duende.IdentityServer.Models;
using Duende.IdentityServer.Services;
using Microsoft.AspNetCore.Identity;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using System.Threading.Tasks;
using VideoOS.IdentityServer.Entities;
using VideoOS.IdentityServer.Repositories;

namespace VideoOS.IdentityServer.Services
{
    /// <inheritdoc/>
    public class ProfileService : IProfileService
    {
        // The VmsUserManager is used to retrieve user info - this could have been done using the DbContext directly.
        private readonly VmsUserManager _vmsUserManager;
        protected readonly ILogger Logger;

        /// <summary>
        /// Initializes a new instance of the <see cref="ProfileService"/> class.
        /// </summary>
        /// <param name="vmsUserManager">The vms user manager.</param>
        /// <param name="logger">The logger.</param>
        public ProfileService(VmsUserManager vmsUserManager, ILogger<ProfileService> logger)
        {
            _vmsUserManager = vmsUserManager;
            Logger = logger;
        }

        /// <inheritdoc/>
        public async Task GetProfileDataAsync(ProfileDataRequestContext context)
        {
            var sub = context.Subject.GetSubjectId();
            Logger.LogDebug("Get profile data for subject ID {subjectId} from client {client} with claim types {claimTypes} via {caller}",
                 sub,
                 context.Client.ClientName ?? context.Client.ClientId,
                 context.RequestedClaimTypes,
                 context.Caller);

            if (WindowsAuthentication(context.Subject))
            {
                // AddRequestedClaims keeps only the claim types the client asked for, so the
                // Windows claims are filtered rather than copied wholesale.
                context.AddRequestedClaims(context.Subject.Claims);
            }
            else
            {
                VmsUser user = await _vmsUserManager.FindByIdAsync(sub, "Claims");
                DateTimeOffset updateAt = (DateTimeOffset)user.ModifiedDate;
                var identity = new ClaimsIdentity();
                // The name claim always comes from UserName, and updated_at is ModifiedDate
                // written as whole Unix seconds in string form.
                identity.AddClaims(new List<Claim>()
                {
                    new Claim("name", user.UserName),
                    new Claim("updated_at", updateAt.ToUnixTimeSeconds().ToString())
                });

                // Stored claims of type "name" are skipped, so the UserName-based claim is the
                // only name claim.
                identity.AddClaims(user.Claims.Where(vmsClaim => !vmsClaim.ClaimType.Equals("name")).Select(vmsClaim => vmsClaim.ToClaim()));
                context.AddRequestedClaims(identity.Claims.ToList());
            }
        }

        /// <inheritdoc/>
        public async Task IsActiveAsync(IsActiveContext context)
        {
            if (WindowsAuthentication(context.Subject))
            {
                context.IsActive = true;
                return;
            }

            var sub = context.Subject.GetSubjectId();
            VmsUser user = await _vmsUserManager.FindByIdAsync(sub);
            // A missing user and a locked-out user both make the subject inactive.
            context.IsActive = user != null && !_vmsUserManager.IsUserLockedOut(user);
        }

        private static bool WindowsAuthentication(ClaimsPrincipal claimsPrincipal)
        {
            return (claimsPrincipal.FindFirst("amr")?.Value == "wia");
        }
    }
}
