using VideoOS.Management.Common;

namespace VideoOS.Common.Integration.Definition
{
    /// <summary>
    /// The system monitor's counter rule types, as the management server (082) compares them with the
    /// stored rule types: the numbers of <see cref="PerformanceStateRuleConfigType"/>. The failover error
    /// state stands nowhere in the tree: 13, the number free between those types, is this build's own value.
    /// </summary>
    public enum RuleEventType
    {
        ProcessorUsageState = PerformanceStateRuleConfigType.ServerCpuUsage,
        MemoryUsageState = PerformanceStateRuleConfigType.ServerMemoryUsage,
        CameraAverageFpsLive = PerformanceStateRuleConfigType.CameraLiveFps,
        CameraAverageFpsRecording = PerformanceStateRuleConfigType.CameraRecordingFps,
        CameraUsedSpace = PerformanceStateRuleConfigType.CameraUsedSpace,
        StorageDiskFreeSpaceState = PerformanceStateRuleConfigType.DiskFreeSpace,
        StorageRetentionTime = PerformanceStateRuleConfigType.StorageRetentionTime,
        ServiceAvailable = PerformanceStateRuleConfigType.ServiceAvailable,
        CameraState = PerformanceStateRuleConfigType.CameraState,
        ArchiveAvailableState = PerformanceStateRuleConfigType.ArchiveAvailable,
        DatabaseAvailableState = PerformanceStateRuleConfigType.DatabaseAvailable,
        FailoverErrorState = 13,
        FailoverStartedState = PerformanceStateRuleConfigType.FailoverStarted,
        RecordingServerGpuDecodingState = PerformanceStateRuleConfigType.GPUDecoding,
        RecordingServerGpuMemoryState = PerformanceStateRuleConfigType.GPUMemory,
        RecordingServerGpuRenderingState = PerformanceStateRuleConfigType.GPURendering,
    }
}
