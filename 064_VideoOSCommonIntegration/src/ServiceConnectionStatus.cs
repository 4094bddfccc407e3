using System;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// The connection status of one service as the calls to it report it: a confirmed call brings
    /// it online; an error, or no confirmed call within <see cref="Timeout"/>, takes it offline; an
    /// authentication, endpoint or certificate failure breaks the communication. It starts in the
    /// state that its connection provider gives.
    /// </summary>
    public sealed class ServiceConnectionStatus : IServiceConnectionStatus
    {
        private readonly object _sync = new object();
        private readonly Guid _serviceId;
        private DateTime _lastConfirmedUtc = DateTime.UtcNow;
        private bool _online;

        public ServiceConnectionStatus(Guid serviceId, TimeSpan timeout, IServerConnectionProvider serverConnectionProvider)
        {
            _serviceId = serviceId;
            Timeout = timeout;
            _online = serverConnectionProvider != null && serverConnectionProvider.IsOnline;
        }

        public TimeSpan Timeout { get; set; }

        public event EventHandler<ServiceConnectionOnlineEventArgs> ServiceOnline;

        public event EventHandler<ServiceConnectionOfflineEventArgs> ServiceOffline;

        public event EventHandler<ServerCommunicationBrokenEventArgs> CommunicationBroken;

        public void CommunicationConfirmed()
        {
            bool cameOnline;
            lock (_sync)
            {
                _lastConfirmedUtc = DateTime.UtcNow;
                cameOnline = !_online;
                _online = true;
            }
            if (cameOnline)
                ServiceOnline?.Invoke(this, new ServiceConnectionOnlineEventArgs(_serviceId));
        }

        public void CommunicationError() => GoOffline(false);

        public void CheckTimeout() => GoOffline(true);

        public void AuthenticationError() => Broken(ServerCommunicationBrokenReason.ServiceAuthentication);

        public void EndpointNotFound() => Broken(ServerCommunicationBrokenReason.EndpointNotFound);

        public void InvalidCertificate() => Broken(ServerCommunicationBrokenReason.InvalidCertificate);

        private void GoOffline(bool onlyWhenTimedOut)
        {
            lock (_sync)
            {
                if (!_online || (onlyWhenTimedOut && DateTime.UtcNow - _lastConfirmedUtc <= Timeout))
                    return;
                _online = false;
            }
            ServiceOffline?.Invoke(this, new ServiceConnectionOfflineEventArgs(_serviceId));
        }

        private void Broken(ServerCommunicationBrokenReason reason)
        {
            CommunicationBroken?.Invoke(this, new ServerCommunicationBrokenEventArgs(reason, _serviceId));
        }
    }
}
