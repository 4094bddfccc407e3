using System.Collections.Generic;
using VideoOS.Shared.Security.DataSet;

namespace VideoOS.Shared.Security
{
	/// <summary>
	/// A group is a principal whose membership data lives in the shared security dataset of its
	/// manager, so every group built from the same manager sees the same tables.
	/// </summary>
	public class Group : Principal
	{
		private VideoOS.Shared.Security.DataSet.SecurityDataset.SecurityUsersGroupsDataTable _table;
		
		/// <exclude />
		public Group (SecurityManager manager, VideoOS.Shared.Security.DataSet.SecurityDataset.SecurityPrincipalsRow row) : base(manager, row) 
		{
			// Cached once at construction, so later changes to which dataset the manager exposes
			// are not picked up by this group.
			_table = _manager.Dataset.SecurityUsersGroups;
		}

		private UserMembers _UserMemberships = null;

		/// <summary>
		/// Get list of users that are members of this group.
		/// </summary>
		/// <returns>List of users that are members of this group.</returns>
		public UserMembers Users
		{

			get
			{
				// Created on first use and then reused, so every caller shares one UserMembers
				// instance for this group.
				if (_UserMemberships == null)
				{
					_UserMemberships = new UserMembers(_manager, this);
				}
				return _UserMemberships;
			}
		}

		private RoleMembers _RoleMemberships = null;

		/// <summary>
		/// Get list of roles that this group is a member of.
		/// </summary>
		/// <returns>List of roles that this group is a member of.</returns>
		public RoleMembers RoleMemberships
		{

			get
			{
				// Created lazily like Users; repeated reads return the same RoleMembers instance
				// rather than a fresh list.
				if (_RoleMemberships == null)
				{
					_RoleMemberships = new RoleMembers(_manager, this);
				}
				return _RoleMemberships;
			}
		}
		
	}
}
