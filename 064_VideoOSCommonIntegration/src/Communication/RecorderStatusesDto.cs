namespace VideoOS.Common.Integration.Communication
{
    using System;
    /// <summary>
    /// Transport form of RecorderStatuses: flags with the same values.
    /// </summary>
    [Serializable]
    [Flags]
    public enum RecorderStatusesDto
    {
        None = 0,
        RepairingDatabase = 1,
        ArchivingStorageOffline = 2,
        StorageOffline = 4,
        Failover = 8,
    }
}
