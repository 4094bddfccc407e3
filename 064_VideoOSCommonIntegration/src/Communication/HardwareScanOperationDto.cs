/*
 * Two hardware-scan operation enums: an obsolete one and HardwareScanOperationDto2, which
 * HardwareScan takes; CancelScan is 1 in the first and 0 in the second.
 */
namespace VideoOS.Common.Integration.Communication
{
    using System;

    [Serializable]
    [Obsolete("Do not use in Corporate 5.0")]
    public enum HardwareScanOperationDto
    {
        BeginScan,
        CancelScan,
        StopScan
    }

    [Serializable]
    public enum HardwareScanOperationDto2
    {
        CancelScan,
        ExpressScan,
        RangeScan,
        ManualScan,
        HostedScan
    }
}
