/*
 * Builds a token cache for the given scope on top of an IdentityServer token handler that uses the
 * client-credentials grant. The handler targets the configured authorization server address and
 * identifies the recorder by its client registration id and the secret from the recorder
 * environment.
 */
using VideoOS.IdentityServer.Common;
using VideoOS.IdentityServer.Common.Handlers;

namespace VideoOS.Recorder.ServerCommunication.WebApi
{
    internal static class TokenCacheFactory
    {
        public static ITokenCache GetTokenCache(IRecorderConfig recorderConfig, IRecorderEnvironment recorderEnvironment, string scope)
        {
            return new TokenCache(
                    new IdentityServerTokenHandler(
                        new IdentityServerClientSettings(
                            recorderConfig.Server.AuthorizationServerAddress,
                            recorderConfig.Main.ClientRegistrationId.ToString(),
                            "client_credentials"),
                        scope,
                        recorderEnvironment.RecorderInfo.Secret
                        )
                    );
        }
    }
}
