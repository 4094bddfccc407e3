using System;
using System.Security.Principal;
using System.Data;
using System.Text;
using System.Collections.Generic;
using VideoOS.Utilities.Database;
using VideoOS.Management.Common;
using System.Globalization;
using VideoOS.Server.Admin.Properties;
using System.Net.NetworkInformation;

namespace VideoOS.Server.Admin.Utilities
{
    /// <summary>
    /// Utilities for database
    /// </summary>
    internal sealed class DatabaseUtils : ServerAdminResourceComponent
    {
        #region Class obj members

        private SqlConnectionHelper _connectionHelper;

        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the DatabaseUtils class.
        /// </summary>
        /// <param name="connectionHelper">sql connection helper.</param>
        internal DatabaseUtils(SqlConnectionHelper connectionHelper)
            : base(connectionHelper.SqlConnectionManager)
        {
            this._connectionHelper = connectionHelper;
        }

        #endregion

        #region Set up accounts for SQL server and config database

        /// <summary>
        /// This function will create a login for the given account
        /// </summary>
        /// <param name="accountName">Account name.</param>
        internal void CreateLogin(string accountName)
        {
            // A null sid is sent as a nullable parameter, so for an account that does not resolve,
            // the existence test matches no login and a new login is attempted by name.
            string sid = GetSidFromAccountName(accountName);
            StringBuilder sb = new StringBuilder();

            // The script below will test for the existence of login with the given Sid.  If there
            // is a login for that SID, it wil do nothing.  If not, it will create new login.
            sb.AppendFormat(CultureInfo.InvariantCulture, "IF NOT EXISTS(SELECT [name] FROM sys.syslogins WHERE dbo.fn_SIDToString([Sid]) = @sid) ");
            sb.AppendFormat(CultureInfo.InvariantCulture, "BEGIN ");
            // The name is bracketed after doubling every "]", so a name such as a]b becomes [a]]b]
            // and cannot end the identifier early; CREATE LOGIN takes no parameter for the name.
            sb.AppendFormat(CultureInfo.InvariantCulture, "    CREATE LOGIN [{0}] FROM WINDOWS ", QuoteIdentifier(accountName));
            sb.AppendFormat(CultureInfo.InvariantCulture, "END ");

            this.PrepareSqlBatch();
            this.AddStatement(sb.ToString());
            // @accountName is bound although this batch never refers to it; the check uses only
            // @sid.
            this.BindString("@accountName", accountName, 256, false, System.Data.SqlDbType.NVarChar);
            this.BindString("@sid", sid, 256, true, System.Data.SqlDbType.NVarChar);
            this.ExecuteNonQuery();
        }

        /// <summary>
        /// Remove the database login.
        /// </summary>
        /// <param name="accountName">Account name.</param>
        internal void RemoveLogin(string accountName)
        {
            StringBuilder sb = new StringBuilder();

            // The script below will test for the login existence.
            // If the login exists, it will remove it.
            sb.AppendFormat(CultureInfo.InvariantCulture, "IF EXISTS(SELECT [name] FROM sys.syslogins WHERE [name] = @accountName) ");
            sb.AppendFormat(CultureInfo.InvariantCulture, "BEGIN ");
            // DROP LOGIN goes through the same "]" doubling as CREATE LOGIN, because the login
            // name cannot be a parameter here.
            sb.AppendFormat(CultureInfo.InvariantCulture, "    DROP LOGIN [{0}]", QuoteIdentifier(accountName));
            sb.AppendFormat(CultureInfo.InvariantCulture, "END ");

            this.PrepareSqlBatch();
            this.AddStatement(sb.ToString());
            this.BindString("@accountName", accountName, 256, false, System.Data.SqlDbType.NVarChar);
            this.ExecuteNonQuery();
        }

