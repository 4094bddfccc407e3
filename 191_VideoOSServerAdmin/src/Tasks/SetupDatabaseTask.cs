using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using VideoOS.Management;
using VideoOS.Utilities.Database;
using VideoOS.Utilities.Database.KeyManagement;
using VideoOS.Utilities.Telemetry;
using VideoOS.Vms.Utilities.Oem;

namespace VideoOS.Server.Admin.Tasks
{
    /// <summary>
    /// This class will take care of creating or upgrading the databases, running the legacy update tool first for old database versions.
    /// </summary>
    public class SetupDatabaseTask
    {
        /// <summary>
        /// Databases whose current version is below this baseline must first pass through the
        /// legacy update tool before the main create-or-upgrade step.
        /// </summary>
        private static Version BaselineDbVersion => new Version(20, 3, 16);

        /// <summary>
        /// The Logging Component to use.
        /// </summary>
        public IServerAdminLog LogComponent { get; internal set; }

        /// <summary>
        /// Creates a new <see cref="SetupDatabaseTask"/>.
        /// </summary>
        /// <param name="logComponent"></param>
        public SetupDatabaseTask(IServerAdminLog logComponent)
        {
            LogComponent = logComponent;
        }

        /// <summary>
        /// Gets DB update tool path and its command line arguments.
        /// </summary>
        /// <param name="dbupdatePath">Path to datbase scripts.</param>
        private static (string toolPath, string cmdArgs) GetLegacyToolPathAndCmdArgs(string dbupdatePath, string server, string dbName, string product, string masterKey, string masterKeyEncrypted)
        {
            var toolPath = Path.Combine(dbupdatePath, $"dbupdate.exe");
            // Server and database names are escaped because they come from connection info and may
            // hold quotes or trailing backslashes; the product, replacement string and keys are
            // inserted unescaped.
            var cmdArgs = "update /server:\""
                                    + EscapeQuotedArgumentValue(server)
                                    + "\" /database:\""
                                    + EscapeQuotedArgumentValue(dbName)
                                    + "\" /databasetype:"
                                    + product
                                    + " /replace:" + GetDBUpdateReplaceParameter()
                                    + " /masterencryptionkey:\"" + masterKey + "\""
                                    + " /encryptedmasterencryptionkey:\"" + masterKeyEncrypted + "\""
                                    + " /scriptfolder:\"embedded\"";
            return (toolPath, cmdArgs);
        }

        private static string EscapeQuotedArgumentValue(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }
            // Follows the Windows command-line quoting rule: backslashes before a quote are
            // doubled and the quote escaped. Example: a\" becomes a\\\".
            var escaped = Regex.Replace(value, @"(\\*)""", @"$1$1\""");
            // Trailing backslashes are doubled so they do not escape the closing quote added after
            // the value. Example: dir\ becomes dir\\.
            return Regex.Replace(escaped, @"(\\+)$", "$1$1");
        }

        private static string GetDBUpdateReplaceParameter()
        {
            // Builds two name=value pairs joined by a semicolon, mapping each default client name
            // to the OEM name, for the tool's replace option.
            string replacementString =
                string.Format(CultureInfo.InvariantCulture, SetupDatabaseTask_Resources.OemResource_Replacement_String, SetupDatabaseTask_Resources.ManagerApplicationName, OemResources.Instance.Manager.ApplicationName) +
                String.Format(CultureInfo.InvariantCulture, ";");

            replacementString +=
                string.Format(CultureInfo.InvariantCulture, SetupDatabaseTask_Resources.OemResource_Replacement_String, SetupDatabaseTask_Resources.ViewerClientApplicationName, OemResources.Instance.Manager.ViewerClientApplicationName);
            return replacementString;
        }

        private static (string output, int code) ExecuteProcess(string toolPath, string cmdArgs)
        {
            using (var process = Process.Start(new ProcessStartInfo
            {
                FileName = toolPath,
                Arguments = cmdArgs,
                UseShellExecute = false,
                RedirectStandardOutput = true,
                WindowStyle = ProcessWindowStyle.Hidden,
                CreateNoWindow = true,
            }))
            {
                // Standard output is read to the end before waiting, so a tool that fills the
                // output pipe cannot deadlock against WaitForExit.
                var output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();

                var exitCode = process.ExitCode;

                return (output, exitCode);
            }
        }

