/*
 * Presents the permission rows of one role as a collection of SecurityPermission objects, working
 * on the permissions table of the manager's dataset. Nothing is cached. Count, GetEnumerator,
 * Clear and the ICollection members each rebuild a fresh list by filtering the table on the role's
 * ID, so they reflect the table at the moment of the call. Add, Contains and Remove look up a
 * single row by role ID and attribute ID.
 */
using System;
using System.Collections;
using System.Data;
using SecurityPermissionsDataTable = VideoOS.Shared.Security.DataSet.SecurityDataset.SecurityPermissionsDataTable;
using SecurityPermissionsRow = VideoOS.Shared.Security.DataSet.SecurityDataset.SecurityPermissionsRow;

namespace VideoOS.Shared.Security
{
	public class SecurityPermissions : ICollection
	{
		private Role _role;
		private SecurityManager _manager;
		private SecurityPermissionsDataTable _table;

		public SecurityPermissions(SecurityManager manager, Role role)
		{
			_manager = manager;
			_role = role;
			// The table is captured once here. If the manager's Dataset is later replaced, this
			// instance still uses the old table.
			_table = _manager.Dataset.SecurityPermissions;
		}

		protected ArrayList BuildArray()
		{
			ArrayList arrayList = new ArrayList();
			DataView view = new DataView(_table);
			// Compares IDRole with the role's Guid string quoted as a literal. The view's default
			// row state filter shows only current rows, so rows deleted by Remove drop out.
			view.RowFilter = "IDRole='" + _role.IDRole.ToString() + "'";
			foreach (DataRowView rowView in view)
			{
				SecurityPermissionsRow row = (SecurityPermissionsRow)rowView.Row;
				arrayList.Add(new SecurityPermission(_manager, row));
			}
			return arrayList;
		}


		#region ICollection Members

		void ICollection.CopyTo(Array array, int arrayIndex)
		{
			BuildArray().CopyTo(array, arrayIndex);
		}

		bool ICollection.IsSynchronized
		{
			get
			{
				// Each call reports on a newly built list, so SyncRoot likewise belongs to a new
				// list every time.
				return BuildArray().IsSynchronized;
			}
		}

		object ICollection.SyncRoot
		{
			get
			{
				return BuildArray().SyncRoot;
			}
		}

		#endregion

		/// <summary>
		/// Get enumerator of <see cref="SecurityPermissions"/>
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			return BuildArray().GetEnumerator();
		}

		public int Count
		{
			get
			{
				return BuildArray().Count;
			}
		}

		public void Add(SecurityAttribute attribute)
		{
			// Adding an attribute the role already has does nothing, so no duplicate row is
			// created. A new row gets the current UTC time and an empty string in its last field.
			SecurityPermissionsRow row = _table.FindByIDRoleSecurityAttributeID(_role.IDRole.ToString(), attribute.ID);
			if (row == null)
			{
                _table.AddSecurityPermissionsRow(DateTime.UtcNow, _role.IDRole.ToString(), attribute.ID, "");
			}
		}

		public bool Contains(SecurityAttribute attribute)
		{
			return null != _table.FindByIDRoleSecurityAttributeID(_role.IDRole.ToString(), attribute.ID);
		}

		/// <summary>
		/// Remove the permission for the security attribute passed, if any.
		/// </summary>
		/// <param name="attribute"></param>
		public void Remove(SecurityAttribute attribute)
		{
			SecurityPermissionsRow row = _table.FindByIDRoleSecurityAttributeID(_role.IDRole.ToString(), attribute.ID);
			if (row != null)
			{
				// DataRow.Delete removes a row at once if it was added and not yet accepted.
				// Otherwise it marks the row deleted until changes are accepted.
				row.Delete();
			}
		}

		/// <summary>
		/// Remove all permissions
		/// </summary>
		public void Clear()
		{
			// Loops over a separately built list, so deleting rows inside the loop does not
			// disturb the enumeration.
			foreach (SecurityPermission s in BuildArray())
			{
				Remove(s.SecurityAttribute);
			}
		}
	}
}
