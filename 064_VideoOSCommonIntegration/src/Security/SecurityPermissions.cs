using System;
using System.Data;
using VideoOS.Common.Integration.Configuration;
using System.Collections;

namespace VideoOS.Common.Integration.Security
{
	/// <summary>
	/// SecurityPermissions represents a collection of SecurityPermission in a specific SecurityGroup.
	/// </summary>
	public class SecurityPermissions : ICollection
	{
		private SecurityManager _securityManager;
		private SecurityDataSet.SecurityPermissionsDataTable _table;
		private SecurityRole _securityRole;

		/// <summary>
		/// Create the SecurityPermissions object .
		/// </summary>
		/// <param name="securityManager">Manager object associated with this collection</param>
		/// <param name="securityRole">SecurityRole object associated with this collection</param>
		public SecurityPermissions(SecurityManager securityManager, SecurityRole securityRole)
		{
			_securityManager = securityManager;
			_securityRole = securityRole;
			_table = _securityManager.Dataset.SecurityPermissions;
        }

		/// <summary>
		/// Build an array of SecurityPermissions
		/// </summary>
		/// <returns></returns>
		protected ArrayList BuildArray()
		{
		   ArrayList list = new ArrayList();
		   DataView view = new DataView(_table);
			// The filter matches the role ID in its Guid string form, which is the form Add
			// writes.
			view.RowFilter=string.Format("IDRole='{0}'", _securityRole.IDRole.ToString());
		   foreach (DataRowView row in view)
			{
				SecurityDataSet.SecurityPermissionsRow r = (SecurityDataSet.SecurityPermissionsRow) row.Row;
			   list.Add(new SecurityPermission(_securityManager, r));
			}
		   return (list);
		}
		/// <summary>
		/// Copies the entire collection to a compatible one-dimensional list, starting at the specified index of the target array.
		/// </summary>
		/// <param name="array"></param>
		/// <param name="arrayIndex"></param>
		public void CopyTo(Array array, int arrayIndex)
		{
			// The list is rebuilt from the table on every member call, so each call sees the
			// current rows and never a cached snapshot.
			this.BuildArray().CopyTo(array, arrayIndex);
		}
		/// <summary>
		/// Gets a value indicating whether access to the collection is synchronized (thread safe).
		/// </summary>
		public bool IsSynchronized
		{
			// Describes a temporary list, so it always returns false.
			get { return this.BuildArray().IsSynchronized; }
		}
		/// <summary>
		/// Gets an object that can be used to synchronize access to the collection.
		/// </summary>
		public object SyncRoot
		{
			// Each call returns the SyncRoot of a new list, so locking on it synchronizes nothing.
			get { return this.BuildArray().SyncRoot; }
		}
		/// <summary>
		/// Returns an enumerator that can iterate through the collection.
		/// </summary>
		/// <returns>IEnumerator</returns>
		public System.Collections.IEnumerator GetEnumerator()
		{
			return this.BuildArray().GetEnumerator();
		}
		/// <summary>
		/// Gets number of SecurityPermissions in this SecurityPermissions
		/// </summary>
		public int Count
		{
			// Count runs the whole filter again, so avoid calling it in a loop.
			get { return this.BuildArray().Count; }
		}
		/// <summary>
		/// Adds the specified SecurityAttribute
		/// </summary>
		/// <param name="attribute">The SecurityAttribute to add</param>
		public void Add(SecurityAttribute attribute)
		{
			// Adding an attribute that is already there does nothing, so the role never gets a
			// duplicate row.
			SecurityDataSet.SecurityPermissionsRow datarow = _table.FindByIDRoleSecurityAttributeID(_securityRole.IDRole.ToString(), attribute.ID);
			if (datarow == null)
			{
				//Insert as a new security setting
				_table.AddSecurityPermissionsRow(DateTime.UtcNow, _securityRole.IDRole.ToString(), attribute.ID, string.Empty);
			}
		}

		/// <summary>
		/// Determines if the specified SecurityAttribute is contained in this SecurityPermission.
		/// </summary>
		/// <param name="attribute">The attribute to compare with the attributes in the collection.</param>
		/// <returns>True if attribute is contained in the collection, False otherwise.</returns>
		public bool Contains(SecurityAttribute attribute)
		{
			//Administrators are always allowed
			if (_securityRole == _securityManager.AdministratorRole)
			{
				// The administrator role counts as holding every attribute, whatever rows the
				// table has.
				return true;
			}
			
			//check if there is a security permission record on this attribute                                                                  
			SecurityDataSet.SecurityPermissionsRow datarow = _table.FindByIDRoleSecurityAttributeID(_securityRole.IDRole.ToString(), attribute.ID);
			if (null == datarow)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Removes the specified SecurityAttribute from this SecurityGroup
		/// </summary>
		/// <param name="attribute">The attribute to remove.</param>
		public void Remove(SecurityAttribute attribute)
		{
			SecurityDataSet.SecurityPermissionsRow datarow =
				_table.FindByIDRoleSecurityAttributeID(_securityRole.IDRole.ToString(), attribute.ID);
			if (datarow != null)
			{
				//Mark security record for deletion, that happens on SecurityManager.AcceptChanges()
				datarow.Delete();
			}
		}

		/// <summary>
		/// Clear the associatd SecurityGroup of all SecurityAttributes
		/// </summary>
		public void Clear()
		{
		    // BuildArray returns a separate list, so marking rows deleted does not change the
		    // collection being iterated.
		    foreach (SecurityPermission permission in BuildArray())
			{
				Remove(permission.SecurityAttribute);
			}
		}
	}
}
