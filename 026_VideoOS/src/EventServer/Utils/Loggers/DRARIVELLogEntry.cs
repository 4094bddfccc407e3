using System;
using System.Globalization;
using System.IO;

namespace VideoOS.EventServer.Utils.Loggers
{
    /// <summary>
    /// Format for DRARIVEL Environment log entries (as opposed to SimpleLogEntry)
    /// </summary>
    public class DRARIVELLogEntry : SimpleLogEntry
    {
        /// <summary>
        /// Default threshold used when no settings are given or the configured level is not
        /// recognised; Trace and Debug entries are then dropped.
        /// </summary>
        private LogContent _logLevel = LogContent.Info;

        /// <summary>
        /// Create a DRARIVELLogEntry with the desired log level
        /// </summary>
        /// <param name="loggerSetting"></param>
        /// <param name="logContent"></param>
        /// <param name="text"></param>
        /// <param name="dt"></param>
        /// <param name="origin"></param>
        public DRARIVELLogEntry(DRARIVELLoggerSettings loggerSetting, LogContent logContent, string text, DateTime dt, string origin)
            : base(logContent, text, dt, origin, null)
        {
            if (loggerSetting == null) return;

            // Matching is case-insensitive; "warning", "trace" or any other value leaves the Info
            // default in place. A null Level throws here.
            switch (loggerSetting.Level.ToLower())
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

        /// <summary>
        /// <para>Write a line to an open StreamWriter using the following format</para>
        /// <para>2010-04-29 15:48:23.875 UTC+02:00  Info      EventServer           Test line to log.</para>
        /// </summary>
        /// <param name="writer"></param>
        public void WriteLine(StreamWriter writer)
        {
            if (writer == null) 
                return;

            // Relies on the enum order Trace < Debug < Info < Warning < Error, so a Debug
            // threshold lets Debug and above through.
            if (LogType < _logLevel) 
                return;

            // Padding keeps columns aligned only for names up to the pad width; longer values push
            // later columns right. A null OriginClass throws.
            string outString = string.Format("{0} {1}  {2}  {3}", LogDateTime(Timestamp), LogType.ToString().PadRight(8), OriginClass.PadRight(20), Text);

            writer.WriteLine(outString);
        }

        private string LogDateTime(DateTime dt)
        {
            // The following code is to convert from UTC (as we store it) to local timeformat.

            // Log DateTime in format:
            // Example: 2010-04-29 13:03:42.374 UTC+02:00
            DateTime localDateTime = dt.ToLocalTime();
            // Gets UTC Offset in seconds
            long utcOffsetInSeconds = (localDateTime.Ticks - dt.Ticks) / TimeSpan.TicksPerSecond;
            // Hours and minutes come from total offset seconds, e.g. 19800 s gives 5 and 30,
            // printed "UTC+05:30"; minutes use Math.Abs so a negative offset such as -12600 s
            // prints "UTC-03:30".
            string offset = string.Format("{0} {1} UTC{2:+0#;-0#}:{3:0#} ", localDateTime.ToString("yyyy-MM-dd"), localDateTime.ToString("HH:mm:ss.fff", CultureInfo.CurrentCulture), utcOffsetInSeconds / 3600, Math.Abs((utcOffsetInSeconds / 60) % 60));
            return offset;

        }
    }
}
