/*
 * Answers enterprise-server security questions for a set of roles by looking up per-role attribute
 * values through LegacySecurityComponent, each method opening its own component on the configured
 * database connection string. Permission checks stop at the first role whose value reads True,
 * value lookups stop at the first non-empty value, and credential lookups stop at the first role
 * the user belongs to that yields credentials. Windows-account credentials are resolved by asking
 * the management server, over a VmoClient connection, for the identity behind a stored
 * distinguished name.
 */
using System;
using System.Net;
using VideoOS.Server.DataComponents.ConfigurationObjects;
using VideoOS.Management.Common;
using VideoOS.Management.VmoClient;
using Role = VideoOS.Server.DataComponents.ConfigurationObjects.Role;
using System.Diagnostics.CodeAnalysis;
using VideoOS.Server.DataComponents;

namespace VideoOS.Server
{
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Needs to be rewritten style cop clean.")]
    internal sealed class LegacySecurityManager
    {
        private static object _legacySecurityManagerLock = new object();
        private static LegacySecurityManager _legacySecurityManagerInstance;

        #region Singleton

        /// <summary>
        /// Created on first access. The null test outside the lock skips locking once the instance
        /// exists, and the test inside the lock stops two threads that both saw null from creating
        /// two instances.
        /// </summary>
        internal static LegacySecurityManager Instance
        {
            get
            {
                if (_legacySecurityManagerInstance == null)
                {
                    lock (_legacySecurityManagerLock)
                    {
                        if (_legacySecurityManagerInstance == null)
                        {
                            _legacySecurityManagerInstance = new LegacySecurityManager();
                        }
                    }
                }
                return _legacySecurityManagerInstance;
            }
        }

        #endregion

