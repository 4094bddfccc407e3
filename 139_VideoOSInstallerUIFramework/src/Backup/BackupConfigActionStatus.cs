/*
 * Serializable data-contract names for a backup's state, from Undefined and NotStarted through
 * Validating, CreatingBackup, CompressingBackupFiles and SavingFiles.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.Installer.UI.Framework.Backup
{
    [Serializable]
    public enum BackupConfigActionStatus
    {
        [EnumMember]
        Undefined,
        [EnumMember]
        NotStarted,
        [EnumMember]
        Validating,
        [EnumMember]
        CreatingBackup,
        [EnumMember]
        CompressingBackupFiles,
        [EnumMember]
        SavingFiles
    }
}
