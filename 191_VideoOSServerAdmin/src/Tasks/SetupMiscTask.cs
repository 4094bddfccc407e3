/*
 * Performs the management server's setup steps outside IIS: registry paths, the backup share and
 * the server LAN address in the database. Install validates its arguments, writes the
 * ExternalPlugins and ClientVersion paths to the registry, recreates the backup folder and its
 * share unless the server is externally managed, and last makes sure the ServerLanAddress setting
 * has a value. The backup share step and the address step each build their own SqlConnectionHelper
 * from the same connection info.
 */
using System;
using System.Data;
using System.Globalization;
using System.IO;
using Microsoft.Win32;
using VideoOS.Server.Admin.Utilities;
using VideoOS.Utilities;
using VideoOS.Utilities.Database;
using VideoOS.Utilities.Network;
using VideoOS.Vms.BackupRestore;
using VideoOS.Vms.Utilities.Oem;
using SystemSettings = VideoOS.Vms.Utilities.SystemSettings;

namespace VideoOS.Server.Admin.Tasks
{
    public class SetupMiscTask
    {
        public IServerAdminLog LogComponent { get; internal set; }

        public SetupMiscTask(IServerAdminLog logComponent)
        {
            LogComponent = logComponent;
        }

        /// <summary>
        /// The directory and port checks throw ArgumentException and the null connection check
        /// ArgumentNullException; all three run before any registry, file or database change.
        /// </summary>
        public void Install(IDatabaseConnectionInfo connectionInfoMs, string managementServerInstallDirectory, int managementServerPort, bool isExternallyManaged)
        {
            if (String.IsNullOrEmpty(managementServerInstallDirectory))
            {
                throw new ArgumentException(SetupMiscTask_Resources.Management_server_install_directory_is_null_or_empty, "managementServerInstallDirectory");
            }

            if (managementServerPort <= 0)
            {
                throw new ArgumentException(SetupMiscTask_Resources.Management_server_is_0_or_less, "managementServerPort");
            }

            if (connectionInfoMs == null)
            {
                throw new ArgumentNullException("connectionInfoMs");
            }

            SetConfigFilePath(managementServerInstallDirectory);

            // If the Management server is externally managed, do not create the share
            if (!isExternallyManaged)
            {
                // We need to create the image operation folder and set it as a netbios share
                CreateBackupShareFolder(connectionInfoMs);
            }

            EnsureServerLanAddress(connectionInfoMs, managementServerPort);
        }

        /// <summary>
        /// Writes the same two values, both subfolders of the install directory, under the same key
        /// path twice; the two CreateSubKey calls differ only in their boolean argument, and each
        /// key is closed right after its writes. For an install directory C:\MS the values are
        /// C:\MS\ExternalPlugins and C:\MS\ClientVersion.
        /// </summary>
        private void SetConfigFilePath(string managementServerInstallDirectory)
        {
            LogComponent.WriteDebugLog(SetupMiscTask_Resources.Setting_config_file_paths_for_both_32bit_and_64bit_registry);

            RegistryKeyEx localMachineRegistryKey64 = RegistryEx.LocalMachine.CreateSubKey("SOFTWARE\\VideoOS\\Server\\Installation", true);

            localMachineRegistryKey64.SetValue("ExternalPluginPath", Path.Combine(managementServerInstallDirectory, "ExternalPlugins"));
            localMachineRegistryKey64.SetValue("ClientVersionConfigPath", Path.Combine(managementServerInstallDirectory, "ClientVersion"));
            localMachineRegistryKey64.Close();

            RegistryKeyEx localMachineRegistryKey32 = RegistryEx.LocalMachine.CreateSubKey("SOFTWARE\\VideoOS\\Server\\Installation", false);

            localMachineRegistryKey32.SetValue("ExternalPluginPath", Path.Combine(managementServerInstallDirectory, "ExternalPlugins"));
            localMachineRegistryKey32.SetValue("ClientVersionConfigPath", Path.Combine(managementServerInstallDirectory, "ClientVersion"));
            localMachineRegistryKey32.Close();
        }

