/*
 * Wraps a tray-controller gRPC server created on the given port from the failover state, which is
 * passed as both of the factory's state arguments; Start and Stop forward to that server.
 */
using VideoOS.TrayController.Communication.Failover;

namespace VideoOS.Failover.Service
{
    /// <summary>
    /// gRPC Provider for state
    /// </summary>
    class gRPCStateProvider
    {
        IFailoverTrayControllerServer _server;
        public gRPCStateProvider(FailoverServiceState state, int port)
        {
            _server = FailoverTrayControllerFactory.GetServer(port, state, state);
        }

        public void Start()
        {
            _server.StartServer();
        }

        public void Stop()
        {
            _server.StopServer();
        }
    }
}
