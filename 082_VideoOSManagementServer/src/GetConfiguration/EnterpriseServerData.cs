/*
 * Reads enterprise server records and builds network credentials for calling a given enterprise
 * server. QueryEnterpriseServers returns all servers from query_enterprise_servers.
 * GetEnterpriseServerCredentials reads security attributes for one role and server, one at a time
 * and all on one component, through GetEnterpriseServerSecurityConfiguration. From these it builds
 * either Basic HTTP credentials or credentials for a Windows account resolved through
 * IdentityAccessor. A missing setting at any step makes it return null rather than partial
 * credentials.
 */
using System;
using System.Data.SqlClient;
using VideoOS.Management.Common;
using System.Collections.Generic;
using IdentityAccessor = VideoOS.Management.Server.IdentityAccessor;
using VideoOS.Management.Server.GetConfiguration.Security;
using System.Net;
using VideoOS.Management.Server.Security;

namespace VideoOS.Management.Server.GetConfiguration
{
    /// <summary>
    /// Enterprise Server data query
    /// </summary>
    internal sealed class EnterpriseServerData
    {
        /// <summary>
        /// Id stays a string here, unlike the Guid ids of the device queries.
        /// </summary>
        public String Id { get; private set; }
        public String Name { get; private set; }
        public String Address { get; private set; }
        public DateTime LastModified { get; private set; }

        #region Query methods

        /// <summary>
        /// Queries the enterprise servers.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <returns>The enterprise servers.</returns>
        internal static EnterpriseServerData[] QueryEnterpriseServers(IGeminiRequestContext requestContext)
        {
            using (EnterpriseServerDataComponent component = new EnterpriseServerDataComponent(requestContext.GetDatabaseSettings().ConnectionString))
            {
                return component.QueryEnterpriseServers();
            }
        }

        /// <summary>
        /// Gets the enterprise server credentials.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="roleId">The role id.</param>
        /// <param name="enterpriseServerId">The enterprise server id.</param>
        /// <param name="enterpriseServerAddress">The enterprise server address.</param>
        /// <returns>The credentials, or null if none are configured.</returns>
        internal static ICredentials GetEnterpriseServerCredentials(IGeminiRequestContext requestContext, System.Guid roleId, System.Guid enterpriseServerId, String enterpriseServerAddress)
        {
            using (EnterpriseServerDataComponent component = new EnterpriseServerDataComponent(requestContext.GetDatabaseSettings().ConnectionString))
            {
                // check to see if we are using basic authentication, create a special credential from stored value
                String enterpriseServerAuthentication = component.GetEnterpriseServerSecurityConfiguration(roleId, "ENTERPRISESERVERAUTHENTICATION", enterpriseServerId);
                if (enterpriseServerAuthentication == "Basic")
                {
                    //basic http authentication
                    CredentialCache cache = new CredentialCache();
                    String username = component.GetEnterpriseServerSecurityConfiguration(roleId, "ENTERPRISESERVERUSERNAME", enterpriseServerId);
                    if (String.IsNullOrEmpty(username))
                        return null;
                    String password = component.GetEnterpriseServerSecurityConfiguration(roleId, "ENTERPRISESERVERPASSWORD", enterpriseServerId);
                    if (String.IsNullOrEmpty(password))
                        return null;
                    // The cache entry is keyed by the server address and the Basic scheme name.
                    // new Uri throws UriFormatException if the address is not an absolute URI.
                    cache.Add(new System.Uri(enterpriseServerAddress), enterpriseServerAuthentication, new NetworkCredential(username, password));
                    return cache;
                }
                else //windows security
                {
                    // check if the account username/password are configured, if not no credentials are returned
                    String accountName = component.GetEnterpriseServerSecurityConfiguration(roleId, "ENTERPRISESERVERWINDOWSACCOUNTNAME", enterpriseServerId);
                    if (String.IsNullOrEmpty(accountName))
                        return null;
                    String accountPassword = component.GetEnterpriseServerSecurityConfiguration(roleId, "ENTERPRISESERVERWINDOWSACCOUNTPASSWORD", enterpriseServerId);
                    if (String.IsNullOrEmpty(accountPassword))
                        return null;

                    // we need to extract the username/account name from the string, because could optionally be prefixed by domain name
                    String accountSid = IdentityAccessor.GetSidBySearchFactor(requestContext, SearchFactor.AccountName, accountName);
                    if (accountSid == null)
                        return null;
                    VideoOS.Management.Common.Identity identity = IdentityAccessor.ReadIdentityFromSource(requestContext, accountSid);
                    // Casting to object forces a plain reference test for null, bypassing any ==
                    // operator that Identity might overload.
                    if ((object)identity == null)
                        return null;

                    return new NetworkCredential(identity.AccountName, accountPassword, identity.Domain);
                }
            }
        }

