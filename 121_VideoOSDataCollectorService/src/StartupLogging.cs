/*
 * Writes a startup banner to the log: host details such as processor count, server GC mode and
 * process bitness, then the refresh interval, batch size and queue lifetime read from the
 * performance counter options. Each value is passed as a format argument to a fixed message, and
 * an empty line separates the two groups.
 */
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using System;
using VideoOS.DataCollector.Service.Configuration;

namespace VideoOS.DataCollector.Service
{
    internal static class StartupLogging
    {
        internal static void Log(ILogger logger, IOptions<PerformanceCounterOptions> options)
        {
            logger.LogInformation("DataCollector service starting");
            string msg = " Version                     : {0}";
            logger.LogInformation(msg, "25");
            msg = " Number of processors        : {0}";
            logger.LogInformation(msg, Environment.ProcessorCount);
            msg = " Server GC enabled           : {0}";
            logger.LogInformation(msg, System.Runtime.GCSettings.IsServerGC);
            msg = " Platform                    : {0}-bit";
            // IntPtr.Size is 4 in a 32-bit process and 8 in a 64-bit one, so this logs 32 or 64.
            logger.LogInformation(msg, IntPtr.Size * 8);
            logger.LogInformation("");

            logger.LogInformation("Configuration");
            msg = " Config refresh interval     : {0} secs";
            logger.LogInformation(msg, options.Value.ConfigurationRefreshIntervalInSec);
            msg = " Max batch size              : {0}";
            logger.LogInformation(msg, options.Value.BatchSize);
            msg = " Max queue lifetime          : {0} secs";
            logger.LogInformation(msg, options.Value.BatchSenderTimeInSeconds);
        }

    }
}
