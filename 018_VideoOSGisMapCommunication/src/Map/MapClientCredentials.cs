/*
 * Builds GIS map command clients that authenticate with the Windows network credential held in the
 * server's cached login settings.
 */
namespace VideoOS.GisMapCommunication.Map
{
  using global::VideoOS.GisMapCommunication.Exceptions;
  using System;
  using VideoOS.GisMapCommunication.Map.Client;
  using VideoOS.Platform;
  using VideoOS.Platform.Login;
  using VideoOS.Platform.Util;

  using System.ServiceModel;

  public class MapClientCredentials : MapClientBase
  {
    public MapClientCredentials(ServerId serverId, TimeSpan requestTimeout, Uri uri) : base(serverId, requestTimeout, uri)
    {
    }

    protected override SecurityMode CurrentSecurityMode
    {
      get
      {
        // For example, an https URI yields TransportWithMessageCredential and an http URI yields
        // Message security. In both cases the client credential travels at the message level.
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


    protected override GisMapCommandClient CreateClient()
    {
      GisMapCommandClient client = new GisMapCommandClient(CreateWSHttpBindingCredentials(), new EndpointAddress(FinalUri, CreateSpnIdentity(SpnFactory.GetSpn(FinalUri))));
      LoginSettings settings = LoginSettingsCache.GetLoginSettings(ServerId);
      if (settings == null)
      {
        throw new LoginSettingsNotFoundException(ServerId);
      }
      // Missing settings and OAuth identities both end in exceptions, so CreateClient returns a
      // client only after a network credential has been set on it.
      if (settings.IsOAuthIdentity)
      {
        throw new NotImplementedException("MAP: MapClientCredential missing implementtion for OAuth");
      }
      client.ClientCredentials.Windows.ClientCredential = settings.NetworkCredential;

      AbstractClient<GisMapCommandClient, IGisMapCommand>.EnsureLargeObjectGraphsAllowed(client);

      return client;
    }
  }
}
