using System;
using System.Collections;
using System.Data;

namespace VideoOS.Shared.Security
{
    /// <summary>
    /// Collection containing definition of permissions for an SecurityRole.
    /// </summary>
    public class SecurityPermissionsEnterpriseServer : System.Collections.ICollection
    {
        private Role _role;
        private SecurityManager _manager;
        private VideoOS.Shared.Security.DataSet.SecurityDataset.SecurityPermissionsEnterpriseServerDataTable _table;
        /// <summary>
        /// The role is fixed for the life of the collection; every query filters on its ID.
        /// </summary>
        public SecurityPermissionsEnterpriseServer(SecurityManager manager, Role role)
        {
            _manager = manager;
            _role = role;
            _table = _manager.Dataset.SecurityPermissionsEnterpriseServer;
        }

        #region private methods

        /// <summary>
        /// Build a list of all SecurityPermissions.
        /// </summary>
        protected System.Collections.ArrayList BuildArray()
        {
            // Rebuilt from the dataset on every call, so Count, enumeration and CopyTo each see
            // the current table and may disagree if it changes between calls.
            System.Collections.ArrayList result = new System.Collections.ArrayList();

            DataView view = new DataView(_table);
            // Rows are matched on the role Guid in its string form; that is also how Add stores
            // it.
            view.RowFilter = "IDRole='" + _role.IDRole.ToString() + "'";
            foreach (DataRowView rowView in view)
            {
                VideoOS.Shared.Security.DataSet.SecurityDataset.SecurityPermissionsEnterpriseServerRow row =
                    (VideoOS.Shared.Security.DataSet.SecurityDataset.SecurityPermissionsEnterpriseServerRow)rowView.Row;
                result.Add(new SecurityPermissionEnterpriseServer(_manager, row));
            }

            return result;
        }
        #endregion

        #region ICollection Members
        /// <summary>
        /// Copy the collection to an array.
        /// </summary>
        void System.Collections.ICollection.CopyTo(System.Array array, int arrayIndex)
        {
            BuildArray().CopyTo(array, arrayIndex);
        }
        /// <summary>
        /// Returns false.
        /// </summary>
        bool System.Collections.ICollection.IsSynchronized
        {
            get
            {
                return BuildArray().IsSynchronized;
            }
        }
        /// <summary>
        /// Returns the synchronization object of a newly built list.
        /// </summary>
        object System.Collections.ICollection.SyncRoot
        {
            get
            {
                // Each call returns the root of a new list, so locking on it synchronises nothing
                // between callers.
                return BuildArray().SyncRoot;
            }
        }

        #endregion
        #region IEnumerable Members

        /// <summary>
        /// Creates a normal IEnumerator that iterates throug the collection of SecurityPermissions.
        /// </summary>
        public System.Collections.IEnumerator GetEnumerator()
        {
            return BuildArray().GetEnumerator();
        }

        #endregion

        #region public methods
        /// <summary>
        /// Number of SecurityPermissions in the collection.
        /// </summary>
        public Int32 Count
        {
            get
            {
                return BuildArray().Count;
            }
        }

        /// <summary>
        /// Add a permission to the collection.
        /// </summary>
        public void Add(SecurityAttribute attribute, Guid enterpriseServerId)
        {
            VideoOS.Shared.Security.DataSet.SecurityDataset.SecurityPermissionsEnterpriseServerRow row =
                _table.FindBySecurityAttributeIDIDRoleIDEnterpriseServer(attribute.ID, _role.IDRole.ToString(), enterpriseServerId.ToString());
            // The key is attribute, role and server, so adding an existing permission is a no-op
            // rather than a duplicate-key error.
            if (row == null)
            {
                // A new row gets an empty value; GetEnterpriseServerAttributeValue then returns
                // that value, not the attribute default.
                _table.AddSecurityPermissionsEnterpriseServerRow(DateTime.UtcNow, attribute.ID, _role.IDRole.ToString(), enterpriseServerId.ToString(), string.Empty);
            }
        }
        /// <summary>
        /// Checks if a role has permission.
        /// </summary>
        public bool Contains(SecurityAttribute attribute, Guid enterpriseServerId)
        {
            VideoOS.Shared.Security.DataSet.SecurityDataset.SecurityPermissionsEnterpriseServerRow row =
                _table.FindBySecurityAttributeIDIDRoleIDEnterpriseServer(attribute.ID, _role.IDRole.ToString(), enterpriseServerId.ToString());
            return row != null;
        }