        #endregion

        #region Workflow access methods

        private sealed class EnterpriseServerDataComponent : VmoResourceComponent
        {
            internal EnterpriseServerDataComponent(string connectionString)
                : base(connectionString)
            {
            }

            internal EnterpriseServerData[] QueryEnterpriseServers()
            {
                this.PrepareStoredProcedure("query_enterprise_servers");

                SqlDataReader reader = this.ExecuteReader();

                List<EnterpriseServerData> esList = new List<EnterpriseServerData>();
                while (reader.Read())
                {
                    esList.Add(EnterpriseServerDataColumns.Bind(reader));
                }

                if (reader.NextResult())
                {
                    throw new DatabaseConfigExtraRowsException();
                }

                return esList.ToArray();
            }

            /// <summary>
            /// Looks up one security attribute value for the role and server. It returns null when
            /// the procedure returns no row and the attribute_value of the single row otherwise,
            /// and it throws SecurityDatabaseConfigExtraRowsException when a second row follows.
            /// Unlike the list queries, it checks for extra rows in the same result set, not for
            /// another result set.
            /// </summary>
            internal string GetEnterpriseServerSecurityConfiguration(Guid roleId, string attributeName, Guid enterpriseServerId)
            {
                this.PrepareStoredProcedure("security_legacy_GetEnterpriseServerValue");

                // Parameters are bound after PrepareStoredProcedure.
                // GetEnterpriseServerCredentials calls this method up to three times on one
                // component, and each call prepares the procedure again.
                this.BindGuidType("@IDRole", roleId);
                this.BindNameType("@IDSecurityAttribute", attributeName);
                this.BindGuidType("@IDEnterpriseServer", enterpriseServerId);

                SqlDataReader reader = this.ExecuteReader();

                if (!reader.Read())
                {
                    return null;
                }

                String value = EnterpriseServerSecurityConfigurationColumns.Bind(reader);

                // throw extra rows exception if additional rows
                if (reader.Read())
                {
                    throw new SecurityDatabaseConfigExtraRowsException();
                }

                return value;
            }

            #region Generic Data Bind Methods

            private static class EnterpriseServerDataColumns
            {
                internal static EnterpriseServerData Bind(SqlDataReader reader)
                {
                    // Maps one query_enterprise_servers row; Id comes from the column
                    // IDEnterpriseServer.
                    return new EnterpriseServerData
                    {
                        Id = EnterpriseServerDataColumns.ID.GetString(reader),
                        Name = EnterpriseServerDataColumns.Name.GetString(reader),
                        Address = EnterpriseServerDataColumns.Address.GetString(reader),
                        LastModified = EnterpriseServerDataColumns.LastModified.GetDateTime(reader)
                    };
                }

                private static SqlColumnBinder ID = new SqlColumnBinder("IDEnterpriseServer");
                private static SqlColumnBinder Name = new SqlColumnBinder("Name");
                private static SqlColumnBinder Address = new SqlColumnBinder("Address");
                private static SqlColumnBinder LastModified = new SqlColumnBinder("LastModified");
            }

            private static class EnterpriseServerSecurityConfigurationColumns
            {
                internal static string Bind(SqlDataReader reader)
                {
                    return EnterpriseServerSecurityConfigurationColumns.AttributeValue.GetString(reader, true);
                }

                /// <summary>
                /// This is the only column the attribute lookup reads.
                /// </summary>
                private static SqlColumnBinder AttributeValue = new SqlColumnBinder("attribute_value");
            }
            #endregion
        }

        #endregion
    }
}
