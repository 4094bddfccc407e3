using EventServerDbUpdate.SqlHelpers;
using System;
using System.Data.SqlClient;
using System.DirectoryServices.AccountManagement;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Security.Principal;
using System.Threading;

namespace EventServerDbUpdate.UpdateActions
{
    /// <summary>
    /// Update action class for adding users to the EventServer database
    /// </summary>
    public class AddDbUserAction : IUpdateAction
    {
        private string _databaseName;
        private string _connectionString;
        private string _userAccount;
        private string _serviceAccount;
        private ISqlExecuteHelper _helper;

        /// <summary>
        /// Resolved once per process, so IsNetworkService can compare a translated account SID
        /// against it without a new lookup on every call.
        /// </summary>
        private static readonly SecurityIdentifier _networkServiceSid = new SecurityIdentifier(WellKnownSidType.NetworkServiceSid, null);

        /// <summary>
        /// Gets the event which gets fired during the update operations for reporting progress notifications
        /// </summary>
        public event UpdateEventHandler UpdateNotification = delegate { };

        /// <summary>
        /// Constructor for the AddDbUserAction class, receiving the connection string (without initial catalog), the database name (initial catalog), using named instances in the data source,
        /// the user and service account and the helper class used for SQL operations.
        /// </summary>
        /// <param name="connectionString"> The connection string for the SQL connection which contains all needed data for a successfull connection</param>
        /// <param name="databaseName"> The initial catalog / database name the connection string connects to</param>
        /// <param name="databaseSource"> The source = part of the connection string which contains the server name and an additional named instance determining an Express installation</param>
        /// <param name="userAccount"> The user account which either explicit access to the database by using Windows Authentication in the connection string, or is a part of a NT AUTHORITY security group providing access</param>
        /// <param name="serviceAccount"> The service account which either explicit access to the database by using Windows Authentication in the connection string, or is a part of a NT AUTHORITY security group providing access</param>
        /// <param name="helper"> The helper class for performing SQL Server queries</param>
        public AddDbUserAction(string connectionString, string databaseName, string databaseSource, string userAccount, string serviceAccount, ISqlExecuteHelper helper)            
        {
            // The full connection string is built only to read back the catalog; the stored
            // connection string keeps the source alone, because the database may not exist yet and
            // the queries switch to it explicitly with USE.
            var connectionStringBuilder = new SqlConnectionStringBuilder(helper.GetSqlConnectionString(connectionString, databaseSource, databaseName));

            _databaseName = connectionStringBuilder.InitialCatalog;
            _connectionString = helper.GetSqlConnectionStringSourceOnly(connectionString, databaseSource);
            _userAccount = userAccount;
            _serviceAccount = serviceAccount;
            _helper = helper;
        }

        /// <summary>
        /// Updates the EventServer database by adding specified users/accounts
        /// </summary>
        public void Update()
        {
            // The loop runs at most twice: one first attempt and one retry, about ten seconds
            // apart.
            int retries = 2;
            OnNotification(String.Format(CultureInfo.InvariantCulture, "AddUserToDatabase(): ConnectionString = {0}", GetLoggableConnectionString(_connectionString)));
            while (retries > 0)
            {
                try
                {
                    // Attempt the call to add the user
                    AddUser();
                    break;
                }
                catch (SqlException exception)
                {
                    // Retry when the database could not be started yet
                    if (exception.Number == 904)
                    {
                        // Error 904 means the database could not be started yet, so this is the
                        // only error that gets a retry; every other SqlException is wrapped and
                        // thrown at once.
                        retries--;

                        // No retries left, give up
                        if (retries == 0)
                        {
                            // The message is carried over but the original SqlException is not
                            // attached as the inner exception, so its error number does not reach
                            // callers.
                            throw new Exception(String.Format(CultureInfo.InvariantCulture, "AddUserToDatabase(): Failed adding user to database with error message: {0}", exception.Message));
                        }

                        OnNotification(
                            String.Format(
                                CultureInfo.InvariantCulture,
                                "AddUserToDatabase(): Failed adding user to database with error message: {0}, will retry",
                                exception.Message));

                        // Sleep for 10s and retry
                        Thread.Sleep(10000);
                    }
                    else
                    {
                        throw new Exception(String.Format(CultureInfo.InvariantCulture, "AddUserToDatabase(): Failed adding user to database with error message: {0}", exception.Message));
                    }
                }
            }
        }

