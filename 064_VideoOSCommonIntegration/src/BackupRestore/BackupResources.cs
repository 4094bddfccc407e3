using VideoOS.Common.Integration.Properties;

namespace VideoOS.Common.Integration.BackupRestore
{
    /// <summary>
    /// Stores various constants related to backup and restore functionality.
    /// </summary>
    public static class BackupResources
    {
        /// <summary>
        /// Name of backup folder to be shared as network drive
        /// </summary>
        public static string DefaultBackupFolderName
        {
            get { return BackupRestoreResources.BackupDefaultShareName; }
        }

        /// <summary>
        /// The full path of the local backup folder
        /// </summary>
        public static string DefaultBackupFolderPath
        {
            get { return OemResources.Instance.Server.CommonApplicationDataFolder; }
        }

        /// <summary>
        /// Name of the token to use instead of the full path to backup folder in paths stored in a database
        /// </summary>
        public static string BackupFolderToken
        {
            // This token stands in for the backup folder path in stored paths, so the folder can
            // move between backup and restore.
            get { return "$BackupFolder$"; }
        }

        /// <summary>
        /// Filename of the settings files created when backing up configuration
        /// </summary>
        public static string BackupSettingsFileName
        {
            // Backup writes the settings file under this name and it is always the first name in
            // the file list.
            get { return "CorporateBackupSettings.xml"; }
        }

        /// <summary>
        /// Filename of the backup file of the Surveillance database
        /// </summary>
        public static string SurveillanceBackupFileName
        {
            get { return "Surveillance.bak"; }
        }

        /// <summary>
        /// Name of the shared backup folder used during restore
        /// </summary>
        public static string RestoreShareName
        {
            get { return "RestoreFolder"; }
        }
    }
}
