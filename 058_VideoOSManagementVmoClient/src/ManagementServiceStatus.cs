using System;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// The numeric values are part of the serialized form, so existing members must keep their
    /// numbers.
    /// </summary>
    [Serializable]
    public enum ManagementServiceStatus
    {
        PendingStatus = 0,
        Running = 1,
        Stopped = 2,
        NotSupported = 3,
        ConnectionFailed = 4
    }
}
