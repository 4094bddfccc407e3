using System;

using VideoOS.EventServer.Communication.AccessControl;
using VideoOS.Platform;

namespace VideoOS.Mobile.Server.Service.AccessControl
{
	/// <summary>
	/// Client manager for AccessControl connections. This class is primarily used to create <see cref="AccessControlClient"/> instances for all connected servers currently in system.<br />
	/// This class also handles monitoring of all servers in system, removing all clients on servers no longer on line.
	/// </summary>
	/// <seealso cref="EventServer.Communication.AccessControl.AccessControlClientManager" />
	internal class AccessControlClientManager : EventServer.Communication.AccessControl.AccessControlClientManager
	{
		/// <summary>
		/// Creates the access control client.
		/// </summary>
		/// <param name="serverId">The server id for the server to check connection to.</param>
		/// <param name="eventServerVersion">Event server version.</param>
		/// <param name="uri">The uri for the web requests.</param>
		/// <param name="requestTimeout">The request timeout.</param>
		/// <returns>
		/// A new instance of <see cref="AccessControlClient" />.
		/// </returns>
		/// <remarks>
		/// If serverId points to the current running Event Server the client will automatically communicate directly with underlaying server code rather than using http and authorization tokens.
		/// </remarks>
		protected override AccessControlClient CreateAccessControlClient(ServerId serverId, Version eventServerVersion, Uri uri, TimeSpan requestTimeout)
		{
			// The base manager calls this for each server it connects to. Delegating here keeps
			// the choice between OAuth and credentials clients in one place.
			return AccessControlClientFactory.Create(serverId, eventServerVersion, uri, requestTimeout);
		}
	}
}
