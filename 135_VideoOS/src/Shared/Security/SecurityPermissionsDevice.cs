using System;
using System.Collections;
using System.Data;
using System.Globalization;

namespace VideoOS.Shared.Security
{
	/// <summary>
	/// Collection of a SecurityAttributes that are connected to a Role based on Devices
	/// </summary>
	/// <remarks>
	/// This object holds a collection of SecurityAttributes for a specific device
	/// that has been associated with a given Role. A SecurityAttribute can also
	/// be associated with a Role based on a device.
	/// </remarks>
	/// <seealso cref="SecurityManager"/>
	/// <seealso cref="SecurityAttribute"/>
	public class SecurityPermissionsDevice : System.Collections.ICollection
	{
		private Role _role;
		private SecurityManager _manager;
		private VideoOS.Shared.Security.DataSet.SecurityDataset.SecurityPermissionsDeviceDataTable _table;

		public SecurityPermissionsDevice(SecurityManager manager,Role role)
		{
			_manager = manager;
			_role = role;
			_table = _manager.Dataset.SecurityPermissionsDevice;
		}

		// The following methods are implementations of members of the System.Collections.ICollection interface.
		/// <summary>
		/// Builds an array of the device permissions that belong to this role
		/// </summary>
		protected ArrayList BuildArray()
		{
			ArrayList SecurityPermissionsDeviceArray = new ArrayList();

			// Build an array of all the objects derived for the row filtered based on the
			// role id and return this array
			DataView dv = new DataView(_table);
			// The filter matches on the role id as a string, so the stored IDRole column must hold
			// the same text form that ToString produces.
			dv.RowFilter = "IDRole='" + _role.IDRole.ToString() + "'";
			VideoOS.Shared.Security.DataSet.SecurityDataset.SecurityPermissionsDeviceRow row;
			foreach(DataRowView drv in dv)
			{
				row = (VideoOS.Shared.Security.DataSet.SecurityDataset.SecurityPermissionsDeviceRow)drv.Row;
				SecurityPermissionsDeviceArray.Add(new SecurityPermissionDevice(_manager,row));
			}
			// Return the array
			return SecurityPermissionsDeviceArray;
		}

		/// <summary>
		/// Each ICollection member rebuilds the list from the table, so results reflect the table
		/// at the moment of the call and nothing is cached.
		/// </summary>
		void System.Collections.ICollection.CopyTo(Array array, int arrayIndex)
		{
			BuildArray().CopyTo(array,arrayIndex);
		}

		bool System.Collections.ICollection.IsSynchronized
		{
			get 
			{
				// The flag and lock object come from a fresh list on each call, so locking
				// SyncRoot does not guard the table or later calls.
				return BuildArray().IsSynchronized;
			}
		}

		object System.Collections.ICollection.SyncRoot
		{
			get 
			{
				return BuildArray().SyncRoot;
			}
		}

		// The following methods are implementation of members of the System.Collections.IEnumerable interface
		/// <summary>
		/// Gets an enumerator that can be used to iterate over all entries in the collection
		/// </summary>
		/// <returns>System.Collections.IEnumerator</returns>
		public IEnumerator GetEnumerator()
		{
			return BuildArray().GetEnumerator();
		}

		/// <summary>
		/// Gets the number of entries in the collection
		/// </summary>
		/// <value>Returns an integer value specifying the number of entries in the collection</value>
		public int Count
		{
			get
			{
				// Count walks the filtered view and wraps every row, so it costs a full rebuild
				// each time.
				return BuildArray().Count;
			}
		}

		/// <summary>
		/// Adds a new device association to this collection
		/// </summary>
		/// <param name="attribute">Security attribute</param>
		/// <param name="DeviceID">Device ID</param>
		public void Add(SecurityAttribute attribute,Guid DeviceID)
		{
			// Find the corresponding row
			VideoOS.Shared.Security.DataSet.SecurityDataset.SecurityPermissionsDeviceRow row = _table.FindBySecurityAttributeIDIDRoleIDDevice(attribute.ID,_role.IDRole.ToString(),DeviceID.ToString());
			// Adding an existing triple of attribute, role and device does nothing; the stored
			// value is left as it was, not reset to empty.
			if(row==null)
			{
				// New rows start with an empty value string, which GetDeviceAttributeValue reads
				// as the default value for attributes that carry an object.
				_table.AddSecurityPermissionsDeviceRow(DateTime.UtcNow,attribute.ID,_role.IDRole.ToString(),DeviceID.ToString(),"");
			}
		}
		/// <summary>
		/// Checks if a given security attribute is present in this device
		/// </summary>
		/// <param name="attribute"></param>
		/// <param name="DeviceID"></param>
		/// <returns>Returns true if this set contains specified assignment.</returns>
		public bool Contains(SecurityAttribute attribute,Guid DeviceID)
		{
			// Find the corresponding row
			return null!=_table.FindBySecurityAttributeIDIDRoleIDDevice(attribute.ID,_role.IDRole.ToString(),DeviceID.ToString());
		}
		/// <summary>
		/// Removes a device association from this collection
		/// </summary>
		/// <param name="attribute">The security attribute</param>
		/// <param name="DeviceID">The device id</param>
		public void Remove(SecurityAttribute attribute, Guid DeviceID)
		{
			// Find the corresponding row
			VideoOS.Shared.Security.DataSet.SecurityDataset.SecurityPermissionsDeviceRow row = _table.FindBySecurityAttributeIDIDRoleIDDevice(attribute.ID,_role.IDRole.ToString(),DeviceID.ToString());
			if(row!=null)
			{
				// Delete only marks a row deleted unless it was added and never accepted; it stays
				// in the table until changes are accepted.
				row.Delete();
			}
		}