        /// <summary>
        /// Creates or upgrades the databases.
        /// </summary>
        /// <param name="databaseConnectionInfoMs">Database connection info for the management database.</param>
        /// <param name="databaseConnectionInfoIdp">Database connection info for the IDP database.</param>
        /// <param name="databaseConnectionInfoIncidentManager">Database connection info for the Incident Manager database.</param>
        /// <param name="keyManager">Object that handles key management.</param>
        /// <param name="dbupdatePath">Path to datbase scripts.</param>
        /// <param name="product">Product to use for script filtering</param>
        /// <param name="accountName">If set the account will be granted access to the database.</param>
        /// <param name="password">Password for encryption</param>
        /// <param name="currentDbVersion">Current database version</param>
        /// <param name="isExternallyManaged">Sets database upgrade to externally managed.</param>
        /// <param name="useExistingDatabases">Should use existing databases in mirroring scenarios</param>
        public void Install(IDatabaseConnectionInfo databaseConnectionInfoMs, IDatabaseConnectionInfo databaseConnectionInfoIdp,
                            IDatabaseConnectionInfo databaseConnectionInfoIncidentManager, IKeyManager keyManager,
                            string dbupdatePath, string product, string accountName, string password, Version currentDbVersion, bool isExternallyManaged, bool useExistingDatabases)
        {
            if (!Directory.Exists(dbupdatePath))
            {
                throw new ArgumentException(SetupDatabaseTask_Resources.The_specified_script_folder_does_not_exists, dbupdatePath);
            }
            if (databaseConnectionInfoMs == null)
            {
                throw new ArgumentNullException(nameof(databaseConnectionInfoMs));
            }
            if (databaseConnectionInfoIdp == null)
            {
                throw new ArgumentNullException(nameof(databaseConnectionInfoIdp));
            }
            if (databaseConnectionInfoIncidentManager == null)
            {
                throw new ArgumentNullException(nameof(databaseConnectionInfoIncidentManager));
            }

            // A null version skips the legacy step entirely, so creation of a new database goes
            // straight to the main update.
            if (currentDbVersion != null && currentDbVersion < BaselineDbVersion)
            {
                // No support for externally managed databases in older versions
                if (isExternallyManaged)
                {
                    throw new DbUpdateException("Externally managed databases in version below 20.3.20 are not supported!");
                }

                // Create new key or reset key if update password has changed
                if (keyManager.GetKeyManagementState() == KeyManagementState.KeyMissing)
                {
                    keyManager.InsertPasswordAndKey(password, accountName);
                }
                else if (password != null)
                {
                    keyManager.VerifyAndSavePassword(password, accountName);
                }

                // The key must be read after the password handling above, because that step may
                // create or reset it.
                var masterKey = Convert.ToBase64String(keyManager.GetKey());
                // For new install use plainttext
                var masterKeyEncrypted = Convert.ToBase64String(keyManager.GetUnencryptedKey());

                // The argument order here puts the unencrypted key into the masterKey position and
                // the encrypted key into masterKeyEncrypted, so swapping either side changes which
                // key the tool receives.
                var (toolPath, cmdArgs) = GetLegacyToolPathAndCmdArgs(
                    dbupdatePath,
                    databaseConnectionInfoMs.ServerName,
                    databaseConnectionInfoMs.DatabaseName,
                    product,
                    masterKeyEncrypted,
                    masterKey);

                LogComponent.WriteDebugLog(string.Format(CultureInfo.InvariantCulture, SetupDatabaseTask_Resources.DbUpdate_path, toolPath));

                var (commandOutput, code) = ExecuteProcess(toolPath, cmdArgs);
                // Any nonzero exit code stops the install before the main update, and the tool's
                // output is kept in the exception.
                if (code != 0)
                {
                    throw new DbUpdateException(code, commandOutput);
                }
            }

            // External management takes precedence over reusing existing databases; with neither
            // flag a full update is run.
            if (!VideoOS.Corporate.Database.Database.CreateOrUpgradeDatabase(databaseConnectionInfoMs.ConnectionString, databaseConnectionInfoIdp.ConnectionString, databaseConnectionInfoIncidentManager.ConnectionString, new LegacyLogWrapper(LogComponent), product, keyManager, isExternallyManaged || useExistingDatabases ? VideoOS.SqlUpdate.Core.Configuration.SqlUpdateAction.CreateOrUpdateDatabaseObjectsOnly : VideoOS.SqlUpdate.Core.Configuration.SqlUpdateAction.CreateOrUpgrade, password, accountName))
            {
                throw new DbUpdateException(string.Format(CultureInfo.InvariantCulture, "SqlUpdate failed!"));
            }
        }
    }
}
