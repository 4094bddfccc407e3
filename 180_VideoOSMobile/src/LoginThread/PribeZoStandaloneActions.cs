using System;
using System.Net;
using VideoOS.Platform.Util;

namespace VideoOS.Mobile.LoginThread
{
    /// <summary>
    /// VMS actions that the mobile server's setup runs on its own, outside the service: each logs in to
    /// the management server through the SDK environment of the calling process and leaves it again.
    /// </summary>
    public static class PribeZoStandaloneActions
    {
        /// <summary>
        /// Removes the mobile server's registration (its service id) from the management server, then logs
        /// out and forgets the server. With useCurrentWindowsUser the calling process's Windows account
        /// logs in and the user name and password are not used.
        /// </summary>
        public static void UnregisterGracefully(Uri managementServer, Guid serviceId, string username, string password, bool useCurrentWindowsUser)
        {
            var credential = useCurrentWindowsUser ? CredentialCache.DefaultNetworkCredentials : new NetworkCredential(username, password);
            VideoOS.Platform.SDK.Environment.Initialize();
            VideoOS.Platform.SDK.Environment.AddServer(managementServer, credential);
            try
            {
                VideoOS.Platform.SDK.Environment.Login(managementServer);
                ServiceUtil.UnRegisterServiceUri(VideoOS.Platform.Configuration.Instance.ServerFQID.ServerId, serviceId, credential);
                VideoOS.Platform.SDK.Environment.Logout(managementServer);
            }
            finally
            {
                VideoOS.Platform.SDK.Environment.RemoveServer(managementServer);
            }
        }
    }
}
