/*
 * Forwards user-context creation, login, logout and login checks to the static
 * MultiUserEnvironment, so the calls can be made through instance methods of an interface.
 */
using System;
using VideoOS.Platform;
using VideoOS.Platform.OAuth;
using VideoOS.Platform.SDK;

namespace VideoOS.WebRTC.Helpers
{
    public class MultiUserEnvironmentWrapper : IMultiUserEnvironmentWrapper
    {
        public UserContext CreateUserContext(IDrarivelTokenCache drarivelToken)
        {
            return MultiUserEnvironment.CreateUserContext(drarivelToken);
        }

        public void LoginUserContext(UserContext userContext)
        {
            MultiUserEnvironment.LoginUserContext(userContext);
        }

        public void Logout(UserContext userContext)
        {
            // A null context is skipped here, so Logout does nothing for a context that was never
            // created.
            if (userContext != null)
            {
                MultiUserEnvironment.Logout(userContext);
            }
        }

        public bool IsLoggedIn(UserContext userContext, Uri managementServerUri)
        {
            return MultiUserEnvironment.IsLoggedIn(userContext, managementServerUri);
        }

        public bool InitializeLoggedIn
        {
            get => MultiUserEnvironment.InitializeLoggedIn; }
    }
}
