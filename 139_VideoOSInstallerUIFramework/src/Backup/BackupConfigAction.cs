/*
 * Serializable data-contract names for the two backup actions: start and abort.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.Installer.UI.Framework.Backup
{
    [Serializable]
    public enum BackupConfigAction
    {
        [EnumMember]
        StartBackup,
        [EnumMember]
        AbortBackup
    }
}
