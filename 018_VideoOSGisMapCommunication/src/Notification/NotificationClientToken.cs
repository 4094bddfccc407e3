/*
 * Builds notification command clients for token connections on top of NotificationClientBase,
 * following the same pattern as DrarivelClientToken. The URI scheme picks the security mode, and
 * CreateClient attaches the client header behavior instead of a Windows credential.
 */
namespace VideoOS.GisMapCommunication.Notification
{
  using System;
  using VideoOS.GisMapCommunication.Drarivel;
  using VideoOS.GisMapSharedData.DataContracts;
  using VideoOS.Platform;

  using System.ServiceModel;
  using VideoOS.Platform.Login;
  using System.ServiceModel.Channels;
  using VideoOS.GisMapCommunication.Notification.Client;

  public class NotificationClientToken : NotificationClientBase
  {
    public NotificationClientToken(ServerId serverId, TimeSpan requestTimeout, Uri uri) : base(serverId, requestTimeout, uri)
    {
    }

    protected override SecurityMode CurrentSecurityMode
    {
      get
      {
        // An https URI gives Transport security; any other scheme gives None.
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


    protected override GisNotificationCommandClient CreateClient()
    {
      // The SPN identity is taken from the Name declared by NotificationClientBase, not from
      // FinalUri.
      var client = new GisNotificationCommandClient(CreateWSHttpBindingCredentials(), new EndpointAddress(FinalUri, CreateSpnIdentity(Name)));
      AddClientHeaderBehavior(client);

      AbstractClient<GisNotificationCommandClient, IGisNotificationCommand>.EnsureLargeObjectGraphsAllowed(client);

      return client;
    }

  }
}
