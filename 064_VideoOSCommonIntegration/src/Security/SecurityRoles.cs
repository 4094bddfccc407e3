using System.Collections;
using System.Data;
using System.Globalization;
using System;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Security;

namespace VideoOS.Common.Integration.Security
{
    /// <summary>
    /// A collection of security role objects supporting both early and late binding.
    /// It represents all objects stored under a particular element type which, in this
    /// case, is all security roles stored in the security information architecture.
    /// </summary>
    public class SecurityRoles : DictionaryBase
    {
        /// <summary>
        /// Backing table of the manager's dataset; only the internal constructor sets it, so it
        /// stays null for collections built from an identity.
        /// </summary>
        SecurityDataSet.SecurityRolesDataTable _table;
        protected SecurityManager _securityManager;

        /// <summary>
        /// Builds the manager's master collection: one entry per role row whose Enabled column is
        /// true, keyed by IDRole. A duplicate IDRole makes Dictionary.Add throw.
        /// </summary>
        internal SecurityRoles(SecurityManager securityManager)
        {
            _securityManager = securityManager;
            _table = _securityManager.Dataset.SecurityRoles;
            DataView securityDataView = new DataView(_table);
            // Disabled roles never enter the collection, so a lookup by their ID returns null.
            securityDataView.RowFilter = "Enabled=true";
            foreach (DataRowView row in securityDataView)
            {
                SecurityRole securityRole = new SecurityRole(securityManager, (SecurityDataSet.SecurityRolesRow)row.Row);
                // A constructor never returns null, so this check always passes.
                if (securityRole != null)
                    Dictionary.Add(securityRole.IDRole, securityRole);
            }
        }

