using VideoOS.Vms.Utilities.Oem;
using VideoOS.Vms.BackupRestore.Properties;

namespace VideoOS.Vms.BackupRestore
{
    /// <summary>
    /// File names and paths used by backup restore.
    /// </summary>
    public static class BackupResources
    {
        /// <summary>
        /// The _ program data folder name.
        /// </summary>
        public static string DefaultBackupFolderName {get{return BackupRestoreResources.BackupDefaultShareName;}}
        
        /// <summary>
        /// The _ common program data folder path.
        /// </summary>
        public static string DefaultBackupFolderPath {get{return OemResources.Instance.Server.CommonApplicationDataFolder;}}

        /// <summary>
        /// The _ backup folder token.
        /// </summary>
        public static string BackupFolderToken
        {
            // Literal placeholder text with dollar signs on both sides. Any code that substitutes
            // it must match this exact string.
            get { return "$BackupFolder$"; }
        }

        /// <summary>
        /// The _ backup settings file name.
        /// </summary>
        public static string BackupSettingsFileName
        {
            // Backup writes the settings file under this name in the backup folder and then lists
            // it as a bundled file, so renaming it affects which file is compressed and deleted.
            get { return "CorporateBackupSettings.xml"; }
        }


        /// <summary>
        /// Fixed file name. Changing it also changes the name that existing backups are expected to
        /// contain.
        /// </summary>
        public static string SurveillanceBackupFileName
        {
            get { return "Surveillance.bak"; }
        }


        /// <summary>
        /// Fixed share name, returned as a constant on every call.
        /// </summary>
        public static string RestoreShareName
        {
            get { return "RestoreFolder"; }
        }

        /// <summary>
        /// Fixed file name, distinct from SurveillanceBackupFileName so both files can sit in the
        /// same folder.
        /// </summary>
        public static string SurveillanceIdentityServerBackupFileName
        {
            get { return "Surveillance_idp.bak"; }
        }
    }
}
