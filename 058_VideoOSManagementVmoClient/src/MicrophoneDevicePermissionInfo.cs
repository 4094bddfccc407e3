namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Contains permission information for microphone device
    /// </summary>
    public sealed class MicrophoneDevicePermissionInfo : PermissionInfo
    {
        /// <summary>
        /// Gets the type of permission given to the role.
        /// </summary>
        public MicrophoneDevicePermissionSet PermissionType { get { return (MicrophoneDevicePermissionSet)(object) PermissionTypeInternal; } }
    }
}
