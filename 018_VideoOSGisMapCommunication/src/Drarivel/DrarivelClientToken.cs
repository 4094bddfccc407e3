/*
 * Builds Drarivel command clients for OAuth connections; no Windows credential is set on these
 * clients.
 */
namespace VideoOS.GisMapCommunication.Drarivel
{
  using global::VideoOS.GisMapCommunication.Drarivel.Client;
  using System;
  using VideoOS.GisMapSharedData.DataContracts;
  using VideoOS.Platform;
  using VideoOS.Platform.Login;

  using System.ServiceModel;
  using System.ServiceModel.Channels;

  public class DrarivelClientToken : DrarivelClientBase
  {
    public DrarivelClientToken(ServerId serverId, TimeSpan requestTimeout, Uri uri) : base(serverId, requestTimeout, uri)
    {
    }

    protected override SecurityMode CurrentSecurityMode
    {
      get
      {
        // An https URI gives Transport security, and any other scheme gives None, so an http URI
        // sends messages without WCF security.
        return (Uri.Scheme == Uri.UriSchemeHttps) ? SecurityMode.Transport : SecurityMode.None;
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
      // The SPN identity is the sealed Name, GisDrarivelItemService, rather than one derived from
      // FinalUri. The header behavior is attached before the large object graph setting is
      // applied.
      var client = new GisDrarivelItemCommandClient(CreateWSHttpBindingCredentials(), new EndpointAddress(FinalUri, CreateSpnIdentity(Name)));
      AddClientHeaderBehavior(client);

      AbstractClient<GisDrarivelItemCommandClient, IGisDrarivelItemCommand>.EnsureLargeObjectGraphsAllowed(client);

      return client;
    }

  }
}
