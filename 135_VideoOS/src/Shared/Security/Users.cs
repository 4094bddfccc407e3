using System;
using System.Data;
using System.DirectoryServices;
using System.Globalization;
using System.Security;
using System.Security.Principal;

using VideoOS.Shared.Security.DataSet;
 
namespace VideoOS.Shared.Security
{
    /// <summary>
    /// Enabled, non-group principals from the security dataset, indexed both by SID and by
    /// lower-cased domain user name.
    /// </summary>
    public class Users: Principals
    {
        private SecurityDataset.SecurityPrincipalsDataTable _table;
        protected SecurityManager _manager;

        internal UserNames _usernames = new UserNames();

        public Users(SecurityManager manager)
        {
            // Needs a reference
            _manager = manager;

            // Get shortcut to the data
            _table = _manager.Dataset.SecurityPrincipals;

            DataView view = new DataView(_table);
            // Groups and disabled rows are left out, so a disabled user is absent here but its row
            // stays in the table for reuse.
            view.RowFilter = "IsGroup = false AND Enabled = true";
            view.Sort = "Name";

            foreach (DataRowView rowView in view)
                Add((SecurityDataset.SecurityPrincipalsRow)rowView.Row);
        }

        /// <summary>
        /// Indexer for the collection by key.
        /// </summary>
        public new User this[string sid]
        {
            get { return (User)Dictionary[sid.Trim()]; }
        }
        /// <summary>
        /// Get a User by using the username part of a PrincipalIdentity.
        /// </summary>
        public User GetUserByIdentity(string identity)
        {
            // Backslashes become forward slashes before lower-casing, so "DOMAIN\User" and
            // "domain/user" find the same entry.
            return _usernames[identity.Replace(@"\", @"/").ToLower(System.Globalization.CultureInfo.InvariantCulture)];
        }

        /// <summary>
        /// Get a User object based upon the username portion of the PrincipalIdentity.
        /// </summary>
        public User this[IPrincipal principal]
        {
            get 
            { 
                return GetUserByIdentity(principal.Identity.Name);
            }
        }
	
        /// <summary>
        /// Adds new Users object
        /// </summary>
        public User Add(SecurityDataset.SecurityPrincipalsRow row)
        {
            User u = new User(_manager, row);
            Dictionary.Add(u.SID, u);
            
            // The user-name key is lower-cased with the invariant culture so lookups match
            // regardless of case.
            _usernames.Add(u.DomainUserName.ToLower(System.Globalization.CultureInfo.InvariantCulture), u);

            return u;
        }

        /// <summary>
        /// Add User object to List
        /// First search for existing disabled SID, this way we don't consume huge amount of SID's
        /// </summary>
        public User Add(string sid, string displayName, string domainUsername, string activeDirectoryPath)
        {
            // A disabled row with the same SID is re-enabled and refreshed instead of adding a new
            // row.
            SecurityDataset.SecurityPrincipalsRow row =  _table.FindBySID(sid);
            if (row != null)
            {
                row.Enabled = true;

                // std 
                row.Name = displayName;

                // Security attributes
                row.ActiveDirectoryPath = activeDirectoryPath;
                row.DomainUserName = domainUsername;
                // Adding a row whose SID is already in the dictionary throws, since Dictionary.Add
                // rejects duplicates.
                return Add(row);
            }
            User u = new User(_manager, _table.AddSecurityPrincipalsRow(DateTime.UtcNow, sid, displayName, domainUsername, activeDirectoryPath, false, true));
            Dictionary.Add(sid, u);
            _usernames.Add(domainUsername.ToLower(System.Globalization.CultureInfo.InvariantCulture), u);
            return u;
        }
        
        public bool Contains(IPrincipal principal)
        {
            // The identity name is looked up in the user-name index.
            return GetUserByIdentity(principal.Identity.Name) != null;
        }

        public new bool Contains(string sid)
        {
            // Unlike the base Contains, the SID is not trimmed here.
            return Dictionary.Contains(sid);
        }

        public void Remove(string sid)
        {
            User u = this[sid];
            if (u != null)
            {
                // Memberships are cleared before the row is disabled, so it is kept but no longer
                // tied to any group or role.
                u.GroupMemberships.Clear();
                u.RoleMemberships.Clear();
                SecurityDataset.SecurityPrincipalsRow row = u.DataRow;
                _usernames.Remove(u.DomainUserName.ToLower(System.Globalization.CultureInfo.InvariantCulture));
                Dictionary.Remove(sid);
                row.Enabled = false;
            }
        }

        public new void Clear()
        {
            // Values are copied first because Remove changes the dictionary and enumerating it
            // during removal would throw.
            User[] users = new User[Count];
            Values.CopyTo(users, 0);
            foreach (User u in users)
                Remove(u.SID);
        }
    }
}
