using VideoOS.Shared.ActiveDirectory.DataSet;

namespace VideoOS.Shared.ActiveDirectory
{
    /// <summary>
    /// Summary description for SecurityPermissionDevice.
    /// </summary>
    public class SecurityPermissionDevice
    {
        SecurityDataset.SecurityPermissionsDeviceRow _datarow;
        SecurityManager _manager;

        /// <summary>
        /// Initializes a new instance of the <see cref="SecurityPermissionDevice"/> class.
        /// </summary>
        /// <param name="manager">The manager.</param>
        /// <param name="row">The row.</param>
        public SecurityPermissionDevice(SecurityManager manager, SecurityDataset.SecurityPermissionsDeviceRow row)
        {
            _manager = manager;
            _datarow = row;
        }

        /// <summary>
        /// Gets or sets the device ID.
        /// </summary>
        /// <value>The device ID.</value>
        public string DeviceID
        {
            get { return _datarow.IDDevice; }
            set { _datarow.IDDevice = value; }
        }

        /// <summary>
        /// Gets or sets the role.
        /// </summary>
        /// <value>The role.</value>
        public Role Role
        {
            // Throws if IDRole is not a GUID; gives null for a role not in the enabled role list.
            get { return _manager.Roles[new System.Guid(_datarow.IDRole)]; }
            set { _datarow.IDRole = value.IDRole.ToString(); }
        }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>The value.</value>
        public string Value
        {
            // Stored as text; GetDeviceAttributeValue parses it as an integer.
            get { return _datarow.Value; }
            set { _datarow.Value = value; }
        }

        /// <summary>
        /// Gets or sets the security attribute.
        /// </summary>
        /// <value>The security attribute.</value>
        public SecurityAttribute SecurityAttribute
        {
            get { return _manager.SecurityAttributes[_datarow.SecurityAttributeID]; }
            set { _datarow.SecurityAttributeID = value.ID; }
        }
    }
}
