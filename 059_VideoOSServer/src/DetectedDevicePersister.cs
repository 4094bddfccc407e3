/*
 * Stores each automatic scan result as a detected-device record through
 * DetectedDeviceInfo.CreateDetectedDeviceInfo, marking it with the Detected state. Each result is
 * written separately, so a SQL failure on one device is logged and the remaining devices are still
 * tried.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

using VideoOS.Diagnostics.Logging;

using VideoOS.Common.Integration;

using VideoOS.Management.Common;

using VideoOS.Server.DataComponents;
using VideoOS.Utilities.Validation;

namespace VideoOS.Server
{
    internal class DetectedDevicePersister : IDetectedDevicePersister
    {
        private readonly IServerEnvironment _serverEnvironment;

        private ILog Logger
        {
            get { return new VideoOS.Utilities.Telemetry.LegacyILogAdapter(_serverEnvironment.Server.Logger); }
        }


        public DetectedDevicePersister(IServerEnvironment serverEnvironment)
        {
            _serverEnvironment = serverEnvironment;
        }

        /// <summary>
        /// Throws before writing anything if scanResults is null, and an empty sequence writes
        /// nothing. Exceptions other than SqlException leave the loop, and devices already written
        /// stay stored.
        /// </summary>
        public void Persist( IEnumerable<AutomaticScanResult> scanResults )
        {
            scanResults.NullCheck(nameof(scanResults));

            foreach (AutomaticScanResult scanResult in scanResults)
            {
                // A new task id is made for each device, so no two records written here share one.
                Guid addDetectedDeviceTaskId = Guid.NewGuid();
                try
                {
                    DetectedDeviceInfo.CreateDetectedDeviceInfo(addDetectedDeviceTaskId,
                                                                scanResult.Discovery.IPAddress, scanResult.Discovery.Port, scanResult.Discovery.DllName,
                                                                scanResult.Discovery.UserName, scanResult.Discovery.Password,
                                                                AutomaticDiscoveryState.Detected,
                                                                scanResult.Discovery.RecordingServerId, scanResult.Discovery.MacAddress,
                                                                scanResult.Discovery.DriverNumber);
                }
                catch (SqlException e)
                {
                    // Only a failure that reports exactly one error, numbered 65012, is logged as
                    // info. Several errors, or any other number, go to the error log instead.
                    if (e.Errors.Count == 1 && e.Errors[0].Number == 65012)
                    {
                        // duplicate key - already detected - silently continue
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
