using System;
using System.Collections;
using System.Data;
using System.Globalization;

using VideoOS.Shared.Security.DataSet;

namespace VideoOS.Shared.Security
{
    /// <summary>
    /// Roles of one principal. For a user this joins direct rows with roles inherited through its
    /// groups; for a group it covers direct rows only.
    /// </summary>
    public class RoleMembers: ICollection
    {        
        // Needs a reference to the user/group object
        Principal _principal;

        // A reference to the security manager
        SecurityManager _manager;

        // Reference to the data
        SecurityDataset.SecurityRolesPrincipalsDataTable _table;

        bool _IsUser = false;

        /// <summary>
        /// Build a RoleMembers object suitable for an Identity 
        /// which is a group.  
        /// </summary>
        public RoleMembers(SecurityManager manager, Principal principal)
        {
            _manager = manager;
            _table = manager.Dataset.SecurityRolesPrincipals;
            _principal = principal;
            if (_principal is User)
                _IsUser = true;
        }

        #region ICollection Members
        public void CopyTo(System.Array array, int arrayIndex)
        {
            BuildDictionary().Values.CopyTo(array, arrayIndex);
        }

        public bool IsSynchronized
        {
            get { return BuildDictionary().IsSynchronized; }
        }

        public object SyncRoot
        {
            get { return BuildDictionary().SyncRoot; }
        }

        public IEnumerator GetEnumerator()
        {
            return BuildDictionary().Values.GetEnumerator();
        }
        #endregion

        private Hashtable BuildDictionary()
        {
            Hashtable table = new Hashtable();
            DataView dataView = new DataView(_manager.Dataset.SecurityRolesPrincipals);
            DataView dv = dataView;
            dv.RowFilter = string.Format(CultureInfo.InvariantCulture, "SIDPrincipal='{0}'", _principal.SID);

            foreach (DataRowView rowView in dataView)
            {
                Guid IDRole = new Guid(((SecurityDataset.SecurityRolesPrincipalsRow)rowView.Row).IDRole);
                // Rows pointing to a role no longer in the manager are skipped rather than
                // failing.
                Role r = _manager.Roles[IDRole];
                // Means that in the past this user got added/updated in the database but later the role was deleted 
                // or the user data is an old cached copy which now does not line up with the database
                if (r != null)
                    table.Add(IDRole, r);
            }

            // We need to include role memberships in this collection that have been derived from
            // the Group objects to which this user belongs.
            if (_IsUser)
            {
                IEnumerator enumerator = ((User)_principal).GroupMemberships.Values.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    Group g = (Group)enumerator.Current;
                    // The indexer overwrites instead of adding, so a role reached both directly
                    // and through a group, or through two groups, appears once.
                    foreach(Role r in g.RoleMemberships.Values)
                        table[r.IDRole] = r;
                }
            }

            return table;
        }

        public ICollection Keys
        {
            get
            {
                return BuildDictionary().Keys;
            }
        }

        /// <summary>
        /// A group's count comes straight from the table. A user needs the merged dictionary
        /// because group-derived roles add to it.
        /// </summary>
        public int Count
        {
            get 
            { 
                // Optimize for database operations where there could be no reason
                // to mix up database role entries with the group derived role entries.
                if (!_IsUser) 
                {
                    DataView v = new DataView(_table);
                    v.RowFilter = "SIDPrincipal='" + _principal.SID + "'";
                    return v.Count;
                }
                return BuildDictionary().Count;
            }
            
        }

        public ICollection Values
        {
            get
            {
                return BuildDictionary().Values;
            }
        }
  
        /// <summary>
        /// Only writes a direct membership row, and only if the same SID and role pair is not
        /// already there.
        /// </summary>
        public void Add(Role role)
        {
            SecurityDataset.SecurityRolesPrincipalsRow row = _table.FindBySIDPrincipalIDRole(_principal.SID, role.IDRole.ToString());
            if (row == null)
                _table.AddSecurityRolesPrincipalsRow(DateTime.UtcNow, _principal.SID, role.IDRole.ToString());
        }

        /// <summary>
        /// Does a particular role exist in this collection?
        /// </summary>
        public bool Contains(Role role)
        {         
            if (role == null)
                return false;

            // The head scratcher - if this is a User then it could be contained in this list because of a
            // group setting (directly in this table) or by a Group deriviation Role membership.
            if (_IsUser)
            {
                // The direct-row check comes first so the costly dictionary build is skipped when
                // it already answers.
                if (_table.FindBySIDPrincipalIDRole(_principal.SID, role.IDRole.ToString()) != null)
                    return true;
                
                return BuildDictionary().ContainsKey(role.IDRole);
            }

            // How simple life is for a group by only having the database to check:
            return !(null == _table.FindBySIDPrincipalIDRole(_principal.SID, role.IDRole.ToString()));
        }


        public void Remove(Role role)
        {
            Remove(role.IDRole);
        }
        
        // Do the actual removal of (potentially) User-added or 
        // User-Group-added Role membership:
        private void Remove(Guid IDRole)
        {
            // Only direct rows can be deleted. A role held only through a group throws, and a role
            // not held at all is quietly ignored.
            SecurityDataset.SecurityRolesPrincipalsRow row = _table.FindBySIDPrincipalIDRole(_principal.SID, IDRole.ToString());
            if (row == null)
            {    // BuildDictionary to see if this user had roles augmented to it via a group
                Hashtable table = BuildDictionary();
                
                // If there is a mapping, it may be because of a Group association and not the
                // fact that this user has been directly added to the role.
                if (table.ContainsKey(IDRole))
                    throw new Exception("Unable to remove role as a group of which this user is a member is also a member of this role.");
                return;
            }
            row.Delete();
        }


        public void Clear()
        {
            DataView dataView = new DataView(_table);
            DataView dv = dataView;
            dv.RowFilter = string.Format(CultureInfo.InvariantCulture, "SIDPrincipal='{0}'", _principal.SID);

            // IDs are collected first so that deleting rows does not disturb the DataView being
            // enumerated.
            ArrayList arrayList = new ArrayList();
            foreach (DataRowView rowView in dataView)
            {
                Guid IDRole = new Guid(((SecurityDataset.SecurityRolesPrincipalsRow)rowView.Row).IDRole);
                arrayList.Add(IDRole);
            }
            // Rows are found directly, so Remove always deletes and never reaches the
            // group-derived exception.
            foreach (Guid guid in arrayList)
                Remove(guid);
        }

    }
}
