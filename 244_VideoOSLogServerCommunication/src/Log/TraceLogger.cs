#define TRACE
using System.Diagnostics;
using VideoOS.Diagnostics.Logging;

namespace VideoOS.LogServer.Communication.Log
{
    /// <summary>
    /// Writes through System.Diagnostics.Trace. The TRACE define above keeps the Trace calls in
    /// this file even if the project does not define TRACE.
    /// </summary>
    internal class TraceLogger : ILog
    {
        /// <summary>
        /// Is debug logging enabled
        /// </summary>
        public bool IsDebugEnabled
        {
            // Only error logging reports as enabled. The Log methods do not check these flags and
            // always write, so callers must check them to skip debug, info and warning output.
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Is error logging enabled
        /// </summary>
        public bool IsErrorEnabled
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Is info logging enabled
        /// </summary>
        public bool IsInfoEnabled
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Is warning logging enabled
        /// </summary>
        public bool IsWarningEnabled
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Flush log
        /// </summary>
        public void Flush()
        {
            // Pushes any buffered listener output to its target, so entries are not lost if the
            // process ends before the buffers are written.
            Trace.Flush();
        }

        /// <summary>
        /// Log debug entry
        /// </summary>
        /// <param name="entry">Debug entry</param>
        public void LogDebug(string entry)
        {
            // Debug output uses WriteLine, so it carries no event type, unlike the other levels.
            Trace.WriteLine(entry);
        }

        /// <summary>
        /// Log debug entry
        /// </summary>
        /// <param name="entryFormat">Debug entry format</param>
        /// <param name="args">Debug args</param>
        public void LogDebug(string entryFormat, params object[] args)
        {
            // Formats with the invariant culture so numbers and dates read the same on any
            // machine. The string is built even when debug logging reports disabled.
            Trace.WriteLine(string.Format(System.Globalization.CultureInfo.InvariantCulture, entryFormat, args));
        }

        /// <summary>
        /// Log error entry
        /// </summary>
        /// <param name="entry">Error entry</param>
        public void LogError(string entry)
        {
            Trace.TraceError(entry);
        }

        /// <summary>
        /// Log error entry
        /// </summary>
        /// <param name="entryFormat">Error entry format</param>
        /// <param name="args">Error args</param>
        public void LogError(string entryFormat, params object[] args)
        {
            // The format and args go to Trace, which formats them for every listener.
            Trace.TraceError(entryFormat, args);
        }

        /// <summary>
        /// Log info entry
        /// </summary>
        /// <param name="entry">Info entry</param>
        public void LogInfo(string entry)
        {
            Trace.TraceInformation(entry);
        }

        /// <summary>
        /// Log info entry
        /// </summary>
        /// <param name="entryFormat">Info entry format</param>
        /// <param name="args">Info args</param>
        public void LogInfo(string entryFormat, params object[] args)
        {
            Trace.TraceInformation(entryFormat, args);
        }

        /// <summary>
        /// Log warning entry
        /// </summary>
        /// <param name="entry">Warning entry</param>
        public void LogWarning(string entry)
        {
            Trace.TraceWarning(entry);
        }

        /// <summary>
        /// Log warning entry
        /// </summary>
        /// <param name="entryFormat">Warning entry format</param>
        /// <param name="args">Warning args</param>
        public void LogWarning(string entryFormat, params object[] args)
        {
            Trace.TraceWarning(entryFormat, args);
        }
    }
}
