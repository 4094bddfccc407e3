namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Contains a set of permissions declared for an instance CameraDevice for a specific
    /// User or Role.
    /// </summary>
    public sealed class CameraDevicePermissionInfo : PermissionInfo
    {
        /// <summary>
        /// Gets a <see cref="CameraDevicePermissionSet"/> describing what rights have been declared for the given entity 
        /// on the instance CameraDevice. Returns <see langword="null"/> if none has been set declared.
        /// </summary>
        public CameraDevicePermissionSet PermissionType
        {
            // The explicit cast throws InvalidCastException if the stored value is some other
            // non-null type, and passes null through.
            get { return (CameraDevicePermissionSet)this.PermissionTypeInternal; }
        }        
    }
}
