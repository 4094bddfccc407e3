/*
 * Maps a security-service Identity onto a new User. Both Sid and LocalSid are filled from the
 * identity's Sid, and the identity type is converted through ToUserType.
 */
using VideoOS.WebService.Common.SecurityService;

namespace VideoOS.Common.UserAuthentication
{
	internal static class IdentityExtensions
	{
		public static IUser ToUser(this Identity identity)
		{
			return new User
			{
				Name = identity.DomainAccountName,
				Sid = identity.Sid,
				LocalSid = identity.Sid,
				Deleted = identity.Deleted,
				Description = identity.Description,
				DisplayName = identity.DisplayName,
				DistinguishedName = identity.DistinguishedName,
				MemberOf = identity.MemberOf,
				Members = identity.Members,
				Type = identity.Type.ToUserType()
			};
		}
	}
}
