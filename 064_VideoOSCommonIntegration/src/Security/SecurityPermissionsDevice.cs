/*
 * Presents the device permissions of one security role as a collection over the shared security
 * dataset. Each permission is a row keyed by attribute id, role id and device id, with an optional
 * value string. Nothing is cached: every read, count or enumeration builds a fresh list from the
 * table filtered by role, so results follow the latest edits. Lookups of a single permission go
 * straight to the table by its three-part key.
 */
using System.Collections;
using System.Data;
using System.Globalization;

namespace VideoOS.Common.Integration.Security
{
	public class SecurityPermissionsDevice : ICollection
	{
		private SecurityRole _role;
		private SecurityManager _securityManager;
		private SecurityDataSet.SecurityPermissionsDeviceDataTable _table;

		public SecurityPermissionsDevice(SecurityManager manager, SecurityRole role)
		{
			_securityManager = manager;
			_role = role;
			_table = _securityManager.Dataset.SecurityPermissionsDevice;
		}

		protected ArrayList BuildArray()
		{
			ArrayList arr = new ArrayList();
			DataView view = new DataView(_table);
			// The filter keeps rows whose IDRole equals this role's id.
			view.RowFilter = string.Format("IDRole='{0}'", _role.IDRole.ToString());
			foreach(DataRowView rowview in view)
			{
				SecurityDataSet.SecurityPermissionsDeviceRow row = ((SecurityDataSet.SecurityPermissionsDeviceRow)rowview.Row);
				arr.Add(new SecurityPermissionDevice(_securityManager,row));
			}
			return arr;
		}

		public void CopyTo(System.Array array, int arrayIndex)
		{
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
			// Each access builds the whole list, so Count costs a full filtered scan.
			get { return BuildArray().Count; }
		}

		public void Add(SecurityAttribute attribute, System.Guid DeviceID)
		{
			SecurityDataSet.SecurityPermissionsDeviceRow row = _table.FindBySecurityAttributeIDIDRoleIDDevice(attribute.ID,_role.IDRole.ToString(),DeviceID.ToString());
			if (row == null)
			{
				// A new row gets the current UTC time and an empty value, which
				// GetDeviceAttributeValue reads as the attribute's default; an existing row is
				// left unchanged.
				_table.AddSecurityPermissionsDeviceRow(System.DateTime.UtcNow, attribute.ID, _role.IDRole.ToString(), DeviceID.ToString(),"");
			}
		}

		public bool Contains(SecurityAttribute attribute, System.Guid DeviceID)
		{
			// The administrator role is granted every permission without a table lookup; the check
			// compares object references.
			if (_role == _securityManager.AdministratorRole)
				return true;

			SecurityDataSet.SecurityPermissionsDeviceRow row = _table.FindBySecurityAttributeIDIDRoleIDDevice(attribute.ID,_role.IDRole.ToString(),DeviceID.ToString());
			if (row == null) return false;
			return true;
		}

		public void Remove(SecurityAttribute attribute, System.Guid DeviceID)
		{
			SecurityDataSet.SecurityPermissionsDeviceRow row = _table.FindBySecurityAttributeIDIDRoleIDDevice(attribute.ID,_role.IDRole.ToString(),DeviceID.ToString());
			if (row != null)
			{
				row.Delete();
			}
		}

		public ArrayList SecurityAttributesFromDeviceID(System.Guid DeviceID)
		{
			ArrayList securityPermissionDeviceCache = new ArrayList();
			
			foreach (SecurityPermissionDevice securityPermissionDevice in BuildArray())
			{
				// Ids are compared as strings, which matches rows written by Add through
				// Guid.ToString.
				if (securityPermissionDevice.DeviceID == DeviceID.ToString())
					securityPermissionDeviceCache.Add(securityPermissionDevice);
			}
			return securityPermissionDeviceCache;
		}

		/// <summary>
		/// Returns the matching permission objects, not bare device ids.
		/// </summary>
		public ArrayList DeviceIDsFromSecurityAttribute(SecurityAttribute attribute)
		{
			ArrayList securityPermissionDeviceCache = new ArrayList();
			
			foreach (SecurityPermissionDevice securityPermissionDevice in BuildArray())
			{
				if (attribute.ID == securityPermissionDevice.SecurityAttribute.ID)
					securityPermissionDeviceCache.Add(securityPermissionDevice);
			}
			return securityPermissionDeviceCache;
		}

		public object GetDeviceAttributeValue(SecurityAttribute attribute, System.Guid DeviceID)
		{
			SecurityDataSet.SecurityPermissionsDeviceRow row = _table.FindBySecurityAttributeIDIDRoleIDDevice(attribute.ID,_role.IDRole.ToString(),DeviceID.ToString());
			// Attributes without an object value act as plain flags, answered by whether the row
			// exists.
			if (!attribute.HasObject)
			{
				return (row != null);
			}
			else
			{
				if (row == null)
				{
					return attribute.Definition.GetDefaultAttributeValue();
				}
				SecurityPermissionDevice securityPermissionCamera = new SecurityPermissionDevice(_securityManager, row);
				// A row added without a value gives the default value, as a missing row does.
				if (string.IsNullOrEmpty(securityPermissionCamera.Value))
				{
					return attribute.Definition.GetDefaultAttributeValue();
				}
				// A stored value must parse as an integer in the invariant culture, or Int32.Parse
				// throws.
				return System.Int32.Parse(securityPermissionCamera.Value, CultureInfo.InvariantCulture);
			}
		}

		public void ClearByDevice(System.Guid DeviceID)
		{
			// The loop walks a list built before any removal, so deleting rows through Remove does
			// not disturb the enumeration.
			foreach (SecurityPermissionDevice securityPermissionCamera in BuildArray())
			{
				if (securityPermissionCamera.DeviceID == DeviceID.ToString())
					Remove(securityPermissionCamera.SecurityAttribute, new System.Guid(securityPermissionCamera.DeviceID));
			}
		}

		public void ClearBySecurityAttribute(SecurityAttribute attribute)
		{
			foreach (SecurityPermissionDevice securityPermissionCamera in BuildArray())
			{
				if (securityPermissionCamera.SecurityAttribute.ID == attribute.ID)
					Remove(securityPermissionCamera.SecurityAttribute, new System.Guid(securityPermissionCamera.DeviceID));
			}
		}

		public void Clear()
		{
			// Each row is marked Deleted, or dropped outright if its addition was never accepted.
			foreach (SecurityPermissionDevice securityPermissionCamera in BuildArray())
			{
				Remove(securityPermissionCamera.SecurityAttribute, new System.Guid(securityPermissionCamera.DeviceID));
			}
		}
	}
}
