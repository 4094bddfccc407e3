/*
 * User-context handling: create a context from a token cache, log it in, check it against a
 * management server URI, and log out.
 */
using System;
using VideoOS.Platform;
using VideoOS.Platform.OAuth;

namespace VideoOS.WebRTC.Helpers;

public interface IMultiUserEnvironmentWrapper
{
    UserContext CreateUserContext(IDrarivelTokenCache drarivelToken);
    void LoginUserContext(UserContext userContext);
    void Logout(UserContext userContext);
    bool IsLoggedIn(UserContext userContext, Uri managementServerUri);
    bool InitializeLoggedIn { get; }
}
