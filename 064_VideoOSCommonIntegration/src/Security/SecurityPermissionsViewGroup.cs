using System;
using System.Collections.Generic;
using System.Globalization;

namespace VideoOS.Common.Integration.Security
{
    /// <summary>
    /// Security permissions filtered per viewgroup. Backed by SecurityDataSet.SecurityPermissionsViewGroup.
    /// This type may be subject to change in the future. Version 6.0 or later of reference Device Drivers should use "SecurityPermission.SecurityPermissionViewGroups" instead.
    /// </summary>
    public class SecurityPermissionsViewGroup : System.Collections.ICollection
    {
        /// <summary>
        /// The collection is a filtered live view over the shared table; it holds no rows of its
        /// own.
        /// </summary>
        private SecurityRole _role;
        private SecurityManager _manager;
        private SecurityDataSet.SecurityPermissionsViewGroupDataTable _table;

        /// <summary>
        /// Constructor for internal use only
        /// </summary>
        /// <param name="manager">Security manager</param>
        /// <param name="role">Associated security role</param>
        public SecurityPermissionsViewGroup(SecurityManager manager, SecurityRole role)
        {
            _manager = manager;
            _role = role;
            _table = _manager.Dataset.SecurityPermissionsViewGroup;
        }

        /// <summary>
        /// Build an array list instance from the object
        /// </summary>
        /// <returns>array list instance</returns>
        protected System.Collections.ArrayList BuildArray()
        {
            // The list is rebuilt from the table on every call, so Count, enumeration and CopyTo
            // each scan the table again.
            System.Collections.Generic.List<SecurityPermissionViewGroup> All =
                new System.Collections.Generic.List<SecurityPermissionViewGroup>();

            // A new DataView leaves out rows in the Deleted state, so removed permissions are not
            // counted.
            System.Data.DataView view = new System.Data.DataView(_table);
            // Filter view with role-ID
            view.RowFilter = string.Format(CultureInfo.InvariantCulture,
                "IDRole='{0}'", _role.IDRole.ToString());
            // End of filter

            foreach (System.Data.DataRowView rowview in view)
            {
                SecurityDataSet.SecurityPermissionsViewGroupRow row =
                    (SecurityDataSet.SecurityPermissionsViewGroupRow)rowview.Row;
                All.Add(new SecurityPermissionViewGroup(_manager, row));
            }
            return new System.Collections.ArrayList(All);
        }

        /// <summary>
        /// ICollection implementation. Copy the list to an array, from the given index
        /// </summary>
        /// <param name="array">array to copy to</param>
        /// <param name="arrayIndex">index inside array</param>
        public void CopyTo(System.Array array, int arrayIndex)
        {
            this.BuildArray().CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// ICollection implementation. Return true if collection is synchronized
        /// </summary>
        /// <returns>true if synchronized</returns>
        public Boolean IsSynchronized
        {
            get
            {
                // Not synchronized, and SyncRoot is null; callers cannot lock on this collection.
                return false;
            }
        }

        /// <summary>
        /// ICollection implementation
        /// </summary>
        public object SyncRoot
        {
            get { return null; }
        }

        /// <summary>
        /// ICollection implementation
        /// </summary>
        /// <returns>iterator</returns>
        public System.Collections.IEnumerator GetEnumerator()
        {
            return this.BuildArray().GetEnumerator();
        }

        /// <summary>
        /// ICollection implementation
        /// </summary>
        public int Count
        {
            get
            {
                // Count builds a full snapshot, so reading it repeatedly in a loop costs a table
                // scan each time.
                return this.BuildArray().Count;
            }
        }

        /// <summary>
        /// Add a permission with the given attribute and view group.
        /// </summary>
        /// <param name="attribute">Security attribute</param>
        /// <param name="viewGroupId">View group Id</param>
        public void Add(SecurityAttribute attribute, Guid viewGroupId)
        {
            SecurityDataSet.SecurityPermissionsViewGroupRow row =
                _table.FindBySecurityAttributeIDIDRoleIDViewGroup(attribute.ID,
                    _role.IDRole.ToString(), viewGroupId.ToString());
            // Adding an existing attribute, role and view-group triple does nothing, so duplicates
            // are never created.
            if (row == null)
                _table.AddSecurityPermissionsViewGroupRow(DateTime.UtcNow, attribute.ID, _role.IDRole.ToString(), viewGroupId.ToString(), string.Empty);
        }

        /// <summary>
        /// Will return true if the collection contains a permission with the given attribute and viewGroup
        /// </summary>
        /// <param name="attribute"></param>
        /// <param name="viewGroupId"></param>
        public bool Contains(SecurityAttribute attribute, Guid viewGroupId)
        {
            // The lookup uses the table's composite key, so it is exact and does not depend on the
            // view filter.
            if (_table.FindBySecurityAttributeIDIDRoleIDViewGroup(attribute.ID,
                _role.IDRole.ToString(), viewGroupId.ToString()) == null)
                return false;
            return true;
        }

        /// <summary>
        /// Remove a permission with the given attribute and viewGroup
        /// </summary>
        /// <param name="attribute"></param>
        /// <param name="viewGroupId"></param>
        public void Remove(SecurityAttribute attribute, Guid viewGroupId)
        {
            SecurityDataSet.SecurityPermissionsViewGroupRow row =
                _table.FindBySecurityAttributeIDIDRoleIDViewGroup(attribute.ID,
                    _role.IDRole.ToString(), viewGroupId.ToString());
            // Removing a missing permission does nothing; Delete marks the row until changes are
            // accepted.
            if (row != null)
                row.Delete();
        }

        /// <summary>
        /// Get a list of the SecurityAttributes which apply to a particular view group id
        /// </summary>
        /// <param name="viewGroupId">View group Id</param>
        public List<SecurityPermissionViewGroup> SecurityAttributesFromViewGroupId(Guid viewGroupId)
        {
            List<SecurityPermissionViewGroup> attributes =
                new List<SecurityPermissionViewGroup>();
            foreach (SecurityPermissionViewGroup pvg in BuildArray())
            {
                // The string comparison is exact, so the stored IDViewGroup must be in the same
                // Guid.ToString() form as the argument.
                if (pvg.IDViewGroup == viewGroupId.ToString())
                    attributes.Add(pvg);
            }
            return attributes;
        }
    }
}
