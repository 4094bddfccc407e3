using System;
using System.Threading;
using VideoOS.Common.Integration;
using VideoOS.Server.RecorderCommunication;

namespace VideoOS.Server
{
    /// <summary>
    /// Keeps the connection status of the attached recording server services: every check
    /// interval each service that has had no confirmed call within its timeout goes offline, and
    /// calls confirmed or failed by the Web API are reported to the service's status.
    /// </summary>
    internal sealed class ServiceDiscoveryEngine : IServiceDiscoveryEngine, IDisposable
    {
        private readonly IRecorderCommManager _recorderCommManager;
        private readonly Timer _checkTimer;

        public ServiceDiscoveryEngine(TimeSpan checkInterval, IRecorderCommManager recorderCommManager)
        {
            _recorderCommManager = recorderCommManager ?? throw new ArgumentNullException(nameof(recorderCommManager));
            _checkTimer = new Timer(_ => CheckTimeouts(), null, checkInterval, checkInterval);
        }

        public void CommunicationConfirmed(Guid serviceId) => GetStatus(serviceId)?.CommunicationConfirmed();

        public void CommunicationError(Guid serviceId) => GetStatus(serviceId)?.CommunicationError();

        public void Dispose() => _checkTimer.Dispose();

        internal void CheckTimeouts()
        {
            foreach (IRecorderEntry entry in _recorderCommManager.AttachedRecorders)
            {
                entry.ServiceConnectionStatus?.CheckTimeout();
            }
        }

        private IServiceConnectionStatus GetStatus(Guid serviceId)
            => _recorderCommManager.AttachedRecorders.TryGetRecorderEntry(serviceId, out IRecorderEntry entry) ? entry.ServiceConnectionStatus : null;
    }
}
