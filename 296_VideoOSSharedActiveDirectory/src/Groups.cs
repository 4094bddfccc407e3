/*
 * Holds the enabled group principals of the manager's dataset, keyed by SID. The constructor loads
 * enabled group rows in name order, or leaves the collection empty when there is no manager or
 * dataset. Removing a group clears its memberships and disables its row instead of deleting it, so
 * a later Add with the same SID finds that row and re-enables it.
 */
using System;
using System.Data;
using VideoOS.Shared.ActiveDirectory.DataSet;

namespace VideoOS.Shared.ActiveDirectory
{ 
	public class Groups: Principals
	{
		private SecurityDataset.SecurityPrincipalsDataTable _table;
		protected SecurityManager _manager;

		public Groups(SecurityManager manager)
		{
			_manager = manager;
			// if no manager is assigned, then this will be used in a dataset as it is being rebuilt
			if (_manager==null || _manager.Dataset==null) return;
			_table = _manager.Dataset.SecurityPrincipals;
			DataView v = new DataView(_table);
			v.RowFilter = "IsGroup=true and Enabled=true";
			v.Sort = "Name";
			foreach (DataRowView row in v)
			{
				this.Add((SecurityDataset.SecurityPrincipalsRow)row.Row);
			}
		    
		}

		/// <remarks>
		/// Allow index retrieval from this collection
		/// </remarks>
		public Group this[string SID] { get { return (Group) Dictionary[SID.Trim()]; } }


		public Group Add(SecurityDataset.SecurityPrincipalsRow row)
		{
			Group group = new Group(_manager, row);
			Dictionary.Add(group.SID, group);
			return group;
		}

		public Group Add(string SID, string displayName, string domainUsername, string activeDirectoryPath)
		{
			// An existing row, even a disabled one, is updated in place and reused, so no second
			// row is added for the SID.
			SecurityDataset.SecurityPrincipalsRow row = _table.FindBySID(SID);
			if (row != null)
			{
				row.Enabled = true;
				row.Name = displayName;
				row.ActiveDirectoryPath = activeDirectoryPath;
				row.DomainUserName = domainUsername;
				return this.Add(row);
			}

			Group group = new Group(_manager, _table.AddSecurityPrincipalsRow(SID, displayName, domainUsername, activeDirectoryPath,true,true));
			Dictionary.Add(SID,group);
			return group;
		}
		
		public void Remove(string SID)
		{
			Group group = this[SID];
			if (group != null)
			{
				group.RoleMemberships.Clear();
				group.Users.Clear();
				SecurityDataset.SecurityPrincipalsRow row = group.DataRow;
				Dictionary.Remove(SID);
				row.Enabled = false;
			}
		}

		public void Clear()
		{
			// Values are copied first because Remove changes the dictionary that is being
			// enumerated.
			Array groups = new Group[Count];
			Values.CopyTo(groups,0);

			foreach (Group group in groups)
			{
				this.Remove(group.SID);
			}
		}


	}
}
