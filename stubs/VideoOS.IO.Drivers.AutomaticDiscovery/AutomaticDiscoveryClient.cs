// Stand-in for the client of the device pack's automatic discovery service, a native service that
// is not in the tree. No discovery service runs on this machine: starting the client fails as a
// client does when the service's endpoint is not there, and it opens no scanner.
using System;
using System.ServiceModel;
using System.Threading;
using VideoOS.Diagnostics.Logging;

namespace VideoOS.IO.Drivers.AutomaticDiscovery
{
    public sealed class AutomaticDiscoveryClient : IAutomaticDiscoveryClient
    {
        private readonly ILog _logger;

        public AutomaticDiscoveryClient(ILog logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// Always null: the client is never connected.
        /// </summary>
        public string Server
        {
            get { return null; }
        }

        public void Start(CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();
            throw NotConnected();
        }

        public void Stop()
        {
        }

        public Tuple<IntPtr, string> GetScanner(string driverPath)
        {
            throw NotConnected();
        }

        public void StartScanner(IntPtr scannerId, string scanParameters)
        {
            throw NotConnected();
        }

        /// <summary>
        /// No scanner is ever open, so there is nothing to close.
        /// </summary>
        public void CloseScanner(IntPtr scannerId)
        {
        }

        /// <summary>
        /// Without a service nothing calls back, so the handlers are not kept.
        /// </summary>
        public void SubscribeDataReceived(EventHandler<DiscoveryEventArgs> handler)
        {
        }

        public void UnsubscribeDataReceived(EventHandler<DiscoveryEventArgs> handler)
        {
        }

        public void Dispose()
        {
        }

        private EndpointNotFoundException NotConnected()
        {
            const string message = "The automatic discovery service is not installed on this machine.";
            _logger?.LogDebug(message);
            return new EndpointNotFoundException(message);
        }
    }
}
