/*
 * Wraps one SecurityRolesRow: name, description and built-in flag pass straight through to the
 * row, while the role ID is stored as a string and exposed as a Guid. The role's user and group
 * members and its application and device permissions are collections created on first use and
 * bound to this role.
 */
using System;
using System.Data;

using VideoOS.Shared.ActiveDirectory.DataSet;

namespace VideoOS.Shared.ActiveDirectory
{
	public class Role: ICollectionSort
	{
        private SecurityDataset.SecurityRolesRow _datarow;

        private SecurityManager _manager;
		private SecurityPermissions _ApplicationSecurity;
		private SecurityPermissionsDevice _DeviceSecurity;
		private UserMembers _UserMembership;
		private GroupMembers _GroupMembership;

		public SecurityDataset.SecurityRolesRow DataRow
		{
			get {return _datarow;}
		}

		public Guid IDRole
		{
			get
			{ 
				// The string is parsed on every read, so a row whose ID is not a Guid string makes
				// this throw.
				return new Guid(_datarow.IDRole);
			}
			set
			{
				_datarow.IDRole = value.ToString();
			}
		}

		public string Name
		{
			get 
			{
				return _datarow.Name;
			}
			set
			{
				_datarow.Name = value;
			}
		}

		public string Description 
		{
			get
			{
				return _datarow.Description;
			}
			set
			{
				_datarow.Description = value;
			}
		}

		public bool BuiltIn 
		{
			get
			{
				return _datarow.Builtin;
			}
			set
			{
				_datarow.Builtin = value;
			}
		}

        public Role(SecurityManager manager, SecurityDataset.SecurityRolesRow row)
        {
            _datarow = row;
            _manager = manager;
        }

		/// <summary>
		/// True when the dataset has no direct SecurityRolesPrincipals row that pairs this user's
		/// SID with this role.
		/// </summary>
		public bool IsUserInheritedMember(User user)
		{
			return _manager.Dataset.SecurityRolesPrincipals.FindBySIDPrincipalIDRole(user.SID,IDRole.ToString())==null;
		}

		public UserMembers UserMemberships
		{
			get
			{
				if (_UserMembership==null)
				{
					_UserMembership = new UserMembers(_manager, this);
				}
				return _UserMembership;
			}
		}

		public GroupMembers GroupMemberships
		{
			get
			{
				if (_GroupMembership==null)
				{
					_GroupMembership = new GroupMembers(_manager, this);
				}
				return _GroupMembership;
			}
		}

		public SecurityPermissions ApplicationSecurity
		{
			get
			{
				if (_ApplicationSecurity==null)
				{
					_ApplicationSecurity = new SecurityPermissions(_manager,this);
				}
				return _ApplicationSecurity;
			}
		}

		public SecurityPermissionsDevice DeviceSecurity
		{
			get
			{
				if (_DeviceSecurity==null)
				{
					_DeviceSecurity = new SecurityPermissionsDevice(_manager,this);
				}
				return _DeviceSecurity;
			}
		}

		public string DisplaySortKey { get { return Name; } }
	}
}