        /// <summary>
        /// Rebuilds the backup folder from scratch: its files, then its share, then the folder
        /// itself are removed, and only then is the shared folder created again with access for the
        /// SQL Server account found through CorporateSqlData. The share name and the folder's last
        /// path segment are both BackupResources.DefaultBackupFolderName.
        /// </summary>
        private void CreateBackupShareFolder(IDatabaseConnectionInfo databaseConnectionInfoMs)
        {
            LogComponent.WriteDebugLog(SetupMiscTask_Resources.Creating_backup_share_folder);

            // Find folder in ProgramData
            string programDataBaseLocation = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            programDataBaseLocation = Path.Combine(programDataBaseLocation, OemResources.Instance.App.CompanyName);
            string productDataPath = Path.Combine(programDataBaseLocation, OemResources.Instance.Server.DefaultInstallDir);
            string imageOperationFolderPath = Path.Combine(productDataPath, BackupResources.DefaultBackupFolderName);

            // Delete the old files if they exist
            DirectoryUtilities.DeleteFiles(imageOperationFolderPath);

            // Delete old shares
            DirectoryUtilities.RemoveShare(BackupResources.DefaultBackupFolderName);

            // Delete old folder
            DirectoryUtilities.DeleteFolder(imageOperationFolderPath);

            // At this point the folder has been deleted
            // Create the folder for the backup
            string backupFolderPath = Path.Combine(productDataPath, BackupResources.DefaultBackupFolderName);
            // backupFolderPath is built from the same parts as imageOperationFolderPath, so the
            // folder just deleted is the one created and shared again.
            LogComponent.WriteDebugLog(String.Format(CultureInfo.InvariantCulture, SetupMiscTask_Resources.Backup_share_folder, backupFolderPath));

            // Share it
            SqlConnectionHelper dbHelper = new SqlConnectionHelper(databaseConnectionInfoMs, LogComponent);

            CorporateSqlData corporateData = new CorporateSqlData(dbHelper.SqlConnectionManager);

            // Impersonate the user grant access rights  and associate it as a backup share
            DirectoryUtilities.CreateSharedFolderSqlServerAccount(backupFolderPath, BackupResources.DefaultBackupFolderName, corporateData);

            LogComponent.WriteDebugLog(SetupMiscTask_Resources.Backup_share_folder_created);
        }

        /// <summary>
        /// Fills the ServerLanAddress setting only when its row exists and its value is null or
        /// empty; an existing value is logged and kept, and a missing row is logged and nothing is
        /// inserted. The whole lambda runs through ExecuteRetryable, so a retry repeats both the
        /// read and the update.
        /// </summary>
        private void EnsureServerLanAddress(IDatabaseConnectionInfo databaseConnectionInfoMs, int serverPort)
        {
            LogComponent.WriteDebugLog(SetupMiscTask_Resources.Setting_server_address_in_database_if_it_is_not_present);
            const SystemSettings.SettingList settingToGetAndSet = SystemSettings.SettingList.ServerLanAddress;
            SqlConnectionHelper dbHelper = new SqlConnectionHelper(databaseConnectionInfoMs, LogComponent);

            dbHelper.SqlConnectionManager.ExecuteRetryable(connection =>
            {
                string currentSetting = null;
                string settingName = Enum.GetName(typeof(SystemSettings.SettingList), settingToGetAndSet);

                using (DatabaseCommand command = connection.CreateCommand())
                {
                    command.CommandType = CommandType.Text;
                    command.CommandText = @"SELECT [Setting] FROM [SystemSettings] WHERE [Name] = @Name";
                    command.AddParameter("@Name", SqlDbType.NVarChar, 256, settingName);

                    using (var reader = command.ExecuteReader())
                    {
                        if (!reader.Read())
                        {
                            LogComponent.WriteDebugLog(String.Format(CultureInfo.InvariantCulture, SetupMiscTask_Resources.System_setting_was_not_found_in_the_database, settingName));
                            return;
                        }

                        currentSetting = reader.GetString(0);
                    }
                }

                if (String.IsNullOrEmpty(currentSetting))
                {
                    // Current Client Configuration is not found in the database, so we set it.
                    currentSetting = string.Format(CultureInfo.InvariantCulture, "http://{0}:{1}/", IPHelper.GetFullCumputerName(), serverPort);

                    UriBuilder uriBuilder = new UriBuilder(currentSetting);

                    LogComponent.WriteDebugLog(String.Format(CultureInfo.InvariantCulture, SetupMiscTask_Resources.Inserting_new_server_address, currentSetting));

                    using (DatabaseCommand command = connection.CreateCommand())
                    {
                        command.CommandType = CommandType.Text;
                        command.CommandText = @"UPDATE [SystemSettings] SET [Setting] = @Value WHERE [Name] = @Name";
                        command.AddParameter("@Name", SqlDbType.NVarChar, 256, settingName);
                        command.AddParameter("@Value", SqlDbType.NVarChar, 0, uriBuilder.Uri.AbsoluteUri);
                        command.ExecuteNonQuery();
                    }
                }
                else
                {
                    LogComponent.WriteDebugLog(String.Format(CultureInfo.InvariantCulture, SetupMiscTask_Resources.Server_address_was_already_present_in_database, currentSetting));
                }
            });
        }
    }
}
