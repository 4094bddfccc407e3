/*
 * Builds an IDrarivelTokenCache from a raw access token string.
 */
using VideoOS.Platform.OAuth;

namespace VideoOS.WebRTC.Helpers;

public interface IManualDrarivelTokenCacheFactory
{
    IDrarivelTokenCache GetTokenCache(string accessToken);
}
