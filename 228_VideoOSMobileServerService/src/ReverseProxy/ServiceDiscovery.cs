using System;
using System.Collections.Generic;
using System.Threading;

namespace VideoOS.Mobile.ReverseProxy
{
    /// <summary>
    /// Finds the service among the configured candidates on start and then at the configured interval;
    /// the last address found stands until a later search finds another or none.
    /// </summary>
    public class ServiceDiscovery : IServiceDiscovery
    {
        private readonly IDiscoveryServiceConfiguration _configuration;
        private readonly Func<IEnumerable<Uri>, TimeSpan, Uri> _findServiceOnline;
        private Timer _timer;
        private volatile Uri _serviceUri;

        /// <param name="configuration">The candidates, the answer timeout and the interval.</param>
        /// <param name="findServiceOnline">Asks the candidates within the timeout; the service's address or null.</param>
        public ServiceDiscovery(IDiscoveryServiceConfiguration configuration, Func<IEnumerable<Uri>, TimeSpan, Uri> findServiceOnline)
        {
            _configuration = configuration;
            _findServiceOnline = findServiceOnline;
        }

        public Uri GetServiceUri()
        {
            return _serviceUri;
        }

        public void Start()
        {
            lock (this)
            {
                if (_timer == null)
                    _timer = new Timer(_ => Discover(), null, TimeSpan.Zero, _configuration.UpdateFrequencyMs);
            }
        }

        public void Stop()
        {
            lock (this)
            {
                _timer?.Dispose();
                _timer = null;
            }
        }

        private void Discover()
        {
            try
            {
                _serviceUri = _findServiceOnline(_configuration.Uris, _configuration.WaitForResponseTimeoutMs);
            }
            catch (Exception)
            {
                // A search that fails finds nothing: the proxy answers unavailable until the next one.
                _serviceUri = null;
            }
        }
    }
}
