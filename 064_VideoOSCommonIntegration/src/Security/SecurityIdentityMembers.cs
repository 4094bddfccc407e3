/*
 * Presents the security roles that one identity belongs to, read from the SecurityRolesIdentity
 * link table of the security manager's dataset by that identity's SID. Nothing is cached: every
 * read member calls BuildDictionary, which filters the table by SID and resolves each row's IDRole
 * through SecurityManager.SecurityRoles into a fresh Hashtable. Contains, Add and Remove skip that
 * step and look up or change the link row for a role/SID pair directly, so their changes show up
 * on the next read.
 */
using System;
using System.Collections;
using System.Data;
using System.Collections.Generic;
using System.Globalization;

namespace VideoOS.Common.Integration.Security
{
	/// <summary>
	/// List of members of a SecurityRole.
	/// </summary>
	public class SecurityIdentityMembers
	{
		private SecurityManager _securityManager;
		/// <summary>
		/// Link table of role ID strings and SIDs, the same table BuildDictionary reaches through
		/// the manager's Dataset.
		/// </summary>
		private SecurityDataSet.SecurityRolesIdentityDataTable _table;
		private SecurityIdentity _securityIdentity;

		/// <summary>
		/// Create new member class.
		/// </summary>
		/// <param name="securityManager"></param>
		/// <param name="securityIdentity"></param>
		public SecurityIdentityMembers(SecurityManager securityManager, SecurityIdentity securityIdentity)
		{
			_securityManager = securityManager;
			_table = securityManager.Dataset.SecurityRolesIdentity;
			_securityIdentity = securityIdentity;
		}

        #region ICollection Members
        /// <summary>
        /// Copy the collection to an Array.
        /// </summary>
        /// <param name="array"></param>
        /// <param name="arrayIndex"></param>
        public void CopyTo(Array array, int arrayIndex)
		{
			// The dictionary is rebuilt first, so the array receives the roles linked at the time
			// of the call.
			BuildDictionary().CopyTo(array, arrayIndex);
		}
		/// <summary>
		/// Is synchronized.
		/// </summary>
		public bool IsSynchronized
		{
			get { return BuildDictionary().IsSynchronized; }
		}
		/// <summary>
		/// Gets the sync root.
		/// </summary>
		public object SyncRoot
		{
			get { return BuildDictionary().SyncRoot; }
		}

        #endregion

        #region IEnumerable Members
        /// <summary>
        /// Gets the enumerator.
        /// </summary>
        /// <returns>Enumerator</returns>
        public IEnumerator GetEnumerator()
		{
			return BuildDictionary().GetEnumerator();
		}

		#endregion

		#region Dictionary Handling
		/// <summary>
		/// Rows whose IDRole does not parse as a Guid, and rows naming a role the manager cannot
		/// find, are left out, so Count can be lower than the number of link rows for this SID.
		/// </summary>
		private Hashtable BuildDictionary()
		{
			Hashtable dictionary = new Hashtable();
			DataView dataView = new DataView(_securityManager.Dataset.SecurityRolesIdentity);
			dataView.RowFilter = string.Format(CultureInfo.InvariantCulture, "SID='{0}'", _securityIdentity.Sid);
			foreach (DataRowView rv in dataView)
			{
				Guid guid = Guid.Empty;
				try
				{
					guid = new Guid(((SecurityDataSet.SecurityRolesIdentityRow) rv.Row).IDRole);
				}
				catch (Exception)
				{
					continue;
				}

				SecurityRole securityRole = _securityManager.SecurityRoles[guid];
				if (securityRole != null)
				{
					// Hashtable.Add throws if two rows resolve to the same role key.
					dictionary.Add(securityRole.IDRole, securityRole);
				}
			}
			return dictionary;
		}
		/// <summary>
		/// Gets the Keys.
		/// </summary>
		public ICollection Keys
		{
			get { return BuildDictionary().Keys; }
		}
		/// <summary>
		/// Gets the Count.
		/// </summary>
		public int Count
		{
			get { return BuildDictionary().Count; }
		}
		/// <summary>
		/// Gets the Values.
		/// </summary>
		public ICollection Values
		{
			get { return BuildDictionary().Values; }
		}
		#endregion

		/// <summary>
		/// Checks if SecurityRole is a member.
		/// </summary>
		public bool Contains(SecurityRole role)
		{
			// A null role gives false instead of an exception.
			if (role == null)
			{
				return false;
			}
			SecurityDataSet.SecurityRolesIdentityRow row = _table.FindByIDRoleSID(role.IDRole.ToString(), _securityIdentity.Sid);
			if (row == null)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Add new member.
		/// </summary>
		public void Add(SecurityRole securityRole)
		{
			// A row is added only when none exists for this role/SID pair, so repeated Add calls
			// for the same role do nothing.
			SecurityDataSet.SecurityRolesIdentityRow row = _table.FindByIDRoleSID(securityRole.IDRole.ToString(), _securityIdentity.Sid);
			if (row == null)
			{
				_table.AddSecurityRolesIdentityRow(securityRole.IDRole.ToString(), _securityIdentity.Sid, DateTime.UtcNow);
			}
		}

		/// <summary>
		/// Remove member.
		/// </summary>
		public void Remove(Guid roleId)
		{
			SecurityDataSet.SecurityRolesIdentityRow row = _table.FindByIDRoleSID(roleId.ToString(), _securityIdentity.Sid);
			// When there is no exact row, an exception is thrown if the role still appears in the
			// rebuilt dictionary; otherwise the call does nothing.
			if (row == null)
			{
				Hashtable dictionary = BuildDictionary();
				if (dictionary.ContainsKey(roleId))
				{
					throw new Exception("Unable to remove role as a group of which this user is a member is also a member of this role.");
				}
			}
			else
				row.Delete();
		}

		/// <summary>
		/// Clears the collection.
		/// </summary>
		public void Clear()
		{
			DataView dataView = new DataView(_table);
			dataView.RowFilter = string.Format(CultureInfo.InvariantCulture, "SID='{0}'", _securityIdentity.Sid);
			// Role IDs are collected first because Delete on a row changes the DataView being
			// enumerated; empty and unparsable IDs are skipped.
			List<Guid> uniqueKeys = new List<Guid>();
			foreach (DataRowView rv in dataView)
			{
				Guid guid = Guid.Empty;
				try
				{
					guid = new Guid(((SecurityDataSet.SecurityRolesIdentityRow) rv.Row).IDRole);
				}
				catch (Exception)
				{
					continue;
				}
				if (guid == Guid.Empty)
					continue;
				uniqueKeys.Add(guid);
			}

			foreach (Guid oneGuid in uniqueKeys)
			{
				// Each removal goes through Remove, so Clear can stop part way with its exception
				// after earlier rows are already deleted.
				Remove(oneGuid);
			}
		}
	}
}
