using System;
using System.Collections.Generic;
using System.Globalization;
using VideoOS.Common.Integration;
using VideoOS.Diagnostics.Logging;
using VideoOS.Server.Licensing;
using VideoOS.Common.Interfaces.Licensing;
using VideoOS.Utilities.Validation;

namespace VideoOS.Server.AutoDiscovery
{
    /// <summary>
    /// Chooses, from the licence, what to do with devices that recording servers reported.
    /// </summary>
    internal sealed class AutoDiscoveryCommandExecutor : IAutoDiscoveryCommandExecutor
    {
        private readonly IServerEnvironment _serverEnvironment;
        private IDetectedDevicePersister _detectedDevicePersister;
        private ILog Logger
        {
            get { return new VideoOS.Utilities.Telemetry.LegacyILogAdapter(_serverEnvironment.Server.Logger); }
        }

        private ILicenseManager LicenceManager
        {
            get { return _serverEnvironment.LicenseManager; }
        }

        /// <summary>
        /// Gets an instance of an <see cref="AutoDiscoveryCommandExecutor"/>.
        /// </summary>
        /// <param name="serverEnvironment">Server environment.</param>
        public AutoDiscoveryCommandExecutor(IServerEnvironment serverEnvironment) : this(serverEnvironment, new DetectedDevicePersister(serverEnvironment))
        { }

        /// <summary>
        /// Gets an instance of an <see cref="AutoDiscoveryCommandExecutor"/>.
        /// </summary>
        /// <param name="serverEnvironment">Server environment.</param>
        /// <param name="devicePersister">An instance of an <see cref="IDetectedDevicePersister"/>.</param>
        public AutoDiscoveryCommandExecutor(IServerEnvironment serverEnvironment, IDetectedDevicePersister devicePersister)
        {
            devicePersister.NullCheck();
            serverEnvironment.NullCheck();

            _detectedDevicePersister = devicePersister;
            _serverEnvironment = serverEnvironment;
        }
        
        /// <summary>
        /// Processes a list of auto discovered devices. 
        /// </summary>
        /// <param name="discoveredDevices">A list of auto discovered devices.</param>
        /// <remarks>If there are any devices in the discovered device list, I check with the license to see which action to take in this situation.</remarks>
        public void ProcessAutoDiscoveredDevices(IEnumerable<AutomaticScanResult> discoveredDevices)
        {
            discoveredDevices.NullCheck();

            // The licence is read again for every batch, so a licence change takes effect from the
            // next response.
            AutoDiscoveryMode mode = ResolveLicenseParameter();
            Logger.LogInfo("Resolved license parameter AutomaticDiscoveryMode as " + mode.ToString("G"));

            switch (mode)
            {
                // None is also what licence errors map to, so those devices are dropped with only
                // a log line.
                case AutoDiscoveryMode.None:
                    Logger.LogInfo("Cannot process auto discovered devices because discovery mode is undefined");
                    break;
                case AutoDiscoveryMode.Automatic:
                    Logger.LogInfo("Performing automatic discovery");
                    DoAutomaticAdd(discoveredDevices);
                    break;
                case AutoDiscoveryMode.Semiautomatic:
                    Logger.LogInfo("Performing semi-automatic discovery");
                    DoSemiAutomaticAdd(discoveredDevices);
                    break;
                // Reached by a numeric string in the licence that parses but is not a named value.
                default:
                    Logger.LogError("Unknown automatic discovery mode: " + mode.ToString("D"));
                    break;
            }
        }

        /// <summary>
        /// Queries the licence to see which auto discovery mode is allowed in this installation
        /// </summary>
        /// <returns>The licensed discovery mode, or <see cref="AutoDiscoveryMode.None"/> if discovery is not allowed.</returns>
        private AutoDiscoveryMode ResolveLicenseParameter()
        {
            if (!LicenceManager.IsFeatureLicensed("AutomaticCameraDiscovery"))
            {
                // No error, just no license
                return AutoDiscoveryMode.None;
            }

            // The parameter is matched to AutoDiscoveryMode names ignoring case.
            string value = LicenceManager.GetFeatureParameterValue("AutomaticCameraDiscovery", "AutomaticCameraDiscoveryMode");
            AutoDiscoveryMode result;

            try
            {
                // TryParse returns false on null or unknown text instead of throwing; the catch is
                // for an enum type that is not valid.
                if (!Enum.TryParse(value, true, out result))
                {
                    Logger.LogError("Invalid automatic discovery mode value in license file: " + value);
                    return AutoDiscoveryMode.None;
                }
            }
            catch (ArgumentException exc)
            {
                var msg = string.Format(CultureInfo.InvariantCulture, "Invalid automatic discovery mode value in license file (licenseparameter = {0}) : exception message = {1}", value, exc.Message);
                Logger.LogError(msg);
                return AutoDiscoveryMode.None;
            }

            return result;
        }

        /// <summary>
        /// Automatically adds the detected devices
        /// </summary>
        /// <param name="discoveredDevices">The devices that should be added</param>
        /// <remarks>Not currently supported, but might be supported in the future.</remarks>
        private void DoAutomaticAdd(IEnumerable<AutomaticScanResult> discoveredDevices)
        {
            // Nothing is added in automatic mode; the devices are only checked for null.
            discoveredDevices.NullCheck();
            Logger.LogInfo("Shut up code analysis");
        }

        /// <summary>
        /// Adds the detected devices to the detected device list.
        /// </summary>
        /// <param name="discoveredDevices">The devices that should be added</param>
        private void DoSemiAutomaticAdd(IEnumerable<AutomaticScanResult> discoveredDevices)
        {
            // Devices are stored for later approval and not added to the system.
            _detectedDevicePersister.Persist(discoveredDevices);
        }
    }
}
