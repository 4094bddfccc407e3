/*
 * Converts business-layer fault and warning device records into service types, and implements dual
 * authorization, in which a second user approves another user's logon. Authorize runs on behalf of
 * the approving user. It refuses self-approval and users lacking the AUTHORIZE_USER application
 * permission. When any role of the target user demands dual authorization, it records an
 * authorization through AuthorizeCookie and returns its id. CheckDualAuthorization later runs as
 * the target user and looks for that authorization, clearing invalid entries first. Each refusal
 * or approval is written to the audit log unless logging was turned off through the internal
 * constructor.
 */
using VideoOS.Management.Common;
using VideoOS.Management.Server.Log;
using VideoOS.Management.Server.Properties;
using VideoOS.WebService.Common.ServerCommandService;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace VideoOS.Management.Server
{
    internal static class FaultOrWarningDeviceConverter
    {
        public static FaultDevice[] ToScsFaultDevice(IEnumerable<BusinessObjects.FaultDevice> faults)
        {
            // Parses each DeviceId string with the Guid constructor, so a null or malformed id
            // throws and no array is returned.
            return faults
                .Select(i => new FaultDevice() { DeviceId = new Guid(i.DeviceId), ErrorCode = i.ErrorCode, Message = i.Message })
                .ToArray();
        }

        public static WarningDevice[] ToScsWarningDevice(IEnumerable<BusinessObjects.WarningDevice> warnings)
        {
            // Same mapping as for faults, applied to warning records.
            return warnings
                .Select(i => new WarningDevice() { DeviceId = new Guid(i.DeviceId), ErrorCode = i.ErrorCode, Message = i.Message })
                .ToArray();
        }
    }

    /// <summary>
    /// Handling of the Dual Authorization
    /// </summary>
    class DualAuthorizationHandling : IDualAuthorizationHandling
    {
        /// <summary>
        /// Controls only the audit log writes; every check and exception runs the same way whether
        /// it is true or false.
        /// </summary>
        private bool _loggingEnabled;
        public DualAuthorizationHandling()
        {
            // The public constructor always enables audit logging.
            _loggingEnabled = true;
        }

        internal DualAuthorizationHandling(bool enableLogging)
        {
            _loggingEnabled = enableLogging;
        }

        /// <summary>
        /// Checks if the user is already authorized and if managementserver requires dual authentication
        /// </summary>
        /// <param name="context">The request context</param>
        /// <param name="authorizationId">the authorization id</param>
        /// <param name="action">the type of authorization</param>
        /// <returns>true if authorised, false if dual authorization is not required</returns>
        /// <exception cref="ArgumentNullException"></exception>
        public bool CheckDualAuthorization(IGeminiRequestContext context, string authorizationId, AuthorizationActionType action)
        {
            if (context == null)
                throw new ArgumentNullException("context");
            
            // A user none of whose roles require dual authorization gets false, so false means not
            // required, not denied.
            if (!RequiresDualAuthorization(context, context.AuthenticatedUserSid))
            {
                return false;
            }

            // Invalid cookies for this user are removed before the lookup, so they cannot count as
            // an authorization.
            AuthorizeCookie.DeleteInvalidCookies(context, context.AuthenticatedUserSid);
            if (AuthorizeCookie.IsAuthorized(context, context.AuthenticatedUserSid, authorizationId, action))
            {
                return true;
            }
            
            // Reached only when dual authorization is required and no matching authorization
            // exists.
            throw new UserNotAuthorizedForLogOnException();
        }

        /// <summary>
        /// Extends the cookie valid time by the added time parameter.
        /// </summary>
        /// <param name="context">The requestcontext</param>
        /// <param name="authorizationId">authorizationid.</param>
        /// <param name="addedTime">The added time to the cookie valid time.</param>
        public void ExtendCookieTime(IGeminiRequestContext context, string authorizationId, TimeSpan addedTime)
        {
            // Delegates entirely to AuthorizeCookie; this method checks nothing itself.
            AuthorizeCookie.ExtendCookieValidTime(context, authorizationId, addedTime);
        }

        /// <summary>
        /// Authorizes the user. Requires the authorize user permission.
        /// </summary>
        /// <param name="context">The Request context</param>
        /// <param name="userToBeAuthorizedSid">The users sid that needs authorization</param>
        /// <param name="userToBeAuthorizedDomainName">The users domain name. Used for logging.</param>
        /// <param name="action">the authorization action type</param>
        /// <returns>the authorization id. Returns empty string if the user doesn't require dual authorization</returns>
        /// <exception cref="ArgumentNullException"></exception>
        public string Authorize(IGeminiRequestContext context, string userToBeAuthorizedSid, string userToBeAuthorizedDomainName, AuthorizationActionType action)
        {
            if (context == null)
                throw new ArgumentNullException("context");

            // The SIDs are compared ordinally and case-insensitively, so the same SID in different
            // letter case still counts as self-authorization.
            if (context.AuthenticatedUserSid.Equals(userToBeAuthorizedSid, 
                StringComparison.OrdinalIgnoreCase))
            {
                if (_loggingEnabled)
                {
                    using (var vmoLog = new VmoLogManager(context))
                    {
                        vmoLog.LogEntryAuditLogger.AuditDualAuthorizationSelfAuthorization(context.UserDomainAccountName,
                            context.RemoteIPAddress);
                    }
                }
                // Self-authorization is refused before the permission check, even for a user who
                // holds AUTHORIZE_USER.
                throw new UserSelfAuthorizeException();
            }

            if (!IsAllowedToAuthorize(context))
            {
                if (_loggingEnabled)
                {
                    using (var vmoLog = new VmoLogManager(context))
                    {
                        vmoLog.LogEntryAuditLogger.AuditDualAuthorizationUserNotAllowedToAuthorize(context.UserDomainAccountName, userToBeAuthorizedDomainName,
                            context.RemoteIPAddress);
                    }
                }
                throw new UserNotAllowedToAuthorizeException();
            }

            // The target's requirement is checked only after both refusals, so an empty string
            // always means the caller was allowed but no approval was needed.
            if (!RequiresDualAuthorization(context, userToBeAuthorizedSid))
            {
                return String.Empty;
            }

            // Creates the authorization record for the target user; its id is what
            // CheckDualAuthorization later receives and looks up.
            var authorizationId = AuthorizeCookie.Authorize(context, userToBeAuthorizedSid, AuthorizationActionType.LogOn);
            if (_loggingEnabled)
            {
                using (var vmoLog = new VmoLogManager(context))
                {
                    vmoLog.LogEntryAuditLogger.AuditDualAuthorizationUserAuthorized(context.UserDomainAccountName, userToBeAuthorizedDomainName, context.RemoteIPAddress);
                }
            }
            // The audit entry is written before the id is returned, so an exception while logging
            // keeps the id from reaching the caller.
            return authorizationId;
        }

        /// <summary>
        /// Deletes the cookie
        /// </summary>
        /// <param name="context">The request context</param>
        /// <param name="authorizationId">the authorization id</param>
        /// <param name="action">the type of authorization</param>
        /// <exception cref="ArgumentNullException"></exception>
        public void DeleteCookie(IGeminiRequestContext context, string authorizationId, AuthorizationActionType action)
        {
            if (context == null)
                throw new ArgumentNullException("context");

            // Removes the authorization under the calling user's own SID, not under an arbitrary
            // user's.
            AuthorizeCookie.Delete(context, authorizationId, context.AuthenticatedUserSid, action);
        }

        private static bool RequiresDualAuthorization(IGeminiRequestContext requestContext, string userSid)
        {
            // Returns true as soon as one role of the user has DualAuthorizationRequired set; a
            // user with no roles gets false.
            var roles = Role.FindRolesByMember(requestContext, userSid);
            foreach (var role in roles)
            {
                if (role.DualAuthorizationRequired)
                {
                    return true;
                }
            }
            return false; 
        }

        private static bool IsAllowedToAuthorize(IGeminiRequestContext requestContext)
        {
            if (requestContext == null)
                throw new ArgumentNullException("requestContext");

            // This is an application-level check of AUTHORIZE_USER and does not depend on which
            // user is being authorized.
            return requestContext.GetSecurityManagerService().HasApplicationPermission(requestContext, "AUTHORIZE_USER");
        }
    }

    /// <summary>
    /// Exception thrown when a user is not authorized to logon.
    /// </summary>
    [Serializable]
    public class UserNotAuthorizedForLogOnException : Exception
    {
        /// <summary>
        /// The parameterless constructor takes its message from the localized resources.
        /// </summary>
        public UserNotAuthorizedForLogOnException() : this(VmoResources.VMO60164) { }
        public UserNotAuthorizedForLogOnException(string message) : base(message) { }
        public UserNotAuthorizedForLogOnException(string message, Exception inner) : base(message, inner) { }
        /// <summary>
        /// Serialization constructor, needed for the exception to be rebuilt from serialized data.
        /// </summary>
        protected UserNotAuthorizedForLogOnException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }

    /// <summary>
    /// Exception thrown if a user tries to authorize him/her self
    /// </summary>
    [Serializable]
    public class UserSelfAuthorizeException : Exception
    {
        /// <summary>
        /// The default message comes from the resources.
        /// </summary>
        public UserSelfAuthorizeException() : this(VmoResources.VMO60165) { }
        public UserSelfAuthorizeException(string message) : base(message) { }
        public UserSelfAuthorizeException(string message, Exception inner) : base(message, inner) { }
        protected UserSelfAuthorizeException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }

    /// <summary>
    /// Exception thrown if a user is not allowed to authorize.
    /// </summary>
    [Serializable]
    public class UserNotAllowedToAuthorizeException : Exception
    {
        /// <summary>
        /// The default message comes from the resources, as for the other two exceptions.
        /// </summary>
        public UserNotAllowedToAuthorizeException() : this(VmoResources.VMO60166) { }
        public UserNotAllowedToAuthorizeException(string message) : base(message) { }
        public UserNotAllowedToAuthorizeException(string message, Exception inner) : base(message, inner) { }
        protected UserNotAllowedToAuthorizeException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
