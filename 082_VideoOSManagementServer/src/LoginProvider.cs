/*
 * Performs create, read, update and delete of login provider definitions, each guarded by an
 * application permission check: GENERIC_READ for reads and ADMIN_SECURITY for changes. Operations
 * that take ids validate them and convert them to Guids before working through a short-lived
 * ILoginProviderIdpComponent obtained from the request's IdpClientService, which is disposed
 * before the method returns. Create, Update and Delete write an audit entry with the caller's
 * account name and remote address only after the component call has returned. Delete first
 * consults the user and registered-claim components and refuses while anything still refers to the
 * provider.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using VideoOS.Management.Server.Log;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Provides services to create, update and delete login provider definitions (SAML2, OAuth2 and OpenId Connect providers).
    /// </summary>
    internal static class LoginProvider
    {
        /// <summary>
        /// Query all available LoginProviders in VMS.
        /// </summary>
        /// <param name="requestContext"></param>
        /// <returns></returns>
        public static LoginProviderData[] QueryAll(IGeminiRequestContext requestContext)
        {
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "GENERIC_READ");

            // The component is created per call and disposed by the using block, so no component
            // state outlives the query.
            using (ILoginProviderIdpComponent idpComponent = requestContext.GetService<IdpClientService>().CreateLoginProviderIdpComponent())
            {
                return idpComponent.QueryLoginProviders();
            }
        }

        /// <summary>
        /// Query all available LoginProviders ids in VMS.
        /// </summary>
        /// <param name="requestContext"></param>
        /// <returns></returns>
        public static string[] QueryIds(IGeminiRequestContext requestContext)
        {
            var data = QueryAll(requestContext);
            // Builds the id list from a full QueryAll, so it needs the same GENERIC_READ
            // permission and costs a complete provider query.
            return data.Select(lp => lp.Id.ToString()).ToArray();
        }

        /// <summary>
        /// Query login provider with given id.
        /// </summary>
        /// <param name="requestContext"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public static LoginProviderData QueryById(IGeminiRequestContext requestContext, string id)
        {
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "GENERIC_READ");
            // id is passed by ref, so the string the Guid is parsed from below is whatever the
            // validator leaves in it.
            Validation.CheckObjectId(ref id, "id", true);

            Guid loginProviderId = new Guid(id);
            using (ILoginProviderIdpComponent idpComponent = requestContext.GetService<IdpClientService>().CreateLoginProviderIdpComponent())
            {
                return idpComponent.QueryLoginProviderById(loginProviderId);
            }
        }

        /// <summary>
        /// Query login providers with given ids.
        /// </summary>
        /// <param name="requestContext"></param>
        /// <param name="ids"></param>
        /// <returns></returns>
        public static LoginProviderData[] QuerysByIds(IGeminiRequestContext requestContext, string[] ids)
        {
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "GENERIC_READ");
            // The whole id array is checked first. The Guid conversion in the Select below is
            // deferred, so each string is parsed only when the component enumerates the sequence.
            Validation.CheckObjectIdArray(ids, "ids", false, false);

            using (ILoginProviderIdpComponent idpComponent = requestContext.GetService<IdpClientService>().CreateLoginProviderIdpComponent())
            {
                return idpComponent.QueryLoginProvidersByIds(ids.Select(id => new Guid(id)));
            }
        }

        /// <summary>
        /// Creates a login provider definition.
        /// </summary>
        /// <param name="requestContext"></param>
        /// <param name="id"></param>
        /// <param name="name"></param>
        /// <param name="clientId"></param>
        /// <param name="clientSecret"></param>
        /// <param name="clientSecretType">Valid values are text or tuid. Default tuid if empty.</param>
        /// <param name="callbackPath"></param>
        /// <param name="authority"></param>
        /// <param name="scopes"></param>
        /// <param name="userNameClaimType"></param>
        /// <param name="promptForLogin"></param>
        /// <param name="enabled"></param>
        /// <returns></returns>
        public static LoginProviderData Create(IGeminiRequestContext requestContext, string id, string name, string clientId, string clientSecret, string clientSecretType, string callbackPath, string authority, IEnumerable<string> scopes, string userNameClaimType, bool promptForLogin, bool enabled)
        {
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "ADMIN_SECURITY");
            // Unlike QueryById, id is not passed by ref here. The value actually used is the one
            // GeminiResourceComponent.GetGuid returns below.
            Validation.CheckObjectId(id, "id", true);
            Validation.CheckName(name, "name");
            Validation.CheckName(clientId, "clientId");
            Validation.CheckName(clientSecret, "clientSecret");
            Validation.CheckName(clientSecretType, "clientSecretType", true);
            Validation.CheckLoginProviderCallbackPath(callbackPath, "callbackPath");
            Validation.CheckSecureWebAddress(authority, "authority", false);
            // userNameClaimType is passed by ref, so the validator may change the string that is
            // later handed to the component.
            Validation.EnsureStringNotNull(ref userNameClaimType, "userNameClaimType");
            // Scopes must be non-null here, unlike UpdateValidation where a null list skips the
            // check; each scope is then validated as a name.
            Validation.CheckObjectReference(scopes, "scopes");

            foreach (string scope in scopes)
                Validation.CheckName(scope, "scopes");

            // The Guid is built from GetGuid's result, not from the caller's raw id string, and
            // the same Guid is used for both the component call and the audit entry.
            id = GeminiResourceComponent.GetGuid(id);
            Guid loginProviderId = new Guid(id);
            LoginProviderData data;
            using (ILoginProviderIdpComponent idpComponent = requestContext.GetService<IdpClientService>().CreateLoginProviderIdpComponent())
            {
                data = idpComponent.CreateLoginProvider(loginProviderId, name, clientId, clientSecret, clientSecretType, callbackPath, authority, scopes, userNameClaimType, promptForLogin, enabled);
            }

            // The audit entry is written only after the component returns, and it takes the name
            // from the returned data rather than from the name argument.
            using (VmoLogManager logger = new VmoLogManager(requestContext))
            {
                logger.LogEntryAuditLogger.AuditLoginProviderCreated(loginProviderId, data.Name, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }

            return data;
        }

        /// <summary>
        /// Updates the values of given login provide definition.
        /// </summary>
        /// <param name="requestContext"></param>
        /// <param name="id"></param>
        /// <param name="name"></param>
        /// <param name="clientId"></param>
        /// <param name="clientSecret"></param>
        /// <param name="clientSecretType">Valid values are text or tuid. Default tuid if empty.</param>
        /// <param name="callbackPath"></param>
        /// <param name="authority"></param>
        /// <param name="scopes"></param>
        /// <param name="userNameClaimType"></param>
        /// <param name="promptForLogin"></param>
        /// <param name="enabled"></param>
        /// <returns></returns>
        public static LoginProviderData Update(IGeminiRequestContext requestContext, string id, string name, string clientId, string clientSecret, string clientSecretType, string callbackPath, string authority, IEnumerable<string> scopes, string userNameClaimType, bool? promptForLogin, bool? enabled)
        {
            // All checks run before any component is created, so a rejected argument leaves the
            // stored provider untouched.
            UpdateValidation(requestContext, id, name, clientId, clientSecret, clientSecretType, callbackPath, authority, scopes);

            Guid loginProviderId = new Guid(id);
            LoginProviderData data;
            using (ILoginProviderIdpComponent idpComponent = requestContext.GetService<IdpClientService>().CreateLoginProviderIdpComponent())
            {
                // promptForLogin and enabled stay nullable and userNameClaimType is passed without
                // a check. How null values are applied is decided by the component.
                data = idpComponent.UpdateLoginProvider(loginProviderId, name, clientId, clientSecret, clientSecretType, callbackPath, authority, scopes, userNameClaimType, promptForLogin, enabled);
            }

            using (VmoLogManager logger = new VmoLogManager(requestContext))
            {
                logger.LogEntryAuditLogger.AuditLoginProviderUpdated(loginProviderId, data.Name, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }
            return data;
        }

        /// <summary>
        /// Param validations that throw proper messagefaults.
        /// </summary>
        /// <param name="requestContext"></param>
        /// <param name="id"></param>
        /// <param name="name"></param>
        /// <param name="clientId"></param>
        /// <param name="clientSecret"></param>
        /// <param name="clientSecretType"></param>
        /// <param name="callbackPath"></param>
        /// <param name="authority"></param>
        /// <param name="scopes"></param>
        public static void UpdateValidation(IGeminiRequestContext requestContext, string id, string name, string clientId, string clientSecret, string clientSecretType, string callbackPath, string authority, IEnumerable<string> scopes)
        {
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "ADMIN_SECURITY");
            // Compared with Create, each field check except id passes the extra true argument,
            // userNameClaimType is not checked, and scopes may be null.
            Validation.CheckObjectId(id, "id", false);
            Validation.CheckName(name, "name", true);
            Validation.CheckName(clientId, "clientId", true);
            Validation.CheckName(clientSecret, "clientSecret", true);
            Validation.CheckName(clientSecretType, "clientSecretType", true);
            Validation.CheckLoginProviderCallbackPath(callbackPath, "callbackPath", true);
            Validation.CheckSecureWebAddress(authority, "authority", true);
            if (scopes != null)
                foreach (string scope in scopes)
                    Validation.CheckName(scope, "scopes");
        }

        /// <summary>
        /// Deletes the login provider definition.
        /// </summary>
        /// <param name="requestContext"></param>
        /// <param name="id"></param>
        public static void Delete(IGeminiRequestContext requestContext, string id)
        {
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "ADMIN_SECURITY");
            Validation.CheckObjectId(id, "id", false);

            var loginProviderId = new Guid(id);

            using (var idpComponent = requestContext.GetService<IdpClientService>().CreateUserIdpComponent())
            {
                // Deletion is refused with VMO60369 while any external user holds a claim issued
                // by this provider; the check loads every VMS user to find out.
                if (idpComponent.GetAllVmsUsers().Any(u => u.IsExternal && u.Claims.Any(c => c.LoginProviderId == loginProviderId)))
                    throw VmoExceptionFactory.VMO60369_VmoServerServiceException();
            }

            using (var registeredClaimComponent = requestContext.CreateRegisteredClaimComponent())
            {
                // Any registered claim defined for this provider also blocks deletion, with
                // VMO60368. Both checks come before the lookup and delete, so nothing is removed
                // while references remain.
                if (registeredClaimComponent.QueryIdsByLoginProvider(loginProviderId).Any())
                    throw VmoExceptionFactory.VMO60368_VmoServerServiceException();
            }

            LoginProviderData loginProvider;
            using (ILoginProviderIdpComponent idpComponent = requestContext.GetService<IdpClientService>().CreateLoginProviderIdpComponent())
            {
                try
                {
                    // The provider is read before deletion so its name is still available for the
                    // audit entry. A missing provider is reported as VMO60365 instead of the
                    // component's own exception, and the delete is then not attempted.
                    loginProvider = idpComponent.QueryLoginProviderById(loginProviderId);
                }
                catch (ObjectNotFoundException)
                {
                    throw VmoExceptionFactory.VMO60365_ObjectNotFoundException();
                }

                idpComponent.DeleteLoginProvider(loginProviderId);
            }

            using (VmoLogManager logger = new VmoLogManager(requestContext))
            {
                // Uses the name captured before DeleteLoginProvider ran.
                logger.LogEntryAuditLogger.AuditLoginProviderDeleted(loginProviderId, loginProvider.Name, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }
        }
    }
}
