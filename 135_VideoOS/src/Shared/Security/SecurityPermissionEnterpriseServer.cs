using System;

using VideoOS.Shared.Security.DataSet;

namespace VideoOS.Shared.Security
{
    /// <summary>
    /// This class represents an enterprise server permission. The DataLayer will create an instance per 
    /// row in the SecurityPermissionsEnterpriseServer table.
    /// </summary>
    public class SecurityPermissionEnterpriseServer
    {
        private SecurityDataset.SecurityPermissionsEnterpriseServerRow _datarow;
        private SecurityManager _manager;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="manager">Link to manager class</param>
        /// <param name="row">Row in datalayer</param>
        public SecurityPermissionEnterpriseServer(SecurityManager manager, SecurityDataset.SecurityPermissionsEnterpriseServerRow row)
        {
            _manager = manager;
            _datarow = row;
        }

        /// <summary>
        /// IDEnterpriseServer property
        /// </summary>
        public string IDEnterpriseServer
        {
            get { return _datarow.IDEnterpriseServer; }
            set { _datarow.IDEnterpriseServer = value; }
        }

        /// <summary>
        /// Role property
        /// </summary>
        public Role Role
        {
            // Looks up the role by the stored ID each time; the result depends on the manager's
            // role collection.
            get { return _manager.Roles[new Guid(_datarow.IDRole)]; }
            // Only the role's ID is stored, so later changes to the role object do not touch this
            // row.
            set { _datarow.IDRole = value.IDRole.ToString(); }
        }

        /// <summary>
        /// Value property
        /// </summary>
        public string Value
        {
            get { return _datarow.Value; }
            set { _datarow.Value = value; }
        }

        /// <summary>
        /// SecurityAttribute property
        /// </summary>
        public SecurityAttribute SecurityAttribute
        {
            // Resolved through the manager on every read; only the attribute ID is kept in the
            // row.
            get { return _manager.SecurityAttributes[_datarow.SecurityAttributeID]; }
            set { _datarow.SecurityAttributeID = value.ID; }
        }
    }
}
