using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using VideoOS.Common.Integration;
using VideoOS.Diagnostics.Logging;
using VideoOS.Management.Common;
using VideoOS.Server.DataComponents;
using VideoOS.Utilities.Validation;

namespace VideoOS.Server.AutoDiscovery
{
    /// <summary>
    /// Persists devices discovered by the device discovery service
    /// </summary>
    internal class DetectedDevicePersister : IDetectedDevicePersister
    {
        private readonly IServerEnvironment _serverEnvironment;

        private ILog Logger
        {
            get { return new VideoOS.Utilities.Telemetry.LegacyILogAdapter(_serverEnvironment.Server.Logger); }
        }

        /// <summary>
        /// Gets an instance of a <see cref="DetectedDevicePersister"/>
        /// </summary>
        /// <param name="serverEnvironment">
        /// An implementation of an <see cref="IServerEnvironment"/>
        ///  </param>
        public DetectedDevicePersister(IServerEnvironment serverEnvironment)
        {
            _serverEnvironment = serverEnvironment;
        }

        /// <summary>
        /// Persists the detected devices
        /// </summary>
        /// <param name="scanResults">
        /// The devices discovered by the device discovery service
        /// </param>
        public void Persist(IEnumerable<AutomaticScanResult> scanResults)
        {
            scanResults.NullCheck();

            // Each device is saved on its own, so one failed insert does not stop the others.
            foreach (var sr in scanResults)
            {
                // A fresh id per attempt; repeated discovery of the same device relies on the
                // database to reject it.
                var id = Guid.NewGuid();
                
                try
                {
                    DetectedDeviceInfo.CreateDetectedDeviceInfo(id, sr.Discovery.IPAddress, sr.Discovery.Port, sr.Discovery.DllName, sr.Discovery.UserName, sr.Discovery.Password, AutomaticDiscoveryState.Detected, sr.Discovery.RecordingServerId, sr.Discovery.MacAddress, sr.Discovery.DriverNumber);
                }
                catch (SqlException e)
                {
                    // A single error 65012 is logged at info level as an expected rejection; any
                    // other SQL error is logged as an error. Other exception types stop the loop
                    // and reach the caller.
                    if (e.Errors.Count == 1 && e.Errors[0].Number == 65012)
                    {
                        Logger.LogInfo(e.Message);
                    }
                    else
                    {
                        Logger.LogError("AutoDiscoveryCommandExecutor: Detected device could not be added. Details: " + e.Message);
                    }
                }
            }
        }
    }
}
