/*
 * Serializable data-contract error codes for a backup, loosely grouped into general, SQL and IO
 * failures. Undefined is zero, and each other code is a distinct negative value from -100001 to
 * -100012.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.Installer.UI.Framework.Backup
{
    [Serializable]
    public enum BackupConfigError
    {
        //*** Error codes must be a unique number range between -100000 and -200000 ***
        [EnumMember]
        Undefined = 0,
        [EnumMember]
        BackupAlreadyActive = -100001,
        [EnumMember]
        BackupAlreadyInactive = -100002,
        [EnumMember]
        ExceptionOccurred = -100003,

        // Sql errors
        [EnumMember]
        SqlServerRunningAsLocal = -100004,
        [EnumMember]
        NoBackupFilesWereMade = -100005,

        // IO Errors
        [EnumMember]
        MoveFilesFailed = -100006,
        [EnumMember]
        MissingBackupFolder = -100007,
        [EnumMember]
        LowOnDiskSpace = -100008,

        /// <summary>
        /// The codes after LowOnDiskSpace continue the numbering but mix SQL and IO failures, so
        /// the number, not the position, keeps each one unique.
        /// </summary>
        [EnumMember]
        SqlBackupError = -100009,
        [EnumMember]
        SqlAuthenticationError = -100010,
        [EnumMember]
        FileIOError = -100011,
        [EnumMember]
        SqlNetworkError = -100012,
    }
}