        /// <summary>
        /// Simple name property returning the name of the update action.
        /// This should be used when performing notifications for easier debugging.
        /// </summary>
        public string Name
        {
            get { return "AddDbUserAction"; }
        }

        /// <summary>
        /// Order matters: the server host name decides whether the server is remote, that decides
        /// the account name and whether a SID is looked up, and the login must exist before the
        /// database user is created for it.
        /// </summary>
        private void AddUser()
        {
            using (var conn = _helper.GetSqlConnection(_connectionString))
            {
                // Retrieve the server's machine name
                string query = "SELECT SERVERPROPERTY('MachineName');";
                string hostName = string.Empty;
                using (var command = new SqlCommand(query, conn))
                {
                    try
                    {
                        // SERVERPROPERTY('MachineName') comes back as sql_variant, so any
                        // non-string or NULL result becomes null here and is reported as an
                        // unresolved host name.
                        hostName = command.ExecuteScalar() as string;

                        if (hostName == null)
                        {
                            throw new Exception("Could not resolve SQL server host name");
                        }
                    }
                    catch (SqlException)
                    {
                        throw;
                    }

                    OnNotification(String.Format(CultureInfo.InvariantCulture, "AddUserToDatabase(): Finding sql server machine name: {0}", hostName));
                }

                // If DNS resolution fails for either name, IsSameSystem returns false, so the
                // server is treated as remote.
                bool isRemoteServer = !IsServerLocal(hostName);

                OnNotification(String.Format(CultureInfo.InvariantCulture, "AddUserToDatabase(): Is remote server setup: {0}", isRemoteServer));

                string accountName = String.Empty;

                // Network Service must be setup through the serveradmin.exe since it needs to insert a
                // ComputerAccount into the network domain to give NS proper rights
                bool localAccount = true;
                // The flag is compared against the literal text "false" and is case-sensitive. Any
                // other value, including "False", takes the service account branch.
                if (_userAccount == "false")
                {
                    var networkService = new SecurityIdentifier(WellKnownSidType.NetworkServiceSid, null);
                    var ntAccount = (NTAccount)networkService.Translate(typeof(NTAccount));
                    accountName = GetPublicAccountName(ntAccount.Value, isRemoteServer);
                }
                else
                {
                    accountName = _serviceAccount;
                    // A local account on this machine cannot exist on a remote server, so it is
                    // renamed to the same user name under the server's host. Such a name can only
                    // be matched by login name, not by SID.
                    if (isRemoteServer && IsLocalUser(accountName))
                    {
                        accountName = GetRemoteAccountName(hostName, accountName);
                        localAccount = false;
                    }
                }

                OnNotification(String.Format(CultureInfo.InvariantCulture, "AddUserToDatabase(): Account name was translated to public account name: '{0}'", accountName));

                string sid = String.Empty;

                if (localAccount)
                {
                    try
                    {
                        // Only reached for accounts resolved on this machine. An account that
                        // cannot be translated throws IdentityNotMappedException, and Update does
                        // not retry it.
                        sid = GetSidFromAccountName(accountName);
                    }
                    catch (IdentityNotMappedException)
                    {
                        throw;
                    }

                    OnNotification(String.Format(CultureInfo.InvariantCulture, "AddUserToDatabase(): Finding sid: {0} from account name: {1}", sid, accountName));
                }

                if (localAccount)
                {
                    // The login is matched by SID string rather than by name, so an existing login
                    // for the same account under another name is reused instead of being created
                    // twice. The check depends on [Central].[fn_SIDToString] already existing in
                    // the target database.
                    query =
                       String.Format(
                            "IF NOT EXISTS(SELECT [name] FROM sys.syslogins WHERE [{0}].[Central].[fn_SIDToString]([Sid]) = N'{1}' COLLATE DATABASE_DEFAULT) CREATE LOGIN [{2}] FROM WINDOWS;",
                            EscapeSqlIdentifier(_databaseName),
                            EscapeSqlLiteral(sid),
                            EscapeSqlIdentifier(accountName));
                }
                else
                {
                    // A remote-named account has no SID resolved here, so the existing login is
                    // found by exact name only.
                    query =
                       String.Format(
                            "IF NOT EXISTS(SELECT [name] FROM sys.syslogins WHERE [name] = N'{0}' COLLATE DATABASE_DEFAULT) CREATE LOGIN [{1}] FROM WINDOWS;",
                            EscapeSqlLiteral(accountName),
                            EscapeSqlIdentifier(accountName));
                }

                OnNotification(String.Format(CultureInfo.InvariantCulture, "AddUserToDatabase(): CREATE LOGIN Query = {0}", query));

                using (var command = new SqlCommand(query, conn))
                {
                    try
                    {
                        command.ExecuteNonQuery();
                    }
                    catch (SqlException)
                    {
                        throw;
                    }

                    OnNotification(String.Format(CultureInfo.InvariantCulture, "AddUserToDatabase(): created login for user {0}", accountName));
                }

                if (localAccount)
                {
                    // If the login is already mapped to a database user, that user's name is
                    // reused. The user is created only when no user is mapped. The role is added
                    // for every user except dbo, which already owns the database.
                    query = String.Format(
                                "USE [{0}] "
                              + "DECLARE @user nvarchar(128) "
                              + "SET @user = "
                              + "( "
                              + "SELECT su.Name "
                              + "FROM sys.syslogins AS sl "
                              + "JOIN sys.sysusers AS su ON sl.Sid = su.Sid "
                              + "WHERE [Central].[fn_SIDToString](sl.Sid) = N'{1}' COLLATE DATABASE_DEFAULT"
                              + ") "
                              + "IF @user is NULL "
                              + "BEGIN "
                              + "  CREATE USER [{2}] FOR LOGIN [{2}] "
                              + "  SET @user = N'{3}' "
                              + "END "
                              + "IF @user != N'dbo' "
                              + " EXEC sp_addrolemember N'db_owner',@user;",
                                EscapeSqlIdentifier(_databaseName),
                                EscapeSqlLiteral(sid),
                                EscapeSqlIdentifier(accountName),
                                EscapeSqlLiteral(accountName));
                }
                else
                {
                    // Same flow as the SID branch, but the login is matched by name. The literal
                    // {1} is reused as the new user name, so the user is named after the account.
                    query = String.Format(
                                "USE [{0}] "
                              + "DECLARE @user nvarchar(128) "
                              + "SET @user = "
                              + "( "
                              + "SELECT su.Name "
                              + "FROM sys.syslogins AS sl "
                              + "JOIN sys.sysusers AS su ON sl.Sid = su.Sid "
                              + "WHERE sl.Name = N'{1}' COLLATE DATABASE_DEFAULT"
                              + ") "
                              + "IF @user is NULL "
                              + "BEGIN "
                              + "  CREATE USER [{2}] FOR LOGIN [{2}] "
                              + "  SET @user = N'{1}' "
                              + "END "
                              + "IF @user != N'dbo' "
                              + " EXEC sp_addrolemember N'db_owner',@user;",
                                EscapeSqlIdentifier(_databaseName),
                                EscapeSqlLiteral(accountName),
                                EscapeSqlIdentifier(accountName));
                }

                OnNotification(String.Format(CultureInfo.InvariantCulture, "AddUserToDatabase(): CREATE USER Query = {0}", query));

                using (var command = new SqlCommand(query, conn))
                {
                    try
                    {
                        command.ExecuteNonQuery();
                    }
                    catch (SqlException)
                    {
                        throw;
                    }

                    OnNotification(String.Format(CultureInfo.InvariantCulture, "AddUserToDatabase(): user {0} added and given DB owner role membership", accountName));
                }
            }
        }

