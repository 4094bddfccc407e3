/*
 * Presents one role's view-group permission rows as a collection of SecurityPermissionViewGroup
 * wrappers. Each row is keyed by security attribute ID, role ID and view-group ID. Add, Contains
 * and Remove look up that triple directly in the shared data table. Enumeration, Count and
 * filtering by view group instead rebuild a fresh list from a row-filtered DataView on every call,
 * so they reflect the table's current rows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;

using VideoOS.Shared.Security.DataSet;

namespace VideoOS.Shared.Security {
    public class SecurityPermissionsViewGroup : ICollection {
        private Role _role;
        private SecurityManager _manager;
        private SecurityDataset.SecurityPermissionsViewGroupDataTable _table;

        public SecurityPermissionsViewGroup(SecurityManager manager, Role role) {
            _manager = manager;
            _role = role;
            _table = _manager.Dataset.SecurityPermissionsViewGroup;
        }

        protected ArrayList BuildArray() {
            List<SecurityPermissionViewGroup> V = new List<SecurityPermissionViewGroup>();
            DataView dataView = new DataView(_table);
            DataView dv = dataView;
            // Filters on the role ID in Guid.ToString form, the same text Add writes into the
            // IDRole column.
            dv.RowFilter = string.Format(CultureInfo.InvariantCulture, "IDRole='{0}'", _role.IDRole.ToString());
            foreach (DataRowView rowView in dataView){
                SecurityDataset.SecurityPermissionsViewGroupRow row = (SecurityDataset.SecurityPermissionsViewGroupRow)rowView.Row;
                V.Add(new SecurityPermissionViewGroup(_manager, row));
            }

            return new ArrayList(V);
        }


        #region ICollection Members

        /// <summary>
        /// Copies from a newly built list, so the array receives the rows present at that moment;
        /// later table changes do not reach it.
        /// </summary>
        void ICollection.CopyTo(System.Array array, int arrayIndex){
            BuildArray().CopyTo(array, arrayIndex);
        }

        bool ICollection.IsSynchronized {
            get { return false; }
        }

        object ICollection.SyncRoot {
            get { return null; }
        }

        public IEnumerator GetEnumerator()
        {
            return BuildArray().GetEnumerator();
        }

        public int Count
        {
            get { return BuildArray().Count; }
        }
        #endregion
        public void Add(SecurityAttribute attribute, Guid viewGroupId)
        {
            SecurityDataset.SecurityPermissionsViewGroupRow row = _table.FindBySecurityAttributeIDIDRoleIDViewGroup(attribute.ID, _role.IDRole.ToString(), viewGroupId.ToString());
            // Adding a triple that already exists does nothing. A new row gets the current UTC
            // time and an empty string in its last column.
            if (row == null)
                _table.AddSecurityPermissionsViewGroupRow(DateTime.UtcNow, attribute.ID, _role.IDRole.ToString(), viewGroupId.ToString(), string.Empty);
        }
        /// <summary>
        /// Is a particular security attribute contained in the collection?
        /// </summary>
        public bool Contains(SecurityAttribute attribute, Guid viewGroupId)
        {
            SecurityDataset.SecurityPermissionsViewGroupRow row = _table.FindBySecurityAttributeIDIDRoleIDViewGroup(attribute.ID, _role.IDRole.ToString(), viewGroupId.ToString());
            return !(row == null);
        }

        public void Remove(SecurityAttribute attribute, Guid viewGroupId)
        {
            SecurityDataset.SecurityPermissionsViewGroupRow row = _table.FindBySecurityAttributeIDIDRoleIDViewGroup(attribute.ID, _role.IDRole.ToString(), viewGroupId.ToString());
            // A triple that is not present is ignored. Deleted rows drop out of later BuildArray
            // results, because a new DataView shows only current rows by default.
            if (row != null)
                row.Delete();
        }

        public List<SecurityPermissionViewGroup> SecurityAttributesFromViewGroupId(Guid viewGroupId)
        {
            List<SecurityPermissionViewGroup> securityAttributes = new List<SecurityPermissionViewGroup>();
            foreach (SecurityPermissionViewGroup spvg in BuildArray())
            {
                // Compares the text exactly against Guid.ToString, the form Add also writes, so a
                // view group added through Add is found here.
                if (spvg.IDViewGroup == viewGroupId.ToString())
                {
                    securityAttributes.Add(spvg);
                }
            }
            return securityAttributes;
        }

    }
}
