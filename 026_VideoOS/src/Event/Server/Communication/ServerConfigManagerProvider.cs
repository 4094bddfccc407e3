/*
 * Returns the shared manager that ServerConfigManager.Init created. Calling it before Init throws
 * InvalidOperationException.
 */
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Infrastructure;

namespace VideoOS.Event.Server.Communication
{
    public class ServerConfigManagerProvider : IServerConfigManagerProvider
    {
        public IServerConfigManager GetServerConfigManager()
        { 
            return ServerConfigManager.Instance;
        }
    }
}
