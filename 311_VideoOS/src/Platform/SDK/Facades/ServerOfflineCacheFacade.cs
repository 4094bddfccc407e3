using System;
using VideoOS.Platform.SDK.Util;

namespace VideoOS.Platform.SDK.Facades
{
    /// <summary>
    /// The cache of servers found offline (ServerOfflineCache) behind an interface; servers are
    /// named by their address as text.
    /// </summary>
    internal interface IServerOfflineCacheFacade
    {
        void Clear();
        void Remove(string serverAddress);
    }

    internal class ServerOfflineCacheFacade : IServerOfflineCacheFacade
    {
        public void Clear()
        {
            ServerOfflineCache.Clear();
        }

        public void Remove(string serverAddress)
        {
            ServerOfflineCache.RemoveServer(new Uri(serverAddress));
        }
    }
}
