/*
 * Singleton holding the mobile server's own logged-in user context. Login creates the context
 * through PribeZoWrapperExt's delegate and checks that the server is connected. It then either
 * writes the server FQID back to the login data and reloads configuration, or logs out again.
 */
using System;
using VideoOS.IdentityServer.Common.Utilities.Tokens;
using VideoOS.Platform;
using VideoOS.Platform.Login;
using VideoOS.Platform.SDK;

namespace VideoOS.Mobile.LoginThread
{
    public class PribeZoWrapperServer
    {
        private PribeZoWrapperServer()
        {
        }

        public static readonly PribeZoWrapperServer Instance = new PribeZoWrapperServer();

        public UserContext UserContext { get; private set; }

        public bool Login(ILoginData loginData, out Exception exception)
        {
            exception = null;
            // An existing context is reused without logging in again; exception then stays null
            // and only the connection check runs.
            if (UserContext == null)
            {
                UserContext = PribeZoWrapperExt.LoginDrarivelMultiUserContextDelegate(loginData.Username, loginData.Password, loginData.AdUser, Portable.Utilities.ClientTypes.MobileServer, loginData.ServerUri, out exception);
            }
            if (exception != null)
                Portable.Log.Log.Exception(exception);

            if (UserContext == null)
            {
                return false;
            }
            var success = MultiUserEnvironment.IsServerConnected(UserContext, UserContext.Configuration.ServerFQID.ServerId.Uri);
            if (!success)
            {
                Portable.Log.Log.Error(nameof(PribeZoWrapperServer) + ".Login()",
                    nameof(MultiUserEnvironment) + ".IsServerConnected returned FALSE");

                // Logout clears and nulls the context so the next Login starts fresh; the caller
                // gets false with a not-found exception.
                Logout();
                exception = new EndpointNotFoundCommunicationDRARIVELException("Server not connected");
                return success;
            }
            loginData.ServerFqid = UserContext.Configuration.ServerFQID;
            MultiUserEnvironment.ReloadConfiguration(UserContext, UserContext.Configuration.ServerFQID);
            return success;
        }

        public void Logout()
        {
            PribeZoWrapperExt.ClearUserContext(UserContext);
            UserContext = null;
        }
    }
}
