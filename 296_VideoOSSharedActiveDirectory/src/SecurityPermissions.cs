/*
 * Presents the permissions of one role as a live collection over the manager's SecurityPermissions
 * table. Nothing is cached: Count, enumeration, CopyTo and Clear each rebuild the list through
 * BuildArray from the rows whose IDRole matches the role, so changes to the table show up at once.
 * Add, Contains and Remove look up a row by role ID and attribute ID.
 */
using System.Collections;
using System.Data;
using VideoOS.Shared.ActiveDirectory.DataSet;

namespace VideoOS.Shared.ActiveDirectory
{
	public class SecurityPermissions: ICollection
	{

		private Role _role;
		private SecurityManager _manager;
		private SecurityDataset.SecurityPermissionsDataTable _table;

		public SecurityPermissions(SecurityManager manager, Role role)
		{
			_manager = manager;
			_role = role;
			_table = _manager.Dataset.SecurityPermissions;
		}

		/// <summary>
		/// The DataView shows only current rows by default, so rows deleted by Remove drop out of
		/// the list.
		/// </summary>
		protected ArrayList BuildArray()
		{
			ArrayList ret = new ArrayList();
			DataView v = new DataView(_table);

			// only retrieve this role!
			v.RowFilter = "IDRole='"+this._role.IDRole.ToString()+"'";

			foreach (DataRowView row in v)
			{
				SecurityDataset.SecurityPermissionsRow datarow = (SecurityDataset.SecurityPermissionsRow)row.Row;
				ret.Add(new SecurityPermission(_manager, datarow));
			}
			return ret;
		}

		#region ICollection Members

		void System.Collections.ICollection.CopyTo(System.Array array, int arrayIndex)
		{
			BuildArray().CopyTo(array,arrayIndex);
		}

		bool System.Collections.ICollection.IsSynchronized
		{
			get
			{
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

		#endregion

		#region IEnumerable Members

		public IEnumerator GetEnumerator()
		{
			return BuildArray().GetEnumerator();
		}

		#endregion

		public int Count
		{
			get
			{
				return BuildArray().Count;
			}
		}

		public void Add(SecurityAttribute attribute)
		{
			SecurityDataset.SecurityPermissionsRow r = _table.FindByIDRoleSecurityAttributeID(_role.IDRole.ToString(),attribute.ID);
			// This keeps at most one row for each pair of role and attribute.
			if (r==null)
			{
				// only add if it doesn't already exist
				_table.AddSecurityPermissionsRow(_role.IDRole.ToString(),attribute.ID,"");
			}
		}

		public bool Contains(SecurityAttribute attribute)
		{
			return (null!=_table.FindByIDRoleSecurityAttributeID(_role.IDRole.ToString(),attribute.ID));
		}

		public void Remove(SecurityAttribute attribute)
		{
			SecurityDataset.SecurityPermissionsRow r = _table.FindByIDRoleSecurityAttributeID(_role.IDRole.ToString(),attribute.ID);
			if (r!=null)
			{
				r.Delete();
			}
		}

		public void Clear()
		{
			// Works on a snapshot built before any row is deleted, so the deletions do not disturb
			// the loop.
			foreach (SecurityPermission p in this.BuildArray())
			{
				this.Remove(p.SecurityAttribute);
			}
		}

	}
}
