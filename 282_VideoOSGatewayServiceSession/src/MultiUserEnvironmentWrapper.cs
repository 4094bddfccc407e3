/*
 * Forwards each session operation to the static MultiUserEnvironment and EnvironmentManager SDK
 * calls, so SessionHandler can take a substitute implementation through its internal constructor.
 */
using System;
using VideoOS.Platform;
using VideoOS.Platform.OAuth;
using VideoOS.Platform.SDK;

namespace VideoOS.GatewayService.Session
{
    /// <summary>
    /// Wrap the MultiUserEnvironment class to allow mock insertion.
    /// </summary>
    internal class MultiUserEnvironmentWrapper : IMultiUserEnvironmentWrapper
    {
        public void Login(UserContext userContext)
        {
            MultiUserEnvironment.LoginUserContext(userContext);
        }
        public bool IsLoggedIn(UserContext userContext, Uri serverUri)
        {
            return MultiUserEnvironment.IsLoggedIn(userContext, serverUri);
        }
        public void Logout(UserContext userContext)
        {
            MultiUserEnvironment.Logout(userContext);
        }
        public UserContext CreateUserContext(IDrarivelTokenCache tokenCache)
        {
            return MultiUserEnvironment.CreateUserContext(tokenCache, true);
        }
        public Uri GetServerUri()
        {
            // SessionHandler passes this master-site server address to IsLoggedIn to confirm that
            // a fresh login succeeded.
            return EnvironmentManager.Instance.MasterSite.ServerId.Uri;
        }
    }
}
