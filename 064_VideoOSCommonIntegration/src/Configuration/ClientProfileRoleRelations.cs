using System;
using System.Collections;
using System.Collections.Generic;

namespace VideoOS.Common.Integration.Configuration
{
	/// <summary>
	/// The ClientProfileRoleRelation class represents the relation between a client profile and a role.
	/// Client profile can be created and assigned to a specific role, which can then be used on the client to set 
	/// which settings the user assigned to the role will see.
	/// </summary>
	public class ClientProfileRoleRelation : ICollectionSort
	{
		private ConfigurationManager _configurationManager = null;
		private ConfigurationDataSet.ClientProfileRoleRelationRow _datarow;

		/// <summary>
		/// Access to data row.
		/// </summary>
		public ConfigurationDataSet.ClientProfileRoleRelationRow DataRow
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return _datarow; }
		}

        /// <summary>
        /// Gets/sets the ID of the ClientProfile.
        /// </summary>
        public System.Guid IDClientProfile
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return new System.Guid(_datarow.IDClientProfile); }
            [System.Diagnostics.DebuggerStepThrough]
            set { _datarow.IDClientProfile = value.ToString(); }
        }

        /// <summary>
        /// Gets/sets the ID of the Role the client profile is assigned to.
        /// </summary>
        public System.Guid IDRole
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return new System.Guid(_datarow.IDRole); }
            [System.Diagnostics.DebuggerStepThrough]
            set { _datarow.IDRole = value.ToString(); }
        }

        /// <summary>
        /// Gets a sort key. Used when sorting collections. See the ICollectionSort Interface.
        /// </summary>
        /// <value>The sort key.</value>
        public string DisplaySortKey
        {
            // Sorting goes by client profile id, so several relations for the same profile sort
            // next to each other in no set order.
            get { return IDClientProfile.ToString(); }
        }

		/// <summary>
		/// This constructor is not intended for applications to use.
		/// </summary>
		/// <param name="row">Data row</param>
		public ClientProfileRoleRelation(ConfigurationDataSet.ClientProfileRoleRelationRow row)
		{
			// Relations built this way have no manager.
			_configurationManager = null;
			_datarow = row;
		}

		/// <summary>
		/// This constructor is not intended for applications to use.
		/// </summary>
		/// <param name="manager">The ConfigurationManager related to this ClientProfileRoleRelation</param>
		/// <param name="row">Data row</param>
		public ClientProfileRoleRelation(ConfigurationManager manager, ConfigurationDataSet.ClientProfileRoleRelationRow row)
		{
			_configurationManager = manager;
			_datarow = row;
		}
	}

	/// <summary>
	/// The ClientProfileRoleRelations class serves as a collection of ClientProfileRoleRelation's.
	/// </summary>
	public class ClientProfileRoleRelations : System.Collections.DictionaryBase
	{
		private ConfigurationManager _configurationManager = null;
		private ConfigurationDataSet.ClientProfileRoleRelationDataTable _table = null;

		public ClientProfileRoleRelations(ConfigurationManager manager)
		{
			_configurationManager = manager;
			_table = _configurationManager.Dataset.ClientProfileRoleRelation;
			// Rows must be loaded before the loop below, otherwise the collection would start
			// empty or incomplete.
			_configurationManager.EnsureTableDataLoaded(_table);

			foreach (System.Data.DataRow row in _table)
			{
				// Rows already marked as deleted are still enumerated, so they are skipped here.
				if (row.RowState == System.Data.DataRowState.Deleted)
					continue;
				// A second row with the same IDRole makes Dictionary.Add throw ArgumentException
				// and stops construction.
				Add((ConfigurationDataSet.ClientProfileRoleRelationRow)row);
			}
		}

        /// <summary>
        /// Returns the ClientProfileRoleRelation for the specified role id. The ID of a ClientProfileRoleRelation corresponds to the ID of the Role it is related to.
        /// </summary>
        /// <param name="IDRole">ID of the role, which the ClientProfileRoleRelation is related to.</param>
        /// <returns>The relevant ClientProfileRoleRelation.</returns>
		public ClientProfileRoleRelation this[System.Guid IDRole]
		{
			// DictionaryBase returns null for an unknown key, so this yields null rather than
			// throwing.
			get { return (ClientProfileRoleRelation)Dictionary[IDRole]; }
		}

        /// <summary>
        /// Contains the IDs of the relevant roles.
        /// </summary>
		public ICollection Keys
		{
			get { return Dictionary.Keys; }
		}

        /// <summary>
        /// Contains the relations between Roles and ClientProfiles.
        /// </summary>
		public ICollection Values
		{
			get { return Dictionary.Values; }
		}

        /// <summary>
        /// Determines whether the Client Profile Role Relation contains a specific value.
        /// </summary>
        /// <param name="IDRole">The ID of the role, which the ClientProfileRoleRelation is related to.</param>
        /// <returns>Whether the Client Profile Role Relation contains a specific value.</returns>
		public bool Contains(System.Guid IDRole)
		{
			return Dictionary.Contains(IDRole);
		}

        /// <summary>
        /// Adds and element with the provided key and value.
        /// </summary>
        /// <param name="row">The DataRow needed to create the ClientProfileRoleRelation.</param>
        /// <returns>The client profile relation.</returns>
		public ClientProfileRoleRelation Add(ConfigurationDataSet.ClientProfileRoleRelationRow row)
		{
			ClientProfileRoleRelation clientProfileRoleRelation = new ClientProfileRoleRelation(_configurationManager, row);
			// The relation's IDRole is parsed from the row and used as the key; duplicates throw.
			Dictionary.Add(clientProfileRoleRelation.IDRole, clientProfileRoleRelation);
			return clientProfileRoleRelation;
		}

        /// <summary>
        /// Assigns a client profile to the specified role.
        /// </summary>
        /// <param name="IDClientProfile">The ID of the client profile, which should be assigned to the role.</param>
        /// <param name="IDRole">The ID of the role, which the ClientProfileRoleRelation is related to.</param>
        /// <returns>The client profile relation.</returns>
		public ClientProfileRoleRelation Add(System.Guid IDClientProfile, System.Guid IDRole)
		{
			// The row is added to the table only when IDRole is not yet present, so a rejected
			// add leaves no row behind.
			if (Dictionary.Contains(IDRole))
				throw new ArgumentException("A relation for this role already exists.", "IDRole");
			ClientProfileRoleRelation clientProfileRoleRelation = new ClientProfileRoleRelation(_configurationManager, _table.AddClientProfileRoleRelationRow(IDClientProfile.ToString(), IDRole.ToString()));
			Dictionary.Add(IDRole, clientProfileRoleRelation);
			return clientProfileRoleRelation;
		}

        /// <summary>
        /// Remove a client profile from the specified role.
        /// </summary>
        /// <param name="IDRole">The ID of the role, which the ClientProfileRoleRelation is related to.</param>
		public void Remove(System.Guid IDRole)
		{
			// Removing an unknown role is a no-op.
			if (!Contains(IDRole))
				return;

			// The row is taken before removing the entry, since this[IDRole] returns null once it
			// is gone.
			ConfigurationDataSet.ClientProfileRoleRelationRow row = this[IDRole].DataRow;
			Dictionary.Remove(IDRole);
			row.Delete();
		}

        /// <summary>
        /// Remove a client profile from all roles it is assigned to.
        /// </summary>
        /// <param name="IDClientProfile">The ID of the client profile, which should be removed from the roles.</param>
		public void RemoveByIDClientProfile(System.Guid IDClientProfile)
		{
            // Role ids are collected first because removing from Dictionary while enumerating its
            // Values would throw InvalidOperationException.
            List<System.Guid> lstRemove = new List<System.Guid>();
            foreach (ClientProfileRoleRelation r in this.Dictionary.Values)
            {
                if (r.IDClientProfile == IDClientProfile)
                    lstRemove.Add(r.IDRole);
            }

            foreach (System.Guid idRole in lstRemove)
            {
                ConfigurationDataSet.ClientProfileRoleRelationRow row = this[idRole].DataRow;
                row.Delete();
                Dictionary.Remove(idRole);
            }
		}
	}
}
