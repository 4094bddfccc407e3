using System.Data;

namespace VideoOS.Shared.Security
{
	/// <summary>
	/// Group and role membership lists are created on first use and kept for the life of this
	/// object.
	/// </summary>
	public class User : Principal
	{
		private GroupMembers _GroupMemberships;
		private RoleMembers _RoleMemberships;

		/// <summary>
		/// Constructor. For internal use only.
		/// </summary>
		public User(SecurityManager manager, DataSet.SecurityDataset.SecurityPrincipalsRow row) : base(manager, row)
		{
		}

		/// <summary>
        /// User to Group relations
		/// </summary>
		/// <returns>GroupMembers</returns>
		public GroupMembers GroupMemberships
		{
			get
			{
				if (_GroupMemberships == null)
				{
					// Created with this user as owner, then cached, so later reads get the same
					// instance.
					_GroupMemberships = new GroupMembers(_manager, this);
				}
				return _GroupMemberships;
			}
		}

		/// <summary>
        /// User to Role relations
		/// </summary>
		/// <returns>RoleMembers</returns>
		public RoleMembers RoleMemberships
		{
			get
			{
				if (_RoleMemberships == null)
				{
					// Same lazy, cached pattern as GroupMemberships.
					_RoleMemberships = new RoleMembers(_manager, this);
				}
				return _RoleMemberships;
			}
		}
	}
}
