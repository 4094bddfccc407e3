/*
 * Builds an Identity only from the values passed to the constructor, with no directory lookup. The
 * account type decides user or group, and Members is never filled, whatever includeMembers says.
 */
using VideoOS.Management.Common;

namespace VideoOS.Server
{
	internal class GenericIdentityAccessor : IdentityAccessor
	{
		#region Constructor

		public GenericIdentityAccessor(string sid, string domain, string userName, AccountType accountType)
			: base(sid, domain, userName, accountType)
		{
		}

		#endregion

		#region Identity Query Methods

		public override Identity QueryIdentity(bool includeMembers)
		{
			Identity identity = new Identity();
			identity.AccountName = _userName;
			identity.DisplayName = _userName;
			identity.DistinguishedName = string.Empty;
			identity.Description = string.Empty;
			identity.Domain = _domain;
			identity.Sid = _sid;
			// A user maps to WindowsUser, both group kinds map to WindowsGroup, and any other
			// account type maps to UnknownIdentityType.
			switch (_accountType)
			{
				case AccountType.SidTypeUser:
					identity.Type = IdentityType.WindowsUser;
					break;
				case AccountType.SidTypeGroup:
				case AccountType.SidTypeWellKnownGroup:
					identity.Type = IdentityType.WindowsGroup;
					break;
				default:
					identity.Type = IdentityType.UnknownIdentityType;
					break;
			}

			return identity;
		}

		#endregion
	}
}
