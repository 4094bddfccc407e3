using System;
using VideoOS.Shared.Security.DataSet;

namespace VideoOS.Shared.Security
{
    /// <summary>
    /// The SecurityPermissionViewGroup class represents a security permission for a view group.
    /// </summary>
    public class SecurityPermissionViewGroup
    {
        /// <summary>
        /// All properties read and write this row directly, so changes land in the security dataset
        /// at once.
        /// </summary>
        private SecurityDataset.SecurityPermissionsViewGroupRow _datarow;
        private SecurityManager _manager;

        /// <summary>
        /// Constructor
        /// </summary>
        public SecurityPermissionViewGroup(SecurityManager manager, SecurityDataset.SecurityPermissionsViewGroupRow row)
        {
            _manager = manager;
            _datarow = row;
        }

        /// <summary>
        /// Gets/Sets the view group id the security permission belongs to
        /// </summary>
        public string IDViewGroup { get { return _datarow.IDViewGroup; } set { _datarow.IDViewGroup = value; } }

        /// <summary>
        /// Gets/Sets the role that owns the security permission.
        /// </summary>
        public Role Role { get { return _manager.Roles[new Guid(_datarow.IDRole)]; } set { _datarow.IDRole = value.IDRole.ToString(); } }

        /// <summary>
        /// Gets/Sets the security permission value.
        /// </summary>
        public string Value { get { return _datarow.Value; } set { _datarow.Value = value; } }

        /// <summary>
        /// Gets/Sets the security attribute type this security permission refers to.
        /// </summary>
        public SecurityAttribute SecurityAttribute { get { return _manager.SecurityAttributes[_datarow.SecurityAttributeID]; } set { _datarow.SecurityAttributeID = value.ID; } }

    }
}
