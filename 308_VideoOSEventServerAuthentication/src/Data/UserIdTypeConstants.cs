/*
 * Maps each UserIdType value to a fixed Guid and back, so a user type can be stored or exchanged
 * as a Guid. The two conversions are inverses for InvalidIdentity, WindowsUser, WindowsGroup, Role
 * and BasicUser; anything else becomes UnknownIdentityType or UnknownIdentityGuid.
 */
using System;
using System.Security.Principal;

namespace VideoOS.EventServer.Authentication.Data
{
	public static class UserIdTypeConstants
	{
		public readonly static Guid InvalidIdentityGuid = new Guid("736528d6-d3ec-4e93-8bbf-e7b3f707289f");

		public readonly static Guid UnknownIdentityGuid = new Guid("994e3f49-d527-40b9-989f-ffbc9a37ed93");

		public readonly static Guid WindowsUserGuid = new Guid("a9f79659-3434-4bd3-b462-b0dde1a3d637");

		public readonly static Guid WindowsGroupGuid = new Guid("2e651aef-fc99-4bbc-b4c6-12230440edae");

		public readonly static Guid RoleGuid = new Guid("3884076c-b993-406d-b5f1-4bd795210fc3");

		public readonly static Guid BasicUserGuid = new Guid("8729b284-c3ee-40f7-b452-1ab9930867cb");

		/// <summary>
		/// UnknownIdentityGuid has no branch of its own here; it, Guid.Empty and any other
		/// unmatched Guid all fall through to UnknownIdentityType.
		/// </summary>
		public static UserIdType ConvertFromConstant(Guid userIDType)
		{
			if (userIDType.Equals(InvalidIdentityGuid))
				return UserIdType.InvalidIdentity;
			else if (userIDType.Equals(WindowsUserGuid))
				return UserIdType.WindowsUser;
			else if (userIDType.Equals(WindowsGroupGuid))
				return UserIdType.WindowsGroup;
			else if (userIDType.Equals(RoleGuid))
				return UserIdType.Role;
			else if (userIDType.Equals(BasicUserGuid))
				return UserIdType.BasicUser;
			
			return UserIdType.UnknownIdentityType;
		}

		public static Guid ConvertToConstant(UserIdType userIDType)
		{
			// Enum values with no case, including UnknownIdentityType and any undefined number
			// cast to UserIdType, return UnknownIdentityGuid.
			switch (userIDType)
			{
				case UserIdType.InvalidIdentity:
					return InvalidIdentityGuid;
				case UserIdType.WindowsUser:
					return WindowsUserGuid;
				case UserIdType.WindowsGroup:
					return WindowsGroupGuid;
				case UserIdType.Role:
					return RoleGuid;
				case UserIdType.BasicUser:
					return BasicUserGuid;
			}
			return UnknownIdentityGuid;
		}
	}
}
