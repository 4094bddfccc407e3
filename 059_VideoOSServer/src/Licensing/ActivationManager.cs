using System;
using System.Threading;
using System.Xml.Linq;
using VideoOS.Common.Interfaces.Licensing;
using VideoOS.Licensing;

namespace VideoOS.Server.Licensing
{
    /// <summary>
    /// Online licence activation, by the user's credentials or automatically (queued after the
    /// configured delay, retried after the retry delay when it fails). The licence activation
    /// server is not here: every activation is refused as a failed communication with it, after
    /// the licence request that would have been sent has been made.
    /// </summary>
    internal sealed class ActivationManager : IActivationManager
    {
        private readonly object _sync = new object();
        private readonly ILicenseRequestFactory _requestFactory;
        private readonly IServerConfig _serverConfig;
        private readonly Timer _activationTimer;

        public ActivationManager(ILicenseRequestFactory requestFactory, IServerConfig serverConfig, IServerEnvironment serverEnvironment)
        {
            _requestFactory = requestFactory ?? throw new ArgumentNullException(nameof(requestFactory));
            _serverConfig = serverConfig ?? throw new ArgumentNullException(nameof(serverConfig));
            _activationTimer = new Timer(_ => ActivateAutomatically(), null, Timeout.Infinite, Timeout.Infinite);
            NextActivation = DateTime.MaxValue;
        }

        public event EventHandler AutomaticActivationFailedEventHandler;

        public bool SystemActivation { get; set; }

        public bool IsActivationQueued { get; private set; }

        public Exception LastAutomaticActivationError { get; private set; }

        public DateTime NextActivation { get; private set; }

        public bool QueryAutomaticLicenseActivationEnabled() => SystemActivation;

        public void ActivateLicense(string userName, string password)
        {
            _requestFactory.CreateLicenseRequest(true);
            throw new LicenseException("The licence activation server could not be reached.", LicenseErrorNumber.LicenseActivationServerCommunicationFailed);
        }

        public void QueueAutomaticActivation() => Queue(_serverConfig.AutomaticActivationDelaySec);

        public void Dispose() => _activationTimer.Dispose();

        /// <summary>
        /// The system information that an offline activation takes: the software licence code,
        /// plain and encrypted, unformatted.
        /// </summary>
        internal static string FormatSystemInformationXml(string slc, string encryptedSlc)
            => new XElement("SystemInformation", new XElement("SLC", slc), new XElement("EncryptedSLC", encryptedSlc)).ToString(SaveOptions.DisableFormatting);

        private void Queue(int delaySec)
        {
            lock (_sync)
            {
                IsActivationQueued = true;
                NextActivation = DateTime.UtcNow.AddSeconds(delaySec);
                _activationTimer.Change(TimeSpan.FromSeconds(delaySec), Timeout.InfiniteTimeSpan);
            }
        }

        private void ActivateAutomatically()
        {
            try
            {
                ActivateLicense(null, null);
                lock (_sync)
                {
                    IsActivationQueued = false;
                    NextActivation = DateTime.MaxValue;
                }
            }
            catch (LicenseException e)
            {
                LastAutomaticActivationError = e;
                Queue(_serverConfig.AutomaticActivationRetryDelaySec);
                AutomaticActivationFailedEventHandler?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
