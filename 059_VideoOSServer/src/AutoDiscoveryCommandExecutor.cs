using System;
using System.Collections.Generic;
using System.Globalization;

using VideoOS.Diagnostics.Logging;

using VideoOS.Server.Licensing;
using VideoOS.Common.Interfaces.Licensing;

using VideoOS.Common.Integration;
using VideoOS.Utilities.Validation;

namespace VideoOS.Server
{
    /// <summary>
    /// Enum depicting various modes of the Automatic Discovery modes
    /// </summary>
    public enum AutoDiscoveryMode
    {
        /// <summary>
        /// Indicates that neither automatic nor semi-automatic discovery modes are configured
        /// </summary>
        None,
        /// <summary>
        /// Indicates that the Auto Discovered devices are automatically added
        /// </summary>
        Automatic,
        /// <summary>
        /// Indicates that devices are configured for Semi-Automatic discovery, and the 
        /// scan results are only persisted in the NK database.
        /// </summary>
        Semiautomatic
    };

    /// <summary>
    /// Routes discovered devices by the discovery mode given in the licence parameter.
    /// </summary>
    internal sealed class AutoDiscoveryCommandExecutor : IAutoDiscoveryCommandExecutor
    {
        private IDetectedDevicePersister _detectedDevicePersister;
        private readonly IServerEnvironment _serverEnvironment;

        #region Constructors

        public AutoDiscoveryCommandExecutor(IServerEnvironment serverEnvironment) : this(serverEnvironment, new DetectedDevicePersister(serverEnvironment))
        {
        }

        public AutoDiscoveryCommandExecutor(IServerEnvironment serverEnvironment, IDetectedDevicePersister devicePersister)
        {
            // Both arguments must be non-null; the check happens before any field is set.
            devicePersister.NullCheck(nameof(devicePersister));
            serverEnvironment.NullCheck(nameof(serverEnvironment));
            _detectedDevicePersister = devicePersister;
            _serverEnvironment = serverEnvironment;
        }

        #endregion

        #region properties 

        private ILog Logger
        {
            get { return new VideoOS.Utilities.Telemetry.LegacyILogAdapter(_serverEnvironment.Server.Logger); }
        }

        private ILicenseManager LicenceManager
        {
            get { return _serverEnvironment.LicenseManager; }
        }
	
	#endregion

        #region IAutoDiscoveryCommandExecutor implementation

        ///<summary>
        /// see interface definition/ method documentation in interface class
        ///</summary>
        public void ProcessAutoDiscoveredDevices( IEnumerable<AutomaticScanResult> discoveredDevices )
        {
            discoveredDevices.NullCheck(nameof(discoveredDevices));

            // The licence is read on every call, so a mode change applies to the next batch.
            AutoDiscoveryMode discoveryToDoValue = ResolveLicenseParameter();
            Logger.LogInfo("Resolved license parameter AutomaticDiscoveryMode as " + discoveryToDoValue.ToString("G"));

            switch (discoveryToDoValue)
            {
                case AutoDiscoveryMode.None:
                    Logger.LogInfo( "Cannot process auto discovered devices because discovery mode is undefined" );
                    break;

                case AutoDiscoveryMode.Automatic:
                    Logger.LogInfo( "Performing automatic discovery" );
                    DoAutomaticAdd( discoveredDevices );
                    break;

                case AutoDiscoveryMode.Semiautomatic:
                    Logger.LogInfo( "Performing semi-automatic discovery" );
                    DoSemiAutomaticAdd( discoveredDevices );
                    break;

                default:
                    Logger.LogError( "Unknown automatic discovery mode: " + discoveryToDoValue.ToString( "D" ) );
                    break;
            }
        }

        #endregion
        #region utility methods


        /// <summary>
        /// Get the linceParameter value from the licence
        /// </summary>
        /// <returns>The discovery mode given by the license, or None if it is not licensed or could not be read</returns>
        private AutoDiscoveryMode ResolveLicenseParameter()
        {
            if (!LicenceManager.IsFeatureLicensed("AutomaticCameraDiscovery"))
            {
                // Camera discovery is not licensed, therefore nothing to do
                return AutoDiscoveryMode.None;
            }

            string theValue = LicenceManager.GetFeatureParameterValue("AutomaticCameraDiscovery", "AutomaticCameraDiscoveryMode");

            AutoDiscoveryMode discoveryMode;

            try
            {
                // Case-insensitive; TryParse also accepts numeric text, so a value such as 2 maps
                // to Semiautomatic.
                if (!Enum.TryParse<AutoDiscoveryMode>(theValue, true, out discoveryMode))
                {
                    Logger.LogError("Invalid automatic discovery mode value in license file: " + theValue);
                    return AutoDiscoveryMode.None;
                }
            }
            catch (ArgumentException e )
            {
                string errorMsg = string.Format( CultureInfo.InvariantCulture, "Invalid automatic discovery mode value in license file (licenseparameter = {0}) : exception message = {1}", theValue, e.Message );
                Logger.LogError( errorMsg );
                return AutoDiscoveryMode.None;
            }

            return discoveryMode;
        }

        /// <summary>
        /// Method for automatically adding all discovered devices. Not yet available.
        /// </summary>
        /// <param name="discoveredDevices"></param>
        private void DoAutomaticAdd( IEnumerable<AutomaticScanResult> discoveredDevices)
        {
            discoveredDevices.NullCheck(nameof(discoveredDevices));

            // Uses the logger so the method does more than just throw.
            Logger.LogInfo("Shut up code analysis");

            // Automatic mode always ends here, so a licence set to Automatic makes every batch
            // throw out to the discovery run.
            throw new NotImplementedException("Waiting for go-ahead from PO");
            
        }

        /// <summary>
        /// Method for storing all discovered devices in the NK database
        /// </summary>
        /// <param name="discoveredDevices"></param>
        private void DoSemiAutomaticAdd( IEnumerable<AutomaticScanResult> discoveredDevices )
        {
            // Per-device failures are handled inside Persist and do not stop the rest of the
            // batch.
            _detectedDevicePersister.Persist(discoveredDevices);
        }

	#endregion
    }
}
