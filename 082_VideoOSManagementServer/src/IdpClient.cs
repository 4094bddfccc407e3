using System;
using System.Collections.Generic;
using System.Linq;

using VideoOS.IdentityServer.Common;
using VideoOS.Management.Server.Log;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Provides services to create, update and delete IDP client definitions.
    /// </summary>
    internal static class IdpClient
    {
        /// <summary>
        /// List of well known clients settings
        /// </summary>
        public static class WebClientValues
        {
            /// <summary>
            /// clientId = VmsWebClient
            /// </summary>
            public const string ClientId = "VmsWebClient";

            /// <summary>
            /// clientName = VmsWebClient
            /// </summary>
            public const string ClientName = "VmsWebClient";

            /// <summary>
            /// scopes = "managementserver","openid", "profile", "offline_access", "email"
            /// </summary>
            public static string[] Scopes = new string[] { "managementserver", "openid", "profile", "offline_access", "email" };
        }

        /// <summary>
        /// Query all available Client in VMS.
        /// </summary>
        /// <param name="requestContext"></param>
        /// <returns></returns>
        public static IdpClientData[] QueryAll(IGeminiRequestContext requestContext)
        {
            // Reading the client list needs only GENERIC_READ; nothing here is changed, so no
            // audit entry is written.
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "GENERIC_READ");

            var config = Config.Instance;
            // The identity service address comes from the AuthorizationServerUri app setting and
            // falls back to the local /idp path on port 80 when the setting is absent.
            var authurl = new Uri(config.GetAppSetting("AuthorizationServerUri", "http://localhost:80/idp"));
            using (var client = new IdpRegistrationClient(authurl))
            {
                // The registration client is asynchronous, but this service contract is
                // synchronous, so the call blocks until the result arrives. ConfigureAwait(false)
                // keeps the continuation off the caller's synchronization context.
                var clients = client.GetClients().ConfigureAwait(false).GetAwaiter().GetResult();
                // Entries that come back null from the service become null elements, because
                // ConvertToIdpClientData maps null to null.
                return clients.Select(el => ConvertToIdpClientData(el)).ToArray();
            }
        }

        /// <summary>
        /// Query all available Client ids in VMS.
        /// </summary>
        /// <param name="requestContext"></param>
        /// <returns></returns>
        public static string[] QueryClientIds(IGeminiRequestContext requestContext)
        {
            // The permission check happens inside QueryAll, so this method needs GENERIC_READ as
            // well.
            var data = QueryAll(requestContext);
            return data.Select(lp => lp.ClientId.ToString()).ToArray();
        }

        /// <summary>
        /// Query IDP client information.
        /// </summary>
        /// <param name="requestContext"></param>
        /// <param name="clientId"></param>
        /// <returns></returns>
        /// <exception cref="VmoServerException"></exception>
        public static IdpClientData QueryByClientId(IGeminiRequestContext requestContext, string clientId)
        {
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "GENERIC_READ");
            // The id is checked as a name before any call is made to the identity service.
            Validation.CheckName(clientId, "clientId");

            var config = Config.Instance;
            var authurl = new Uri(config.GetAppSetting("AuthorizationServerUri", "http://localhost:80/idp"));
            using (var client = new IdpRegistrationClient(authurl))
            {
                var getModel = client.GetClient(clientId).ConfigureAwait(false).GetAwaiter().GetResult();
                // Returns null when the service answers with no model. A lookup for an unknown id
                // may instead throw from GetClient, and callers such as GetVmsWebClient catch that
                // case.
                return ConvertToIdpClientData(getModel);
            }
        }

        /// <summary>
        /// Query IDP client information.
        /// </summary>
        /// <param name="requestContext"></param>
        /// <param name="clientIds"></param>
        /// <returns></returns>
        /// <exception cref="VmoServerException"></exception>
        public static IdpClientData[] QuerysByClientIds(IGeminiRequestContext requestContext, string[] clientIds)
        {
            // Building the HashSet from a null clientIds array throws. Duplicate ids collapse into
            // one, and ids that do not exist are simply left out of the result.
            var clientIdHash = new HashSet<string>(clientIds);
            // The whole client list is fetched and then filtered here in memory, so this costs the
            // same as QueryAll no matter how many ids are asked for.
            return QueryAll(requestContext).Where(lp => clientIdHash.Contains(lp.ClientId.ToString())).ToArray();
        }

        /// <summary>
        /// Registers a client definition.
        /// <para>If uris are provided, it register a client definition for user authorization code flow otherwise client credentials flow.</para>
        /// <para>The uri used must be added to the client as redirect uri. USed by Login providers (External identity provider) that uses a specific redirect uri.</para>
        /// </summary>
        /// <param name="requestContext"></param>
        /// <param name="clientId"></param>
        /// <param name="name"></param>
        /// <param name="scopes"></param>
        /// <param name="uris"></param>
        public static void Update(IGeminiRequestContext requestContext, string clientId, string name, IEnumerable<string> scopes, IEnumerable<string> uris)
        {
            // Validation, including the ADMIN_SECURITY check, runs before any connection is
            // opened, so a rejected call changes nothing.
            UpdateValidation(requestContext, clientId, name, scopes, uris);

            var config = Config.Instance;
            var authurl = new Uri(config.GetAppSetting("AuthorizationServerUri", "http://localhost:80/idp"));
            using (var client = new IdpRegistrationClient(authurl))
            {
                // Any redirect URI at all selects the authorization code flow. Null or empty
                // selects client credentials, which registers no redirect URIs.
                if (uris != null && uris.Any())
                    client.RegisterAuthorizationCodeClient(clientId, name, scopes, uris).ConfigureAwait(false).GetAwaiter().GetResult();
                else
                    client.RegisterClient(clientId, name, scopes).ConfigureAwait(false).GetAwaiter().GetResult();
            }

            using (VmoLogManager logger = new VmoLogManager(requestContext))
            {
                // The audit entry is written only after registration succeeds, and a null list is
                // logged as empty. With no URIs this still records an empty redirect-URI set.
                logger.LogEntryAuditLogger.AuditClientRedirectUrisSet(clientId, uris ?? Enumerable.Empty<string>(), requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }
        }

        /// <summary>
        /// Param validations that throw proper messagefaults.
        /// </summary>
        /// <param name="requestContext"></param>
        /// <param name="clientId"></param>
        /// <param name="name"></param>
        /// <param name="scopes"></param>
        /// <param name="uris"></param>
        public static void UpdateValidation(IGeminiRequestContext requestContext, string clientId, string name, IEnumerable<string> scopes, IEnumerable<string> uris)
        {
            // Only clientId is required. The name may be empty, and a null scope or URI list skips
            // its check.
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "ADMIN_SECURITY");
            Validation.CheckStringNotNullOrWhiteSpace(clientId, "clientId");
            Validation.CheckName(name, "name", true);
            if (scopes != null)
                foreach (string scope in scopes)
                    Validation.CheckName(scope, "scopes");
            if (uris != null)
                foreach (string uri in uris)
                    Validation.CheckUri(uri, "uri");
        }

        private static IdpClientData ConvertToIdpClientData(VideoOS.IdentityServer.Common.Model.Responses.ClientGetModel getModel)
        {
            if (getModel is null)
                return null;

            // Null scope or redirect arrays from the service become empty collections, so callers
            // can enumerate them without checking for null.
            return new IdpClientData()
            {
                Id = getModel.Id,
                ClientId = getModel.ClientId,
                ClientName = getModel.ClientName,
                Scopes = new System.Collections.ObjectModel.Collection<string>(getModel.ClientScopes ?? Array.Empty<string>()),
                RedirectUris = new System.Collections.ObjectModel.Collection<string>(getModel.ClientRedirectUris ?? Array.Empty<string>())
            };
        }
    }
}
