using System;
using VideoOS.Common.Proxy.Server;

namespace VideoOS.Shared.ServerAPI.Interface
{
	/// <summary>
	/// Member names are lowercase name and sid; implementers must keep this exact casing.
	/// </summary>
	public interface IUserInfo
	{
		// Summary:
		//     Gets the name of the user.
		//
		// Returns:
		//     A System.String that represents the name of the user.
		string name { get; set; }
		// Summary:
		//     Gets the unique alphanumeric identifier assigned to the user.
		// Returns:
		//     A System.String that represents the unique identifier of the user.

		string sid { get; set; }
	}
}
