/*
 * Manages one role's enterprise server permissions inside the security data set's shared
 * permission table, where each row is keyed by attribute ID, role ID and server ID, all as
 * strings. Reads go through BuildArray, which queries the table afresh, so every collection member
 * reflects the current rows and nothing is cached. SetAttributeValue inserts or updates, Remove
 * deletes by key, and the clear methods take a snapshot first and then delete row by row.
 */
using System;
using System.Data;
using System.Collections;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Security.SecurityDataSetTableAdapters;
using System.Globalization;

namespace VideoOS.Common.Integration.Security
{
	/// <summary>
	/// The security permissions on enterprise servers for a particular role.
	/// </summary>
	public class SecurityPermissionsEnterpriseServer : ICollection
	{
		private SecurityManager _securityManager;
		private SecurityDataSet.SecurityPermissionsEnterpriseServerDataTable _table;
		/// <summary>
		/// Role whose rows this instance covers; it is compared in its ToString form against the
		/// table's string key.
		/// </summary>
		private Guid _roleId;

		public SecurityPermissionsEnterpriseServer(SecurityManager securityManager, Guid roleId)
		{
			if (securityManager == null) throw new ArgumentNullException("securityManager");
			_securityManager = securityManager;
			_roleId = roleId;

			_table = _securityManager.DataSet.SecurityPermissionsEnterpriseServer;
		}

		/// <summary>
		/// Builds an ArrayList from the current security permissions for a particular role. 
		/// </summary>
		/// <returns>A list with all of the security permissions for the role</returns>
		protected ArrayList BuildArray()
		{
			// Each call wraps the rows in new objects, so two calls never share instances and the
			// list is a snapshot.
			ArrayList list = new ArrayList();

			SecurityDataSet.SecurityPermissionsEnterpriseServerRow[] rows = _table.FindByRole(_roleId);
			foreach (SecurityDataSet.SecurityPermissionsEnterpriseServerRow row in rows)
			{
				list.Add(new SecurityPermissionEnterpriseServer(_securityManager, row));
			}

			return list;
		}

		// Add all the methods and properties from the ICollection interface.
		public void CopyTo(Array array, int arrayIndex)
		{
			// Like every ICollection member here, this rebuilds the list, so each call pays a full
			// role lookup.
			BuildArray().CopyTo(array, arrayIndex);
		}
		public bool IsSynchronized
		{
			get { return BuildArray().IsSynchronized; }
		}
		public object SyncRoot
		{
			get { return BuildArray().SyncRoot; }
		}
		public IEnumerator GetEnumerator()
		{
			return BuildArray().GetEnumerator();
		}
		public int Count
		{
			get { return BuildArray().Count; }
		}

		/// <summary>
		/// Upsert on the key attribute, role, server: with no matching row a new one stamped with
		/// UTC now is added, otherwise only its Value changes.
		/// </summary>
		public void SetAttributeValue(Guid enterpriseServerId, string securityAttributeName, string attributeValue)
		{
			SecurityAttribute sa = _securityManager.SecurityAttributes[securityAttributeName];
			SecurityDataSet.SecurityPermissionsEnterpriseServerRow row =
				_table.FindBySecurityAttributeIDIDRoleIDEnterpriseServer(sa.ID, _roleId.ToString(), enterpriseServerId.ToString());
			if (row == null)
			{
				_table.AddSecurityPermissionsEnterpriseServerRow(DateTime.UtcNow, sa.ID, _roleId.ToString(), enterpriseServerId.ToString(), attributeValue);
			}
			else
			{
				row.Value = attributeValue;
			}
		}

		public string GetAttributeValue(Guid enterpriseServerId, string securityAttributeName)
		{
			SecurityAttribute sa = _securityManager.SecurityAttributes[securityAttributeName];
			SecurityDataSet.SecurityPermissionsEnterpriseServerRow row =
				_table.FindBySecurityAttributeIDIDRoleIDEnterpriseServer(sa.ID, _roleId.ToString(), enterpriseServerId.ToString());
			
			// Attributes without an object are flags: the row's presence alone answers, giving the
			// strings "True" or "False", and the stored value is ignored.
			if (!sa.HasObject)
			{
				if (row != null)
					return true.ToString();
				else
					return false.ToString();
			}
			else
			{
				if (row == null)
				{
					// No row for an object attribute falls back to the definition's default, which
					// must be a string or the cast throws.
					return (string)sa.Definition.GetDefaultAttributeValue();
				}
				else
				{
					SecurityPermissionEnterpriseServer cameraPermission = new SecurityPermissionEnterpriseServer(_securityManager, row);
					return Convert.ToString(cameraPermission.Value, CultureInfo.InvariantCulture);
				}
			}
		}

		public void Remove(SecurityAttribute attribute, Guid enterpriseServerId)
		{
			if (attribute == null) throw new ArgumentNullException("attribute");

			SecurityDataSet.SecurityPermissionsEnterpriseServerRow row =
				_table.FindBySecurityAttributeIDIDRoleIDEnterpriseServer(attribute.ID, _roleId.ToString(), enterpriseServerId.ToString());
			if (row != null)
			{
				// DataRow.Delete removes a row added since the last AcceptChanges outright and
				// otherwise marks it deleted for the next save.
				row.Delete();
			}
		}

		public bool Contains(SecurityAttribute attribute, Guid enterpriseServerId)
		{
			if (attribute == null) throw new ArgumentNullException("attribute");

			SecurityDataSet.SecurityPermissionsEnterpriseServerRow row =
				_table.FindBySecurityAttributeIDIDRoleIDEnterpriseServer(attribute.ID, _roleId.ToString(), enterpriseServerId.ToString());
			return (row != null);
		}

		public ArrayList SecurityAttributesFromEnterpriseServerId(Guid enterpriseServerId)
		{
			ArrayList list = new ArrayList();
			foreach (SecurityPermissionEnterpriseServer securityPermissionEnterpriseServer in BuildArray())
			{
				// Matching is on exact strings, so a stored ID in another GUID format than
				// Guid.ToString's lowercase hyphenated form is missed.
				if (securityPermissionEnterpriseServer.IDEnterpriseServer == enterpriseServerId.ToString())
				{
					list.Add(securityPermissionEnterpriseServer);
				}
			}
			return list;
		}
		public void ClearByEnterpriseServer(Guid enterpriseServerId)
		{
			// Iterating the snapshot from BuildArray lets Remove delete rows without disturbing
			// the loop; Remove finds each row again by its key.
			foreach (SecurityPermissionEnterpriseServer securityPermissionEnterpriseServer in BuildArray())
			{
				if (securityPermissionEnterpriseServer.IDEnterpriseServer == enterpriseServerId.ToString())
				{
					Remove(securityPermissionEnterpriseServer.SecurityAttribute, new Guid(securityPermissionEnterpriseServer.IDEnterpriseServer));
				}
			}
		}

		/// <summary>
		/// Removes all the security permissions for the current role.
		/// </summary>
		public void Clear()
		{
			foreach (SecurityPermissionEnterpriseServer securityPermissionEnterpriseServer in BuildArray())
			{
				// Same as ClearByEnterpriseServer but without a server filter, so every row for
				// the role is deleted.
				Remove(securityPermissionEnterpriseServer.SecurityAttribute, new Guid(securityPermissionEnterpriseServer.IDEnterpriseServer));
			}
		}
	}
}
