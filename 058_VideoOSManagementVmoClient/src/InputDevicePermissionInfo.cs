using VideoOS.Management.Common;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// The <see cref="InputDevicePermissionInfo"/> class represents information about the permissionset for a specific inputdevice.
    /// </summary>
    public sealed class InputDevicePermissionInfo : PermissionInfo
    {
        /// <summary>
        /// Gets the inputdevice-permissions available 
        /// </summary>
        public new InputDevicePermissionSet PermissionType => (InputDevicePermissionSet)PermissionTypeInternal;

        /// <summary>
        /// Constructor
        /// </summary>
        public InputDevicePermissionInfo() : base()
        {
        }
    }
}
