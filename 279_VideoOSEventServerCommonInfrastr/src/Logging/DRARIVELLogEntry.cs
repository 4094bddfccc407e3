using System;
using System.Globalization;
using System.IO;

// ReSharper disable once CheckNamespace
namespace VideoOS.EventServer.Common.Infrastructure.Logging
{
    /// <summary>
    /// DRARIVELLgoEntry class override LogEntry class adding WriteLIne method for recent and new log file generation method
    /// </summary>
    public class DRARIVELLogEntry : SimpleLogEntry
    {
        // To find out if Log Entry is level supported
        private LogContent _logLevel = LogContent.Info;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="loggerSetting">logger setting from app.config or web.config of Config API</param>
        /// <param name="logContent">Content type (one of the 5 above)</param>
        /// <param name="text">Text body to put in the LogEntry</param>
        /// <param name="dt">DateTime stamp for the LogEntry</param>
        /// <param name="origin">string representing the origin of the call, typically class name</param>
        public DRARIVELLogEntry(DRARIVELLoggerSettings loggerSetting, LogContent logContent, string text, DateTime dt, string origin) :
            base(logContent, text, dt, origin, null)
        {
            // A null setting, or a level other than debug, info or error, keeps the Info default.
            // Level is lower-cased first, so the match ignores case.
            if (loggerSetting != null)
            {
                switch (loggerSetting.Level.ToLowerInvariant())
                {
                    case "debug":
                        _logLevel = LogContent.Debug;
                        break;

                    case "info":
                        _logLevel = LogContent.Info;
                        break;

                    case "error":
                        _logLevel = LogContent.Error;
                        break;
                }
            }
        }

        /// <summary>
        /// Write one line to the log file - stream writer is owned by Log.cs creator
        /// </summary>
        /// <param name="writer">stream writer for log file writes</param>
        public void WriteLine(StreamWriter writer)
        {
            // Entries below the configured level are skipped, by the LogContent order Trace <
            // Debug < Info < Warning < Error. With level "error", Warning entries are dropped.
            if (writer == null || LogType < _logLevel)
            {
                return;
            }

            // The type is padded to 8 and the origin to 20 so columns line up. A null OriginClass
            // throws here.
            var wrtLine = string.Format(CultureInfo.CurrentCulture, "{0} {1}  {2}  {3}", LogDateTime(Timestamp), LogType.ToString().PadRight(8),
                OriginClass.PadRight(20), Text);

            writer.WriteLine(wrtLine);
        }

        // Verbose logging of date time -- ready for log analysis when transferred between time zones
        // Graph Analyzer, Log Analyzer, Excel, etc all understand this
        // Core of date time is yyyy-MM-dd HH:mm:ss.fff
        // Time Zone is UTC+h:mm (where h:mm is offset and can be negative in the west of UTC
        private static string LogDateTime(DateTime dt)
        {
            // The offset is taken from local minus the given time, so dt is expected to be UTC. A
            // Local-kind dt is not shifted by ToLocalTime, which gives offset 0.
            var local = dt.ToLocalTime();
            // Ticks are 100 ns, so dividing by 10,000,000 gives whole seconds. For UTC+5:30 that
            // is 19800 s, which formats as "UTC+05:30".
            var offset = (local.Ticks - dt.Ticks) / 10000000L;
            // The hour part carries the sign. The minute part keeps its sign as well, so -3:30
            // formats its minutes from -30 with no minus in the pattern.
            return string.Format(CultureInfo.CurrentCulture, "{0} {1} UTC{2:+0#;-0#}:{3:0#} ",
                local.ToString("yyyy-MM-dd", CultureInfo.CurrentCulture), local.ToString("HH:mm:ss.fff", CultureInfo.CurrentCulture),
                (int)(offset / 3600L), (int)(offset / 60L % 60L));
        }
    }
}
