/*
 * Holds the enabled user principals of the manager's dataset, keyed by SID, and keeps a second
 * index in _usernames from the lowercase domain user name to the same User. Every Add and Remove
 * updates both, which lets GetUserByIdentity and the IPrincipal indexer find a user from a Windows
 * identity name. Removing a user clears its group and role memberships and disables its row rather
 * than deleting it.
 */
using System;
using System.Data;
using System.Security.Principal;

using VideoOS.Shared.ActiveDirectory.DataSet;
namespace VideoOS.Shared.ActiveDirectory
{ 
	public class Users: Principals
	{
		private SecurityDataset.SecurityPrincipalsDataTable _table;
		protected SecurityManager _manager;
		internal UserNames _usernames = new UserNames();

		public Users(SecurityManager manager)
		{
			_manager = manager;
			// if no manager is assigned, then this will be used in a dataset as it is being rebuilt
			if (_manager==null || _manager.Dataset==null) return;
			_table = _manager.Dataset.SecurityPrincipals;
			DataView v = new DataView(_table);
			v.RowFilter = "IsGroup=false and Enabled=true";
			v.Sort = "Name";
			foreach (DataRowView row in v)
			{
				this.Add((SecurityDataset.SecurityPrincipalsRow)row.Row);
			}
		    
		}

		/// <remarks>
		/// Allow index retrieval from this collection
		/// </remarks>
		public User this[string SID] 
		{ 
			get 
			{ 
				return (User) Dictionary[SID.Trim()]; 
			} 
		}

		public User GetUserByIdentity(string identity)
		{
			// An identity such as A\B becomes a/b, the form in which domain user names are
			// indexed.
			return _usernames[identity.Replace("\\","/").ToLower()];
		}

		public User this[IPrincipal principal]
		{
			get 
			{ 
				return GetUserByIdentity(principal.Identity.Name);			} 
		}

		public User Add(SecurityDataset.SecurityPrincipalsRow row)
		{
			User user = new User(_manager, row);
			Dictionary.Add(user.SID, user);
            // Two users whose domain names differ only in case collide here, and the duplicate key
            // makes Add throw.
            _usernames.Add(user.DomainUserName.ToLower(), user);
			return user;
		}

		public User Add(string SID, string displayName, string domainUsername, string activeDirectoryPath)
		{
			SecurityDataset.SecurityPrincipalsRow row = _table.FindBySID(SID);
			if (row != null)
			{
				// For a user already in the collection, the old name key is dropped before the row
				// changes and the new one is added after, so the index follows a rename; a row
				// with no loaded user, such as a disabled one, goes through Add(row).
				User existing = this[SID];
				if (existing != null) _usernames.Remove(existing.DomainUserName.ToLower());
				row.Enabled = true;
				row.Name = displayName;
				row.ActiveDirectoryPath = activeDirectoryPath;
				row.DomainUserName = domainUsername;
				if (existing != null)
				{
					_usernames.Add(domainUsername.ToLower(), existing);
					return existing;
				}
				return this.Add(row);
			}

			User user = new User(_manager, _table.AddSecurityPrincipalsRow(SID, displayName, domainUsername, activeDirectoryPath,false,true));
			Dictionary.Add(SID,user);
            _usernames.Add(domainUsername.ToLower(),user);
			return user;
		}

		public bool Contains(IPrincipal principal) 
		{ 
			// This checks the identity name against the name index.
			return GetUserByIdentity(principal.Identity.Name) != null;  
		}
		
		public bool Contains(string SID) 
		{ 
			// Unlike the base Contains, this one does not trim the SID.
			return Dictionary.Contains(SID);  
		}
		
		public void Remove(string SID)
		{
			User user = this[SID];
			if (user != null)
			{
				user.GroupMemberships.Clear();
				user.RoleMemberships.Clear();
				SecurityDataset.SecurityPrincipalsRow row = user.DataRow;
                _usernames.Remove(user.DomainUserName.ToLower());
				Dictionary.Remove(SID);
				row.Enabled = false;
			}
		}
		
		public void Clear()
		{
			Array principals = new User[Count];
			Values.CopyTo(principals,0);

			foreach (User principal in principals)
			{
				this.Remove(principal.SID);
			}
		}
	}
}
