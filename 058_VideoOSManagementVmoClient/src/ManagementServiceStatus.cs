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
        ConnectionFailed = 4,
        // The status of a site that has not been asked yet, and of one that could not be reached
        // (the admin client's sites tree, 260).
        Unknown = 5,
        NoConnection = 6
    }
}
