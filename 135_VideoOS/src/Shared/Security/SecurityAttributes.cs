using System;
using System.Collections;
using System.Data;
using VideoOS.Shared.Security.DataSet;

namespace VideoOS.Shared.Security
{
    /// <summary>
    /// The SecurityAttributes class define a collection of SecurityAttribute objects.
    /// Use the AllAttributes property of the SecurityManager object to get an instance 
    /// of this class.
    /// </summary>
    public class SecurityAttributes : DictionaryBase
    {
        /// <summary>
        /// Reference to the SecurityManager class
        /// </summary>
        protected SecurityManager _manager;
        private SecurityDataset.SecurityAttributesDataTable _table;

        /// <summary>
        /// Constructor using an instance of SecurityManager
        /// </summary>
        /// <param name="manager">The SecurityManager object</param>
        public SecurityAttributes(SecurityManager manager)
        {
            _manager = manager;
            _table = _manager.Dataset.SecurityAttributes;

            DataView view = new DataView(_table);

            //create a hashtable from the dataset
            foreach (DataRowView drv in view)
            {
                // Every row is keyed by its trimmed ID, so two rows whose IDs differ only by
                // surrounding spaces make Dictionary.Add throw and abort construction.
                Add((SecurityDataset.SecurityAttributesRow)drv.Row);
            }
        }
        /// <summary>
        /// Use the attribute name as the key to the hashtable
        /// </summary>
        public SecurityAttribute this[string name]
        {
            // Returns null for an unknown name rather than throwing, because the underlying
            // Hashtable yields null for a missing key; the name must already be trimmed to match.
            get { return (SecurityAttribute)Dictionary[name]; }
        }
        /// <summary>
        /// Use Keys to get a collection of the names of the security attributes
        /// </summary>
        public ICollection Keys
        {
            get { return Dictionary.Keys; }
        }
        /// <summary>
        /// Use Values to get a collection of SecurityAttribute objects
        /// </summary>
        public ICollection Values
        {
            get { return Dictionary.Values; }
        }
        /// <summary>
        /// Add a new SecurityAttribute
        /// </summary>
        /// <param name="name">The seurity attribute name</param>
        /// <param name="displayname">A string to identify the security attribute on a user interface</param>
        /// <param name="description">How and where the security attribute is used</param>
        /// <param name="parentAttribute">The name of the parent security attribute</param>
        /// <param name="type">The type of the security attribute</param>
        /// <param name="hasObject">A security attribute that has objects, i.e. HardwareAdmin that control hardware, has a true value</param>
        /// <param name="displayOrder">An integer defining a recomended display order for the security attributes list</param>
        /// <param name="definition">The security attribute's definition</param>
        /// <returns>The new SecurityAttribute object</returns>
        public SecurityAttribute Add(string name, string displayname, string description, string parentAttribute, string type, bool hasObject, int displayOrder, string definition)
        {
            // The dataset row is added before the dictionary entry, so a duplicate ID that makes
            // Dictionary.Add throw leaves the new row in the table without a matching entry here.
            SecurityAttribute theNewSecurityAttribute = new SecurityAttribute(_manager, _manager.Dataset.SecurityAttributes.AddSecurityAttributesRow(DateTime.UtcNow, name, displayname, description, parentAttribute, type, hasObject, displayOrder, definition));
            // Keys are trimmed IDs, while the indexer, Contains and Remove look up the name
            // exactly as passed in.
            Dictionary.Add(theNewSecurityAttribute.ID.Trim(), theNewSecurityAttribute);
            return theNewSecurityAttribute;
        }

        /// <summary>
        /// Add a securityAttribute
        /// </summary>
        /// <param name="row">The security attribute data as a row in a dataset</param>
        /// <returns>The new SecurityAttribute object</returns>
        public SecurityAttribute Add(SecurityDataset.SecurityAttributesRow row)
        {
            SecurityAttribute theNewSecurityAttribute = new SecurityAttribute(_manager, row);
            Dictionary.Add(theNewSecurityAttribute.ID.Trim(), theNewSecurityAttribute);
            return theNewSecurityAttribute;
        }

        /// <summary>
        /// Check if the attribute name exists in the collection
        /// </summary>
        /// <param name="name">The name of the security attribute</param>
        /// <returns>True if the name exist. False if it doesn't</returns>
        public bool Contains(string name)
        {
            // The lookup is exact and case-sensitive against the trimmed keys.
            return Dictionary.Contains(name);
        }
        /// <summary>
        /// Remove the SecurityAttribute with the attribute name from the collection
        /// </summary>
        /// <param name="Name">The name of the security attribute</param>
        public void Remove(string Name)
        {
            // An unknown name returns quietly without removing anything.
            SecurityAttribute theSecurityAttribute = this[Name];

            if (theSecurityAttribute != null)
            {
                SecurityDataset.SecurityAttributesRow row = theSecurityAttribute.DataRow;
                // The dictionary entry is removed before the row, keeping the collection and the
                // table in step for every name that was found.
                Dictionary.Remove(Name);
                row.Delete();
            }
        }
    }

