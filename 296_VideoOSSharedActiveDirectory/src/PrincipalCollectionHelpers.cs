/*
 * Presents the membership links stored in the security dataset as live collections of principals.
 * A PrincipalMembers works in one of two modes fixed at construction. For a user or group it reads
 * the user-group link table from that principal's side; for a role it reads the role-principal
 * table and lists either its users or its groups. Nothing is cached: each read rebuilds a
 * Hashtable keyed by trimmed SID, resolving SIDs through the manager's Users and Groups, while Add
 * and Remove write or delete link rows directly. GroupMembers and UserMembers add typed Add,
 * Contains and Remove calls.
 */
using System;
using System.Collections;
using System.Data;
using VideoOS.Shared.ActiveDirectory.DataSet;

namespace VideoOS.Shared.ActiveDirectory
{
    #region Helpers for finding Parent and Child Collections

    public class PrincipalMembers : ICollection
    {
        private User _user;
        private Group _group;
        private Role _role;
        private SecurityManager _manager;
        private SecurityDataset.SecurityUsersGroupsDataTable _table;

        /// <summary>
        /// _isRole picks the table. _isUser picks which side is listed: in principal mode true
        /// means a user's groups, but in role mode true means the role's users.
        /// </summary>
        private bool _isRole = false;
        private bool _isUser = false;

        private SecurityDataset.SecurityRolesPrincipalsDataTable _roletable;

        public PrincipalMembers(SecurityManager manager, Principal principal)
        {
            _manager = manager;
            _table = manager.Dataset.SecurityUsersGroups;
            // A User lists its groups and a Group lists its users. _table is filled here and
            // _roletable stays unset.
            if (principal is User)
            {
                _isUser = true;
                _user = (User)principal;
            }
            if (principal is Group)
            {
                _isUser = false;
                _group = (Group)principal;
            }
        }

        /// <summary>
        /// Role mode leaves _table and the principal fields unset, so every method tests _isRole
        /// before touching them.
        /// </summary>
        public PrincipalMembers(SecurityManager manager, Role role, bool isUser)
        {
            _manager = manager;
            _roletable = manager.Dataset.SecurityRolesPrincipals;
            _role = role;
            _isRole = true;
            _isUser = isUser;
        }

        public void CopyTo(Array array, int arrayIndex)
        {
            BuildDictionary().CopyTo(array, arrayIndex);
        }

        public bool IsSynchronized
        {
            get { return BuildDictionary().IsSynchronized; }
        }

        public object SyncRoot
        {
            get { return BuildDictionary().SyncRoot; }
        }

        /// <summary>
        /// Enumerates the rebuilt Hashtable, so foreach sees DictionaryEntry pairs keyed by SID;
        /// use Values to get the principals themselves.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return BuildDictionary().GetEnumerator();
        }

        /// <summary>
        /// Joins member names with ", " and then drops the last separator: members A and B give "A,
        /// B, " and then "A, B", and no members give an empty string. Order follows the Hashtable,
        /// not the names.
        /// </summary>
        public string DisplayList
        {
            get
            {
                string returnString = "";
                string separator = ", ";
                Hashtable collection = BuildDictionary();
                foreach (Principal principal in collection.Values)
                {
                    returnString += principal.Name + separator;
                }
                if (returnString.Length >= separator.Length)
                {
                    returnString = returnString.Remove(returnString.Length - separator.Length, separator.Length);
                }
                return returnString;
            }
        }

