/*
 * Builds Drarivel command clients that authenticate with the Windows network credential from the
 * server's cached login settings.
 */
namespace VideoOS.GisMapCommunication.Drarivel
{
  using global::VideoOS.GisMapCommunication.Exceptions;
  using System;
  using VideoOS.GisMapCommunication.Drarivel.Client;
  using VideoOS.Platform;
  using VideoOS.Platform.Login;
  using VideoOS.Platform.Util;

  using System.ServiceModel;

    public class DrarivelClientCredentials : DrarivelClientBase
    {
      public DrarivelClientCredentials(ServerId serverId, TimeSpan requestTimeout, Uri uri) : base(serverId, requestTimeout, uri)
      {
      }

      protected override SecurityMode CurrentSecurityMode
      {
        get
        {
          // Picks the WCF security mode from the URI scheme. An https URI gives
          // TransportWithMessageCredential, and any other scheme, such as http, gives Message
          // security.
          return (Uri.Scheme == Uri.UriSchemeHttps) ? SecurityMode.TransportWithMessageCredential : SecurityMode.Message;
        }
      }


      protected override WSMessageEncoding CurrentMessageEncoding
      {
        get
        {
          return WSMessageEncoding.Text;
        }
      }


      protected override GisDrarivelItemCommandClient CreateClient()
      {
        // The endpoint identity comes from the SPN that SpnFactory derives from FinalUri. The
        // client is built before the login settings are checked.
        GisDrarivelItemCommandClient client = new GisDrarivelItemCommandClient(CreateWSHttpBindingCredentials(), new EndpointAddress(FinalUri, CreateSpnIdentity(SpnFactory.GetSpn(FinalUri))));
        LoginSettings settings = LoginSettingsCache.GetLoginSettings(ServerId);
        if (settings == null)
        {
            throw new LoginSettingsNotFoundException(ServerId);
        }
        // Settings with an OAuth identity are rejected here, so only credential-based identities
        // reach the Windows credential assignment below.
        if (settings.IsOAuthIdentity)
        {
            throw new NotImplementedException("MAP: DrarivelClientCredential missing implementtion for OAuth");
        }
        client.ClientCredentials.Windows.ClientCredential = settings.NetworkCredential;

        AbstractClient<GisDrarivelItemCommandClient, IGisDrarivelItemCommand>.EnsureLargeObjectGraphsAllowed(client);

        return client;
      }
    }
}