        /// <summary>
        /// Remove a permission.
        /// </summary>
        public void Remove(SecurityAttribute attribute, Guid enterpriseServerId)
        {
            VideoOS.Shared.Security.DataSet.SecurityDataset.SecurityPermissionsEnterpriseServerRow row =
                _table.FindBySecurityAttributeIDIDRoleIDEnterpriseServer(attribute.ID, _role.IDRole.ToString(), enterpriseServerId.ToString());
            if (row != null)
            {
                row.Delete();
            }
        }
        /// <summary>
        /// Returns an arraylist of SecurityPermissionEnterpriseServer objects from a EnterpriseServer id.
        /// </summary>
        public ArrayList SecurityAttributesFromEnterpriseServerId(Guid enterpriseServerId)
        {
            ArrayList result = new ArrayList();
            foreach (SecurityPermissionEnterpriseServer ep in BuildArray())
            {
                if (ep.IDEnterpriseServer == enterpriseServerId.ToString())
                {
                    result.Add(ep);
                }
            }
            return result;
        }

        /// <summary>
        /// Get a EnterpriseServer specific attribute value from the underlying state.
        /// </summary>
        public Object GetEnterpriseServerAttributeValue(SecurityAttribute attribute, Guid enterpriseServerId)
        {
            VideoOS.Shared.Security.DataSet.SecurityDataset.SecurityPermissionsEnterpriseServerRow securityPermissionEnterpriseServerRow =
                _table.FindBySecurityAttributeIDIDRoleIDEnterpriseServer(attribute.ID, _role.IDRole.ToString(), enterpriseServerId.ToString());

            // Attributes without an object value are plain grants: the result is a bool telling
            // whether the row exists.
            if (attribute.HasObject == false)
            {
                return securityPermissionEnterpriseServerRow != null;
            }
            else if (securityPermissionEnterpriseServerRow == null)
            {
                // With no row, valued attributes fall back to the definition default; unlike the
                // row case, this is not converted to a string.
                return attribute.Definition.GetDefaultAttributeValue();
            }
            else
            {
                SecurityPermissionEnterpriseServer pes = new SecurityPermissionEnterpriseServer(_manager, securityPermissionEnterpriseServerRow);
                return Convert.ToString(pes.Value, System.Globalization.CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Remove all security attributes for a specific enterprise server
        /// </summary>
        /// <param name="enterpriseServerId">The id of the enterprise server</param>
        public void ClearByEnterpriseServer(Guid enterpriseServerId)
        {
            // BuildArray returns a snapshot, so rows deleted during the loop do not disturb the
            // enumeration.
            foreach (SecurityPermissionEnterpriseServer pes in BuildArray())
            {
                if(pes.IDEnterpriseServer == enterpriseServerId.ToString())
                {
                    // Parsing IDEnterpriseServer back to a Guid throws FormatException if the
                    // stored string is not a valid Guid.
                    Remove(pes.SecurityAttribute, new Guid(pes.IDEnterpriseServer));
                }
            }
        }

        /// <summary>
        /// Remove all securityattributes regardless of which enterprise servers
        /// </summary>
        public void Clear()
        {
            foreach (SecurityPermissionEnterpriseServer pes in BuildArray())
            {
                Remove(pes.SecurityAttribute, new Guid(pes.IDEnterpriseServer));
            }
        }

        #endregion
    }
}
