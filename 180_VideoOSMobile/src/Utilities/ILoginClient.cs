using System;
using System.Net;

namespace VideoOS.Mobile.Utilities
{
	/// <summary>
	/// A client that logs a user in to the management server at Url with Credentials (LoginCheck).
	/// </summary>
	public interface ILoginClient
	{
		Uri Url { get; set; }

		NetworkCredential Credentials { get; set; }

		void Login(Guid instanceId, String currentToken);
	}
}