        /// <summary>
        /// Constructor.
        /// 
        /// This constructor has been provided to give an identity the possibility to
        /// populate the collection with the roles it's assigned to at the moment
        /// it's called. No exceptions will be thrown if an identification expression
        /// does not resolve into a valid object, but the method will fail silently and
        /// the caller will be provided with an empty collection.
        /// </summary>
        /// <param name="securityManager">Manager set up to talk to a remote Enterprise system.</param>
        /// <param name="securityIdentity">Pointed to identification whose assigned roles are collected.</param>
        public SecurityRoles(SecurityManager securityManager, SecurityIdentity securityIdentity)
        {
            // Identity-scoped collections hold the same SecurityRole objects as the manager's
            // master collection rather than new ones.
            _securityManager = securityManager;
            DataView securityRolesIdentityDataView = new DataView(_securityManager.Dataset.SecurityRolesIdentity);
            // Single quotes are doubled because the SID is embedded in a DataView filter literal;
            // a quote left single would end the literal early.
            securityRolesIdentityDataView.RowFilter = string.Format(CultureInfo.InvariantCulture, "SID='{0}'",
                Convert.ToString(securityIdentity.Sid, CultureInfo.InvariantCulture).Replace("'", "''"));
            foreach (DataRowView row in securityRolesIdentityDataView)
            {
                // Each mapping row is handled on its own: a malformed IDRole string makes the Guid
                // constructor throw, the empty catch skips that row, and the loop moves on.
                Guid IDRole = Guid.Empty;
                try
                {
                    IDRole = new Guid(((SecurityDataSet.SecurityRolesIdentityRow) row.Row).IDRole);
                    // An all-zero ID is not looked up.
                    if (IDRole != Guid.Empty)
                    {
                        // Roles mapped to the identity but disabled, or unknown to the manager,
                        // come back null and are left out.
                        SecurityRole securityRole = _securityManager.SecurityRoles[IDRole];
                        if (securityRole != null)
                            Dictionary.Add(securityRole.IDRole, securityRole);
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Finds and returns a pointer to the collection item at the position
        /// of the provided security role ID.
        /// 
        /// Note, constant-time performance usually O(1). In the worst
        /// case (due to element hashing collisions), linear-time performance,
        /// O(n), where n is the number of elements in the element collection.
        /// </summary>
        /// <param name="IDRole">Unique ID previously assigned to the security role at the time it was created.</param>
        /// <returns>An instance of type 'SecurityRole' or null.</returns>
        public SecurityRole this[Guid IDRole]
        {
            get
            {
                // DictionaryBase wraps a Hashtable, so an unknown ID returns null rather than
                // throwing.
                return (SecurityRole)Dictionary[IDRole];
            }
        }

        /// <summary>
        /// Gets a collection containing the keys in the collection of objects.
        /// </summary>
        /// <value>A live view of the keys in the collection.</value>
        public ICollection Keys
        {
            get
            {
                return Dictionary.Keys;
            }
        }

        /// <summary>
        /// Gets a collection containing the values in the collectionn of objects.
        /// </summary>
        /// <value>A live view of the values in the collection.</value>
        public ICollection Values
        {
            get
            {
                return Dictionary.Values;
            }
        }

        /// <summary>
        /// Gets a collection containing the values in the collectionn of objects
        /// sorted by their name.
        /// </summary>
        /// <value>A live view of the values in the collection.</value>
        public ICollection ValuesByName
        {
            get
            {
                // Copies the values, so unlike Keys and Values this result does not follow later
                // changes to the collection.
                ArrayList sortedDictionaryValues = new ArrayList(Dictionary.Values);
                sortedDictionaryValues.Sort(new VideoOS.Common.Integration.Configuration.CollectionSortComparer());
                return sortedDictionaryValues;
            }
        }

        /// <summary>
        /// Adds an SecurityRole object to the collection observred.
        /// </summary>
        /// <returns>A pointer to the newly stored security role item.</returns>
        public SecurityRole Add(SecurityDataSet.SecurityRolesRow row)
        {
            // Wraps an existing row without touching the dataset; throws if a role with the same
            // IDRole is already present.
            SecurityRole securityRole = new SecurityRole(_securityManager, row);
            Dictionary.Add(securityRole.IDRole, securityRole);
            return securityRole;
        }

        /// <summary>
        /// Adds an instance of type SecurityRole using the name, description and built-in
        /// attributes.
        /// </summary>
        /// <param name="name">A name, description or some text to user interface clients.</param>
        /// <param name="description">An obligatory description or hint to a using person.</param>
        /// <param name="builtIn">Whether or not this object is "built-in", meaning it can't be physically deleted by a user or SDK application.</param>
        /// <returns>A pointer to the newly stored security role item.</returns>
        public SecurityRole Add(
            string name,
            string description,
            bool builtIn)
        {
            SecurityRole securityRole = null;

            // Only the manager's master collection creates the row; any other collection delegates
            // to the master so the role is registered there as well as here.
            if (Equals(_securityManager.SecurityRoles))
            {
                // New rows get the current UTC time, a fresh Guid as text and Enabled set to true.
                SecurityDataSet.SecurityRolesRow row = _securityManager.Dataset.SecurityRoles.AddSecurityRolesRow(DateTime.UtcNow, Guid.NewGuid().ToString(), name, description, builtIn, true);
                securityRole = new SecurityRole(_securityManager, row);
            }
            else
            {
                // The master stores the role first, then this collection stores the same instance
                // below.
                securityRole = _securityManager.SecurityRoles.Add(name, description, builtIn);
            }

            Dictionary.Add(securityRole.IDRole, securityRole);
            return securityRole;
        }

        /// <summary>
        /// Determines whether the collection contains an entry with key 'IDRole'.
        /// </summary>
        /// <param name="IDRole">Identifier for the entry to retrieve.</param>
        /// <returns>true if the collection contains an entry with key 'IDRole'; otherwise, false.</returns>
        public bool Contains(Guid IDRole)
        {
            return Dictionary.Contains(IDRole);
        }

        /// <summary>
        /// Determines whether the collection contains an entry with a name value of 'Name'.
        /// </summary>
        /// <param name="Name">Unique identifier for the entry to retrieve.</param>
        /// <returns>true if the collection contains an entry with a name value of 'Name'; otherwise, false.</returns>
        public bool Contains(string Name)
        {
            // Case-insensitive, culture-invariant match on name; a linear scan over all roles.
            foreach (SecurityRole role in Dictionary.Values)
                if (string.Compare(role.Name, Name, true, CultureInfo.InvariantCulture) == 0)
                    return true;
            return false;
        }

        /// <summary>
        /// Removes the entry with key 'IDRole' from the collection.
        /// </summary>
        public void Remove(Guid IDRole)
        {
            // Throws NullReferenceException when the ID is not present, because the indexer
            // returns null.
            SecurityDataSet.SecurityRolesRow row = this[IDRole].DataRow;
            Dictionary.Remove(IDRole);
            // A collection built for an identity holds the master's role objects, so the master
            // drops the role too and keeps none whose row is deleted.
            _securityManager.SecurityRoles.Dictionary.Remove(IDRole);
            // Delete only marks the row; the database is changed when the dataset is saved.
            row.Delete();
        }
    }
}
