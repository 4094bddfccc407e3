/*
 * Represents a directory group as a Principal whose user members and role memberships are
 * collection objects created on first access and reused after that, each bound to the same manager
 * and this group.
 */
using VideoOS.Shared.ActiveDirectory.DataSet;

namespace VideoOS.Shared.ActiveDirectory
{
	public class Group: Principal
	{
		private SecurityDataset.SecurityUsersGroupsDataTable _table;
		private UserMembers _UserMemberships;
		private RoleMembers _RoleMemberships;

		public Group(SecurityManager manager, SecurityDataset.SecurityPrincipalsRow row): base(manager,row)
		{
			_table = _manager.Dataset.SecurityUsersGroups;
		}

		public UserMembers Users
		{
			get
			{
				if (_UserMemberships==null)
				{
					_UserMemberships = new UserMembers(_manager, this);
				}
				return _UserMemberships;
			}
		}

		public RoleMembers RoleMemberships
		{
			get
			{
				if (_RoleMemberships==null)
				{
					_RoleMemberships = new RoleMembers(_manager, this);
				}
				return _RoleMemberships;
			}
		}

	}
}
