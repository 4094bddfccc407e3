using System.Xml.Serialization;

namespace VideoOS.Common.Integration.BackupRestore
{
    /// <summary>
    /// Backup/restore contract that, for the time being, is required between SysML.exe and Management Server.
    /// </summary>
    public static class BackupRestoreContract
    {
        /// <summary>
        /// This token allows the values of the backup folder to propagate between clients.  Clients should replace instances
        /// of this value when reading strings and replace it with the actual value of their FilePathConfiguration.  The backup
        /// module should always write with this value.
        /// </summary>
        public static string BackupFolderToken { get => "$BackupFolder$"; }
    }
}