    /// <summary>
    /// A class that represent a collection of users or groups that belong to a principal, such as a user or group
    /// </summary>
    public class PrincipalMembers : ICollection
    {
        private User _user;
        private Group _group;
        private Role _role;
        private SecurityManager _manager;
        private SecurityDataset.SecurityUsersGroupsDataTable _table;
        private bool _isRole;
        private bool _isUser;
        private SecurityDataset.SecurityRolesPrincipalsDataTable _roletable;

        /// <summary>
        /// Create an instance of a PrincipalMembers
        /// </summary>
        public PrincipalMembers(SecurityManager manager, Principal principal)
        {

            _manager = manager;
            _table = manager.Dataset.SecurityUsersGroups;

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
        /// Create an instance of PrincipalMembers for a Role
        /// </summary>
        public PrincipalMembers(SecurityManager manager, Role role, bool isUser)
        {
            // Role mode reads SecurityRolesPrincipals, and isUser selects whether matching SIDs
            // resolve to Users or to Groups.
            _manager = manager;
            _roletable = manager.Dataset.SecurityRolesPrincipals;
            _role = role;
            _isRole = true;
            _isUser = isUser;
        }
        /// <summary>
        /// Copy PrincipalMembers to an array 
        /// </summary>
        public void CopyTo(Array array, int arrayIndex)
        {
            // Every enumeration and property rebuilds the dictionary from the dataset, so the
            // results reflect the current rows but each call costs a full filtered scan.
            BuildDictionary().CopyTo(array, arrayIndex);
        }
        /// <summary>
        /// Whether the underlying dictionary is synchronized
        /// </summary>
        public bool IsSynchronized
        {
            get { return BuildDictionary().IsSynchronized; }
        }

        /// <summary>
        /// The synchronization object of the underlying dictionary
        /// </summary>
        public object SyncRoot
        {
            get { return BuildDictionary().SyncRoot; }
        }

        /// <summary>
        /// Used to iterate over the principals that belongs to this principal
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return BuildDictionary().GetEnumerator();
        }

        /// <summary>
        /// A comma-separated string that represent a user or a group
        /// </summary>
        public string DisplayList
        {
            get
            {
                // With no members the result is an empty string; with members "A" and "B" it is
                // "A, B" after the trailing ", " is cut. The order follows Hashtable enumeration,
                // not the order of names.
                string returnString = "";
                string newlineString = ", ";

                Hashtable list = BuildDictionary();

                foreach (Principal p in list.Values)
                {
                    returnString += p.Name + newlineString;
                }

                if (returnString.Length >= newlineString.Length)
                {
                    returnString = returnString.Remove(returnString.Length-newlineString.Length, newlineString.Length);
                }
                return returnString;
            }
        }

