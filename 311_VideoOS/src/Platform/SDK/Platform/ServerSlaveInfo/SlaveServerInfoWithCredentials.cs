/*
 * Holds slave-server login details given as a user name, password and user type, and turns them
 * into login settings built on a network credential cache.
 */
using System;
using System.Net;
using System.Security;
using System.Threading;
using VideoOS.Platform.Login;
using VideoOS.Platform.SDK.Config;

namespace VideoOS.Platform.SDK.Platform.ServerSlaveInfo
{
	internal class SlaveServerInfoWithCredentials:SlaveServerInfoBase
	{
		public string UserName { get; private set; }

		public SecureString Password { get; private set; }

		public bool IsBasicUser { get; private set; }

		public NetworkCredential ServerCredential { get; private set; }

		/// <summary>
		/// The done event, user context and master info are kept as the given references, not
		/// copied.
		/// </summary>
		public SlaveServerInfoWithCredentials(Uri uri, Guid serverId, bool secureOnly, string userName, SecureString password, bool isBasicUser, ManualResetEvent doneEvent, UserContext userContext, ISystemInfo masterInfo)
		{
			ServerUri = uri;
			ServerId = serverId;
			SecureOnly = secureOnly;
			UserName = userName;
			Password = password;
			IsBasicUser = isBasicUser;
			DoneEvent = doneEvent;
			UserContext = userContext;
			MasterInfo = masterInfo;
		}

		public override LoginSettings GetLoginSettings()
		{
			// The cache is built for ServerUri, the same address that is passed to LoginSettings
			// along with its DNS-safe host name.
			var networkCredentialCache = SDKConfiguration.GetNetworkCredentialCache(ServerUri, UserName, Password, IsBasicUser);

			return new LoginSettings(ServerUri, networkCredentialCache, ServerId, ServerUri.DnsSafeHost, SecureOnly);
		}
	}
}
