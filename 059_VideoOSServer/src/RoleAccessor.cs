/*
 * Builds an Identity for a role whose SID field holds the role's GUID. RoleComponent loads the
 * role's name and description from the configuration database, plus its members when
 * includeMembers is set.
 */
using System;
using VideoOS.Server.DataComponents.ConfigurationObjects;
using VideoOS.Management.Common;

namespace VideoOS.Server
{
	internal class RoleAccessor : IdentityAccessor
	{
		#region Constructor

		public RoleAccessor(string sid)
			: base(sid, null, null, AccountType.SidTypeUnknown)
		{
		}

		#endregion

		#region Identity Query Methods

		public override Identity QueryIdentity(bool includeMembers)
		{
			using (var roleComponent = new RoleComponent(ServerConfig.Instance.DatabaseConnectionString))
			{
				// Throws if _sid is not a GUID string. Sid is written back from the parsed GUID,
				// so it always has the Guid.ToString format.
				Guid roleId = new Guid(_sid);
				Role role = roleComponent.QueryRole(roleId);
				Identity identity = new Identity();
				identity.Type = IdentityType.Role;
				identity.Sid = roleId.ToString();
				identity.AccountName = string.Empty;
				identity.DisplayName = role.Name;
				identity.Domain = string.Empty;
				identity.DistinguishedName = string.Empty;
				identity.Description = role.Description;
				if (includeMembers)
				{
					// Member strings are copied as QueryRoleMembers returns them.
					string[] members = roleComponent.QueryRoleMembers(roleId);
					identity.Members = new string[members.Length];
					members.CopyTo(identity.Members, 0);
				}

				return identity;
			}
		}

		#endregion
	}
}
