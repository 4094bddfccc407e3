/*
 * Declares the log settings: a bundling interval and a maximum count, a separate pair for IdP
 * logs, a settable cache file path, and one definition per LogType. A second interface holds the
 * number of logs to read.
 */
using System;
using System.Collections.Generic;

using VideoOS.Common.Integration;

namespace VideoOS.Server
{
    public interface ILogConfig
    {
        TimeSpan BundleInterval { get; }
        int BundleMaxCount { get; }
        TimeSpan IdpBundleInterval { get; }
        int IdpBundleMaxCount { get; }

        string CacheFile { get; set; }
        Dictionary<LogType, LogDefinition> Logs { get; }
    }

    public interface ILogDataQueueManagerConfig
    {
        int NumberOfLogsToRead { get; }
    }
}
