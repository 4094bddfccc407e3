/*
 * Makes a Windows account the owner of a SQL Server database. SetDatabaseOwner works out the
 * account name the server will see, creates a Windows login for it if no matching login exists,
 * then maps it to a database user in db_owner. Each step builds a T-SQL batch as text and runs it
 * on a new connection from the connection manager. The batch matches either on the login name or
 * on the SID as rendered by fn_SIDToString in the given schema. Errors are logged and rethrown.
 */
using System;
using System.Data.Common;
using System.Security.Principal;
using System.Text;
using Microsoft.Extensions.Logging;
using VideoOS.Utilities.Database;

namespace VideoOS.Utilities.Database.Authentication
{
    /// <summary>
    /// A handler class to be used to perform maintenance routines on a MS SQL Server
    /// </summary>
    public class AuthenticationHandler
    {
        /// <summary>
        /// Supplies a new connection for each batch, and the database name that
        /// ExecuteAddUserToDbOwner switches to.
        /// </summary>
        private readonly ISqlConnectionManager _connectionManager;
        private readonly ILogger _logger;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="connectionManager">A class factory to fetch connections against the desired database</param>
        /// <param name="logger">An ILogger instance</param>
        public AuthenticationHandler(ISqlConnectionManager connectionManager, ILogger logger)
        {
            _connectionManager = connectionManager;
            _logger = logger;
        }

        /// <summary>
        /// Query a user account's SID from the running OS
        /// </summary>
        /// <param name="accountName">The account name to query the SID from</param>
        /// <param name="logger">An ILogger instance</param>
        /// <returns>The account name's SID value</returns>
        public static string GetSidFromAccountName(string accountName, ILogger logger)
        {
            logger.LogDebug("AuthenticationHandler.GetSidFromAccountName");
            try
            {
                var account = new NTAccount(accountName);
                // The lookup runs on this machine's OS, so the SID is the one this machine
                // resolves. Translate throws when the name cannot be mapped.
                var sid = (SecurityIdentifier)account.Translate(typeof(SecurityIdentifier));
                return sid.Value;
            }
            catch (Exception ex)
            {
                logger.LogError("{ClassName}.{MethodName}: encountered an error: {Exception}", nameof(AuthenticationHandler), nameof(GetSidFromAccountName), ex);
                // A bare throw rethrows the original exception with its stack trace, after
                // logging.
                throw;
            }
        }

        /// <summary>
        /// Create a login in the database using the account name
        /// </summary>
        /// <param name="accountName">The account name to query</param>
        public void CreateLogin(string accountName)
        {
            _logger.LogDebug("AuthenticationHandler.CreateLogin: using account name.");
            // The name is matched as a quoted literal with single quotes doubled, so O'Neil
            // becomes 'O''Neil'.
            ExecuteCreateLogin(accountName, $"[name] = '{EscapeLiteral(accountName)}'");
        }

        /// <summary>
        /// Create a login in the database using the Account SID and DB schema
        /// </summary>
        /// <param name="accountName">The account name to query</param>
        /// <param name="dbSchema">The DB schema</param>
        public void CreateLogin(string accountName, string dbSchema)
        {
            _logger.LogDebug("AuthenticationHandler.CreateLogin: using SID.");
            var sid = GetSidFromAccountName(accountName, _logger);
            // Compares each login's binary [Sid], rendered as text by the schema's fn_SIDToString,
            // against the string SID from GetSidFromAccountName.
            ExecuteCreateLogin(accountName, $"[{EscapeIdentifier(dbSchema)}].[fn_SIDToString]([Sid]) = '{sid}'");
        }

        /// <summary>
        /// Add an account to the dbOwner role using account name
        /// </summary>
        /// <param name="accountName">The account name to query</param>
        /// <param name="userName">The DB user name</param>
        public void AddUserToDbOwner(string accountName, string userName)
        {
            _logger.LogDebug("AuthenticationHandler.AddUserToDbOwner: using account name.");
            // sl is the alias ExecuteAddUserToDbOwner gives to sys.syslogins.
            ExecuteAddUserToDbOwner(accountName, userName, $"[sl].[Name] = '{EscapeLiteral(accountName)}'");
        }

