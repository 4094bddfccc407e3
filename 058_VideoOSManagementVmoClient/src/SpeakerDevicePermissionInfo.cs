namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Defines a new instance of the SpeakerDevicePermissionInfo class.
    /// </summary>
    public sealed class SpeakerDevicePermissionInfo : PermissionInfo
    {
        /// <summary>
        /// Gets the collection of permissions defined for this instance of the SpeakerDevicePermissionInfo class.
        /// </summary>
        public SpeakerDevicePermissionSet PermissionType
        {
            // The cast fails with an InvalidCastException if the stored set is of another type. It
            // returns null until SetPermissionInfo has run.
            get { return (SpeakerDevicePermissionSet)PermissionTypeInternal; }
        }
    }
}