        private void OnNotification(string message)
        {
            UpdateNotification(this, new UpdateEventArgs(message));
        }

        /// <summary>
        /// Doubling ] lets the value sit inside [...] as an identifier. For example, a]b becomes
        /// [a]]b].
        /// </summary>
        private static string EscapeSqlIdentifier(string value)
        {
            return value == null ? null : value.Replace("]", "]]");
        }

        /// <summary>
        /// Doubling ' lets the value sit inside N'...'. For example, O'Neil becomes N'O''Neil'.
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// A password is masked before logging, and a string that cannot be parsed logs as empty
        /// rather than failing the update.
        /// </summary>
        private static string GetLoggableConnectionString(string connectionString)
        {
            try
            {
                var builder = new SqlConnectionStringBuilder(connectionString);
                if (!String.IsNullOrEmpty(builder.Password))
                {
                    builder.Password = "*****";
                }
                return builder.ConnectionString;
            }
            catch (Exception)
            {
                return String.Empty;
            }
        }

        private static bool IsServerLocal(string hostName)
        {
            bool local = IsSameSystem(hostName, Environment.MachineName);
            return local;
        }

        private static bool IsSameSystem(string hostName1, string hostName2)
        {
            try
            {
                var hostEntry1 = Dns.GetHostEntry(hostName1);
                var hostEntry2 = Dns.GetHostEntry(hostName2);

                // Both names are compared after DNS resolution, so a short name and its fully
                // qualified form for the same host count as one system.
                var result = String.Equals(hostEntry1.HostName, hostEntry2.HostName, StringComparison.OrdinalIgnoreCase);

                return result;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static string GetPublicAccountName(string accountName, bool isDualServer)
        {
            // NWS must be translated to named machine domain with machine account post $
            // if the server is dual system, otherwise on local
            // systems NWS will work properly
            if (IsNetworkService(accountName))
            {
                // Only a remote server needs the machine account form DOMAIN\MACHINE$ for Network
                // Service; a local server accepts the well-known account as it is.
                if (isDualServer)
                {
                    return ComputerDomain() + "\\" + Environment.MachineName + "$";
                }
            }
            return accountName;
        }

        private static bool IsNetworkService(string accountName)
        {
            // An account name that cannot be translated throws IdentityNotMappedException rather
            // than returning false.
            var sid = new NTAccount(accountName).Translate(typeof(SecurityIdentifier)) as SecurityIdentifier;

            if (sid == null)
            {
                return false;
            }

            return sid.Equals(_networkServiceSid);
        }

        private static string ComputerDomain()
        {
            string computer = null;

            // name like DomainName
            string domain = null;

            // GetComputerNameEx gives DNS suffix
            string fullYDomain = NativeMethods.GetComputerNameEx(NativeMethods.COMPUTER_NAME_FORMAT.ComputerNameDnsDomain);
            if (fullYDomain != null)
            {
                domain = NativeMethods.DnsHostnameToComputerName(fullYDomain);
            }

            if (domain == null)
            {
                // the computer is not part of any domain
                computer = Environment.MachineName;
            }

            // This assignment overrides the machine-name fallback above, so when the computer is
            // in no domain the method returns null.
            computer = domain;
            return computer;
        }

        private static string GetSidFromAccountName(string accountName)
        {
            // If the server is located on a local machine, it is safe to figure out
            // the Sid of the account we want to setup for database ownership, since the
            // database is running from the same user. If the connected database server
            // instance is located on a remote machine, it is not necessarely true that
            // the Sid we resolve here equals the Sid resoled on the database server
            // machine, since the user we are running on has Sids per machine.
            // For instance, same user account named X will have a different Sid on server A,
            // than on server B. Continously disregard remote machine support since Sids
            // in SQL are int64 and we are never going to be able to create such Sids on the
            // server using EventServer installer, thus we would have to manually go on all
            // machines to extract the Sids for the users meaning it is completely unusable
            // by customers.
            var sid = new NTAccount(accountName).Translate(typeof(SecurityIdentifier)) as SecurityIdentifier;
            return sid.Value; // Returns S-...-DOMAIN_USER_RID e.g. S-1-2-3-4-...-5678
        }

        /// <summary>
        /// Check to see if the account is a local machine account
        /// </summary>
        /// <param name="accountName"> The account name to check to see if it is local or not</param>
        /// <returns> True if the user account is local, False if it is a remote account</returns>
        public static bool IsLocalUser(string accountName)
        {
            // Set the principal context using Machine context type
            using (var context = new PrincipalContext(ContextType.Machine))
            {
                // Find the account in the local machine principal context
                using (Principal user = Principal.FindByIdentity(context, IdentityType.SamAccountName, accountName))
                {
                    if (user != null)
                    {
                        var result = String.Compare(accountName, user.Sid.Translate(typeof(NTAccount)).ToString(), StringComparison.InvariantCultureIgnoreCase) == 0;
                        user.Dispose();
                        return result;
                    }
                }
            }

            return false;
        }

        private static string GetRemoteAccountName(string hostName, string accountName)
        {
            // Strip out any machine name
            var separatorPos = accountName.IndexOf("\\");
            // Only the part after the first backslash is kept. For example, HOST1\svc on server
            // SQL2 becomes SQL2\svc.
            if (separatorPos >= 0)
            {
                accountName = accountName.Substring(separatorPos + 1);
            }

            // Separate server name in account name
            return string.Format(CultureInfo.InvariantCulture, @"{0}\{1}", hostName, accountName);
        }
    }
}