        /// <summary>
        /// Does the role have the needed permission for the enterprise server?
        /// </summary>
        /// <param name="attributeName">Attribute name to look up</param>
        /// <param name="enterpriseServerId">Enterprise server ID</param>
        /// <param name="roles">Roles to check permissions for</param>
        /// <returns>If the roles has permission</returns>
        internal static bool HasEnterpriseServerPermission(string attributeName, Guid enterpriseServerId, Role[] roles)
        {
            // Every role lookup goes through LegacySecurityComponent.GetEnterpriseServerValue,
            // which throws when a role has no row or more than one row, so one such role ends the
            // check with an exception rather than false.
            using (LegacySecurityComponent legacySecurityComponent = new LegacySecurityComponent(ServerConfig.Instance.DatabaseConnectionString))
            {

                foreach (Role role in roles)
                {
                    string attributeValue = legacySecurityComponent.GetEnterpriseServerValue(role.Id, attributeName, enterpriseServerId);
                    // Only the value True, in any letter case, grants permission. Null, empty or
                    // any other text moves on to the next role, and an empty roles array returns
                    // false.
                    if ((attributeValue != null) && (String.Equals(attributeValue, "True", StringComparison.OrdinalIgnoreCase)))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Get the value for a given enterprise server attribute returning the 
        /// first non-empty value found in the roles given.
        /// </summary>
        /// <param name="attributeName"></param>
        /// <param name="enterpriseServerId"></param>
        /// <param name="roles"></param>
        /// <returns></returns>
        internal static string GetEnterpriseServerValue(string attributeName, Guid enterpriseServerId, Role[] roles)
        {
            // Starts empty so an empty roles array returns string.Empty. Otherwise, when no role
            // has a non-empty value, the last role's value is returned, which may be null or
            // empty.
            string attributeValue = string.Empty;

            using (LegacySecurityComponent legacySecurityComponent = new LegacySecurityComponent(ServerConfig.Instance.DatabaseConnectionString))
            {
                foreach (Role role in roles)
                {
                    attributeValue = legacySecurityComponent.GetEnterpriseServerValue(role.Id, attributeName, enterpriseServerId);
                    if (!string.IsNullOrEmpty(attributeValue))
                    {
                        return attributeValue;
                    }
                }
            }
            return attributeValue;
        }

        /// <summary>
        /// Get the authentication credentials read from the database
        /// </summary>
        /// <param name="roleId">The role ID to gather the credentials for</param>
        /// <param name="enterpriseServerId">The enterprise server ID to gather the value for</param>
        /// <param name="enterpriseServerAddress">The enterprise server address used to check credentials if Basic authentication is being used</param>
        /// <returns>Credentials that can be used for Enterprise server connections.</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Needs to be rewritten style cop clean.")]
        private static ICredentials GetEnterpriseServerCredentials(Guid roleId, Guid enterpriseServerId, string enterpriseServerAddress)
        {
            using (LegacySecurityComponent legacySecurityComponent = new LegacySecurityComponent(ServerConfig.Instance.DatabaseConnectionString))
            {
                string authenticationType = legacySecurityComponent.GetEnterpriseServerValue(roleId, "ENTERPRISESERVERAUTHENTICATION", enterpriseServerId);

                // The comparison is case-sensitive, so only exactly Basic takes this branch.
                // Anything else, including null, falls through to the Windows-account lookup.
                if (authenticationType == "Basic")
                {
                    CredentialCache credCache = new CredentialCache();
                    string userName = legacySecurityComponent.GetEnterpriseServerValue(roleId, "ENTERPRISESERVERUSERNAME", enterpriseServerId);
                    string password = legacySecurityComponent.GetEnterpriseServerValue(roleId, "ENTERPRISESERVERPASSWORD", enterpriseServerId);
                    // The credential applies only to the Basic scheme at this address. new Uri
                    // throws if enterpriseServerAddress is null or is not an absolute URI.
                    credCache.Add(new Uri(enterpriseServerAddress), "Basic", new NetworkCredential(userName, password));
                    return credCache;
                }

                // The Windows password is read before the name is checked, so both attribute rows
                // must exist even when the name turns out to be empty.
                string windowsName = legacySecurityComponent.GetEnterpriseServerValue(roleId, "ENTERPRISESERVERWINDOWSACCOUNTNAME", enterpriseServerId);
                string windowsPassword = legacySecurityComponent.GetEnterpriseServerValue(roleId, "ENTERPRISESERVERWINDOWSACCOUNTPASSWORD", enterpriseServerId);

                if (!string.IsNullOrEmpty(windowsName))
                {
                    // The stored name is treated as a distinguished name and resolved through the
                    // management server into an account name and domain.
                    Identity identity = ReadIdentityFromSource(windowsName);
                    if (identity == null)
                    {
                        throw new Exception("Error retrieving credentials from server");
                    }

                    NetworkCredential newCredentials = new NetworkCredential(identity.AccountName, windowsPassword, identity.Domain);
                    return newCredentials;
                }
            }

            return null;
        }

        /// <summary>
        /// Get the working user authentication credentials 
        /// relevant to the currently running service user and context.
        /// </summary>
        internal ICredentials GetEnterpriseServerCredentials(string userSid, Guid enterpriseServerId, string enterpriseServerAddress)
        {
            // Every role in the system is queried, then filtered by whether userSid is a member
            // according to IdentityCache. The first member role that yields credentials wins, and
            // null is returned if none does.
            Role[] roles = Role.QueryRoles();
            foreach (Role role in roles)
            {
                if (IdentityCache.IsMember(userSid, role.Id.ToString()))
                {
                    ICredentials enterpriseServerCredentials = GetEnterpriseServerCredentials(role.Id, enterpriseServerId, enterpriseServerAddress);
                    if (enterpriseServerCredentials != null)
                    {
                        return enterpriseServerCredentials;
                    }
                }
            }

            return null;
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Needs to be rewritten style cop clean.")]
        internal static Identity ReadIdentityFromSource( string distinguishedName)
        {
            // Opens a connection to the server name and port from the VMO communication
            // configuration for this one lookup. Both the connection and the client are disposed
            // when the method returns.
            using (ServerConnection serverConnection = new ServerConnection(ServerConfig.Instance.VmoCommunicationConfiguration.ServerName))
            {
                serverConnection.ServerPort = ServerConfig.Instance.VmoCommunicationConfiguration.Port;
                using (VmoClient vmoClient = new VmoClient(serverConnection))
                {
                    // Searches by distinguished name. The returned Identity may be null, which the
                    // credential path turns into an exception.
                    return vmoClient.ManagementServer.SecuritySection.ReadIdentityFromSource(SearchFactor.DistinguishedName, distinguishedName);
                }
            }
        }
    }
}
