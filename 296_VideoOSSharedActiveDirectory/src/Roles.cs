using VideoOS.Shared.ActiveDirectory.DataSet;
using System;
using System.Collections;
using System.Data;

namespace VideoOS.Shared.ActiveDirectory
{
    /// <summary>
    /// Summary description for Roles.
    /// </summary>
    public class Roles : DictionaryBase
    {
        private SecurityDataset.SecurityRolesDataTable _table;
        protected SecurityManager _manager;

        /// <summary>
        /// Initializes a new instance of the <see cref="Roles"/> class.
        /// </summary>
        /// <param name="manager">The manager.</param>
        public Roles(SecurityManager manager)
        {
            _manager = manager;
            _table = _manager.Dataset.SecurityRoles;

            DataView view = new DataView(_table);
            // Disabled roles are left out, so lookups by their ID give null.
            view.RowFilter = "Enabled=true";
            foreach (DataRowView viewrow in view)
            {
                this.Add((SecurityDataset.SecurityRolesRow)viewrow.Row);
            }
        }

        /// <summary>
        /// Gets the <see cref="VideoOS.Shared.ActiveDirectory.Role"/> with the specified IDRole.
        /// </summary>
        /// <value></value>
        public Role this[System.Guid IDRole]
        {
            // An unknown ID gives null rather than throwing.
            get { return (Role)Dictionary[IDRole]; }
        }

        /// <summary>
        /// Gets the role IDs.
        /// </summary>
        /// <value>The keys.</value>
        public ICollection Keys
        {
            get { return Dictionary.Keys; }
        }

        /// <summary>
        /// Gets the roles.
        /// </summary>
        /// <value>The values.</value>
        public ICollection Values
        {
            get { return Dictionary.Values; }
        }

        /// <summary>
        /// Gets the values by name sorted by name.
        /// </summary>
        /// <value>The values by name.</value>
        public ICollection ValuesByName
        {
            get
            {
                ArrayList sortedRoles = new ArrayList(this.Dictionary.Values);
                sortedRoles.Sort(new CollectionSortComparer());

                return sortedRoles;
            }
        }

        /// <summary>
        /// Adds the specified row.
        /// </summary>
        /// <param name="row">The row.</param>
        /// <returns></returns>
        public Role Add(SecurityDataset.SecurityRolesRow row)
        {
            Role role = new Role(_manager, row);
            Dictionary.Add(role.IDRole, role);

            return role;
        }

        /// <summary>
        /// Adds the specified name.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="description">The description.</param>
        /// <param name="builtIn">if set to <c>true</c> [built in].</param>
        /// <returns></returns>
        public Role Add(string name, string description, bool builtIn)
        {
            // Creates an enabled role with a new GUID and adds it to both the table and this
            // dictionary.
            Role role = new Role(_manager, _table.AddSecurityRolesRow(System.Guid.NewGuid().ToString(), name, description, builtIn, true));
            Dictionary.Add(role.IDRole, role);

            return role;
        }

        /// <summary>
        /// Determines whether the specified ID role contains.
        /// </summary>
        /// <param name="IDRole">The ID role.</param>
        /// <returns>
        /// 	<c>true</c> if the specified ID Role contains; otherwise, <c>false</c>.
        /// </returns>
        public bool Contains(System.Guid IDRole)
        {
            return Dictionary.Contains(IDRole);
        }

        /// <summary>
        /// Determines whether the specified name contains.
        /// </summary>
        /// <param name="Name">The name.</param>
        /// <returns>
        /// 	<c>true</c> if the specified name contains; otherwise, <c>false</c>.
        /// </returns>
        public bool Contains(string Name)
        {
            // Name check ignores case, so "Admin" and "admin" clash.
            foreach (Role role in this.Dictionary.Values)
            {
                if (String.Compare(role.Name, Name, true) == 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Removes the specified ID role.
        /// </summary>
        /// <param name="IDRole">The ID role.</param>
        public void Remove(System.Guid IDRole)
        {
            // An unknown ID makes this[] return null and throws here; the row is deleted only
            // after it leaves the dictionary.
            SecurityDataset.SecurityRolesRow row = this[IDRole].DataRow;
            Dictionary.Remove(IDRole);
            row.Delete();
        }
    }
}
