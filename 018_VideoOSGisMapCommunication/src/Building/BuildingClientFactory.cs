using System;
using VideoOS.GisMapCommunication.Exceptions;
using VideoOS.Platform;
using VideoOS.Platform.Login;

namespace VideoOS.GisMapCommunication.Building
{
  /// <summary>
  ///   Creates instances of specific types of IBuildingClient
  /// </summary>
  internal class BuildingClientFactory
  {
    ///<summary>
    /// Uri have to point to GisServices public endpoint
    ///</summary>
    internal static IBuildingClient Create(ServerId serverId, TimeSpan requestTimeout, Uri uri)
    {
      // The cached settings decide which client type authenticates, so a missing entry fails here
      // rather than on the first call.
      LoginSettings loginSettings = LoginSettingsCache.GetLoginSettings(serverId);
      if (loginSettings == null)
        throw new LoginSettingsNotFoundException(serverId);

      // OAuth connections get the token client; every other connection falls back to Windows
      // credentials.
      if (loginSettings.IsOAuthConnection)
      {
        return new BuildingClientToken(serverId, requestTimeout, uri);
      }

      return new BuildingClientCredentials(serverId, requestTimeout, uri);
    }
  }
}
