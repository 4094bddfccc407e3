/*
 * Manages registered claim definitions, which belong to a login provider and are stored through a
 * registered claim component created from the request. Claim ids are 32-bit integers that arrive
 * as strings and are parsed with the invariant culture after validation, while login provider ids
 * are Guids. Reads require GENERIC_READ and changes require ADMIN_SECURITY. Create and Update
 * audit the stored result, and Update also notifies ClaimToRoleMapper when a name is supplied.
 * Delete logs a session keyed by a fresh Guid that it also hands to the component's delete.
 */
using System;
using System.Globalization;
using System.Linq;

using VideoOS.Management.Server.Log;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Provides services to create, update and delete registered claim definitions.
    /// </summary>
    internal static class RegisteredClaim
    {
        /// <summary>
        /// Query registered claim by id.
        /// </summary>
        /// <param name="requestContext"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public static RegisteredClaimData QueryById(IGeminiRequestContext requestContext, string id)
        {
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "GENERIC_READ");
            Validation.CheckObjectIdAsInt32(id, "id", false);

            // Parsing follows validation, so e.g. "42" becomes 42 here. The component is disposed
            // as soon as the lookup returns.
            var queryId = Convert.ToInt32(id, CultureInfo.InvariantCulture);
            using (var registeredClaimComponent = requestContext.CreateRegisteredClaimComponent())
            {
                return registeredClaimComponent.QueryById(queryId);
            }
        }

        /// <summary>
        /// Query all registered claims references with given loginprovider.
        /// </summary>
        /// <param name="requestContext"></param>
        /// <param name="loginProviderId"></param>
        /// <returns></returns>
        public static string[] QueryIdsByLoginProvider(IGeminiRequestContext requestContext, string loginProviderId)
        {
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "GENERIC_READ");
            Validation.CheckObjectId(loginProviderId, "loginProviderId", false);

            using (var registeredClaimComponent = requestContext.CreateRegisteredClaimComponent())
            {
                // Integer ids are turned back into invariant-culture strings, e.g. 7 becomes "7",
                // the same format the other methods parse.
                return registeredClaimComponent.QueryIdsByLoginProvider(new Guid(loginProviderId)).Select(id => id.ToString(CultureInfo.InvariantCulture)).ToArray();
            }
        }

        /// <summary>
        /// Query registered claims by ids.
        /// </summary>
        /// <param name="requestContext"></param>
        /// <param name="ids"></param>
        /// <returns></returns>
        public static RegisteredClaimData[] QueryByIds(IGeminiRequestContext requestContext, string[] ids)
        {
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "GENERIC_READ");
            Validation.CheckObjectIdInt32Array(ids, "ids", false);

            // Select is deferred, so the strings are parsed when the component enumerates them,
            // not at this point.
            var queryIds = ids.Select(id => Convert.ToInt32(id, CultureInfo.InvariantCulture));
            using (var registeredClaimComponent = requestContext.CreateRegisteredClaimComponent())
            {
                return registeredClaimComponent.QueryByIds(queryIds);
            }
        }

        /// <summary>
        /// Creates a registered claim definition.
        /// </summary>
        /// <param name="requestContext"></param>
        /// <param name="loginProviderId"></param>
        /// <param name="name"></param>
        /// <param name="displayName"></param>
        /// <param name="caseSensitive"></param>
        /// <returns></returns>
        /// <exception cref="VmoServerException"></exception>
        public static RegisteredClaimData Create(IGeminiRequestContext requestContext, string loginProviderId, string name, string displayName, bool? caseSensitive)
        {
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "ADMIN_SECURITY");
            Validation.CheckObjectId(loginProviderId, "loginProviderId", false);
            Validation.CheckName(displayName, "displayName");
            Validation.CheckName(name, "name");
            Validation.CheckName(displayName, "displayName");
            Validation.CheckBooleanValue(caseSensitive, "caseSensitive", false);

            using (var idpComponent = requestContext.GetService<IdpClientService>().CreateLoginProviderIdpComponent())
            {
                // The result is discarded. The lookup is made so that an unknown loginProviderId
                // fails with the component's exception before any claim is created.
                idpComponent.QueryLoginProviderById(new Guid(loginProviderId));
            }

            RegisteredClaimData data;
            using (var registeredClaimComponent = requestContext.CreateRegisteredClaimComponent())
            {
                // caseSensitive is unwrapped with .Value only after CheckBooleanValue has examined
                // it above.
                data = registeredClaimComponent.Create(new Guid(loginProviderId), name, displayName, caseSensitive.Value);
            }

            using (VmoLogManager logger = new VmoLogManager(requestContext))
            {
                logger.LogEntryAuditLogger.AuditClaimCreated(data.Id, data.Name, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }
            return data;
        }

        /// <summary>
        /// Updates the registered claim definition with new values.
        /// </summary>
        /// <param name="requestContext"></param>
        /// <param name="id"></param>
        /// <param name="name"></param>
        /// <param name="displayName"></param>
        /// <returns></returns>
        public static RegisteredClaimData Update(IGeminiRequestContext requestContext, string id, string name, string displayName)
        {
            UpdateValidation(requestContext, id, name, displayName);

            var updateId = Convert.ToInt32(id, CultureInfo.InvariantCulture);

            RegisteredClaimData updateResult;
            RegisteredClaimData currentClaim = null;
            using (var registeredClaimComponent = requestContext.CreateRegisteredClaimComponent())
            {
                // The current claim is read only when a new name is given, so its old name is
                // known for the role-mapping notice below. If no claim has this id, VMO60367 stops
                // the update before anything changes.
                if (!string.IsNullOrEmpty(name))
                {
                    currentClaim = registeredClaimComponent.QueryById(updateId);
                    if (currentClaim == null)
                        throw VmoExceptionFactory.VMO60367_ObjectNotFoundException();
                }

                // name or displayName may be null or empty here. What an empty value means for the
                // stored claim is decided by the component.
                registeredClaimComponent.Update(updateId, name, displayName);

                // The claim is read again after the update, so the audit entry and the return
                // value show the stored values rather than the arguments.
                updateResult = registeredClaimComponent.QueryById(updateId);
            }

            using (VmoLogManager logger = new VmoLogManager(requestContext))
            {
                logger.LogEntryAuditLogger.AuditClaimUpdated(updateResult.Id, updateResult.Name, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }

            // currentClaim is set whenever a name was supplied, so the mapper is called even when
            // the name is unchanged. For example, renaming "groups" to "roles" passes ("groups",
            // "roles"), and resending "groups" passes ("groups", "groups").
            if (currentClaim != null)
            {
                ClaimToRoleMapper.RegisteredClaimNameChanged(requestContext, updateResult.LoginProviderId, currentClaim.Name, updateResult.Name);
            }

            return updateResult;
        }

        /// <summary>
        /// Param validations that throw proper messagefaults.
        /// </summary>
        /// <param name="requestContext"></param>
        /// <param name="id"></param>
        /// <param name="name"></param>
        /// <param name="displayName"></param>
        public static void UpdateValidation(IGeminiRequestContext requestContext, string id, string name, string displayName)
        {
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "ADMIN_SECURITY");
            Validation.CheckObjectIdAsInt32(id, "id", false);
            Validation.CheckName(displayName, "displayName", true);
            Validation.CheckName(name, "name", true);
        }

        /// <summary>
        /// Deletes the registered claim definition.
        /// </summary>
        /// <param name="requestContext"></param>
        /// <param name="id"></param>
        /// <exception cref="VmoServerException">Throws if claim is in use by one or more user or role</exception>
        public static void Delete(IGeminiRequestContext requestContext, string id)
        {
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "ADMIN_SECURITY");
            Validation.CheckObjectIdAsInt32(id, "id", false);

            var deleteId = Convert.ToInt32(id, CultureInfo.InvariantCulture);
            // Each call creates a new Guid and hands it to both the component's Delete and
            // LogSession, so the two share one session value.
            var sessionId = Guid.NewGuid();
            using (var registeredClaimComponent = requestContext.CreateRegisteredClaimComponent())
            {
                registeredClaimComponent.Delete(deleteId, sessionId);
            }

            using (VmoLogManager logger = new VmoLogManager(requestContext))
            {
                logger.LogSession(sessionId, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }
        }
    }
}
