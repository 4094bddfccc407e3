/*
 * Declares a disposable user identity provider component: creating, updating and reading users as
 * BasicUser, plus looking up logins by provider and key and creating new ones.
 */
using System;
using VideoOS.IdentityServer.Common;
using VideoOS.IdentityServer.Common.Model.Responses;

namespace VideoOS.Management.Server
{
	/// <summary>
	/// Interface to the User IDP component.
	/// </summary>
	internal interface IUserIdpComponent : IDisposable
	{
		BasicUser CreateVmsUser(CreateUserModel model);

		BasicUser UpdateBasicUser(string id, UpdateUserModel model);

		BasicUser GetVmsUserById(string id);

		BasicUser[] GetAllVmsUsers();

		BasicUser GetVmsUserByName(string name);

		BasicUser[] GetVmsUserCollection(System.Collections.Generic.ICollection<string> ids);

		/// <summary>
		/// Takes a DateTime cut-off, so callers can fetch only the users modified after it.
		/// </summary>
		BasicUser[] GetVmsUsersModifiedAfter(DateTime afterDateTime);

		GetLoginModel GetLogin(string provider, string key);

		GetLoginModel CreateLogin(CreateLoginModel model);
	}
}
