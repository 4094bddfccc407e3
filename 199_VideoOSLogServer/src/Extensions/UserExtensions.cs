/*
 * Tells whether a user's roles contain the fixed administrators role id; a null role list counts
 * as not an administrator.
 */
using System;
using System.Linq;

using VideoOS.Common.UserAuthenticationCache.User;

namespace VideoOS.LogServer.Extensions
{
	static class UserExtensions
	{
		static readonly Guid AdministratorsRole = new Guid("1f30d14b-ba91-4e8a-8838-eda17931f8fc");

		public static bool IsAdministrator(this IUser user)
		{
			return user.Roles != null && user.Roles.Contains(AdministratorsRole);
		}
	}
}
