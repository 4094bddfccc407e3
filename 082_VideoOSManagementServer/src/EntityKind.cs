using EntityName = VideoOS.Management.Common.EntityName;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Entity names of generic objects, as the VMO client names them ([EntityName("Hardware")] ...).
    /// </summary>
    internal static class EntityKind
    {
        internal const string Hardware = "Hardware";
        internal const string PatrollingProfile = "PatrollingProfile";
        internal const string RecordingServer = EntityName.RecordingServer;
        internal const string CameraDevice = EntityName.CameraDevice;
    }

    /// <summary>
    /// The hardware's generic functions, by the names that the VMO client executes.
    /// </summary>
    internal static class HardwareFunction
    {
        internal const string ChangeHardwarePassword = "ChangeHardwarePassword";
        internal const string ReadHardwarePassword = "ReadHardwarePassword";
    }
}