        /// <summary>
        /// Add an account to the dbOwner role using account SID and DB schema
        /// </summary>
        /// <param name="accountName">The account name to query</param>
        /// <param name="userName">The DB user name</param>
        /// <param name="dbSchema">The DB schema</param>
        public void AddUserToDbOwner(string accountName, string userName, string dbSchema)
        {
            _logger.LogDebug("AuthenticationHandler.AddUserToDbOwner");
            var sid = GetSidFromAccountName(accountName, _logger);
            ExecuteAddUserToDbOwner(accountName, userName, $"[{EscapeIdentifier(dbSchema)}].[fn_SIDToString](sl.[Sid]) = '{sid}'");
        }

        /// <summary>
        /// Get the SQL server host name
        /// </summary>
        public string GetServerHostName()
        {
            using (var connection = _connectionManager.GetSqlConnection())
            using (var command = connection.CreateCommand())
            {
                // MachineName is the Windows host the server runs on, not the instance name.
                command.CommandText = "SELECT SERVERPROPERTY('MachineName');";
                // The pattern only matches a non-null string, so a null or DBNull result falls
                // through to the exception.
                if (command.ExecuteScalar() is string hostName)
                {
                    return hostName;
                }
                throw new ArgumentException("Could not resolve SQL server host name");
            }
        }

        /// <summary>
        /// serviceAccount is ignored when isNetworkService is true. computerDomain is only used for
        /// NetworkService against a remote server. canUseSid asks for SID matching, but remapping a
        /// local account can turn it off.
        /// </summary>
        public void SetDatabaseOwner(string serviceAccount, string computerDomain, string dbSchema, bool isNetworkService, bool canUseSid)
        {
            string accountName;

            var serverHostName = GetServerHostName();
            // GetServerHostName throws rather than returning null, so only an empty name counts as
            // local here. Otherwise both host names are resolved through DNS and compared.
            var isLocalDbServer = string.IsNullOrEmpty(serverHostName) || DomainHelper.IsDbServerLocal(serverHostName);
            var useSid = canUseSid;

            if (isNetworkService)
            { 
                // Against a remote server, NetworkService acts as the computer account: domain
                // CORP on machine VMS1 gives CORP\VMS1$.
                accountName = DomainHelper.GetNetworkServiceAccountName(!isLocalDbServer, computerDomain);
            }
            else
            {
                accountName = serviceAccount;
                if (!isLocalDbServer)
                {
                    // A local account is renamed under the server's host, e.g. VMS1\svc with
                    // server SQL1 becomes SQL1\svc. SID matching is dropped because a SID looked
                    // up here would belong to this machine's account.
                    if (DomainHelper.IsLocalUser(accountName))
                    {
                        accountName = DomainHelper.GetRemoteAccountNameForLocalUser(serverHostName, accountName);
                        useSid = false;
                    }
                    else
                    {
                        // IsLocalUser compares against the fully qualified translated name, so a
                        // bare name like svc is retried as VMS1\svc.
                        var localAccountName = Environment.MachineName + @"\" + accountName;
                        if (DomainHelper.IsLocalUser(localAccountName))
                        {
                            accountName = DomainHelper.GetRemoteAccountNameForLocalUser(serverHostName, localAccountName);
                            useSid = false;
                        }
                    }
                }
            }
            _logger.LogInformation("{MethodName}(): Account name was translated to public account name: '{AccountName}'", nameof(SetDatabaseOwner), accountName);

            // The same flag drives both steps, so the login and the user are matched the same way.
            if (useSid)
            {
                CreateLogin(accountName, dbSchema);
            }
            else
            {
                CreateLogin(accountName);
            }
            _logger.LogInformation("{MethodName}(): created login for user {AccountName}", nameof(SetDatabaseOwner), accountName);

            if (useSid)
            {
                // The database user is given the same name as the login.
                AddUserToDbOwner(accountName, accountName, dbSchema);
            }
            else
            {
                AddUserToDbOwner(accountName, accountName);
            }
            _logger.LogInformation("{MethodName}(): user {AccountName} added and given DB owner role membership", nameof(SetDatabaseOwner), accountName);
        }

