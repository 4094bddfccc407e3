using System;
using System.Collections;
using System.Collections.Generic;
using VideoOS.Shared.Configuration;
using VideoOS.Shared.Security.DataSet;

namespace VideoOS.Shared.Security
{
    /// <summary>
    /// Encapsulates the collection of roles defined in the system.
    /// </summary>
	public class Roles : System.Collections.DictionaryBase
	{
		private SecurityDataset.SecurityRolesDataTable _table;
		protected SecurityManager _manager;

		public Roles(SecurityManager manager)
		{
			_manager = manager;
			_table = _manager.Dataset.SecurityRoles;
			System.Data.DataView view = new System.Data.DataView(_table);

			// Only enabled roles are loaded, so disabled roles are invisible to the indexer,
			// Contains and Remove.
			view.RowFilter = "Enabled=true";

			foreach (System.Data.DataRowView drv in view)
			{
				Add((SecurityDataset.SecurityRolesRow)drv.Row);
			}
		}

		public Role this[Guid IDRole]
		{
			// Returns null for an ID that is unknown or belongs to a disabled role.
			get { return (Role)Dictionary[IDRole]; }
		}

        /// <summary>
        /// Gets the keys of the dictionary.
        /// </summary>
		public ICollection Keys
		{
			get { return Dictionary.Keys; }
		}

        /// <summary>
        /// Gets the values of the dictionary.
        /// </summary>
		public ICollection Values
		{
			get { return Dictionary.Values; }
		}

        /// <summary>
        /// Gets a sorted collection of the values by name.
        /// </summary>
		public ICollection ValuesByName
		{
			get
			{
				ArrayList al = new ArrayList(Dictionary.Values);
				// Returns a new sorted copy on each call, so changing it does not affect the
				// dictionary.
				al.Sort(new CollectionSortComparer());
				return al;
			}
		}

		public Role Add(SecurityDataset.SecurityRolesRow row)
		{
			Role si = new Role(_manager, row);

			// Throws ArgumentException if a role with the same ID is already present.
			Dictionary.Add(si.IDRole, si);
			return si;
		}
		
		/// <summary>
		/// Add a new role to the list.
		/// </summary>
		/// <returns>New role object.</returns>
        public Role Add(string name, string description, bool builtIn)
        {
            Role si = new Role(_manager, _table.AddSecurityRolesRow(DateTime.UtcNow, Guid.NewGuid().ToString(), name, description, builtIn, true));

            Dictionary.Add(si.IDRole, si);
            return si;
        }

        /// <summary>
        /// Returns true if ID is present in the dictionary.
        /// </summary>
        /// <param name="IDRole"></param>
        /// <returns></returns>
		public bool Contains(Guid IDRole)
		{
			return Dictionary.Contains(IDRole);
		}

        /// <summary>
        /// Returns true if Name is present in the dictionary.
        /// </summary>
        /// <param name="Name"></param>
        /// <returns></returns>
        public bool Contains(string Name)
        {
            foreach (Role role in Dictionary.Values)
            {
                // Case-insensitive, invariant-culture match over the loaded roles only.
                if (System.String.Compare(role.Name, Name, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
                    return true;
            }
            return false;
        }

		public void Remove(Guid IDRole)
		{
			// The row is taken before the dictionary entry is dropped, because the lookup needs
			// that entry. An unknown ID throws NullReferenceException.
			SecurityDataset.SecurityRolesRow row = this[IDRole].DataRow;

			Dictionary.Remove(IDRole);
			row.Delete();
		}
	} // class Roles

}