        /// <summary>
        /// Builds the member map afresh on every call, so it tracks the current rows: the DataView
        /// hides deleted rows and shows newly added ones at once. Rows whose SID resolves to null
        /// through the manager are left out.
        /// </summary>
        protected Hashtable BuildDictionary()
        {
            Hashtable collection = new Hashtable();
            if (!_isRole)
            {
                DataView view = new DataView(_table);
                // The owner's SID is quoted into the filter; Principal.SID is already trimmed.
                view.RowFilter = (_isUser) ? ("SIDUserPrincipal='" + _user.SID + "'") : ("SIDGroupPrincipal='" + _group.SID + "'");
                foreach (DataRowView viewrow in view)
                {
                    SecurityDataset.SecurityUsersGroupsRow row = (SecurityDataset.SecurityUsersGroupsRow)viewrow.Row;
                    // The listed member sits on the other side of the link from the filtered
                    // column.
                    string sid = (_isUser) ? row.SIDGroupPrincipal : row.SIDUserPrincipal;
                    if (_isUser)
                    {
                        Group childgroup = _manager.Groups[sid];
                        if (childgroup != null)
                        {
                            collection.Add(sid.Trim(), childgroup);
                        }
                    }
                    else
                    {
                        User childuser = _manager.Users[sid];
                        if (childuser != null)
                        {
                            collection.Add(sid.Trim(), childuser);
                        }
                    }
                }
            }
            else
            {
                DataView view = new DataView(_roletable);
                // IDRole concatenates in the default hyphenated Guid form, the same text Add
                // stores through ToString.
                view.RowFilter = "IDRole='" + _role.IDRole + "'";
                foreach (DataRowView viewrow in view)
                {
                    SecurityDataset.SecurityRolesPrincipalsRow row = (SecurityDataset.SecurityRolesPrincipalsRow)viewrow.Row;
                    string sid = row.SIDPrincipal;
                    if (_isUser)
                    {
                        User childuser = _manager.Users[sid];
                        if (childuser != null)
                        {
                            collection.Add(sid.Trim(), childuser);
                        }
                    }
                    else
                    {
                        Group childgroup = _manager.Groups[sid];
                        if (childgroup != null)
                        {
                            collection.Add(sid.Trim(), childgroup);
                        }
                    }
                }

                // Special case for UserMembers:
                //   When displaying the users associated with a Role, all users also in the
                //   Groups that are Role members are implicit members of that Role.
                //   From a simple programming standpoint, this entails adding all these group
                //   users to our dictionary to return to the caller.
                if (_isUser)
                {
                    // Users reached through member groups are written by indexer rather than Add,
                    // so a user who is also a direct member is overwritten instead of raising a
                    // duplicate-key error. Principal.SID trims, so these keys match the direct
                    // ones. Only one level of groups is followed.
                    foreach (Group childgroup in _role.GroupMemberships.Values)
                    {
                        foreach (User childuser in childgroup.Users.Values)
                        {
                            collection[childuser.SID] = childuser;
                        }
                    }
                }
            }
            return collection;
        }

        public ICollection Keys
        {
            get { return BuildDictionary().Keys; }
        }

        /// <summary>
        /// Outside role mode this counts filtered link rows without resolving them, so it can
        /// exceed Values.Count when a SID has no loaded principal. In role mode it counts the built
        /// map, implicit group users included.
        /// </summary>
        public int Count
        {
            get
            {
                if (!_isRole)
                {
                    DataView view = new DataView(_table);
                    view.RowFilter = (_isUser) ? ("SIDUserPrincipal='" + _user.SID + "'") : ("SIDGroupPrincipal='" + _group.SID + "'");
                    return view.Count;
                }
                else
                    return BuildDictionary().Count;
            }
        }

        public ICollection Values
        {
            get { return BuildDictionary().Values; }
        }

        /// <summary>
        /// Adds a link row only when the same pair is not already present, so repeated adds change
        /// nothing. The user-group table is keyed user SID first and group SID second, so the
        /// argument order flips with the owner's kind.
        /// </summary>
        protected virtual void Add(Principal principal)
        {
            if (!_isRole)
            {
                if (_isUser)
                {
                    SecurityDataset.SecurityUsersGroupsRow row = _table.FindBySIDUserPrincipalSIDGroupPrincipal(_user.SID, principal.SID);
                    if (row == null)
                    {
                        _table.AddSecurityUsersGroupsRow(_user.SID, principal.SID);
                    }
                }
                else
                {
                    SecurityDataset.SecurityUsersGroupsRow row = _table.FindBySIDUserPrincipalSIDGroupPrincipal(principal.SID, _group.SID);
                    if (row == null)
                    {
                        _table.AddSecurityUsersGroupsRow(principal.SID, _group.SID);
                    }
                }
            }
            else
            {
                SecurityDataset.SecurityRolesPrincipalsRow roleRow = _roletable.FindBySIDPrincipalIDRole(principal.SID, _role.IDRole.ToString());
                if (roleRow == null)
                {
                    _roletable.AddSecurityRolesPrincipalsRow(principal.SID, _role.IDRole.ToString());
                }
            }
        }