        /// <summary>
        /// This function will change the database owner to new user.
        /// </summary>
        internal bool SetDatabaseOwner(string databaseName, string accountName)
        {
            // Script to change database owner
            this.PrepareSqlBatch();
            // Both names are bracketed after escaping, because ALTER AUTHORIZATION takes neither
            // the database nor the principal as a parameter.
            this.AddStatement(FormattableString.Invariant($"ALTER AUTHORIZATION ON DATABASE::[{QuoteIdentifier(databaseName)}] TO [{QuoteIdentifier(accountName)}]"));

            // This statement would throw an VideoOS.Utilities.Database.DatabaseException
            // if the SqlUser already has DbOwner previlleges
            try
            {
                // ALTER AUTHORIZATION returns no result set, so resultObj is normally null and the
                // method returns true; false comes only from a scalar equal to 1.
                object resultObj = this.ExecuteScalar();
                return resultObj == null || (Int32)resultObj != 1;
            }
            catch (DatabaseException e)
            {
                // An error occurred that might be in the context of the current task.
                if (15110 != e.Number) throw;
                //
                // No encapsulating exception because we want the db exception for troubleshooting.
            }

            // This is reached only after the 15110 error was swallowed, and it counts as success.
            return true;
        }

        /// <summary>
        /// Sets the database login.
        /// </summary>
        /// <param name="newAccount">New account.</param>
        internal void SetDatabaseAccount(AccountInfo newAccount)
        {
            string databaseAccount = null;
            try
            {
                // for localsystem, networkservice, and localservice account, this calls converts the name to the machine name\account appropriate to Microsoft SQL Server
                // for a domain account it returns as is. need not to change

                bool isRemoteServer = !_connectionHelper.IsDbServerLocal();
                // The login name depends on where SQL Server runs. Built-in accounts are mapped to
                // a machine-qualified name, and a domain account is passed through unchanged.
                databaseAccount = newAccount.GetDatabaseAccount(isRemoteServer);


                // This will create a SQL login.  In order to create a new account, a new login needs to be created.
                try
                {
                    CreateLogin(databaseAccount);
                }
                catch (Exception ex)
                {
                    // Any failure to create the login is rewrapped with the data source name. The
                    // inner exception is dropped, and only its message is kept.
                    throw new ServerAdminException(string.Format(CultureInfo.CurrentCulture,
                                    Resources.FailedToCreateLogin, databaseAccount, _connectionHelper.GetDataSourceName(), ex.Message));
                }

                // SQL user has already existed due to replication installation.
                // We need to set it to DbOwner.
                if (SetDatabaseOwner(_connectionHelper.GetDatabaseName(), databaseAccount) == false)
                {
                    // When SetDatabaseOwner returns false, it is turned into an exception so that
                    // callers see a single failure path.
                    throw new ServerAdminException(string.Format(CultureInfo.CurrentCulture,
                        Resources.FailedToSetDatabaseOwner, databaseAccount, this._connectionHelper.GetDatabaseName()));
                }
            }
            catch (DatabaseException e)
            {
                // This isn't an encapsulating exception because we want the db exception for troubleshooting.
                throw new ServerAdminException(string.Format(CultureInfo.CurrentCulture,
                    Resources.FaultToConfigureDatabaseAccount, newAccount.AccountName,
                    this._connectionHelper.GetDataSourceName(), e.Message), e);
            }
        }

