/*
 * Extends the Identity user manager with lookups and writes that go straight to the database
 * context from the context provider, alongside the base store-based operations. Lookups accept
 * navigation property names that are eagerly loaded through IncludeMultiple. Writes that span
 * several steps, such as user creation with a login and claims, or syncing external claims, run
 * inside the execution strategy's transaction so a failure part way rolls the steps back together.
 * Claims sourced from an external login are tagged with that login's provider, and that tag later
 * decides which claims a sync compares and may remove.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Security.Claims;
using System.Threading.Tasks;
using AutoMapper;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Identity.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Storage;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using VideoOS.IdentityServer.Repositories.Context;
using VideoOS.IdentityServer.Data;
using VideoOS.IdentityServer.Entities;
using VideoOS.IdentityServer.Extensions;
using VideoOS.IdentityServer.Helper;
using VideoOS.IdentityServer.Model.Requests;
using VideoOS.IdentityServer.ResourceParameters;

namespace VideoOS.IdentityServer.Repositories
{
    public class VmsUserManager : UserManager<VmsUser>
    {
        private readonly IDbContextProvider<IdentityDbContextWrapper> _provider;
        private readonly IMapper _mapper;
        private readonly IDateTimeHelper _dateTimeHelper;

        /// <summary>
        /// Query dbset directly
        /// </summary>
        private IQueryable<VmsUser> VmsUserCollection => _provider.Context.Users;
        public VmsUserManager(IUserStore<VmsUser> store, IOptions<IdentityOptions> optionsAccessor, IPasswordHasher<VmsUser> passwordHasher, IEnumerable<IUserValidator<VmsUser>> userValidators, IEnumerable<IPasswordValidator<VmsUser>> passwordValidators, ILookupNormalizer keyNormalizer, IdentityErrorDescriber errors, IServiceProvider services, ILogger<UserManager<VmsUser>> logger, IDbContextProvider<IdentityDbContextWrapper> provider, IMapper mapper, IDateTimeHelper dateTimeHelper) : base(store, optionsAccessor, passwordHasher, userValidators, passwordValidators, keyNormalizer, errors, services, logger)
        {
            _provider = provider;
            _mapper = mapper;
            _dateTimeHelper = dateTimeHelper;
        }
        
        public virtual Task<VmsUser> FindByIdAsync(string id, params string[] includes)
        {
            // SingleOrDefaultAsync yields null when no user has this id.
            var user = VmsUserCollection.IncludeMultiple(includes).SingleOrDefaultAsync(u => u.Id == id);
            return user;
        }
        public virtual async Task<IEnumerable<VmsUser>> FindByIdsAsync(IEnumerable<string> ids, params string[] includes)
        {
            var users =  await VmsUserCollection.Where(u => ids.Contains(u.Id)).IncludeMultiple(includes).ToListAsync();
            return users;
        }
        
        public virtual async Task<VmsUser> FindByLoginAsync(string loginProvider, string providerKey, params string[] includes)
        {
            // The provider name is compared case-insensitively but the provider key must match
            // exactly, so "Google" and "google" find the same login.
            var login = await _provider.Context.UserLogins.SingleOrDefaultAsync(userLogin => userLogin.LoginProvider.ToLower() == loginProvider.ToLower() && userLogin.ProviderKey == providerKey);
            if (login == null)
                return null;
            // The login row holds only the user id, so a second query loads the user along with
            // the requested navigations.
            var user = await VmsUserCollection.IncludeMultiple(includes).SingleOrDefaultAsync(u => u.Id == login.UserId);
            return user;
        }
        public virtual async Task<IEnumerable<VmsUser>> FindByNamesAsync(IEnumerable<string> names, params string[] includes)
        {
            var users = await VmsUserCollection.Where(u => names.Contains(u.UserName)).IncludeMultiple(includes).ToListAsync();
            return users;
        }
        public virtual async Task<VmsUser> FindByNameAsync(string name, params string[] includes)
        {
            var resourceParameters = new UsersResourceParameters
            {
                Username = name
            };
            // Reuses the username filter, which compares against NormalizedUserName, so the lookup
            // follows the configured key normalizer rather than the raw spelling.
            var users = await FindByFilterAsync(resourceParameters, includes);
            return users.SingleOrDefault();
        }
        /// <summary>
        /// Find user(s) matching a filter.
        /// </summary>
        /// <exception cref="ArgumentNullException"></exception>
        public virtual async Task<IEnumerable<VmsUser>> FindByFilterAsync(Expression<Func<VmsUser, bool>> filter, params string[] includes)
        {
            if (filter == null)
            {
                throw new ArgumentNullException(nameof(filter));
            }
            var users = await VmsUserCollection.Where(filter).IncludeMultiple(includes).ToListAsync();
            return users;
        }
        /// <summary>
        /// Find user(s) by match one or more field in query string.
        /// </summary>
        /// <exception cref="ArgumentNullException"></exception>
        public virtual async Task<IEnumerable<VmsUser>> FindByFilterAsync(UsersResourceParameters resourceParameters, params string[] includes)
        {
            if (resourceParameters == null)
            {
                throw new ArgumentNullException(nameof(resourceParameters));
            }

            var query = VmsUserCollection.IncludeMultiple(includes);

            // With no criteria at all, every user is returned without change tracking; any
            // filtered result below is tracked by the context.
            if (string.IsNullOrWhiteSpace(resourceParameters.Username) && resourceParameters.ClaimType is null && resourceParameters.ClaimValue is null)
                return await query.AsNoTracking().ToListAsync();

            if (!string.IsNullOrWhiteSpace(resourceParameters.Username))
            {
                // Whitespace is trimmed and the name normalized before comparison, so " alice "
                // matches a user whose normalized name is that of "alice".
                var username = resourceParameters.Username.Trim();
                query = query.Where(a => a.NormalizedUserName == NormalizeName(username)).IncludeMultiple(includes);
            }
            if (resourceParameters.ClaimType != null)
            {
                var claimType = resourceParameters.ClaimType.Trim();
                query = query.Where(a => a.Claims.SingleOrDefault(s => s.ClaimType == claimType) != null);
            }
            if (resourceParameters.ClaimValue != null)
            {
                var claimValue = resourceParameters.ClaimValue.Trim();
                query = query.Where(a => a.Claims.SingleOrDefault(s => s.ClaimValue == claimValue) != null);
            }
            return await query.ToListAsync();
        }
        public async Task<IdentityResult> ChangePasswordAndResetForcePasswordChangeAsync(VmsUser user, string currentPassword, string newPassword)
        {
            var identityResult = await ChangePasswordAsync(user, currentPassword, newPassword);
            if (!identityResult.Succeeded)
                return identityResult;

            // The force-change flag is cleared only after the password change succeeds; a failed
            // change returns its errors and leaves the flag set.
            user.ForcePasswordChange = false;
            return await UpdateUserAsync(user);
        }
        public virtual async Task<IEnumerable<IdentityUserLogin<string>>> GetLoginsAsync(LoginsResourceParameters resourceParameters)
        {
            // Each non-blank parameter narrows the query; if both are blank, every login row is
            // returned.
            var userLogins = _provider.Context.UserLogins.AsQueryable();
            if (!string.IsNullOrWhiteSpace(resourceParameters.LoginProviderId))
            {
                var loginProvider = resourceParameters.LoginProviderId.Trim();
                userLogins = userLogins.Where(a => a.LoginProvider.ToLower() == loginProvider.ToLower());
            }
            if (!string.IsNullOrWhiteSpace(resourceParameters.ProviderKey))
            {
                var providerKey = resourceParameters.ProviderKey.Trim();
                userLogins = userLogins.Where(a => a.ProviderKey == providerKey);
            }
            return await userLogins.ToListAsync();
        }       
        public virtual async Task<VmsUser> UpdateUserClaims(VmsUser user, List<Claim> claims, UserLoginInfo info)
        {
            // Only claims tagged with this login's provider take part, compared ignoring case;
            // claims from other providers or with no provider are never removed here. The user's
            // Claims collection must already be loaded.
            var removedClaims = user.Claims.Where(c => string.Equals(c.LoginProvider, info.LoginProvider, StringComparison.InvariantCultureIgnoreCase)).ToList();
            
            var (added, removed) = ClaimChanges(removedClaims, claims);
            // When the incoming claims match the stored ones exactly, nothing is written and the
            // passed-in user is returned as is.
            if (!added.Any() && !removed.Any())
                return user;

            var strategy = _provider.CreateExecutionStrategy();

            await strategy.ExecuteInTransactionAsync(async () =>
            {                
                // Removal runs before addition inside one transaction, so a failure in either
                // leaves the stored claims as they were.
                await RemoveClaimsAsync(user, removed);
                await AddClaimsAsync(user, info, added);
            }, () =>
            {
                // If the strategy has to check whether a commit went through, this reports that it
                // did not.
                return Task.FromResult(false);
            });


            // Reloads the user so the caller gets the state after the claim writes, without any
            // navigations included.
            return await FindByIdAsync(user.Id);
        }
        /// <summary>
        /// New claims - existing claims
        /// </summary>
        internal (List<Claim> addedClaims, List<VmsUserClaim> removedClaims) ClaimChanges(List<VmsUserClaim> userExternalClaims, List<Claim> newClaims)
        {
            // Keys are claim type followed by claim value; only the first stored claim per key is
            // kept, so later duplicates are neither marked unchanged nor returned for removal.
            var distinctUserExternalClaims = new Dictionary<string, VmsUserClaim>();
            foreach (var claim in userExternalClaims)
            {
                var key = claim.ClaimType + claim.ClaimValue;
                if (!distinctUserExternalClaims.ContainsKey(key))
                {
                    distinctUserExternalClaims.Add(key,claim);
                }
            }
            var addedClaims = new List<Claim>();
            var unChanged = new HashSet<VmsUserClaim>();

            // Example: stored {role:admin, email:a@x} and new {role:admin, name:Bob} give added
            // {name:Bob} and removed {email:a@x}, with role:admin left untouched.
            foreach (var claim in newClaims)
            {
                if (distinctUserExternalClaims.ContainsKey(claim.Type + claim.Value))
                {
                    unChanged.Add(distinctUserExternalClaims[claim.Type + claim.Value]);
                }
                else
                {
                    addedClaims.Add(claim);
                }
            }
            // Whatever stored claim no new claim matched is returned for removal.
            var removedClaims = distinctUserExternalClaims.Where(c => !unChanged.Contains(c.Value)).Select(c => c.Value).ToList();
            return (addedClaims, removedClaims);
        }
        
        public virtual async Task<IdentityResult> CreateUsersAsync(IEnumerable<UserForCreationModel> userModels)
        {
            var result = IdentityResult.Success;
            var strategy = _provider.CreateExecutionStrategy();
            try
            {
                // All users are created in one transaction; the first failure throws to abort it,
                // which rolls back users created earlier in the batch.
                await strategy.ExecuteInTransactionAsync(async () => 
                {
                    foreach (var userModel in userModels)
                    {
                        var entity = _mapper.Map<VmsUser>(userModel);
                        result = await CreateUserInternalAsync(entity, userModel.Password, null, null);
                        if (!result.Succeeded)
                        {
                            throw new InvalidOperationException("Abort");
                        }
                    }
                }, () =>
                {
                    return Task.FromResult(false);
                });
            }
            catch (InvalidOperationException)
            {
                
            }
            return result;
        }            
        public virtual async Task<IdentityResult> CreateUserAsync(VmsUser userEntity, string password, UserLoginInfo userLoginInfo, List<Claim> claims)
        {
            IdentityResult result = null;
            var strategy = _provider.CreateExecutionStrategy();

            await strategy.ExecuteInTransactionAsync(async () =>
            {
                // Creation, login and claims share one transaction; the result carries the first
                // failure from those steps, or success.
                result =  await CreateUserInternalAsync(userEntity, password, userLoginInfo, claims);
            }, () =>
            {
                return Task.FromResult(false);
            });
            return result;
        }
        /// <summary>
        /// Check if the user is locked out or not.
        /// </summary>
        /// <exception cref="ArgumentNullException"></exception>
        public virtual bool IsUserLockedOut(VmsUser user)
        {
            if (user == null)
            {
                throw new ArgumentNullException(nameof(user));
            }
            if (user.LockoutEnabled && user.LockoutEnd.HasValue)
            {
                // Locked out only while LockoutEnd lies in the future: an end of 10:05 UTC checked
                // at 10:00 leaves five minutes, which is above zero, so true; at 10:05 or later,
                // false.
                return user.LockoutEnd.Value.Subtract(_dateTimeHelper.UtcNow) > TimeSpan.Zero;
            }
            return false;
        }
        public virtual async Task<IdentityResult> AddClaimsAsync(VmsUser user, UserLoginInfo loginInfo, IEnumerable<Claim> claims)
        {
            if (user == null)
            {
                throw new ArgumentNullException(nameof(user));
            }
            if (claims == null)
            {
                throw new ArgumentNullException(nameof(claims));
            }
            foreach (var claim in claims)
            {
                // Claims are staged on the context and then persisted through UpdateUserAsync,
                // which also runs the user validators.
                _provider.Context.UserClaims.Add(CreateVmsUserClaim(user, loginInfo, claim));
            }
            return await UpdateUserAsync(user);
        }
        public virtual async Task<IdentityResult> RemoveClaimsAsync(VmsUser user, IEnumerable<VmsUserClaim> claims)
        {
            if (user == null)
            {
                throw new ArgumentNullException(nameof(user));
            }
            if (claims == null)
            {
                throw new ArgumentNullException(nameof(claims));
            }
            // The given claim entities are marked for deletion and persisted through the same
            // update as in AddClaimsAsync.
            _provider.Context.UserClaims.RemoveRange(claims);
            return await UpdateUserAsync(user);
        }
        internal async Task<IdentityResult> CreateUserInternalAsync(VmsUser userEntity, string password, UserLoginInfo userLoginInfo, IReadOnlyCollection<Claim> claims)
        {
            // A new user arriving with a lockout end is refused unless lockout is allowed for new
            // users in the options.
            if (userEntity.LockoutEnd.HasValue && !Options.Lockout.AllowedForNewUsers)
            {
                return IdentityResult.Failed(ErrorDescriber.UserLockoutNotEnabled());
            }
            IdentityResult identityResult;
            // A null or empty password creates a user without a password, as for accounts that
            // sign in through an external login.
            if (string.IsNullOrEmpty(password))
            {
                identityResult = await CreateAsync(userEntity);
            }
            else
            {
                identityResult = await CreateAsync(userEntity, password);
            }

            if (!identityResult.Succeeded)
            {
                return identityResult;
            }
            // The user is read back by name so that the login and claims are attached to the
            // stored entity.
            var user = await FindByNameAsync(userEntity.UserName);

            if (userLoginInfo != null)
            {
                identityResult = await AddLoginAsync(user, userLoginInfo);
                if (!identityResult.Succeeded)
                {
                    return identityResult;
                }
            }
            if (claims != null && claims.Any())
            {
                // Claims are tagged with the login's provider, or left without one when no login
                // was given.
                identityResult = await AddClaimsAsync(user, userLoginInfo, claims);
            }
            return identityResult;
        }
        /// <summary>
        /// A null login info leaves LoginProvider null, so the claim is never picked up by the
        /// provider-based sync in UpdateUserClaims.
        /// </summary>
        private static VmsUserClaim CreateVmsUserClaim(VmsUser user, UserLoginInfo loginInfo, Claim claim) =>
            new()
            {
                UserId = user.Id,
                ClaimType = claim.Type,
                ClaimValue = claim.Value,
                LoginProvider = loginInfo?.LoginProvider,
            };
    }
}
