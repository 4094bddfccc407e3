namespace VideoOS.Management.Common
{
    /// <summary>
    /// Useful helper class for PerformanceStateRule configuration type numbers
    /// </summary>
    public static class PerformanceStateRuleConfigType
    {
        #region Types
        /// <summary> Undefined type </summary>
        public const int Undefined = 0;
        /// <summary> Server CPU Usage type </summary>
        public const int ServerCpuUsage = 1;
        /// <summary> Server memory Usage type </summary>
        public const int ServerMemoryUsage = 2;
        /// <summary> Camera live frame rate type </summary>
        public const int CameraLiveFps = 3;
        /// <summary> Camera recording frame rate type </summary>
        public const int CameraRecordingFps = 4;
        /// <summary> Camera used space type </summary>
        public const int CameraUsedSpace = 5;
        /// <summary> Drive free space type </summary>
        public const int DiskFreeSpace = 6;
        /// <summary> Storage retention time type </summary>
        public const int StorageRetentionTime = 7;
        /// <summary> Service availability type </summary>
        public const int ServiceAvailable = 8;
        /// <summary> Host online type </summary>
        public const int HostOnline = 9;
        /// <summary> Camera state type </summary>
        public const int CameraState = 10;
        /// <summary> Archiving status type </summary>
        public const int ArchiveAvailable = 11;
        /// <summary> Database status type </summary>
        public const int DatabaseAvailable = 12;
        /// <summary> Failover started type </summary>
        public const int FailoverStarted = 14;
        /// <summary> GPU decoding usage type </summary>
        public const int GPUDecoding = 15;
        /// <summary> GPU memory usage type </summary>
        public const int GPUMemory = 16;
        /// <summary> GPU rendering usage type </summary>
        public const int GPURendering = 17;

        /// <summary> Available on cameras </summary>
        public static int[] CameraTypes = new int[] { CameraLiveFps, CameraRecordingFps, CameraUsedSpace, CameraState };
        /// <summary> Available on servers </summary>
        public static int[] ServerTypes = new int[] { ServerCpuUsage, ServerMemoryUsage, DiskFreeSpace, StorageRetentionTime, 
                                                      ArchiveAvailable, DatabaseAvailable, FailoverStarted, GPUDecoding, GPUMemory, GPURendering };
        /// <summary> Available on servers, but hidden for board selection (shown if dest server is Management Server) </summary>
        public static int[] HiddenServerTypes = new int[] { ServiceAvailable, HostOnline };
        /// <summary> Available on cameras, but hidden for board selection </summary>
        public static int[] HiddenCameraTypes = new int[] { HostOnline, CameraState };
        /// <summary> Only available for Recording server events </summary>
        public static int[] RecordingServerOnly = new int[] { ArchiveAvailable, DatabaseAvailable, StorageRetentionTime };
        /// <summary> GPU events types </summary>
        public static int[] GPUEvents = new int[] { GPUDecoding, GPUMemory, GPURendering };
        /// <summary> These types can only be sent by the management server </summary>
        public static int[] TriggeredByManagementServer = new int[] { StorageRetentionTime };
        #endregion
    }
}