        /// <summary>
        /// Set up ServerAdmin account.
        /// </summary>
        /// <param name="serviceAccount">Service account.</param>
        internal void SetAdminRoleAccount(AccountInfo serviceAccount)
        {
            // Every failure, including database errors, is rewrapped with the account and database
            // name, and the inner exception is dropped.
            try
            {
                // For network service, there are 2 service instances. (for CORP\servername and servername)
                // For local servicename and local system, they must be localized first 
                if (!serviceAccount.IsNetworkService)
                {
                    // For local service and local system, we need to localize the name.
                    // For network service, it stays the same name.
                    string localizedServername = serviceAccount.GetLocalizedName();
                    // Built-in accounts other than Network Service are registered under their
                    // localized name, so the lookup matches the name Windows reports on a
                    // non-English system.
                    SetServiceAccount(this._connectionHelper.GetDatabaseName(), localizedServername);
                }
                else
                {
                    // Network Service is first registered under its plain account name, and below
                    // under its remote form as well.
                    SetServiceAccount(this._connectionHelper.GetDatabaseName(), serviceAccount.AccountName);

                    try
                    {
                        // The remote form of Network Service applies only when the machine belongs
                        // to a domain, which is shown by a non-empty DomainName. A failure to read
                        // the network properties skips this step silently.
                        IPGlobalProperties globalProperties = IPGlobalProperties.GetIPGlobalProperties();
                        // If the DomainName is empty, means it does not belong to domain
                        if (globalProperties != null && !string.IsNullOrEmpty(globalProperties.DomainName))
                        {
                            string remotecredentials = AccountInfo.GetNetworkServiceRemoteCredentials();
                            SetServiceAccount(this._connectionHelper.GetDatabaseName(), remotecredentials);
                        }
                    }
                    catch (NetworkInformationException)
                    {
                    }
                }
            }
            catch (Exception e)
            {
                // This isn't an encapsulating exception because we want the db exception for troubleshooting.
                throw new ServerAdminException(string.Format(CultureInfo.CurrentCulture,
                    Resources.FailedToConfigureServiceAccount, serviceAccount.AccountName,
                    this._connectionHelper.GetDatabaseName(), e.Message));
            }
        }

        /// <summary>
        /// Creates the login, registers the account as a service account, and puts it in the
        /// administrators role. Order matters: the role step resolves the same name to a SID.
        /// </summary>
        internal void AddDatabaseAccount(AccountInfo newAccount)
        {
            //create login
            string databaseAccount = null;
            bool isRemoteServer = !_connectionHelper.IsDbServerLocal();
            databaseAccount = newAccount.GetDatabaseAccount(isRemoteServer);
            CreateLogin(databaseAccount);

            //create the user in the config database
            this.AddServiceAccount(this._connectionHelper.GetDatabaseName(), databaseAccount);
            // SetServiceAccount swallows database errors, so a member that is already assigned
            // does not stop the setup.
            this.SetServiceAccount(this._connectionHelper.GetDatabaseName(), databaseAccount);
            // When Network Service connects to a remote SQL Server, it is also added under its
            // plain account name, which gives the role both name forms.
            if (newAccount.IsNetworkService && isRemoteServer)
            {
                this.SetServiceAccount(this._connectionHelper.GetDatabaseName(), newAccount.AccountName);
            }
        }

        internal void RemoveDatabaseAccount(AccountInfo account)
        {

            string databaseAccount = null;
            //for localsystem, networkservice, and localservice account, this calls converts the name to the machine name\account,which is appropriate to SQL 2005
            //for a domain account it returns as is. need not to change

            bool isRemoteServer = !_connectionHelper.IsDbServerLocal();
            databaseAccount = account.GetDatabaseAccount(isRemoteServer);
            // Only the login is removed. Registrations added by AddServiceAccount or
            // SetServiceAccount stay in the database.
            RemoveLogin(databaseAccount);
            
        }

        /// <summary>
        /// This registers an account as a service account in the configuration database.
        /// </summary>
        /// <param name="databaseName">Database name.</param>
        /// <param name="accountName">Account name.</param>
        internal void AddServiceAccount(string databaseName, string accountName)
        {
            this.PrepareSqlBatch();
            // USE runs as a separate batch so that the following stored procedure call runs in
            // databaseName, on the shared connection.
            this.AddStatement(GetUseStatement(databaseName));
            this.ExecuteNonQuery();

            this.PrepareStoredProcedure("add_service_account");
            this.BindString("@accountName", accountName, 128, false, System.Data.SqlDbType.NVarChar);

            this.ExecuteNonQuery();
        }

