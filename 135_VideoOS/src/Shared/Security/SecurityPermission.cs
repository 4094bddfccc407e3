using System;
using static VideoOS.Shared.Security.DataSet.SecurityDataset;

namespace VideoOS.Shared.Security
{
    /// <summary>
    /// An instance of SecurityPermission contains references to a single SecurityAttribute
    /// and a single Role, representing a row currently saved in the SecurityPermissions
    /// table.
    /// </summary>
    public class SecurityPermission 
    {
        private SecurityPermissionsRow _datarow;
        private SecurityManager _manager;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="manager">A half initialized SecurityManager object used for lookup</param>
        /// <param name="row">A database row in a SecurityPermissions table.</param>
        public SecurityPermission(SecurityManager manager, SecurityPermissionsRow row)
        {
            _manager = manager;
            _datarow = row;
        }

        /// <summary>
        /// Gets or sets the Role relationship into the SecurityPermissions table.
        /// </summary>
        public Role Role
        {
            // Role is stored as a GUID string, so a malformed IDRole throws when parsed; the
            // lookup goes through the manager's Roles collection rather than holding a Role
            // reference.
            get { return _manager.Roles[new Guid(_datarow.IDRole)]; }
            set { _datarow.IDRole = value.IDRole.ToString(); }
        }
        /// <summary>
        /// Gets or sets the SecurityAttribute relationship into the SecurityPermissions table.
        /// </summary>
        public SecurityAttribute SecurityAttribute
        {
            // Both getters resolve through the manager on every call, so they reflect the current
            // row values and need the manager's collections to be populated first.
            get { return _manager.SecurityAttributes[_datarow.SecurityAttributeID]; }
            set { _datarow.SecurityAttributeID = value.ID; }
        }
    }
}
