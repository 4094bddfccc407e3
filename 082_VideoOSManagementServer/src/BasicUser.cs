/*
 * Manages basic user accounts held by an identity provider, reached through the user component of
 * IdpClientService. Most operations follow the same order: check an application permission,
 * validate input, call the provider, write an audit entry, then fire a configuration-changed event
 * carrying the user's FullName. Map converts the provider's GetUserModel into a BasicUser and
 * derives Status from the Active flag and LockoutEnd. Deletion also passes through a local
 * component that receives a session id and then polls the provider until the user is gone. The
 * exception classes at the end each pair a fixed error code with a resource message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Http;

using Newtonsoft.Json;

using VideoOS.IdentityServer.Common;
using VideoOS.IdentityServer.Common.Model.Responses;
using VideoOS.Management.Common;
using VideoOS.Management.Server.Log;
using VideoOS.Utilities;
using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Holds one user's fields as mapped from the provider; instances are built by Map, and the
    /// static methods below perform every read and write.
    /// </summary>
    internal sealed class BasicUser
    {
        // Basic users can now attempt to login ADFS if they are enabled
        // A special date time offset was created to represent initial enabled status for user creation
        // since DateTime.MinValue has had its offset normalized and no longer represents the original value
        // when this property is passed from the API.
        private static readonly DateTimeOffset InitiallyEnabledOffset = DateTimeOffset.MinValue.AddDays(2);

        // Per spec, the Basic/VMSUser realm should now be [BASIC]
        public const string BasicUserDomainName = "[BASIC]";

        public string Id { get; set; }

        /// <summary>
        /// Map fills both Id and Sid from the provider's Id, so the two are equal for users read
        /// back from the provider.
        /// </summary>
        public string Sid { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Example: a Name of operator1 gives [BASIC]\operator1, the form sent with
        /// configuration-changed events.
        /// </summary>
        public string FullName => $"{BasicUserDomainName}\\{Name}";

        public string Description { get; set; }

        public DateTime CreatedDate { get; set; }

        public DateTime LastModified { get; set; }

        public bool CanChangePassword { get; set; }

        public bool ForcePasswordChange { get; set; }

        public BasicUserStatus Status { get; set; }

        /// <summary>
        /// Set by Map only while a system lockout is still running, and then in local time; it is
        /// null in every other case.
        /// </summary>
        public DateTime? LockoutEnd { get; set; }

        public bool Active { get; set; }

        public bool IsExternal { get; set; }

        public IEnumerable<Claim> Claims { get; set; }

        /// <summary>
        /// Returns null for a null model. Status is derived rather than stored: an inactive user is
        /// LockedOutByAdmin whatever its lockout, and an active user whose LockoutEnd is still in
        /// the future is LockedOutBySystem.
        /// </summary>
        public static BasicUser Map(GetUserModel userModel)
        {
            if (userModel == null)
            {
                return null;
            }

            var status = BasicUserStatus.Enabled;
            DateTime? since = null;
            // Example: Active false with a future LockoutEnd still yields LockedOutByAdmin and
            // leaves LockoutEnd null, because the lockout branch is never reached; a null
            // LockoutEnd compares as false and yields Enabled.
            if (!userModel.Active)
            {
                status = BasicUserStatus.LockedOutByAdmin;
            }
            else if (userModel.LockoutEnd > DateTimeOffset.UtcNow)
            {
                status = BasicUserStatus.LockedOutBySystem;
                since = userModel.LockoutEnd.Value.LocalDateTime;
            }

            // A null claim list from the provider becomes an empty array, so callers can enumerate
            // Claims without a null check.
            return new BasicUser
            {
                Id = userModel.Id,
                Sid = userModel.Id,
                Name = userModel.UserName,
                Description = userModel.Description,
                CanChangePassword = userModel.CanChangePassword,
                CreatedDate = userModel.CreatedDate,
                LastModified = userModel.ModifiedDate,
                ForcePasswordChange = userModel.ForcePasswordChange,
                Status = status,
                LockoutEnd = since,
                Active = userModel.Active,
                IsExternal = userModel.IsExternal,
                Claims = userModel.Claims?.Select(c => MapClaim(c)).ToArray() ?? Array.Empty<Claim>()
            };
        }

        /// <summary>
        /// Reads every user from the provider in one call after the GENERIC_READ check; no
        /// filtering is done here.
        /// </summary>
        public static BasicUser[] QueryBasicUsers(IGeminiRequestContext requestContext)
        {
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "GENERIC_READ");

            return requestContext.GetService<IdpClientService>()
                .CreateUserIdpComponent()
                .GetAllVmsUsers();
        }

        /// <summary>
        /// Fetches every full user only to return their ids, so its cost grows with the number of
        /// users.
        /// </summary>
        public static string[] QueryBasicUserIds(IGeminiRequestContext requestContext)
        {
            var basicUsers = QueryBasicUsers(requestContext);

            return basicUsers.Select(vmsUser => vmsUser.Id).ToArray();
        }

        public static BasicUser QueryBasicUserById(IGeminiRequestContext requestContext, string id)
        {
            // Must be able to query our own user by ID even without a permission to do so
            if (string.Compare(requestContext.UserContext.Identifier, id, true) != 0)
            {
                // The comparison ignores case, so an id that differs from the caller's identifier
                // only in letter case still skips the permission check.
                requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "GENERIC_READ");
            }

            return requestContext.GetService<IdpClientService>().CreateUserIdpComponent().GetVmsUserById(id);
        }

        /// <summary>
        /// The ids are passed unchanged to the provider, which decides how unknown ids are handled.
        /// </summary>
        public static BasicUser[] QueryBasicUsersByIds(IGeminiRequestContext requestContext, string[] ids)
        {
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "GENERIC_READ");

            return requestContext.GetService<IdpClientService>().CreateUserIdpComponent().GetVmsUserCollection(ids);
        }

        /// <summary>
        /// Requires ADMIN_SECURITY, and the name, description and password pass validation before
        /// the provider is contacted, so a bad input never creates a partial user.
        /// </summary>
        public static BasicUser CreateBasicUser(IGeminiRequestContext requestContext, string id, string name, string description,
            bool canChangePassword, string password, bool forceChangePassword, BasicUserStatus status)
        {
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "ADMIN_SECURITY");
            Validation.CheckName(name, "name");
            Validation.CheckDescription(ref description, "description");
            Validation.CheckName(password, "password");
            // The id is normalised by GetGuid before use, and the same normalised value goes into
            // the create model and the configuration-changed event.
            id = GeminiResourceComponent.GetGuid(id);
            // A system lockout can only be entered by the provider, so asking to create a user in
            // that state is rejected.
            if (status == BasicUserStatus.LockedOutBySystem)
                throw VmoExceptionFactory.VMO60346_VmoServerServiceException();

            // Active is true only for Enabled, so a user created as LockedOutByAdmin exists but
            // starts inactive.
            var createUserModel = new CreateUserModel
            {
                Id = id,
                UserName = name,
                Password = password,
                CanChangePassword = canChangePassword,
                Description = description,
                ForcePasswordChange = forceChangePassword,
                LockoutEnd = InitiallyEnabledOffset,
                Active = status == BasicUserStatus.Enabled
            };

            var user = requestContext.GetService<IdpClientService>()
                .CreateUserIdpComponent()
                .CreateVmsUser(createUserModel);

            using (var logger = new VmoLogManager(requestContext))
            {
                // The audit entry uses the Sid and upper-case name of the user the provider
                // returned, and is written only after creation succeeded.
                logger.LogEntryAuditLogger.AuditBasicUserCreated(user.Sid, user.Name.ToUpperInvariant(), requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }

            Integration.FireConfigurationChanged(requestContext, "BasicUser", id, EventAction.Added, user.FullName);

            return user;
        }

        /// <summary>
        /// Only description, password-change flags and lock state can be updated here; the name
        /// cannot. Null flags are passed through to the provider as null.
        /// </summary>
        public static BasicUser UpdateBasicUser(IGeminiRequestContext requestContext, string id, string description, bool? canChangePassword, bool? forceChangePassword, BasicUserStatus status)
        {
            UpdateBasicUserValidation(requestContext, ref id, ref description);
            var idpComponent = requestContext.GetService<IdpClientService>().CreateUserIdpComponent();
            // The current user is read first because the lock handling, the external-user rules
            // and the audit comparisons all depend on its state before the update.
            var user = idpComponent.GetVmsUserById(id);
            // These defaults apply unless a case below changes them: LockedOutByAdmin keeps the
            // default lockout value and sends Active false.
            DateTimeOffset? lockoutEnd = new DateTimeOffset();
            bool? active = false;

            switch (status)
            {
                case BasicUserStatus.Enabled:
                    // Re-enabling a user still under a system lockout ends that lockout by setting
                    // its end to now; otherwise the default lockout value is sent unchanged.
                    if (user.LockoutEnd > DateTime.UtcNow)
                    {
                        lockoutEnd = DateTimeOffset.UtcNow;
                    }

                    active = true;
                    break;
                case BasicUserStatus.LockedOutByAdmin:
                    active = false;
                    break;
                case BasicUserStatus.LockedOutBySystem:
                    // Locked may only be kept, not requested; asking for it on an unlocked user
                    // fails, and the lockout and active flag are left out of the update.
                    if (user.Status != BasicUserStatus.LockedOutBySystem)
                    {
                        throw VmoExceptionFactory.VMO60347_VmoServerServiceException();
                    }
                    lockoutEnd = null;
                    active = null;
                    break;
            }

            // Password-change flags are managed outside this system for external users, so turning
            // either flag on is rejected, while false or null passes.
            if (user.IsExternal)
            {
                if (canChangePassword == true)
                    throw VmoExceptionFactory.VMO60344_VmoServerServiceException();
                if (forceChangePassword == true)
                    throw VmoExceptionFactory.VMO60345_VmoServerServiceException();
            }

            var updateUserModel = new UpdateUserModel
            {
                Description = description,
                LockoutEnd = lockoutEnd,
                Active = active
            };
            // For external users the two flags are left out of the model entirely, so even a false
            // value is never sent for them.
            if (!user.IsExternal)
            {
                updateUserModel.CanChangePassword = canChangePassword;
                updateUserModel.ForcePasswordChange = forceChangePassword;
            }

            // Audit entries and the event below use the returned user, so they reflect what the
            // provider actually stored.
            var updatedUser = idpComponent.UpdateBasicUser(id, updateUserModel);

            using (var logger = new VmoLogManager(requestContext))
            {
                logger.LogEntryAuditLogger.AuditBasicUserEdited(updatedUser.Id, updatedUser.Name.ToUpperInvariant(), requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
                // A force-password-change entry is written only on a change from off to on;
                // turning the flag off writes no entry.
                if (user.ForcePasswordChange != updatedUser.ForcePasswordChange && updatedUser.ForcePasswordChange == true)
                {
                    logger.LogEntryAuditLogger.AuditBasicUserForcePasswordChange(updatedUser.Id, updatedUser.Name.ToUpperInvariant(), requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
                }
                // Only changes to LockedOutByAdmin or to Enabled are audited separately; a change
                // to LockedOutBySystem gets only the general edit entry.
                if (user.Status != updatedUser.Status)
                {
                    if (updatedUser.Status == BasicUserStatus.LockedOutByAdmin)
                    {
                        logger.LogEntryAuditLogger.AuditBasicUserLockedOut(updatedUser.Id, updatedUser.Name.ToUpperInvariant(), requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
                    }
                    else if (updatedUser.Status == BasicUserStatus.Enabled)
                    {
                        logger.LogEntryAuditLogger.AuditBasicUserEnabled(updatedUser.Id, updatedUser.Name.ToUpperInvariant(), requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
                    }
                }
            }

            Integration.FireConfigurationChanged(requestContext, "BasicUser", updatedUser.Id, EventAction.Updated, updatedUser.FullName);

            return updatedUser;
        }

        /// <summary>
        /// Public so the permission check and the id and description checks can run on their own;
        /// id and description may be rewritten in place by the validators.
        /// </summary>
        public static void UpdateBasicUserValidation(IGeminiRequestContext requestContext, ref string id, ref string description)
        {
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "ADMIN_SECURITY");
            Validation.CheckObjectId(ref id, "id", false);
            Validation.CheckDescription(ref description, "description");
        }

        /// <summary>
        /// Requires ADMIN_SECURITY. The user is looked up in the provider, the local component
        /// records the deletion under a new session id, then the provider is polled until the user
        /// is gone; the audit runs only if no exception escaped.
        /// </summary>
        public static void DeleteBasicUser(IGeminiRequestContext requestContext, string id)
        {
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "ADMIN_SECURITY");
            // This session id links the component's deletion work to the LogSession audit entry
            // written at the end.
            var sessionId = Guid.NewGuid();
            BasicUser user = null;
            using (var components = requestContext.CreateBasicUserComponent())
            {
                try
                {
                    var idpComponent = requestContext.GetService<IdpClientService>().CreateUserIdpComponent();
                    user = idpComponent.GetVmsUserById(id);
                    // A missing user and a BasicUserNotExistException from the first lookup both
                    // surface as BasicUserDeleteException.
                    if (user == null)
                    {
                        throw new BasicUserDeleteException();
                    }

                    // If a security descriptor removal task could not be created, an exception will be thrown
                    components.DeleteBasicUser(user.Id, user.Sid, user.Name, sessionId);

                    // Notify DS of SD removal task (if applicable)
                    NotifyServerDeleteTaskCreated();

                    // Wait for the server to fulfill the request
                    try
                    {
                        int waitTimeDeletionMs = 40;
                        // The counter limits the wait to 40 sleeps of 50 ms, about 2 seconds; the
                        // lookup runs first, so the loop ends as soon as the user is gone, and
                        // after 40 sleeps it ends even if the user still exists.
                        while (idpComponent.GetVmsUserById(id) != null && waitTimeDeletionMs-- > 0)
                        {
                            System.Threading.Thread.Sleep(50);
                        }
                    }
                    catch (BasicUserNotExistException)
                    {
                        // user is deleted, nothing to do here
                    }
                }
                catch (BasicUserNotExistException)
                {
                    // Not-exist errors raised before the wait are reported as a failed deletion.
                    throw new BasicUserDeleteException();
                }
            }

            // Audit deletion
            using (var logger = new VmoLogManager(requestContext))
            {
                // Audits the deletion by session id rather than by user id.
                logger.LogSession(sessionId, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }
        }

        /// <summary>
        /// Replaces the user's password and then clears its legacy cached credentials, audits the
        /// change and fires an update event.
        /// </summary>
        public static void ChangePasswordBasicUser(IGeminiRequestContext requestContext, string id, string newPassword)
        {
            // The password is validated before the permission check, so an empty password fails
            // the same way for every caller.
            Validation.CheckStringNotNullOrWhiteSpace(newPassword, "newPassword");
            
            // The comparison ignores case; anyone other than the user themselves needs
            // ADMIN_SECURITY.
            if (string.Compare(requestContext.UserContext.Identifier, id, true) != 0)
            {
                requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "ADMIN_SECURITY");
            }

            var updateUserModel = new UpdateUserModel
            {
                Password = newPassword
            };

            var idpComponent = requestContext.GetService<IdpClientService>().CreateUserIdpComponent();

            var user = idpComponent.GetVmsUserById(id);

            // External users cannot have a password set here, and the check runs before any change
            // is sent.
            if (user.IsExternal)
                throw VmoExceptionFactory.VMO60343_VmoServerServiceException();

            user = idpComponent.UpdateBasicUser(id, updateUserModel);

            // Runs after the provider accepted the new password, so a failed update leaves the
            // cache as it was.
            ClearLegacyBasicCredentialsCache(user.Name);

            using (var logger = new VmoLogManager(requestContext))
            {
                logger.LogEntryAuditLogger.AuditBasicUserPasswordChanged(user.Sid, user.Name.ToUpperInvariant(), requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }

            Integration.FireConfigurationChanged(requestContext, "BasicUser", id, EventAction.Updated, user.FullName);
        }

        /// <summary>
        /// Builds the cache key from CachePrefix plus the upper-case name, matching keys regardless
        /// of the name's case; it goes through HttpContext.Current, so it needs a current HTTP
        /// request.
        /// </summary>
        private static void ClearLegacyBasicCredentialsCache(string username)
        {
            // Legacy BasicOwnerInformation object is linked to basic user by name not ID :(
            // We do not want to create names that differ by case from our usernames, so we will keep this clean here
            HttpContext.Current.Cache.Remove(BasicAuthenticationModule.CachePrefix + username.ToUpperInvariant());
        }

        private static void NotifyServerDeleteTaskCreated()
        {
            Integration.TryNotifyServerAsync();
        }

        /// <summary>
        /// A login provider id that does not parse as a Guid does not fail the mapping; the claim
        /// gets the default Guid value instead.
        /// </summary>
        internal static VideoOS.Management.Server.Claim MapClaim(GetUserClaimModel claim)
        {
            Guid.TryParse(claim.LoginProviderId, out Guid loginProviderId);
            return new Claim(loginProviderId, claim.ClaimType, claim.ClaimValue);
        }
    }

    /// <summary>
    /// Each exception below reports a fixed error code through ErrorCodeDefault and takes its
    /// message from a resource string.
    /// </summary>
    [Serializable]
    internal class BasicUserCreationException : AdministrationSubsystemException
    {
        /// <summary>
        /// The same constant feeds ErrorCodeDefault and the SqlError attribute on the database
        /// constructor.
        /// </summary>
        public const int SqlErrorCode = 60351;

        protected override int ErrorCodeDefault
        {
            get
            {
                return SqlErrorCode;
            }
        }
        public BasicUserCreationException()
        {
        }

        public BasicUserCreationException(string name)
            : base(FormatMessage(name))
        {
            MessageParameters.Add(0, new MessageParameter(0, "Name", name));
        }

        /// <summary>
        /// Built from a database error by reading its "name" value, which also fills message
        /// parameter 0.
        /// </summary>
        [SqlError(SqlErrorCode)]
        public BasicUserCreationException(DatabaseException ex, DatabaseError databaseError)
            : this(databaseError.ExtractString("name"))
        {
        }

        public BasicUserCreationException(string message, Exception inner) : base(message, inner)
        {
        }

        protected BasicUserCreationException(System.Runtime.Serialization.SerializationInfo info,
          System.Runtime.Serialization.StreamingContext context)
          : base(info, context)
        {
        }

        private static string FormatMessage(string name)
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, Properties.VmoResources.VMO60351, name);
        }
    }

    [Serializable]
    internal class BasicUserUpdateException : AdministrationSubsystemException
    {
        public const int SqlErrorCode = 60352;

        protected override int ErrorCodeDefault
        {
            get
            {
                return SqlErrorCode;
            }
        }
        public BasicUserUpdateException()
            : base(Properties.VmoResources.VMO60352)
        {
        }

        [SqlError(SqlErrorCode)]
        public BasicUserUpdateException(DatabaseException ex, DatabaseError databaseError)
            : this()
        {
        }

        protected BasicUserUpdateException(System.Runtime.Serialization.SerializationInfo info,
          System.Runtime.Serialization.StreamingContext context)
          : base(info, context)
        {
        }
    }

    [Serializable]
    internal class BasicUserRenameException : AdministrationSubsystemException
    {
        public const int SqlErrorCode = 60353;

        protected override int ErrorCodeDefault
        {
            get
            {
                return SqlErrorCode;
            }
        }
        public BasicUserRenameException(string name)
            : base(FormatMessage(name))
        {
            MessageParameters.Add(0, new MessageParameter(0, "Name", name));
        }

        /// <summary>
        /// This one reads the value under "Name", while the creation exception reads it under
        /// "name".
        /// </summary>
        [SqlError(SqlErrorCode)]
        public BasicUserRenameException(DatabaseException ex, DatabaseError databaseError)
            : this(databaseError.ExtractString("Name"))
        {
        }

        protected BasicUserRenameException(System.Runtime.Serialization.SerializationInfo info,
          System.Runtime.Serialization.StreamingContext context)
          : base(info, context)
        {
        }

        private static string FormatMessage(string name)
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, Properties.VmoResources.VMO60353, name);
        }
    }

    [Serializable]
    internal class BasicUserDeleteException : AdministrationSubsystemException
    {
        public const int SqlErrorCode = 60354;

        protected override int ErrorCodeDefault
        {
            get
            {
                return SqlErrorCode;
            }
        }
        public BasicUserDeleteException()
            : base(Properties.VmoResources.VMO60354)
        {
        }

        [SqlError(SqlErrorCode)]
        public BasicUserDeleteException(DatabaseException ex, DatabaseError databaseError)
            : this()
        {
        }

        protected BasicUserDeleteException(System.Runtime.Serialization.SerializationInfo info,
          System.Runtime.Serialization.StreamingContext context)
          : base(info, context)
        {
        }
    }

    [Serializable]
    internal class BasicUserNotExistException : AdministrationSubsystemException
    {
        public const int SqlErrorCode = 60355;

        protected override int ErrorCodeDefault
        {
            get
            {
                return SqlErrorCode;
            }
        }
        public BasicUserNotExistException()
            : base(Properties.VmoResources.VMO60355)
        {
        }

        [SqlError(SqlErrorCode)]
        public BasicUserNotExistException(DatabaseException ex, DatabaseError databaseError)
            : this()
        {
        }

        protected BasicUserNotExistException(System.Runtime.Serialization.SerializationInfo info,
          System.Runtime.Serialization.StreamingContext context)
          : base(info, context)
        {
        }
    }

    [Serializable]
    internal class BasicUserPasswordException : AdministrationSubsystemException
    {
        /// <summary>
        /// Unlike the classes above, this one has no database-error constructor, and its code is
        /// written inline rather than in a constant.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            get { return 60453; }
        }
        public BasicUserPasswordException()
            : base(Properties.VmoResources.VMO60453)
        {
        }

        protected BasicUserPasswordException(System.Runtime.Serialization.SerializationInfo info,
          System.Runtime.Serialization.StreamingContext context)
          : base(info, context)
        {
        }
    }

    [Serializable]
    internal class BasicUserPasswordSameAsOldException : AdministrationSubsystemException
    {
        /// <summary>
        /// Like the password exception above, its code is inline and it can only be built with its
        /// fixed resource message.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            get { return 60456; }
        }
        public BasicUserPasswordSameAsOldException()
            : base(Properties.VmoResources.VMO60456)
        {
        }

        protected BasicUserPasswordSameAsOldException(System.Runtime.Serialization.SerializationInfo info,
          System.Runtime.Serialization.StreamingContext context)
          : base(info, context)
        {
        }
    }
}
