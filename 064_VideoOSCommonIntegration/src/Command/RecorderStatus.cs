namespace VideoOS.Common.Integration.Command
{
    using System;
    /// <summary>
    /// Single-value status kept for older peers; it cannot express several conditions at once,
    /// which RecorderStatuses does as flags.
    /// </summary>
    [Serializable]
    [Obsolete("Replaced by RecorderStatuses in version 12.2")]
    [System.Runtime.Serialization.DataContractAttribute()]
    public enum RecorderStatus
    {
        [System.Runtime.Serialization.EnumMemberAttribute()]
        NoStatus,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Starting,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        RepairingDatabase,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        DiskFull,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Failover,
        // The legacy recorder's statuses that the management server (059) converts; appended so that the numbers above stay.
        Onilne,
        Recording,
        Overloaded,
    }
}
