/*
 * Builds the building-service WCF client so that it authenticates with the Windows network
 * credential held for the server. The binding and the SPN-based endpoint identity come from
 * base-class helpers, and the security mode follows the URI scheme.
 */
using System;
using System.ServiceModel;
using VideoOS.GisMapCommunication.Building.Client;
using VideoOS.GisMapCommunication.Exceptions;
using VideoOS.Platform;
using VideoOS.Platform.Login;
using VideoOS.Platform.Util;

namespace VideoOS.GisMapCommunication.Building
{
	/// <inheritdoc />
	/// <summary>
	/// Building client that authenticates with Windows credentials
	/// </summary>
	public class BuildingClientCredentials : BuildingClientBase
	{
		/// <inheritdoc />
		/// <summary>
		/// Initializes a new instance of BuildingClientCredentials
		/// </summary>
		/// <param name="serverId">the server id</param>
		/// <param name="requestTimeout">the request timeout</param>
		/// <param name="uri">the service uri</param>
		public BuildingClientCredentials(ServerId serverId, TimeSpan requestTimeout, Uri uri) : base(serverId, requestTimeout, uri)
		{
		}

		/// <summary>
		/// An https uri gives TransportWithMessageCredential; any other scheme, such as http, falls
		/// back to Message security.
		/// </summary>
		protected override SecurityMode CurrentSecurityMode => this.Uri.Scheme == Uri.UriSchemeHttps ? SecurityMode.TransportWithMessageCredential : SecurityMode.Message;

		protected override WSMessageEncoding CurrentMessageEncoding => WSMessageEncoding.Text;

		protected override GisBuildingCommandClient CreateClient()
		{
			// FinalUri serves as both the endpoint address and the source of the SPN, so the two
			// always match.
			GisBuildingCommandClient client = new GisBuildingCommandClient(this.CreateWSHttpBindingCredentials(), new EndpointAddress(this.FinalUri, this.CreateSpnIdentity(SpnFactory.GetSpn(this.FinalUri))));

			// Login settings are read on every CreateClient call. Missing settings raise
			// LoginSettingsNotFoundException, and an OAuth identity throws NotImplementedException
			// before any credential is assigned.
			LoginSettings loginSettings = LoginSettingsCache.GetLoginSettings(this.ServerId);
			if (loginSettings == null)
				throw new LoginSettingsNotFoundException(this.ServerId);
			if (loginSettings.IsOAuthIdentity)
				throw new NotImplementedException("MAP: BuildingClientCredential missing implementtion for OAuth");
			client.ClientCredentials.Windows.ClientCredential = loginSettings.NetworkCredential;

			EnsureLargeObjectGraphsAllowed(client);

			return client;
		}
	}
}