        /// <summary>
        /// This set up account as db_owner role in the configuration database.
        /// </summary>
        /// <param name="configDatabase">Config database.</param>
        /// <param name="account">Account.</param>
        internal void SetServiceAccount(string configDatabase, string account)
        {
            this.PrepareSqlBatch();
            this.AddStatement(GetUseStatement(configDatabase));
            this.ExecuteNonQuery();

            // Fixed ID of the database owner role, as passed to security_add_role_member.
            Guid db_ownerid = new Guid("1f30d14b-ba91-4e8a-8838-eda17931f8fc");
            string sid = GetSidFromAccountName(account);
            // When the account name does not resolve, the SID is null and the lookup that follows
            // must return null, which ends in "Invalid sid".
            VideoOS.Management.Common.Identity identity = this.ReadIdentityFromSource(sid);

            if (identity == null)
            {
                throw new ServerAdminException("Invalid sid");
            }

            this.PrepareStoredProcedure("security_add_role_member");
            this.BindGuidType("@IDRole", db_ownerid);
            this.BindSIDType("@MemberSID", identity.Sid);
            this.BindByte("@Type", (byte)identity.Type);
            this.BindString("@DisplayName", identity.DisplayName, 512, false, System.Data.SqlDbType.NVarChar);
            this.BindString("@Description", identity.Description, 2048, true, System.Data.SqlDbType.NVarChar);
            this.BindString("@Domain", identity.Domain, 512, false, System.Data.SqlDbType.NVarChar);
            this.BindString("@AccountName", identity.AccountName, 512, false, System.Data.SqlDbType.NVarChar);
            this.BindString("@DistinguishedName", identity.DistinguishedName, 2048, false, System.Data.SqlDbType.NVarChar);
            this.BindDateTime("@CurrentUtcTime", DateTime.UtcNow);
            this.BindGuidType("@session_id", Guid.NewGuid());

            try
            {
                // Every DatabaseException is ignored here, not only the one for an existing
                // membership, so real failures in this call are hidden as well.
                this.ExecuteNonQuery();
            }
            catch (DatabaseException)
            {
                //Ignore that that it has already been assigned
            }
        }

        /// <summary>
        /// Gets the name of the use statement.
        /// </summary>
        /// <param name="databaseName">Database name.</param>
        /// <returns>The use statement by db name.</returns>
        private static string GetUseStatement(string databaseName)
        {
            return string.Format(CultureInfo.InvariantCulture, "USE [{0}] ", QuoteIdentifier(databaseName));
        }

        /// <summary>
        /// Escapes a name for use inside a bracketed SQL identifier.
        /// </summary>
        private static string QuoteIdentifier(string identifier)
        {
            // A null name passes through unchanged. Only "]" needs doubling inside a bracketed
            // identifier.
            return identifier == null ? identifier : identifier.Replace("]", "]]");
        }

        #endregion

        #region Identity Support
        /// <summary>
        /// Maps columns of the role query result to a Role. The binders are static because the
        /// column names never change.
        /// </summary>
        private static class RoleColumns
        {
            private static DatabaseColumnBinder IDRole = new DatabaseColumnBinder("IDRole");
            private static DatabaseColumnBinder Name = new DatabaseColumnBinder("Name");
            private static DatabaseColumnBinder Description = new DatabaseColumnBinder("Description");
            private static DatabaseColumnBinder Type = new DatabaseColumnBinder("Type");
            private static DatabaseColumnBinder LastModified = new DatabaseColumnBinder("LastModified");

            internal static Role Bind(DatabaseDataReader reader)
            {
                return new Role
                {
                    Id = IDRole.GetString(reader, false),
                    Name = Name.GetString(reader, false),
                    Description = Description.GetString(reader, true),
                    Type = (RoleType)Type.GetByte(reader),
                    LastModified = LastModified.GetDateTime(reader)
                };
            }
        }
        private static class RoleMemberColumns
        {
            private static DatabaseColumnBinder MemberSid = new DatabaseColumnBinder("SID");

            internal static string Bind(DatabaseDataReader reader)
            {
                return MemberSid.GetString(reader, false);
            }
        }

        /// <summary>
        /// Returns null when no row matches, and only the first row is read.
        /// </summary>
        internal Role QueryRoleByName(string name)
        {
            this.PrepareStoredProcedure("security_query_role_by_name");
            this.BindNameType("@Name", name);

            DatabaseDataReader reader = this.ExecuteReader();

            if (!reader.Read())
            {
                return null;
            }

            return RoleColumns.Bind(reader);
        }

