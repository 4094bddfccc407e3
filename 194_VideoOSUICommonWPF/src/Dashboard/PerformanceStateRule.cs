/*
 * Defines a simple named rule with an id, and the integer state-type codes matched against
 * IState.StateType when states are turned into camera and server properties. The static arrays
 * group these codes into shown and hidden sets for cameras and servers.
 */
namespace VideoOS.UI.Common.WPF.Dashboard
{
    public class PerformanceStateRule : IPerformanceStateRule
    {
        public string Name { get; set; }
        public int Id { get; set; }
    }

    public static class PerformanceStateRuleConfigType
    {
        public const int Undefined = 0;
        public const int ServerCpuUsage = 1;
        public const int ServerMemoryUsage = 2;
        public const int CameraLiveFps = 3;
        public const int CameraRecordingFps = 4;
        public const int CameraUsedSpace = 5;
        public const int DiskFreeSpace = 6;
        public const int StorageRetentionTime = 7;
        public const int ServiceAvailable = 8;
        public const int HostOnline = 9;
        public const int CameraState = 10;
        public const int GPUDecoding = 15;
        public const int GPUMemory = 16;
        public const int GPURendering = 17;

        /// <summary>
        /// These arrays are public static fields rather than readonly, so any caller can replace
        /// them or change their elements.
        /// </summary>
        public static int[] CameraTypes = new[] { CameraLiveFps, CameraRecordingFps, CameraUsedSpace };
        public static int[] ServerTypes = new[] { ServerCpuUsage, ServerMemoryUsage, DiskFreeSpace, StorageRetentionTime, GPUDecoding, GPUMemory, GPURendering };

        /// <summary>
        /// HostOnline appears in both hidden lists; CameraState appears only in the camera list and
        /// ServiceAvailable only in the server list.
        /// </summary>
        public static int[] HiddenServerTypes = new[] { ServiceAvailable, HostOnline };
        public static int[] HiddenCameraTypes = new[] { HostOnline, CameraState };
    }
}
