/*
 * Holds slave-server login details given as an OAuth token cache instead of credentials, and
 * passes that cache to the login settings.
 */
using System;
using System.Security;
using System.Threading;
using VideoOS.Platform.Login;
using VideoOS.Platform.OAuth;
using VideoOS.Platform.SDK.Config;

namespace VideoOS.Platform.SDK.Platform.ServerSlaveInfo
{
	internal class SlaveServerInfoWithTokenCache:SlaveServerInfoBase
	{
		public IDrarivelTokenCache TokenCache { get; private set; }

		public SlaveServerInfoWithTokenCache(Uri uri, Guid serverId, bool secureOnly, IDrarivelTokenCache tokenCache, ManualResetEvent doneEvent, UserContext userContext, ISystemInfo masterInfo)
		{
			ServerUri = uri;
			ServerId = serverId;
			SecureOnly = secureOnly;
			TokenCache = tokenCache;
			DoneEvent = doneEvent;
			UserContext = userContext;
			MasterInfo = masterInfo;
		}

		public override LoginSettings GetLoginSettings()
		{
			// Unlike the credentials variant, no credential cache is built here; the token cache
			// is handed over as is, and the host name is taken from ServerUri.
			return new LoginSettings(ServerUri, TokenCache, ServerId, ServerUri.DnsSafeHost, SecureOnly);
		}
	}
}
