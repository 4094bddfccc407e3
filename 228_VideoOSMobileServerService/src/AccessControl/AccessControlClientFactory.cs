using System;

using VideoOS.EventServer.Communication.AccessControl;
using VideoOS.EventServer.Communication.AccessControl.Client;
using VideoOS.Platform;
using VideoOS.Platform.Login;

namespace VideoOS.Mobile.Server.Service.AccessControl
{
	/// <summary>
	/// Factory class for instantiate/create AccessControl Client.
	/// </summary>
	public static class AccessControlClientFactory
	{
		/// <summary>
		/// Method used to instantiate/create an AccessControlClient.
		/// </summary>
		/// <param name="serverId"><see cref="ServerId"/> for the Event Server. Each Event Server instance must have a unique id.</param>
		/// <param name="eventServerVersion">Version number of the event server the client is to communicate with.</param>
		/// <param name="uri">Uri on which the Event Server is hosting AccessControl requests in the format http://domain:port/knoxapi/</param>
		/// <returns>An instance of an AccessControlClient with default request timeout set to 1 minute.</returns>
		/// <seealso cref="Create(ServerId, Version, Uri, TimeSpan)">Create</seealso>
		public static AccessControlClient Create(ServerId serverId, Version eventServerVersion, Uri uri)
		{
			// The default request timeout is one minute.
			return Create(serverId, eventServerVersion, uri, TimeSpan.FromMinutes(1.0));
		}

		/// <summary>
		/// Method used to instantiate/create an AccessControlClient.
		/// </summary>
		/// <param name="serverId"><see cref="ServerId"/> for the Event Server. Each Event Server instance must have a unique id.</param>
		/// <param name="eventServerVersion">Version number of the event server the client is to communicate with.</param>
		/// <param name="uri">Uri on which the Event Server is hosting AccessControl requests in the format http://domain:port/knoxapi/</param>
		/// <param name="requestTimeout">The <see cref="TimeSpan"/> representing the time to wait before server replies.</param>
		/// <returns>An instance of an AccessControlClient with given request timeout.</returns>
		public static AccessControlClient Create(ServerId serverId, Version eventServerVersion, Uri uri, TimeSpan requestTimeout)
		{
			// The login settings for this server decide the client type, so they must be cached
			// before a client is created.
			LoginSettings loginSettings = LoginSettingsCache.GetLoginSettings(serverId);

			// Check if we use OAuth connection which is enabling multi user connections
			if (loginSettings.IsOAuthConnection)
			{
				// An OAuth login supports per-user tokens, so one client can serve several users.
				// Otherwise a client bound to the login credentials is used.
				return new AccessControlMultiUserClientToken(serverId, eventServerVersion, uri, requestTimeout);
			}
			return new AccessControlClientCredentials(serverId, eventServerVersion, uri, requestTimeout);
		}
	}
}
