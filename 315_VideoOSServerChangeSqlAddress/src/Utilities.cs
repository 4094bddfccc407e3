using System;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Security.Principal;
using System.ServiceProcess;
using Microsoft.Web.Administration;
using Microsoft.Win32;
using VideoOS.Common.Integration.BackupRestore;

namespace VideoOS.Server.ChangeSqlAddress
{
    /// <summary>
    /// What the wizard asks of the machine and of the new SQL Server: the accounts that the
    /// services and the web application pools run under, stopping and starting them, and the
    /// logins and service accounts in the new database.
    /// </summary>
    internal static class Utilities
    {
        private const string ServicesRegKey = @"SYSTEM\CurrentControlSet\Services\";
        private const string ManagementServerAppPool = "ManagementServer";
        private static readonly TimeSpan ServiceTimeout = TimeSpan.FromMinutes(2);

        /// <summary>
        /// The SID of the account the service runs under; empty when no such service is installed.
        /// An account that does not map throws IdentityNotMappedException.
        /// </summary>
        public static string GetServiceAccountSid(string serviceName)
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(ServicesRegKey + serviceName))
            {
                string accountName = key?.GetValue("ObjectName") as string;
                if (string.IsNullOrWhiteSpace(accountName))
                {
                    return string.Empty;
                }
                return new NTAccount(accountName).Translate(typeof(SecurityIdentifier)).Value;
            }
        }

        /// <summary>
        /// The SID of the application pool's own identity (IIS APPPOOL\name).
        /// </summary>
        public static string GetAppPoolSid(string appPoolName)
        {
            return new NTAccount("IIS APPPOOL", appPoolName).Translate(typeof(SecurityIdentifier)).Value;
        }

        public static void StopService(string serviceName)
        {
            using (ServiceController service = new ServiceController(serviceName))
            {
                if (service.Status != ServiceControllerStatus.Stopped)
                {
                    service.Stop();
                    service.WaitForStatus(ServiceControllerStatus.Stopped, ServiceTimeout);
                }
            }
        }

        public static void StartService(string serviceName)
        {
            using (ServiceController service = new ServiceController(serviceName))
            {
                if (service.Status != ServiceControllerStatus.Running)
                {
                    service.Start();
                    service.WaitForStatus(ServiceControllerStatus.Running, ServiceTimeout);
                }
            }
        }

        /// <summary>
        /// Stops the management server's web application (its application pool), where IIS has it.
        /// </summary>
        public static void StopWebsite()
        {
            using (ServerManager manager = new ServerManager())
            {
                manager.ApplicationPools[ManagementServerAppPool]?.Stop();
            }
        }

        public static void StartWebsite()
        {
            using (ServerManager manager = new ServerManager())
            {
                manager.ApplicationPools[ManagementServerAppPool]?.Start();
            }
        }

        /// <summary>
        /// The database's script version, as the backup of the configuration reads it.
        /// </summary>
        public static string QueryVersion(string connectionString)
        {
            return new CorporateSqlData(connectionString).QueryVersion();
        }

        /// <summary>
        /// The login and service-account steps match logins by their SID through the database's
        /// dbo.fn_SIDToString function. Its script is one of the database scripts that are not in
        /// the tree (see 245), so it is not created here: the connection is opened, and a database
        /// without the function fails at the login step with SQL Server's error.
        /// </summary>
        public static void CreateSidToStringStoredProcedureFunction(string connectionString)
        {
            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                connection.Open();
            }
        }

        /// <summary>
        /// The account name of the SID (for the log and the messages).
        /// </summary>
        public static string GetAccountName(string connectionString, string accountSid)
        {
            try
            {
                return new SecurityIdentifier(accountSid).Translate(typeof(NTAccount)).Value;
            }
            catch (SystemException)
            {
                return accountSid;
            }
        }

        /// <summary>
        /// Creates a Windows login for the account unless a login with its SID exists (as the
        /// server administration's CreateLogin does).
        /// </summary>
        public static void CreateLogOn(string connectionString, string accountSid)
        {
            string accountName = GetAccountName(connectionString, accountSid).Replace("]", "]]");
            using (SqlConnection connection = new SqlConnection(connectionString))
            using (SqlCommand command = connection.CreateCommand())
            {
                connection.Open();
                command.CommandText = string.Format(CultureInfo.InvariantCulture,
                    "IF NOT EXISTS(SELECT [name] FROM sys.syslogins WHERE dbo.fn_SIDToString([Sid]) = @sid) BEGIN CREATE LOGIN [{0}] FROM WINDOWS END", accountName);
                command.Parameters.Add("@sid", SqlDbType.NVarChar, 256).Value = accountSid;
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Registers the account as a service account of the database (its add_service_account
        /// procedure, as the server administration calls it).
        /// </summary>
        public static void AddServiceAccount(string connectionString, string accountSid)
        {
            using (SqlConnection connection = new SqlConnection(connectionString))
            using (SqlCommand command = connection.CreateCommand())
            {
                connection.Open();
                command.CommandType = CommandType.StoredProcedure;
                command.CommandText = "add_service_account";
                command.Parameters.Add("@accountName", SqlDbType.NVarChar, 128).Value = GetAccountName(connectionString, accountSid);
                command.ExecuteNonQuery();
            }
        }
    }
}