		/// <summary>
		/// Returns an array of security attributes based upon the device id
		/// </summary>
		/// <param name="DeviceID">The device id</param>
		/// <returns>Returns an array list of securit attributes</returns>
		public ArrayList SecurityAttributesFromDeviceID(Guid DeviceID)
		{
			ArrayList list = new ArrayList();
			foreach(SecurityPermissionDevice permission in BuildArray())
			{
				// Device ids are compared as strings, so this relies on rows storing the same Guid
				// text format that Guid.ToString gives.
				if(permission.DeviceID==DeviceID.ToString())
				{
					list.Add(permission);
				}
			}
			return list;
		}

		/// <summary>
		/// Returns an array of device permissions based upon the securit attribute
		/// </summary>
		/// <param name="attribute">The security attribute</param>
		/// <returns>Returns an array of device permissions</returns>
		public ArrayList DeviceIDsFromSecurityAttribute(SecurityAttribute attribute)
		{
			ArrayList list = new ArrayList();
			foreach(SecurityPermissionDevice permission in BuildArray())
			{
				if(attribute.ID==permission.SecurityAttribute.ID)
				{
					list.Add(permission);
				}
			}
			return list;
		}
		/// <summary>
		/// Gets the value (bool or int) associated with security attribute and device id on this role
		/// </summary>
		/// <param name="attribute">The security attribute</param>
		/// <param name="DeviceID">The device id</param>
		/// <returns>Returns a System.Object</returns>
		public object GetDeviceAttributeValue(SecurityAttribute attribute, Guid DeviceID)
		{
			// Find the row for this device
			VideoOS.Shared.Security.DataSet.SecurityDataset.SecurityPermissionsDeviceRow row = _table.FindBySecurityAttributeIDIDRoleIDDevice(attribute.ID,_role.IDRole.ToString(),DeviceID.ToString());

			// Attributes without an object are plain flags: a present row means true and a missing
			// row means false.
			if(!attribute.HasObject)
			{
				// Just get the value based on if we find the right row
				return ((row==null)?0:1)==1;
			}
			else
			{
				// If we could not find this row then return the default value
				if(row==null)
				{
					return attribute.Definition.GetDefaultAttributeValue();
				}
				// Return the value found in the row
				SecurityPermissionDevice permDevice = new SecurityPermissionDevice(_manager,row);
				// A row added without a value gives the default value, as a missing row does.
				if(String.IsNullOrEmpty(permDevice.Value))
				{
					return attribute.Definition.GetDefaultAttributeValue();
				}
				// The stored value must be an integer in invariant format, or Parse throws.
				return Int32.Parse(permDevice.Value,CultureInfo.InvariantCulture);
			}
		}
		/// <summary>
		/// Clears all relationships for a given device
		/// </summary>
		/// <param name="DeviceID"></param>
		public void ClearByDevice(Guid DeviceID)
		{
			// The loop walks a snapshot list, so removing rows while iterating does not disturb
			// the enumeration.
			foreach(SecurityPermissionDevice permission in BuildArray())
			{
				if(permission.DeviceID==DeviceID.ToString())
				{
					this.Remove(permission.SecurityAttribute,new Guid(permission.DeviceID));
				}
			}
		}
		/// <summary>
		/// Clears all relationships for a given security attribute
		/// </summary>
		/// <param name="attribute"></param>
		public void ClearBySecurityAttribute(SecurityAttribute attribute)
		{
			foreach(SecurityPermissionDevice permission in BuildArray())
			{
				if(permission.SecurityAttribute.ID==attribute.ID)
				{
					this.Remove(permission.SecurityAttribute,new Guid(permission.DeviceID));
				}
			}
		}
		/// <summary>
		/// Clears all device to security relationships
		/// </summary>
		public void Clear()
		{
			foreach(SecurityPermissionDevice permission in BuildArray())
			{
				// Each removal looks the row up again by its key, so a row already gone is
				// skipped.
				this.Remove(permission.SecurityAttribute,new Guid(permission.DeviceID));
			}
		}
	}
}
