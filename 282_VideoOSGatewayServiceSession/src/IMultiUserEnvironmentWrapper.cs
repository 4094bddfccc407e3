using System;
using VideoOS.Platform;
using VideoOS.Platform.OAuth;

namespace VideoOS.GatewayService.Session
{
    /// <summary>
    /// Wrapper for the DRARIVEL log-in from environment system. Allows mock insertion.
    /// </summary>
    public interface IMultiUserEnvironmentWrapper
    {
        UserContext CreateUserContext(IDrarivelTokenCache tokenCache);
        bool IsLoggedIn(UserContext userContext, Uri serverUri);
        void Login(UserContext userContext);
        void Logout(UserContext userContext);
        Uri GetServerUri();
    }
}
