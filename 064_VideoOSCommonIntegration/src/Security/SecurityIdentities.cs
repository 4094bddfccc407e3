using System;
using System.Collections.Generic;

namespace VideoOS.Common.Integration.Security
{
    /// <summary>
    /// Access to all globally kept (all roles, across all areas - as opposed to SecurityIdentity.Members) Identities. One member of the collection can be accessed through EnvironmentManager.Instance.SecurityManager.SecurityIdentities[sid].
    /// </summary>
    public class SecurityIdentities : System.Collections.DictionaryBase
    {
        /// <summary>
        /// The same class serves as the global cache and as a per-role subset; the methods tell
        /// them apart by comparing with _securityManager.SecurityIdentities.
        /// </summary>
        private SecurityManager _securityManager;
        private SecurityDataSet.SecurityIdentityDataTable _table;

        /// <summary>
        /// Constructor for internal use only
        /// </summary>
        /// <param name="securityManager">Security manager</param>
        internal SecurityIdentities(SecurityManager securityManager)
        {
            _securityManager = securityManager;
            _table = _securityManager.Dataset.SecurityIdentity;

            // Built from every SecurityIdentity row, keyed by the Sid as stored; a duplicate Sid
            // throws ArgumentException.
            System.Data.DataView view = new System.Data.DataView(_table);
            foreach (System.Data.DataRowView rowview in view)
            {
#pragma warning disable 0168
                SecurityIdentity si = new SecurityIdentity(_securityManager, (SecurityDataSet.SecurityIdentityRow)rowview.Row);
                // A constructor never returns null, so this check always passes.
                if (si != null)
				{
					Dictionary.Add(si.Sid, si);
				}
#pragma warning restore 0168
            }
        }

        /// <summary>
        /// Constructor for internal use only
        /// </summary>
        /// <param name="securityManager">Security manager</param>
        /// <param name="role">Security role</param>
        public SecurityIdentities(SecurityManager securityManager, SecurityRole role)
        {
            _securityManager = securityManager;
            System.Data.DataView view = new System.Data.DataView(_securityManager.Dataset.SecurityRolesIdentity);
            // The role filter reads SecurityRolesIdentity, which is the link between roles and
            // identities, not the identity table.
            view.RowFilter = string.Format(System.Globalization.CultureInfo.InvariantCulture, "IDRole='{0}'", role.IDRole);
            foreach (System.Data.DataRowView rowview in view)
            {
                string sid = ((SecurityDataSet.SecurityRolesIdentityRow)rowview.Row).SID;
                // Empty SIDs, and SIDs missing from the global cache, are skipped silently.
                if (!string.IsNullOrEmpty(sid))
                {
                    // The global cache must already be built, because each role subset takes its
                    // instances from it.
                    SecurityIdentity SecIdent = _securityManager.SecurityIdentities[sid];
                    if (SecIdent != null)
                    {
                        Dictionary.Add(SecIdent.Sid, SecIdent);
                    }
                }
            }
        }

        /// <summary>
        /// Check to see if an identity of the given sid exist in collection
        /// </summary>
        /// <param name="sid">sid</param>
        /// <returns>SecurityIdentity</returns>
        public SecurityIdentity this[string sid]
        {
            get
            {
                // Lookup is exact and case-sensitive, while Add stores the trimmed Sid, so a key
                // with spaces around it will not be found.
                return (SecurityIdentity)base.Dictionary[sid];
            }
        }

        /// <summary>
        /// Get keys
        /// </summary>
        /// <returns>List of keys</returns>
        public System.Collections.ICollection Keys
        {
            get
            {
                return Dictionary.Keys;
            }
        }

        /// <summary>
        /// Get values
        /// </summary>
        /// <returns>List of values</returns>
        public System.Collections.ICollection Values
        {
            get
            {
                return Dictionary.Values;
            }
        }

        /// <summary>
        /// Add a new SecurityIdentity to the collection
        /// </summary>
        /// <param name="sid">SecurityIdentity unique ID</param>
        /// <param name="type">Type of identity</param>
        /// <param name="displayName">Name of the role</param>
        /// <param name="description">Role description</param>
        /// <param name="domain">Domain, None for none</param>
        /// <param name="accountName">Account Name</param>
        /// <param name="distinguishedName">Distinguished Name</param>
        /// <param name="deleted">TRUE if identity is deleted</param>
        /// <returns>The new instance</returns>
        public SecurityIdentity Add(string sid, IdentityType type, string displayName, string description, string domain, string accountName, string distinguishedName, bool deleted )
        {
            SecurityIdentity SecIdent = null;
            // Only the global collection adds rows; a role subset hands off to it, so one identity
            // row is shared by all roles.
            if (this.Equals(_securityManager.SecurityIdentities))
            {
                SecurityDataSet.SecurityIdentityRow row = _securityManager.Dataset.SecurityIdentity.AddSecurityIdentityRow(sid, Convert.ToByte(type), displayName, description, domain, accountName, distinguishedName, deleted, DateTime.UtcNow);
                SecIdent = new SecurityIdentity(_securityManager, row);
            }
            else
                SecIdent = _securityManager.SecurityIdentities.Add(sid, type, displayName, description, domain, accountName, distinguishedName, deleted);
            
            // The key is trimmed, unlike the keys the constructors use; a Sid already present
            // throws ArgumentException after the row was added.
            Dictionary.Add(SecIdent.Sid.Trim(), SecIdent);
            return SecIdent;              
        }

        /// <summary>
        /// get flag for existence
        /// </summary>
        /// <param name="sid">SecurityIdentity unique ID</param>
        /// <returns>TRUE if object exists</returns>
        public bool Contains(string sid)
        {
            return Dictionary.Contains(sid);
        }

        /// <summary>
        /// Remove user from the System Cache and Security (removes user from all roles)
        /// </summary>
        /// <param name="sid">SecurityIdentity unique ID</param>
        public void Remove(string sid)
        {
            // Only the global collection deletes the row, after clearing memberships; a subset
            // asks the global one to do it, so the identity leaves every role.
            if (this.Equals(_securityManager.SecurityIdentities))
            {
                SecurityIdentity remove = this[sid];
                if (remove != null)
                {
                    // Memberships are cleared before the row is deleted, so no link rows are left
                    // pointing to a deleted identity.
                    remove.Members.Clear();
                    SecurityDataSet.SecurityIdentityRow row = remove.DataRow;
                    row.Delete();
                }
            }
            else
                _securityManager.SecurityIdentities.Remove(sid);
            // Removing a missing Sid from the dictionary does nothing.
            Dictionary.Remove(sid);
        }
    }
}
