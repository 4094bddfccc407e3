/*
 * Creates a new ManualDrarivelTokenCache around the given access token on every call, through the
 * factory interface.
 */
using VideoOS.Platform.OAuth;
using VideoOS.Platform.SDK.OAuth;

namespace VideoOS.WebRTC.Helpers
{
    public class ManualDrarivelTokenCacheFactory : IManualDrarivelTokenCacheFactory
    {
        public IDrarivelTokenCache GetTokenCache(string accessToken)
        {
            return new ManualDrarivelTokenCache(accessToken);
        }
    }
}