        internal Role QueryRoleById(string roleId)
        {
            this.PrepareStoredProcedure("security_query_role_by_id");
            // roleId must be a GUID string, and new Guid throws FormatException otherwise.
            this.BindGuidType("@IDRole", new Guid(roleId));

            DatabaseDataReader reader = this.ExecuteReader();

            if (!reader.Read())
            {
                return null;
            }

            return RoleColumns.Bind(reader);
        }

        internal string[] QueryRoleMembers(string roleId)
        {
            this.PrepareStoredProcedure("security_query_role_members");
            // Only members added directly are returned. Members added dynamically are excluded by
            // the flag below.
            this.BindGuidType("@IDRole", new Guid(roleId), false);
            this.BindBoolean("@IncludeDynamicallyAddedIdentities", false);

            DatabaseDataReader reader = this.ExecuteReader();
            List<string> members = new List<string>();

            while (reader.Read())
            {
                members.Add(RoleMemberColumns.Bind(reader));
            }

            return members.ToArray();
        }

        /// <summary>
        /// Despite the parameter name, any SID string is accepted. Only role SIDs are looked up in
        /// the database, and other SIDs are passed on with a null role and no members.
        /// </summary>
        internal Identity ReadIdentityFromSource(string roleId)
        {
            Role role = null;
            string[] members = new string[0];

            if (SidUtility.IsRoleIdentity(roleId))
            {
                role = this.QueryRoleById(roleId);

                if (role == null)
                {
                    // A role SID with no matching role gives null, which callers treat as an
                    // invalid identity.
                    return null;
                }

                members = this.QueryRoleMembers(roleId);
            }

            return IdentityAccessor.ReadIdentityFromSource(roleId, role, members);
        }

        /// <summary>
        /// Gets a sid from an account name.  If the account does not exist, null is returned.
        /// </summary>
        internal string GetSidFromAccountName(string name)
        {
            // Parse name to determine how to search.
            string authority, accountName;
            bool isGuid;

            // isGuid marks a name that refers to a database role rather than a Windows account.
            IdentityAccessor.ParseIdentityName(name, out authority, out accountName, out isGuid);

            try
            {
                if (isGuid)
                {
                    // Handle roles.
                    try
                    {
                        Role role = this.QueryRoleByName(accountName);

                        if (role != null)
                        {
                            return role.Id;
                        }
                        else
                        {
                            // A role name that is not found gives null, which is the same result
                            // as an account that does not resolve.
                            return null;
                        }
                    }
                    catch (DatabaseException)
                    {
                        // An error occurred that might be in the context of the current task.
                        // This isn't an encapsulating exception because we want the db exception for troubleshooting.
                        return null;
                    }
                }
                else
                {
                    // Normalize name.
                    NTAccount searchAccount;

                    if (IdentityAccessor.IsLocalDomain(authority))
                    {
                        if (authority.Equals(accountName, StringComparison.OrdinalIgnoreCase))
                        {
                            // A name equal to the computer name would resolve to the machine
                            // account itself, so it is rejected here instead of being mapped to an
                            // unexpected SID.
                            throw new ServerAdminException("The user name may not be the same as the computer name.");
                        }

                        // The authority is what NTAccount searches by default if the name is not full.
                        searchAccount = new NTAccount(accountName);
                    }
                    else
                    {
                        // Make sure name is full.
                        searchAccount = new NTAccount(string.Format(CultureInfo.InvariantCulture, "{0}\\{1}", authority, accountName));
                    }

                    // Find identity by form full (authority\name).
                    return searchAccount.Translate(typeof(SecurityIdentifier)).Value;
                }
            }
            catch (ArgumentException)
            {
                // ignore the error
                return null;
            }
            catch (IdentityNotMappedException)
            {
                // This exception (returned from Translate()) is a subtype of SystemException
            }
            catch (SystemException)
            {
                // Other system failures reach the caller.
                throw;
            }

            return null;
        }

        #endregion
    }
}