        /// <summary>
        /// In role mode membership is checked against the built map, so a user who belongs only
        /// through a member group counts as contained even though no role row exists for them.
        /// </summary>
        protected virtual bool Contains(Principal principal)
        {
            if (!_isRole)
            {
                if (_isUser)
                {
                    return (null != _table.FindBySIDUserPrincipalSIDGroupPrincipal(_user.SID, principal.SID));
                }
                else
                {
                    return (null != _table.FindBySIDUserPrincipalSIDGroupPrincipal(principal.SID, _group.SID));
                }
            }
            else
            {
                return (BuildDictionary().ContainsKey(principal.SID));
            }
        }

        protected virtual void Remove(Principal principal)
        {
            Remove(principal.SID);
        }

        /// <summary>
        /// Deletes the matching link row if there is one and otherwise does nothing. DataRow.Delete
        /// marks the row deleted until changes are accepted, or drops it at once if it was only
        /// added. Users held by a role only through a group have no row and stay listed.
        /// </summary>
        private void Remove(string SID)
        {
            if (!_isRole)
            {
                SecurityDataset.SecurityUsersGroupsRow row;
                if (_isUser)
                {
                    row = _table.FindBySIDUserPrincipalSIDGroupPrincipal(_user.SID, SID);
                }
                else
                {
                    row = _table.FindBySIDUserPrincipalSIDGroupPrincipal(SID, _group.SID);
                }
                if (row == null) { return; }
                row.Delete();
            }
            else
            {
                SecurityDataset.SecurityRolesPrincipalsRow roleRow = _roletable.FindBySIDPrincipalIDRole(SID, _role.IDRole.ToString());
                if (roleRow == null) { return; }
                roleRow.Delete();
            }
        }

        public void Clear()
        {
            if (!_isRole)
            {
                DataView view = new DataView(_manager.Dataset.SecurityUsersGroups);
                view.RowFilter = (_isUser) ? ("SIDUserPrincipal='" + _user.SID + "'") : ("SIDGroupPrincipal='" + _group.SID + "'");
                // SIDs are gathered first and removed afterwards, so no row is deleted while the
                // view over them is being walked.
                System.Collections.ArrayList SIDs = new System.Collections.ArrayList();
                foreach (DataRowView viewrow in view)
                {
                    if (_isUser)
                    {
                        string sidGroup = ((SecurityDataset.SecurityUsersGroupsRow)viewrow.Row).SIDGroupPrincipal;
                        SIDs.Add(sidGroup);
                    }
                    else
                    {
                        string sidUser = ((SecurityDataset.SecurityUsersGroupsRow)viewrow.Row).SIDUserPrincipal;
                        SIDs.Add(sidUser);
                    }
                }
                foreach (string sid in SIDs)
                {
                    this.Remove(sid);
                }
            }
            else
            {
                Hashtable collection = BuildDictionary();
                // Values comes from a freshly built Hashtable, so deleting rows does not disturb
                // the loop. Users held only through a member group find no row and remain listed
                // afterwards.
                foreach (Principal principal in Values)
                {
                    Remove(principal);
                }
            }
        }
    }

    /// <summary>
    /// Represents the groups a user belongs to.
    /// </summary>
    public class GroupMembers : PrincipalMembers
    {
        public GroupMembers(SecurityManager manager, User user)
            : base(manager, user)
        {
        }

        /// <summary>
        /// For a role, lists the groups linked to it.
        /// </summary>
        public GroupMembers(SecurityManager manager, Role role)
            : base(manager, role, false)
        {
        }

        public void Add(Group group)
        {
            base.Add((Principal)group);
        }

        public bool Contains(Group group)
        {
            return base.Contains((Principal)group);
        }

        public void Remove(Group group)
        {
            base.Remove((Principal)group);
        }
    }

    /// <summary>
    /// Represents the users belongs to a certain group.
    /// </summary>
    public class UserMembers : PrincipalMembers
    {
        public UserMembers(SecurityManager manager, Group group)
            : base(manager, group)
        {
        }

        /// <summary>
        /// For a role, lists its direct users plus the users of its member groups.
        /// </summary>
        public UserMembers(SecurityManager manager, Role role)
            : base(manager, role, true)
        {
        }

        public void Add(User user)
        {
            base.Add((Principal)user);
        }

        public bool Contains(User user)
        {
            return base.Contains((Principal)user);
        }

        public void Remove(User user)
        {
            base.Remove((Principal)user);
        }
    }

    #endregion
}
