using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Configuration.EdgeStorage;
using VideoOS.Common.Misc.Extensions;
using VideoOS.Common.Recorder.PluginDevice;
using VideoOS.Common.ServerLog;
using VideoOS.Common.Telemetry;
using VideoOS.ManagedWrapper.Drivers;
using VideoOS.Recorder.WebService.Shared.Devices;
using VideoOS.Recorder.WebService.Shared.Devices.Models.Input;
using VideoOS.Recorder.WebService.Shared.Devices.Models.Output;
using VideoOS.Recorder.WebService.Shared.Edge;
using VideoOS.Recorder.WebService.Shared.Settings;
using VideoOS.Recorder.WebService.Shared.Settings.Entities;
using ILogger = Microsoft.Extensions.Logging.ILogger;

namespace VideoOS.Recorder
{
    partial class Recorder : IRecorder, IRecorderInfo
    {
        /// <summary>
        /// Performance logger for server and recorders
        /// </summary>
        public static readonly ILogger PerformanceLogger = Telemetry.ProcessLoggerFactoryInstance.CreateLogger("Performance");

        /// <summary>
        /// This localized logger discards all output and formats with the invariant culture.
        /// </summary>
        private static ILocalizedLogger NullLocalizedLogger = new LocalizedLogger(NullLogger.Instance, CultureInfo.InvariantCulture);

        // used when e.g. we are in a replacehw + it is our own hw that is replaced. In this case we don't want to trigger
        // events for RelatedDevices that we've also deleted.
        // also in combination with other adaptures. We should not update other adaptures based on deletions in these tables.
        private static List<Type> NoConfigChangeEventForTheseTables = new List<Type>() { typeof(VideoOS.Common.Integration.Configuration.ConfigurationDataSet.DeviceTrackEvidenceLockDataTable),
                                                                                            typeof(VideoOS.Common.Integration.Configuration.ConfigurationDataSet.DeviceRestrictedMediaDataTable),
                                                                                            typeof(VideoOS.Common.Integration.Configuration.ConfigurationDataSet.DeviceDataDistributionDataTable),
                                                                                            typeof(VideoOS.Common.Integration.Configuration.ConfigurationDataSet.DeviceTrackInfoDataTable) };
    }

    /// <summary>
    /// This is an immutable snapshot returned by MediaDbRepairStatus.RepairState.
    /// </summary>
    internal sealed class MediaDbRepairState
    {
        public MediaDbRepairState(bool isRepairing, TimeSpan timeSinceLastRepair)
        {
            IsRepairing = isRepairing;
            TimeSinceLastRepair = timeSinceLastRepair;
        }

        public bool IsRepairing { get; private set; }
        public TimeSpan TimeSinceLastRepair { get; private set; }
    }

    // This should only be accessed via RepairState()
    internal sealed class MediaDbRepairStatus
    {
        private readonly Stopwatch stopwatch = Stopwatch.StartNew();
        private readonly object lockObj = new object();
        private int repairCount;
        private volatile bool isRepairing;

        public void IncrementRepairCount()
        {
            lock (lockObj)
            {
                repairCount++;
                isRepairing = true;
            }
        }

        public void DecrementRepairCount()
        {
            lock (lockObj)
            {
                // Extra decrements are ignored, so the count never drops below zero.
                if (repairCount > 0)
                {
                    repairCount--;
                    if (repairCount == 0)
                    {
                        // The stopwatch is restarted when the last repair finishes, which starts
                        // the 5 second grace window used in RepairState.
                        stopwatch.Restart();
                        isRepairing = false;
                    }
                }
            }
        }

        public MediaDbRepairState RepairState()
        {
            lock (lockObj)
            {
                // The repair is still reported as in progress for 5 seconds after the last one
                // ends, and also for the first 5 seconds after this object is created.
                if (isRepairing || stopwatch.Elapsed < TimeSpan.FromSeconds(5))
                    return new MediaDbRepairState(true, TimeSpan.Zero);

                return new MediaDbRepairState(false, stopwatch.Elapsed);
            }
        }
    }

    /// <summary>
    /// Event data for status messages
    /// </summary>
    public sealed class StatusMessageEventArgs : EventArgs
    {
        /// <summary>
        /// Timestamp for the message
        /// </summary>
        public DateTime Timestamp;
        /// <summary>
        /// The message
        /// </summary>
        public string Message;

        /// <summary>
        /// Status message constructor
        /// </summary>
        /// <param name="timestamp"></param>
        /// <param name="message"></param>
        public StatusMessageEventArgs(DateTime timestamp, string message)
        {
            Timestamp = timestamp;
            Message = message;
        }
    }
}
