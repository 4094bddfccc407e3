using VideoOS.Platform.Live;
using VideoOS.Platform.Util;
using VideoOS.Recorder.WebService;
using VideoOS.Common.Integration;

namespace VideoOS.Recorder.WebServer
{
    /// <summary>
    /// This holds the interfaces with providers of functionality for the recorder
    /// Basically this is the functionality the recorder cooperates with to serve data
    /// </summary>
    class Providers
    {
        /// <summary>
        /// Create the providers container for the recorder
        /// </summary>
        /// <param name="deviceProvider">Interface to provider of device functionality</param>
        /// <param name="securityProvider">Interface to provider of security functionality</param>
        /// <param name="configurationLookupProvider">Interface to provider of configuration lookup functionality</param>
        /// <param name="ptzProvider">Interface to provider of PTZ functionality</param>
        /// <param name="smartSearchProvider">Interface to provider of Smart Search functionality</param>
        /// <param name="MediaDb">Interface to the media database</param>
        /// <param name="statusProvider">Interface to provider of status functionality</param>
        /// <param name="licenseManager">Interface to provider of license functionality</param>
        /// <param name="liveMulticastProcessor">Interface to provider of live multicast functionality</param>
        /// <param name="logManager">Interface to provider of logging functionality</param>
        /// <param name="recorderDisplayName">The display name of this recorder</param>
        public Providers(IDeviceProvider deviceProvider, ISecurityProvider securityProvider, IConfigurationLookupProvider configurationLookupProvider, IPtzProvider ptzProvider, ISmartSearchProvider smartSearchProvider, IMediaDb MediaDb, IStatusProviderRecorder statusProvider, ILicenseManager licenseManager, ILiveMulticastProcessor liveMulticastProcessor, ILogManager logManager, string recorderDisplayName)
        {
            // No argument is checked for null, so any provider may be null and callers must be
            // prepared for that.
            DeviceProvider = deviceProvider;
            SecurityProvider = securityProvider;
			// All providers are set once here; the private setters keep the set fixed for the
			// lifetime of the container.
			ConfigurationLookupProvider = configurationLookupProvider;
            PtzProvider = ptzProvider;
			SmartSearchProvider = smartSearchProvider;
            // The parameter has the same name as the property, so the this qualifier is needed to
            // assign the property rather than the parameter to itself.
            this.MediaDb = MediaDb;
            this.StatusProvider = statusProvider;
            this.LicenseManager = licenseManager;
            this.LiveMulticastProcessor = liveMulticastProcessor;
            this.LogManager = logManager;
            RecorderDisplayName = recorderDisplayName;
        }

        /// <summary>
        /// Gives access to the devices the recorder serves data for.
        /// </summary>
        public IDeviceProvider DeviceProvider { get; private set; }

        /// <summary>
        /// Gets the security provider.
        /// </summary>
        /// <value>
        /// The security provider.
        /// </value>
        public ISecurityProvider SecurityProvider { get; private set; }

		/// <summary>
		/// Gets the processor of changes to lookup configurations
		/// </summary>
		public IConfigurationLookupProvider ConfigurationLookupProvider { get; private set; }

		/// <summary>
		/// This holds the logic for executing PTZ commands
		/// </summary>
		public IPtzProvider PtzProvider { get; private set; }

		/// <summary>
		/// This holds the logic for Smart Search
		/// </summary>
		public ISmartSearchProvider SmartSearchProvider { get; private set; }

        /// <summary>
        /// Media database
        /// </summary>
        public IMediaDb MediaDb { get; private set; }

        /// <summary>
        /// Used for status calls to Smart Client
        /// </summary>
        public IStatusProviderRecorder StatusProvider { get; private set; }

        /// <summary>
        /// Used for license check
        /// </summary>
        public ILicenseManager LicenseManager { get; private set; }

        /// <summary>
        /// Used for live multicast
        /// </summary>
        public ILiveMulticastProcessor LiveMulticastProcessor { get; private set; }

        /// <summary>
        /// Used for logging
        /// </summary>
        public ILogManager LogManager { get; private set; }
        /// <summary>
        /// Display name of this recorder as given at construction; may be null or empty since it is
        /// not validated.
        /// </summary>
        public string RecorderDisplayName { get; private set; }
    }
}