        /// <summary>
        /// comparisonString goes into the batch unchanged, so callers escape what they put in it.
        /// IF NOT EXISTS makes repeat calls skip an existing login instead of failing.
        /// </summary>
        private void ExecuteCreateLogin(string accountName, string comparisonString)
        {
            var commandString = new StringBuilder();
            commandString.AppendLine($"IF NOT EXISTS(SELECT [name] FROM [sys].[syslogins] WHERE {comparisonString})");
            commandString.AppendLine($"BEGIN");
            // The login name is bracketed with any ] doubled, so a name containing ] stays one
            // identifier.
            commandString.AppendLine($"    CREATE LOGIN [{EscapeIdentifier(accountName)}] FROM WINDOWS");
            commandString.AppendLine($"END ");

            try
            {
                using (var connection = _connectionManager.GetSqlConnection())
                using (var command = connection.CreateCommand(commandString.ToString()))
                {
                    command.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                // Logged under CreateLogin, the public entry point, and rethrown.
                _logger.LogError("{ClassName}.{MethodName}: encountered an error: {Exception}", nameof(AuthenticationHandler), nameof(CreateLogin), ex);
                throw;
            }
        }

        private void ExecuteAddUserToDbOwner(string accountName, string userName, string comparisonString)
        {
            var commandString = new StringBuilder();

            // The batch switches to the managed database, so sys.sysusers and CREATE USER act
            // there and not on the connection's default database.
            commandString.AppendLine($"USE [{EscapeIdentifier(_connectionManager.DatabaseName)}]");
            commandString.AppendLine($"DECLARE @user nvarchar(128)");
            commandString.AppendLine($"SET @user = (");
            commandString.AppendLine($"    SELECT su.[Name]");
            commandString.AppendLine($"    FROM [sys].[syslogins] AS sl");
            commandString.AppendLine($"    JOIN [sys].[sysusers] AS su");
            commandString.AppendLine($"    ON sl.[Sid] = su.[Sid]");
            // The forced collation lets the login column be compared with the literal even when
            // server and database collations differ.
            commandString.AppendLine($"    WHERE {comparisonString} COLLATE DATABASE_DEFAULT)");
            // If no user is mapped to the login yet, one is created under userName, and that name
            // is used for the role change.
            commandString.AppendLine($"IF @user is NULL");
            commandString.AppendLine($"    BEGIN ");
            commandString.AppendLine($"        CREATE USER [{EscapeIdentifier(userName)}] FOR LOGIN [{EscapeIdentifier(accountName)}]");
            commandString.AppendLine($"        SET @user = N'{EscapeLiteral(userName)}'");
            commandString.AppendLine($"    END");
            commandString.AppendLine($"DECLARE @sql nvarchar(300)");
            // ALTER ROLE does not take a variable as member, so the statement is built as text
            // with QUOTENAME bracketing the name.
            commandString.AppendLine($"SET @sql = N'ALTER ROLE db_owner ADD MEMBER ' + QUOTENAME(@user)");
            // If the login already owns the database it maps to dbo, which already has owner
            // rights and cannot be added to db_owner, so the EXEC is skipped.
            commandString.AppendLine($"IF @user != N'dbo'");
            commandString.AppendLine($"EXEC(@sql)");

            try
            {
                using (var connection = _connectionManager.GetSqlConnection())
                using (var command = connection.CreateCommand(commandString.ToString()))
                {
                    command.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                _logger.LogError("{ClassName}.{MethodName} encountered an error: {Exception}", nameof(AuthenticationHandler), nameof(AddUserToDbOwner), ex);
                throw;
            }
        }

        private static string EscapeIdentifier(string value)
        {
            // Doubles closing brackets for use inside [...], so a]b becomes [a]]b]. Null stays
            // null.
            return value?.Replace("]", "]]");
        }

        private static string EscapeLiteral(string value)
        {
            // Doubles single quotes for use inside '...'. Null stays null, and interpolation then
            // inserts an empty string.
            return value?.Replace("'", "''");
        }
    }
}
