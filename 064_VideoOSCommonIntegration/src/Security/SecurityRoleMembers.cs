/*
 * Presents the identities that belong to one security role, the reverse view of the same
 * SecurityRolesIdentity link table that SecurityIdentityMembers reads by SID. Every ICollection
 * member and the Keys, Count and Values properties call BuildDictionary, which filters the table
 * by this role's IDRole and resolves each SID through SecurityManager.SecurityIdentities into a
 * new Hashtable keyed by Sid. Contains, Add, Remove and Clear work on link rows directly, and any
 * change is seen by the next read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;

namespace VideoOS.Common.Integration.Security
{
	/// <summary>
	/// List of members of a SecurityRole.
	/// </summary>
	public class SecurityRoleMembers : ICollection
	{
		private SecurityManager _securityManager;
		/// <summary>
		/// Link table from the manager's dataset; every FindByIDRoleSID call below looks rows up by
		/// the role ID string and SID pair.
		/// </summary>
		private SecurityDataSet.SecurityRolesIdentityDataTable _table;

		private SecurityRole _securityRole;

		/// <summary>
		/// Create new member class.
		/// </summary>
		/// <param name="securityManager"></param>
		/// <param name="securityRole"></param>
		public SecurityRoleMembers(SecurityManager securityManager, SecurityRole securityRole)
		{
			_securityManager = securityManager;
			_table = securityManager.Dataset.SecurityRolesIdentity;
			_securityRole = securityRole;
		}

		#region ICollection Members

		/// <summary>
		/// The CopyTo.
		/// </summary>
		/// <param name="array"></param>
		/// <param name="arrayIndex"></param>
		public void CopyTo(Array array, int arrayIndex)
		{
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
		/// Gets the SyncRoot.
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
		/// <returns>Enumerator.</returns>
		public IEnumerator GetEnumerator()
		{
			return BuildDictionary().GetEnumerator();
		}

		#endregion

		#region Dictionary Handling
		private Hashtable BuildDictionary()
		{
			Hashtable dictionary = new Hashtable();
			DataView dataView = new DataView(_securityManager.Dataset.SecurityRolesIdentity);
			// Only rows for this role's ID are read; rows with empty SIDs and SIDs the manager
			// does not know are dropped, so Count counts resolvable members only.
			dataView.RowFilter = string.Format(CultureInfo.InvariantCulture, "IDRole='{0}'", _securityRole.IDRole);
			foreach (DataRowView rv in dataView)
			{
				string sid = ((SecurityDataSet.SecurityRolesIdentityRow) rv.Row).SID;
				if (string.IsNullOrEmpty(sid))
					continue;
				SecurityIdentity securityIdentity = _securityManager.SecurityIdentities[sid];
				if (securityIdentity != null)
				{
					// Hashtable.Add throws if two rows resolve to the same identity Sid.
					dictionary.Add(securityIdentity.Sid, securityIdentity);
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
		/// Gets the values.
		/// </summary>
		public ICollection Values
		{
			get { return BuildDictionary().Values; }
		}
		#endregion

		/// <summary>
		/// Checks if SecurityIdentity is a member.
		/// </summary>
		public bool Contains(SecurityIdentity securityIdentity)
		{
			// Unlike SecurityIdentityMembers.Contains, a null argument throws here rather than
			// returning false; the string overload below also throws ArgumentNullException for an
			// empty SID.
			if (securityIdentity == null)
			{
				throw new ArgumentNullException("securityIdentity");
			}
			SecurityDataSet.SecurityRolesIdentityRow row = _table.FindByIDRoleSID(_securityRole.IDRole.ToString(), securityIdentity.Sid);
			if (row == null)
			{
				return false;
			}
			return true;
		}
		/// <summary>
		/// Checks if group is member.
		/// </summary>
		public bool Contains(string sid)
		{
			if (string.IsNullOrEmpty(sid))
			{
				throw new ArgumentNullException("sid");
			}
			SecurityDataSet.SecurityRolesIdentityRow row = _table.FindByIDRoleSID(_securityRole.IDRole.ToString(), sid);
			if (row == null)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Add new member.
		/// </summary>
		public void Add(SecurityIdentity securityIdentity)
		{
			// The identity must already be registered with the manager; otherwise a plain
			// Exception is thrown before the table is touched.
			if (!_securityManager.SecurityIdentities.Contains(securityIdentity.Sid))
			{
				throw new Exception("Identity does not exists");
			}
			// Checking for an existing pair first means a second Add for the same identity does
			// nothing.
			SecurityDataSet.SecurityRolesIdentityRow row = _table.FindByIDRoleSID(_securityRole.IDRole.ToString(), securityIdentity.Sid);
			if (row == null)
			{
				_table.AddSecurityRolesIdentityRow(_securityRole.IDRole.ToString(), securityIdentity.Sid, DateTime.UtcNow);
			}
		}

		/// <summary>
		/// Remove member.
		/// </summary>
		public void Remove(string sid)
		{
			// A SID with no link row for this role is ignored; unlike
			// SecurityIdentityMembers.Remove, there is no dictionary check or exception.
			SecurityDataSet.SecurityRolesIdentityRow row = _table.FindByIDRoleSID(_securityRole.IDRole.ToString(), sid);
			if (row != null)
			{
				row.Delete();
			}
		}

		/// <summary>
		/// Clears the collection.
		/// </summary>
		public void Clear()
		{
			DataView dataView = new DataView(_table);
			dataView.RowFilter = string.Format(CultureInfo.InvariantCulture, "IDRole='{0}'", _securityRole.IDRole.ToString());
			// SIDs are gathered first because deleting rows while enumerating the DataView would
			// change the view under the loop.
			List<string> uniqueKeys = new List<string>();
			foreach (DataRowView rv in dataView)
			{
				string sid = ((SecurityDataSet.SecurityRolesIdentityRow) rv.Row).SID;
				if (string.IsNullOrEmpty(sid))
					continue;
				uniqueKeys.Add(sid);
			}

			foreach (string sid in uniqueKeys)
			{
				Remove(sid);
			}
		}
	}
}
