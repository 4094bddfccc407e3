/*
 * Puts the static ServerTypeCache behind IServerTypeCacheFacade so callers can depend on an
 * interface. Both methods forward directly, removing one server's cached type or all of them.
 */
using VideoOS.Platform.Login;
using VideoOS.Platform.SDK.Util;

namespace VideoOS.Platform.SDK.Facades
{
    /// <summary>
    /// The cache of identified server types (ServerTypeCache) behind an interface.
    /// </summary>
    internal interface IServerTypeCacheFacade
    {
        void RemoveAllServers();
        void RemoveServer(LoginSettings loginSettings);
    }

    internal class ServerTypeCacheFacade : IServerTypeCacheFacade
    {
        public void RemoveAllServers()
        {
            ServerTypeCache.RemoveAllServers();
        }

        public void RemoveServer(LoginSettings loginSettings)
        {
            ServerTypeCache.RemoveServer(loginSettings);
        }
    }
}
