/*
 * Chooses the login provider for a session: a token login gets a TokenLoginProvider built from the
 * login settings alone, and every other login type gets a UserLoginProvider that also receives the
 * encryption object, the plain-auth flag and the device id.
 */
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.Encryption;
using VideoOS.Mobile.Portable.VideoChannel.Params;

namespace VideoOS.Mobile.Server.Service.MetaChannel.CommChannel
{
    public static class LoginProviderFactory
    {
        public static ILoginProvider Create(LoginSettingsParams loginParams, DHEncryption encryption, bool plainAuth, System.Guid deviceId)
        {
            Log.TraceBegin(Log.Instance);
            ILoginProvider provider;
            if (loginParams.LoginType == VideoOS.Mobile.Portable.VideoChannel.Params.UserType.Token)
            {
                provider = new TokenLoginProvider(loginParams);
            }
            else
            {
                provider = new UserLoginProvider(loginParams, encryption, plainAuth, deviceId);
            }
            Log.TraceEnd(Log.Instance);
            return provider;
        }
    }
}
