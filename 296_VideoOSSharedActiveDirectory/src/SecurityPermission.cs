/*
 * Ties one permission row to a role and a security attribute: reads resolve each stored key
 * through the manager's collections, and writes store only the key.
 */
using VideoOS.Shared.ActiveDirectory.DataSet;

namespace VideoOS.Shared.ActiveDirectory
{
    public class SecurityPermission
    {
        SecurityDataset.SecurityPermissionsRow _datarow;
        SecurityManager _manager;

        public SecurityPermission(SecurityManager manager, SecurityDataset.SecurityPermissionsRow row)
        {
            _manager = manager;
            _datarow = row;
        }

        // Business methods that access model here 
        public Role Role
        {
            // A role not loaded by Roles, such as a disabled one, comes back null.
            get { return _manager.Roles[new System.Guid(_datarow.IDRole)]; }
            set { _datarow.IDRole = value.IDRole.ToString(); }
        }

        public SecurityAttribute SecurityAttribute
        {
            get { return _manager.SecurityAttributes[_datarow.SecurityAttributeID]; }
            set { _datarow.SecurityAttributeID = value.ID; }
        }
    }
}
