namespace VideoOS.Common.Integration.Command
{
    using System;
    /// <summary>
    /// Flags enum: the values are powers of two so conditions combine, for example
    /// RepairingDatabase | StorageOffline = 1 + 4 = 5, and None = 0 means no condition is active.
    /// New members must take the next free bit, which is 16.
    /// </summary>
    [Serializable]
    [System.Runtime.Serialization.DataContractAttribute()]
    [Flags]
    public enum RecorderStatuses
    {
        [System.Runtime.Serialization.EnumMemberAttribute()]
        None = 0,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        RepairingDatabase = 1,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ArchivingStorageOffline = 2,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        StorageOffline = 4,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Failover = 8,
        // Values the management server (059) uses; appended so that the numbers above stay.
        Online = 16,
        Recording = 32,
        Overloaded = 64,
        // Values the recording server (221) uses; appended so that the numbers above stay.
        RecordingDisabled = 128,
        ArchivingInactive = 256,
        ArchiveStorageUnmounted = 512,
        // Flags the admin add-in (080) tests for (a recorder offline, its registration service not running); appended
        // with values of their own, nothing in this version sets them.
        Offline = 1024,
        RecregservNotRunning = 2048
    }
}