        private static string FilterValue(string value)
        {
            // Doubling single quotes keeps a SID containing a quote from ending the quoted literal
            // in a RowFilter expression; null passes through unchanged.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Build a dictionary of the name (key) of the principals and a reference to the principals
        /// that are members of this principal.
        /// </summary>
        protected Hashtable BuildDictionary()
        {
            Hashtable returnDictionary = new Hashtable();

            if (!_isRole)
            {
                DataView view = new DataView(_table);

                // User mode finds rows where this user is the member and reads the group side;
                // group mode does the reverse.
                view.RowFilter = _isUser ? "SIDUserPrincipal='" + FilterValue(_user.SID) + "'" : "SIDGroupPrincipal='" + FilterValue(_group.SID) + "'";

                foreach (DataRowView drv in view)
                {
                    SecurityDataset.SecurityUsersGroupsRow row = (SecurityDataset.SecurityUsersGroupsRow)drv.Row;

                        // SIDs that don't resolve to a live User or Group are skipped, so Values
                        // can hold fewer entries than Count reports for non-role members.
                        string key = _isUser ? row.SIDGroupPrincipal : row.SIDUserPrincipal;
                        if (_isUser)
                        {
                            Group g = _manager.Groups[key];
                            if (g != null)
                            {
                                // The key is trimmed here, but it was looked up untrimmed; two
                                // rows whose SIDs differ only by padding would make Add throw on
                                // the duplicate key.
                                returnDictionary.Add(key.Trim(), g);
                            }
                        }
                        else
                        {
                            User u = _manager.Users[key];
                            if (u != null)
                            {
                                returnDictionary.Add(key.Trim(), u);
                            }
                        }
                }
            }
            else
            {
                DataView view = new DataView(_roletable);

                // The role ID is put in the filter without quote escaping, unlike the SIDs above.
                view.RowFilter = "IDRole='" + _role.IDRole + "'";

                foreach (DataRowView drv in view)
                {
                    SecurityDataset.SecurityRolesPrincipalsRow outerrow = (SecurityDataset.SecurityRolesPrincipalsRow)drv.Row;

                    string key = outerrow.SIDPrincipal;
                    if (_isUser)
                    {
                        User u = _manager.Users[key];
                        if (u != null)
                        {
                            returnDictionary.Add(key.Trim(), u);
                        }
                    }
                    else
                    {
                        Group g = _manager.Groups[key];
                        if (g != null)
                        {
                            returnDictionary.Add(key.Trim(), g);
                        }
                    }
                }
                // Users who belong to the role only through a group are merged in; the indexer
                // assignment overwrites, so a user who is both direct and via a group appears
                // once.
                if (_isUser)
                {
                    //check the group membership
                    foreach (Group tempGroup in _role.GroupMemberships.Values)
                    {
                        foreach (User tempUser in tempGroup.Users.Values)
                        {
                            // This key is the untrimmed SID, while direct members use trimmed
                            // keys, so a padded SID could appear twice.
                            returnDictionary[tempUser.SID] = tempUser;
                        }
                    }
                }
            }
            return returnDictionary;
        }
        /// <summary>
        /// The Keys collection contains a collection of SID for the users or groups that has a relation
        /// to this PrincipalMembers object.
        /// </summary>
        public ICollection Keys
        {
            get { return BuildDictionary().Keys; }
        }
        /// <summary>
        /// Return the number of users or groups that has a relation to this PrincipalMembers object.
        /// </summary>
        public int Count
        {
            get
            {
                // For user and group members this counts the raw filtered rows, including rows
                // whose other SID no longer resolves; in role mode it counts resolved principals,
                // including users inherited through groups.
                if (!_isRole)
                {
                    DataView view = new DataView(_table);

                    view.RowFilter = _isUser ? "SIDUserPrincipal='" + FilterValue(_user.SID) + "'" : "SIDGroupPrincipal='" + FilterValue(_group.SID) + "'";

                    return view.Count;
                }
                else
                {
                    return BuildDictionary().Count;
                }
            }
        }
        /// <summary>
        /// Values is a collection of SecurityUser or SecurityGroup objects.
        /// </summary>
        public ICollection Values
        {
            get { return BuildDictionary().Values; }
        }
        /// <summary>
        /// Add a Principal to this PrincipalMembers
        /// </summary>
        protected virtual void Add(Principal principal)
        {
            if (!_isRole)
            {
                if (_isUser)
                {
                    // The composite key is always ordered user SID then group SID, so the two
                    // branches swap which side is the owner.
                    SecurityDataset.SecurityUsersGroupsRow row = _table.FindBySIDUserPrincipalSIDGroupPrincipal(_user.SID, principal.SID);
                    // An existing link is left as it is, which makes adding the same principal
                    // twice harmless.
                    if (row == null)
                    {
                        _table.AddSecurityUsersGroupsRow(DateTime.UtcNow, _user.SID, principal.SID);
                    }
                }
                else
                {
                    SecurityDataset.SecurityUsersGroupsRow row = _table.FindBySIDUserPrincipalSIDGroupPrincipal(principal.SID, _group.SID);
                    if (row == null)
                    {
                        _table.AddSecurityUsersGroupsRow(DateTime.UtcNow, principal.SID, _group.SID);
                    }
                }
            }
            else
            {
                // The role ID is stored as a string key in the join table, so it is converted with
                // ToString for both the lookup and the insert.
                SecurityDataset.SecurityRolesPrincipalsRow row = _roletable.FindBySIDPrincipalIDRole(principal.SID, _role.IDRole.ToString());
                if (row == null)
                {
                    _roletable.AddSecurityRolesPrincipalsRow(DateTime.UtcNow, principal.SID, _role.IDRole.ToString());
                }
            }
        }
        /// <summary>
        /// Check if the this PrincipalMembers contains a Principal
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
                // In role mode, membership inherited through a group also counts, so this can
                // return true for a user that Remove cannot unlink.
                return BuildDictionary().ContainsKey(principal.SID);
            }
        }
        /// <summary>
        /// Remove a Principal from this PrincipalMembers
        /// </summary>
        protected virtual void Remove(Principal principal)
        {
            Remove(principal.SID);
        }
        /// <summary>
        /// Remove a Principal with a given SID from this PrincipalMembers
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
                if (row == null) return;
                // Delete only marks the row as deleted until changes are accepted; the DataView
                // filters above skip deleted rows by default.
                row.Delete();
            }
            else
            {
                SecurityDataset.SecurityRolesPrincipalsRow row = _roletable.FindBySIDPrincipalIDRole(SID, _role.IDRole.ToString());
                // A user who is a member only through a group has no direct row, so nothing is
                // removed and the method returns quietly.
                if (row == null) return;
                row.Delete();
            }
        }
        /// <summary>
        /// Clear the PrincipalMembers
        /// </summary>
        public void Clear()
        {
            if (!_isRole)
            {
                DataView view = new DataView(_manager.Dataset.SecurityUsersGroups);
                view.RowFilter = _isUser ? "SIDUserPrincipal='" + FilterValue(_user.SID) + "'" : "SIDGroupPrincipal='" + FilterValue(_group.SID) + "'";

                // SIDs are gathered first and deleted afterwards, because deleting rows while
                // enumerating the filtered view would change the view during the loop.
                ArrayList removeableGroups = new ArrayList();

                foreach (DataRowView drv in view)
                {
                    if (_isUser)
                    {
                        string removeableKey = ((SecurityDataset.SecurityUsersGroupsRow)drv.Row).SIDGroupPrincipal;
                        removeableGroups.Add(removeableKey);
                    }
                    else
                    {
                        string removeableKey = ((SecurityDataset.SecurityUsersGroupsRow)drv.Row).SIDUserPrincipal;
                        removeableGroups.Add(removeableKey);
                    }
                }
                foreach (string removeable in removeableGroups)
                {
                    Remove(removeable);
                }
            }
            else //Role membership
            {
                // This result is discarded; Values performs its own rebuild, and the loop runs
                // over that snapshot, so deleting rows does not disturb the enumeration.
                BuildDictionary();
                foreach(Principal p in Values)
                {
                    // Users inherited through a group are returned by Values but have no direct
                    // role row, so they remain after Clear.
                    Remove(p);
                }
            }

        }
    }

    /// <summary>
    /// A class that represent a collection of groups that belong to a User.
    /// </summary>
    public class GroupMembers : PrincipalMembers
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="manager">A SecurityManager object</param>
        /// <param name="user">The User object that owns the GroupMembers</param>
        public GroupMembers(SecurityManager manager, User user)
            : base(manager, (Principal)user)
        {
        }

        /// <summary>
        /// Constructor when used with roles
        /// </summary>
        public GroupMembers(SecurityManager manager, Role role)
            : base(manager, role, false)
        {
        }

        /// <summary>
        /// Add a Group object to the collection
        /// </summary>
        /// <param name="group">The Group to add to the collection</param>
        public void Add(Group group)
        {
            base.Add(group);
        }
        /// <summary>
        /// Check if the collection contains a Group object
        /// </summary>
        /// <param name="group">The Group to look for</param>
        public bool Contains(Group group)
        {
            return base.Contains(group);
        }

        /// <summary>
        /// Remove a Group object from the collection
        /// </summary>
        /// <param name="group">The Group to remove from the collection</param>
        public void Remove(Group group)
        {
            // The cast selects the protected base overload taking a Principal rather than this
            // public overload, which would otherwise call itself.
            base.Remove((Principal)@group);
        }
    }
    /// <summary>
    /// A class that represent a collection of Users that belong to a Group.
    /// </summary>
    public class UserMembers : PrincipalMembers
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="manager">A SecurityManager object</param>
        /// <param name="group">The Group object that owns the UserMembers</param>
        public UserMembers(SecurityManager manager, Group group)
            : base(manager, (Principal)group)
        {
        }
        /// <summary>
        /// Constructor when used with roles
        /// </summary>
        public UserMembers(SecurityManager manager, Role role)
            : base(manager, role, true)
        {
        }
        /// <summary>
        /// Add a User object to the collection
        /// </summary>
        /// <param name="user">The User to add to the collection</param>
        public void Add(User user)
        {
            base.Add(user);
        }
        public bool Contains(User user)
        {
            return base.Contains(user);
        }
        /// <summary>
        /// Remove a User object from the collection
        /// </summary>
        /// <param name="user">The User to remove from the collection</param>
        public void Remove(User user)
        {
            // The cast sends the call to the base Principal overload instead of recursing into
            // this method.
            base.Remove((Principal)user);
        }
    }
}
