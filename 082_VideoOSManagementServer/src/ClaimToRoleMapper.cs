using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using VideoOS.Common.Integration.Security;
using VideoOS.Management.Common;
using VideoOS.Management.Server.IdentityProvider;
using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Keeps dynamic role membership of external users in step with the roles their registered
    /// claims map to. Each user's last-checked LastModified is held in UserUpdatedCache and in the
    /// database.
    /// </summary>
    static internal class ClaimToRoleMapper
    {
        // Id used to check modified time for users in db.
        private static Guid dummyUserIdToSaveLastModified = Guid.Empty;

        /// <summary>
        /// Volatile so the unlocked fast-path check in CheckForUserCacheLoaded sees a load finished
        /// on another thread.
        /// </summary>
        private static volatile bool _userCacheLoaded = false;
        private static object _userCacheLoadLock = new object();

        /// <summary>
        /// Called per request. Only an external user whose Sid parses as a Guid is checked, and
        /// only when its UserUpdatedAt is newer than the cached time.
        /// </summary>
        public static void CheckForPossibleRoleMappings(IGeminiRequestContext requestContext)
        {  
            if (requestContext.IsExternalVmsUser && Guid.TryParse(requestContext.AuthenticatedUserSid, out Guid extUserId))
            {
                DateTime currentTime = requestContext.UserUpdatedAt;
                // A user not in the cache reads as LastModifiedMinValue, so a first request always
                // triggers a check.
                if (currentTime > UserUpdatedCache.Instance.FindUserLastModified(extUserId))
                {
                    // Changes may have been done, do changes...
                    CheckUsersForChanges(requestContext, new Guid[] {extUserId}, false /* ignoreLastModified */, true /* clearCacheOnChanges */);
                }
            }
        }

        /// <summary>
        /// Every external user holding this claim name for this login provider is re-checked,
        /// whatever its LastModified.
        /// </summary>
        public static void ClaimAddedToRole(IGeminiRequestContext requestContext, Guid loginProviderId, string claimName)
        {
            CheckUsersWithClaimsForChanges(requestContext, loginProviderId, claimName, null);
        }
        /// <summary>
        /// Users are matched on the old name or the new name, so users still carrying either one
        /// are re-checked.
        /// </summary>
        public static void RegisteredClaimNameChanged(IGeminiRequestContext requestContext, Guid loginProviderId, string claimNameBefore, string claimNameAfter)
        {
            CheckUsersWithClaimsForChanges(requestContext, loginProviderId, claimNameBefore, claimNameAfter);
        }
        /// <summary>
        /// claimName2OrNull may be null. An ordinal Equals against null is false, so only claimName
        /// matches then.
        /// </summary>
        private static void CheckUsersWithClaimsForChanges(IGeminiRequestContext requestContext, Guid loginProviderId, string claimName, string claimName2OrNull)
        {
            // Get users with this claim name...
            BasicUser[] vmsUsers = null;
            Guid[] extUserIds;

            try
            {
                using (IUserIdpComponent userIdpComponent = requestContext.GetService<IdpClientService>().CreateUserIdpComponent())
                {
                    vmsUsers = userIdpComponent.GetAllVmsUsers()
                                    .Where(u => u.IsExternal)
                                    .ToArray();
                    // Returning from inside the using still disposes the component.
                    if (!vmsUsers.Any())
                        return;
                }
            }
            catch (GenericIdpException ex)
            {
                GeminiTrace.Error(TraceType.Security, "Unable to get users from the IDP to check for changes in role mapping (claim added)");
                GeminiTrace.TraceException(ex);
                // IDP failures are traced and swallowed, so a claim change never fails because the
                // IDP is unreachable.
                return; // Let's not worry too much if not working...
            }
            catch (VmoServiceException ex)
            {
                GeminiTrace.Error(TraceType.Security, "Unable to get users from the IDP to check for changes in role mapping (claim added)");
                GeminiTrace.TraceException(ex);
                return; // Let's not worry too much if not working...
            }

            // Now check only users containing the claim...
            // OBS: Only users with claim matching name and login provider are checked...
            extUserIds = vmsUsers
                .Where(eu => eu.Claims.Any(c => (c.Name.Equals(claimName, StringComparison.Ordinal) || c.Name.Equals(claimName2OrNull, StringComparison.Ordinal)) && c.LoginProviderId == loginProviderId))
                .Select(usr => new Guid(usr.Id))
                .ToArray();

            // Nothing to do when no external user holds a matching claim.
            if (!extUserIds.Any())
                return;

            // ignoreLastModified is true because the users may be unchanged in the IDP while the
            // role mapping changed.
            CheckUsersForChanges(requestContext, extUserIds, true /* ignoreLastModified */, true /* clearCacheOnChanges */);
        }

        /// <summary>
        /// Re-checks every user currently a dynamic member of the role, so members that no longer
        /// match are removed.
        /// </summary>
        public static void ClaimRemovedFromRole(IGeminiRequestContext requestContext, String roleId)
        {
            string[] userSids = Array.Empty<string>();
            try
            {
                using (IRoleComponent roleComponent = requestContext.CreateRoleComponent())
                {
                    userSids = roleComponent.QueryUserSidDynamicByRoleId(roleId);
                }
            }
            catch (Exception ex)
            {
                GeminiTrace.Error(TraceType.Security, "An error occurred getting the dynamic users for role: {0}", roleId);
                GeminiTrace.TraceException(ex);
                // Only the exception types accepted by HandleException are swallowed. Any other is
                // rethrown.
                if (!HandleException(ex))
                    throw;
            }
            // Also reached after a handled exception, when userSids is still the empty array.
            if (!userSids.Any())
                return;
            // Each Sid must be Guid text. Otherwise new Guid throws FormatException out of this
            // method.
            Guid[] extUserIds = userSids
                    .Select(usr => new Guid(usr))
                    .ToArray();

            CheckUsersForChanges(requestContext, extUserIds, true /* ignoreLastModified */, true /* clearCacheOnChanges */);
        }


        // CheckForChanges() is called by scheduled 'GeminiBackgroundTask' - g_RoleMappingChangedCheck.
        // It must also take the userUpdatedCache into account (knows LastModified time for last time user was checked for changes in role mapping).
        public static bool PeriodicCheckForChanges(IGeminiRequestContext requestContext, bool clearCacheOnChanges)
        {
            // Must run before the dummy user's time is read. Otherwise it reads
            // LastModifiedMinValue and queries every user from the start.
            CheckForUserCacheLoaded(requestContext);

            // Last search time - saved as LastModified in userUpdatedCache for dummy user...
            DateTime updatedValueForDummyUser = UserUpdatedCache.Instance.FindUserLastModified(dummyUserIdToSaveLastModified); // Changes from this time

            Guid[] extUserIds = null;
            bool ret = false;   // Keep track of if there was changes found that needs we need to checked/synced with VMS server.

            try
            {
                using (IUserIdpComponent userIdpComponent = requestContext.GetService<IdpClientService>().CreateUserIdpComponent())
                {

                    // Fetches only users changed after the last stored search time, so each run is
                    // incremental.
                    BasicUser[] vmsUsers = userIdpComponent.GetVmsUsersModifiedAfter(updatedValueForDummyUser);
                    
                    if (!vmsUsers.Any())
                        return false;

                    // Takes the newest LastModified from all returned users, internal ones
                    // included. It becomes the next search start.
                    updatedValueForDummyUser = vmsUsers.Max(u => u.LastModified);

                    // Internal users and users already checked at this LastModified are skipped.
                    extUserIds = vmsUsers
                        .Where(u => u.IsExternal && u.LastModified > UserUpdatedCache.Instance.FindUserLastModified(new Guid(u.Id)))
                        .Select(usr => new Guid(usr.Id))
                        .ToArray();
                }
            }
            catch (GenericIdpException ex)
            {
                GeminiTrace.Error(TraceType.Security, "Unable to get users from the IDP to check for changes in role mapping (claim added)");
                GeminiTrace.TraceException(ex);
                return false;   // Let's not worry too much if not working...
            }
            catch (VmoServiceException ex)
            {
                GeminiTrace.Error(TraceType.Security, "Unable to get users from the IDP to check for changes in role mapping");
                GeminiTrace.TraceException(ex);
                return false;   // Let's not worry too much if not working...
            }

            // extUserIds is never null here, because every path that leaves it null returns first.
            if (extUserIds.Any()) // Only if there are users to check...
                ret = CheckUsersForChanges(requestContext, extUserIds, false /* ignoreLastModified */, clearCacheOnChanges);

            // Check if dummy user lastModified time has changed. (IDP < VMS)
            try
            {
                // The Guid.Empty key holds the last search time, sharing the cache and table with
                // real users.
                UserUpdateInfo dummyUserLastModified = UserUpdatedCache.Instance.FindOrCreateUserInfo(dummyUserIdToSaveLastModified);
                // The search time only moves forward. Stored in memory first, then in the
                // database.
                if (updatedValueForDummyUser > dummyUserLastModified.LastModified)
                {
                    // Need to save new value for dummy user...
                    using (IRoleComponent roleComponent = requestContext.CreateRoleComponent())
                    {
                        dummyUserLastModified.LastModified = updatedValueForDummyUser;
                        roleComponent.UserUpdatedCacheCreateOrUpdate(dummyUserLastModified.Id, dummyUserLastModified.LastModified);
                    }
                }
            }
            catch (ThreadAbortException)
            {
                // A ThreadAbortException is raised again at the end of the catch, so this return
                // does not stop the abort.
                return ret; // Do not log this error - it's normal during shutdown
            }
            catch (Exception ex)
            {
                GeminiTrace.Error(TraceType.Security, "An error occurred updating 'user updated cache' with last search time");
                GeminiTrace.TraceException(ex);
                if (!HandleException(ex))
                    throw;
            }

            return ret;
        }

        /// <summary>
        /// Returns true when any dynamic role membership was added or removed.
        /// </summary>
        private static bool CheckUsersForChanges(IGeminiRequestContext requestContext, Guid[] extUserIds, bool ignoreLastModified, bool clearCacheOnChanges)
        {
            CheckForUserCacheLoaded(requestContext);

            // Query ALL claims in SQL...
            RegisteredClaimData[] registeredClaims;
            try
            {
                using (IRegisteredClaimComponent registeredClaimComponent = requestContext.CreateRegisteredClaimComponent())
                {
                    // Without registered claims no claim can map to a role, but existing dynamic memberships must still be removed.
                    registeredClaims = registeredClaimComponent.QueryAll();
                    // Return here if there is no registered claims in database and no users to check...
                    if (!registeredClaims.Any() && !extUserIds.Any())
                        return false;
                }
            }
            catch (ThreadAbortException)
            {
                GeminiTrace.Info(TraceType.Security, "CheckOneUserForChanges: Thread is aborted");
                return false;
            }
            catch (Exception ex)
            {
                GeminiTrace.Error(TraceType.Security, "An error occurred getting the registered claims from SQL");
                GeminiTrace.TraceException(ex);
                if (!HandleException(ex))
                    throw;
                return false;
            }

            // Set when the administrator role gains or loses a member.
            bool notifyAboutAdmin = false;    // Changes VS admin users. With notifications is faster than periodic check...
            bool somethingHasChanged = false; // Changes VMS users (dynamic roles)

            // One role component and one IDP component are shared by every user in the batch.
            using (IRoleComponent roleComponent = requestContext.CreateRoleComponent())
            {
                using (IUserIdpComponent userIdpComponent = requestContext.GetService<IdpClientService>().CreateUserIdpComponent())
                {
                    // UserUpdatedCache, for external users updated, is keeping lastModified for last time user was checked for role mapping...
                    foreach (Guid userid in extUserIds)
                        CheckOneUserForChanges(registeredClaims, userIdpComponent, roleComponent, userid, ignoreLastModified, ref notifyAboutAdmin, ref somethingHasChanged);
                }
            }
            // Cache clearing and namespace reload happen once per batch, not once per user.
            if (somethingHasChanged)
            {
                // An action may be triggered on users changing roles!

                if (clearCacheOnChanges)
                {
                    // Clear IdentityCache, so user can get rights immediately after reconnect - important for the first login of a user.
                    IdentityCache.ClearMemoryCache();

                    // Force the server, this server - other nodes are done explicity by callers - to refresh its Security Namespaces. 
                    requestContext.GetSecurityManagerService().ForceReloadOfAllNamespaces(requestContext);
                }

                // Fire-and-forget. Its result is not awaited.
                if (notifyAboutAdmin)
                    Integration.TryNotifyServerAsync();  // Needs to be done if VS Admin has been updated... otherwise users will not be visible in login dialog.

                return true;
            }
            return false;
        }

        /// <summary>
        /// Runs under a lock on the user's cache entry, so two checks of the same user never
        /// interleave. Membership is diffed so only missing roles are added and only surplus
        /// dynamic roles removed.
        /// </summary>
        internal static void CheckOneUserForChanges(RegisteredClaimData[] registeredClaims, IUserIdpComponent idpUserComponent, IRoleComponent roleComponent, Guid extUserId, bool ignoreLastModified, ref bool notifyAboutAdmin, ref bool somethingHasChanged)
        {
            // UserUpdatedCache, for external users updated, is keeping lastModified for last time user was checked for role mapping...
            UserUpdateInfo lastModifiedBeforeUpdate = UserUpdatedCache.Instance.FindOrCreateUserInfo(extUserId);
            lock (lastModifiedBeforeUpdate)
            {
                // A missing user or an IDP failure gives null, and the user is skipped without
                // touching its roles.
                var extUser = FindExtUserFromIDP(idpUserComponent, extUserId);
                if (extUser == null)
                    return;
                // ignoreLastModified forces the role diff even when the IDP time has not advanced.
                if (extUser.LastModified > lastModifiedBeforeUpdate.LastModified || ignoreLastModified)
                {
                    try
                    {
                        // Create an 'extUserIdentity' to be used when updating dynamic roles (AddToRole, RemoveFromRole)
                        Identity extUserIdentity = BasicUserAccessor.MapUserToIdentity(extUser);

                        // A HashSet, so a role reached through several claims is added only once.
                        HashSet<Guid> neededRoles = new HashSet<Guid>();

                        // Collect all roles for all claims for external user...
                        // Only check the claims that are also registered (I.e. we still remove roles if there might be 'orphan' claims in the external system and that user contains that, but we will not match against these 'orphan' claims)
                        foreach (Claim c in extUser.Claims.Where(c => registeredClaims.Any(ci => ci.Name.Equals(c.Name, StringComparison.Ordinal) && ci.LoginProviderId == c.LoginProviderId)).ToArray())
                        {
                            foreach (Guid guid in roleComponent.QueryRolesByClaim(c.LoginProviderId, c.Name, c.Value))
                                neededRoles.Add(guid);
                        }
                        // Get roles already having the user as a dynamic user...
                        List<Guid> actualRoles = new List<Guid>(roleComponent.QueryRoleIdsByUserSidDynamic(extUserIdentity.Sid));

                        // Add all "needed roles" that is not already mapped to user...
                        foreach (Guid role in neededRoles)
                        {
                            // Example: needed {A,B} and actual {B,C} adds A, strikes B from
                            // actual, then removes C.
                            if (!actualRoles.Contains(role))
                            {
                                GeminiTrace.Verbose(TraceType.Security, "Adding dynamic role mapping of user {0} to role {1}", extUser.Id, role);
                                // The true flag and Guid.Empty are passed as given.
                                roleComponent.AddIdentityToRole(role.ToString(), extUserIdentity, true, Guid.Empty);

                                somethingHasChanged = true;
                                if (role.Equals(SecurityManager.AdministratorRoleId))
                                    notifyAboutAdmin = true;
                            }
                            else
                            {
                                // Matching... (Now removed from the list of actual roles, so what is left there will we removed afterwards)
                                actualRoles.Remove(role);
                            }
                        }

                        // Remove all remaining 'actualRoles' - these are not mapped/matching with users claims...
                        foreach (Guid role in actualRoles)
                        {
                            GeminiTrace.Verbose(TraceType.Security, "Removing dynamic role mapping of user {0} from role {1}", extUser.Id, role);
                            // Only roles found in the dynamic-membership query are removed here.
                            roleComponent.RemoveIdentityFromRole(role.ToString(), extUserIdentity.Sid, true, Guid.Empty);

                            somethingHasChanged = true;
                            if (role.Equals(SecurityManager.AdministratorRoleId))
                                notifyAboutAdmin = true;
                        }

                        // The time is stored only after all adds and removes succeed. A failure
                        // leaves the old time, so the user is retried later.
                        if (extUser.LastModified > lastModifiedBeforeUpdate.LastModified)
                        {
                            // LastModified increased, update 'UserUpdateInfo' in memory...
                            lastModifiedBeforeUpdate.LastModified = extUser.LastModified;

                            // And also lastModified time in database...
                            roleComponent.UserUpdatedCacheCreateOrUpdate(lastModifiedBeforeUpdate.Id, lastModifiedBeforeUpdate.LastModified);
                        }
                    }
                    catch (ThreadAbortException)
                    {
                        GeminiTrace.Info(TraceType.Security, "CheckOneUserForChanges: Thread is aborted");
                        // The ThreadAbortException is raised again after this catch anyway.
                        return; // Ignore and continue... (Just let's try again...)
                    }
                    catch (Exception ex)
                    {
                        GeminiTrace.Error(TraceType.Security, "An error occurred doing check for changes in role mapping for: {0} - {1}", extUser.Name, extUser.Id);
                        GeminiTrace.TraceException(ex);
                        // A handled exception is traced and the user skipped. The batch goes on
                        // with the next user.
                        if (!HandleException(ex))
                            throw;
                    }
                }
            }
        }

        /// <summary>
        /// Returns null when the user is not found or the IDP call fails with GenericIdpException
        /// or VmoServiceException.
        /// </summary>
        private static BasicUser FindExtUserFromIDP(IUserIdpComponent idpUserComponent, Guid extUserId)
        {
            BasicUser ret = null;

            try
            {
                ret = idpUserComponent.GetVmsUserById(extUserId.ToString());

                if (ret == null)
                    GeminiTrace.Error(TraceType.Security, "Unable to get user {0} from the IDP to do possible role mapping (no user found)", extUserId);
            }
            catch (GenericIdpException ex)
            {
                GeminiTrace.Error(TraceType.Security, "Unable to get users from the IDP to check for changes in role mapping (claim added)");
                GeminiTrace.TraceException(ex);
                return null; // To follow logic for VmoServiceException - just let's not worry too much if not working...
            }
            catch (VmoServiceException ex)
            {
                GeminiTrace.Error(TraceType.Security, "Unable to get user {0} from the IDP to do possible role mapping", extUserId);
                GeminiTrace.TraceException(ex);
                return null; // To follow logic for VmoServiceException - just let's not worry too much if not working...
            }
            return ret;
        }

        /// <summary>
        /// Double-checked lock, so the cache is loaded from the database once per process.
        /// </summary>
        private static void CheckForUserCacheLoaded(IGeminiRequestContext requestContext)
        {
            // Only check if not already loaded...
            if (_userCacheLoaded)
                return;

            lock (_userCacheLoadLock)
            {
                // Only check if not already loaded...
                if (_userCacheLoaded)
                    return;

                // If loading fails, _userCacheLoaded stays false and the next call tries again.
                try
                {
                    using (IRoleComponent roleComponent = requestContext.CreateRoleComponent())
                    {
                        // Initialize clears and replaces the whole cache with the stored rows.
                        UserUpdateInfo[] vmsUsers = roleComponent.UserUpdatedCacheQueryWithCleanup();
                        UserUpdatedCache.Instance.Initialize(vmsUsers);
                    }
                    _userCacheLoaded = true;
                }
                catch (ThreadAbortException)
                {
                    return; // Do not log this error - it's normal during shutdown
                }
                catch (Exception ex)
                {
                    GeminiTrace.Error(TraceType.Security, "An error occurred getting 'user updated cache' loaded");
                    GeminiTrace.TraceException(ex);
                    if (!HandleException(ex))
                        throw;
                }
            }
        }

        /// <summary>
        /// Infrastructure failures (server, database, IO) that callers trace and swallow. Anything
        /// else is rethrown.
        /// </summary>
        private static bool HandleException(Exception ex)
        {
            return ex is VmoServerException
                || ex is DatabaseConnectionException
                || ex is DatabaseException
                || ex is IOException;
        }
    }
}
