/*
 * Chooses the Drarivel client variant from the server's cached login settings: an OAuth connection
 * gets DrarivelClientToken, and anything else gets DrarivelClientCredentials. Missing settings
 * throw LoginSettingsNotFoundException before any client exists.
 */
namespace VideoOS.GisMapCommunication.Drarivel
{
  using global::VideoOS.GisMapCommunication.Exceptions;
  using System;
  using VideoOS.Platform;
  using VideoOS.Platform.Login;

  using System.ServiceModel;
  using VideoOS.GisMapCommunication.Drarivel.Client;

  internal class DrarivelClientFactory
  {
    internal static IDrarivelClient Create(ServerId serverId, TimeSpan requestTimeout, Uri uri)
    {
      LoginSettings settings = LoginSettingsCache.GetLoginSettings(serverId);
      if (settings == null)
      {
        throw new LoginSettingsNotFoundException(serverId);
      }

      // Only IsOAuthConnection is checked here.
      if (settings.IsOAuthConnection)
      {
        return new DrarivelClientToken(serverId, requestTimeout, uri);
      }
      else
      {
        return new DrarivelClientCredentials(serverId, requestTimeout, uri);
      }
    }
  }
}
