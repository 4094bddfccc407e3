using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Static trace front end. Every entry point checks its category's TraceSwitch before anything
    /// is passed to Trace.WriteLine.
    /// </summary>
    public class GeminiTrace
    {
        internal static GeminiTraceSettings TraceSettings
        {
            get
            {
                // The settings are built on first use. Every switch name below must parse as a
                // TraceType name, or the settings constructor throws an ArgumentException from
                // this getter.
                if (_traceSettings == null)
                {
                    // These names must match the TraceType members, because GeminiTraceSettings
                    // parses them case-insensitively. Each TraceSwitch reads its level from the
                    // configured switch of the same name.
                    string[] traceSwitchNames = { "General", "Database", "Security", "Configuration" };
                    List<TraceSwitch> traceSwitches = new List<TraceSwitch>(traceSwitchNames.Length);
                    foreach (string traceSwitchName in traceSwitchNames)
                    {
                        traceSwitches.Add(
                            new TraceSwitch(
                                traceSwitchName,
                                string.Format(CultureInfo.InvariantCulture,
                                    "VideoOS Server Trace: {0}",
                                    traceSwitchName)));
                    }
                    _traceSettings = new GeminiTraceSettings(traceSwitches);
                    // AutoFlush makes every trace line reach its listeners immediately. It is set
                    // once, together with the settings.
                    Trace.AutoFlush = true;
                }
                return _traceSettings;
            }
        }

        private static GeminiTraceSettings _traceSettings;

        /// <summary>
        /// A ThreadStatic initializer runs only for the thread that first initializes the class, so
        /// other threads start with null. The TraceStack getter covers that case.
        /// </summary>
        [ThreadStatic]
        private static Stack<long> _traceStack = new Stack<long>();

        /// <summary>
        /// Each thread has its own stack of Enter timestamps, so nested Enter/Exit pairs on one
        /// thread are matched last-in, first-out.
        /// </summary>
        private static Stack<long> TraceStack
        {
            get
            {
                if (_traceStack == null)
                    _traceStack = new Stack<long>();

                return _traceStack;
            }
        }

        /// <summary>
        /// Writes enter trace with verbose level
        /// </summary>
        /// <param name="traceCategory">The trace category</param>
        /// <param name="str">The string to be written to the log (not localized)</param>
        public static void Enter(TraceType traceCategory, string str)
        {
            Enter(traceCategory, TraceLevel.Verbose, str);
        }

        /// <summary>
        /// Writes enter trace by level
        /// </summary>
        /// <param name="traceCategory">The trace category</param>
        /// <param name="level">The trace level</param>
        /// <param name="str">The string to be written to the log (not localized)</param>
        public static void Enter(
            TraceType traceCategory,
            TraceLevel level,
            string str)
        {
            // Nothing is pushed when the string is empty or the level is off. Exit applies the
            // same test, so a pair stays matched only when both calls use the same category and
            // level.
            if (!string.IsNullOrEmpty(str) && IsTracing(traceCategory, level))
            {
                try
                {
                    // The "{" opens a block that the matching Exit closes with "}".
                    WriteLine(level, str + "{");
                    TraceStack.Push(HighResTimer.Timestamp);
                }
                catch
                {
                    //Don't let background thread crash the system
                }
            }
        }

        /// <summary>
        /// Writes exit trace with verbose level
        /// </summary>
        /// <param name="traceCategory">The trace category</param>
        /// <param name="str">The string to be written to the log (not localized)</param>
        public static void Exit(TraceType traceCategory, string str)
        {
            Exit(traceCategory, TraceLevel.Verbose, str);
        }

        /// <summary>
        /// Writes exit trace by level
        /// </summary>
        /// <param name="traceCategory">The trace category</param>
        /// <param name="level">The trace level</param>
        /// <param name="str">The string to be written to the log (not localized)</param>
        public static void Exit(
            TraceType traceCategory,
            TraceLevel level,
            string str)
        {
            if (!string.IsNullOrEmpty(str) && IsTracing(traceCategory, level))
            {
                try
                {
                    // The end time is taken before the pop and the formatting, so that work is not
                    // counted.
                    long stackEndTimestamp = Stopwatch.GetTimestamp();
                    long stackStartTimestamp;

                    if (TraceStack.Count > 0)
                    {
                        // The TraceStack getter on the line above has already created the stack
                        // for this thread, so the field is non-null here.
                        stackStartTimestamp = _traceStack.Pop();
                    }
                    else
                    {
                        // An Exit with no matching Enter reports 0 usecs instead of failing.
                        stackStartTimestamp = stackEndTimestamp;
                    }
                    // "}}" is an escaped literal brace. For example, str "Load" and 1500 elapsed
                    // usecs give "Load} - Time: (1500 usecs)".
                    string traceMsg =
                        string.Format(
                            CultureInfo.InvariantCulture,
                            "{0}}} - Time: ({1} usecs)",
                            str,
                            HighResTimer.ElapsedTime(stackStartTimestamp, stackEndTimestamp));
                    WriteLine(level, traceMsg);
                }
                catch
                {
                    //Don't let background thread crash the system
                }
            }
        }

        /// <summary>
        /// Writes Info trace with the TraceType category
        /// </summary>
        /// <param name="str">The string to be written to the log (not localized)</param>
        public static void Info(string str)
        {
            Info(TraceType.General, str);
        }

        /// <summary>
        /// Writes Info trace with the TraceType category
        /// </summary>
        /// <param name="format">The format for the vars to be written to the log (not localized)</param>
        /// <param name="args">the vars (not localized)</param>
        public static void Info(string format, params object[] args)
        {
            Info(TraceType.General, format, args);
        }

        /// <summary>
        /// Writes Info trace with the TraceType category
        /// </summary>
        /// <param name="traceCategory">The trace category</param>
        /// <param name="format">The format for the vars to be written to the log (not localized)</param>
        /// <param name="args">the vars (not localized)</param>
        public static void Info(TraceType traceCategory, string format, params object[] args)
        {
            // The string is formatted before the switch is checked. A format that doesn't fit the
            // args throws FormatException even when Info is off.
            Info(traceCategory, string.Format(CultureInfo.InvariantCulture, format, args));
        }

        /// <summary>
        /// Writes Info trace with the TraceType category
        /// </summary>
        /// <param name="traceCategory">The trace category</param>
        /// <param name="str">The string to be written to the log (not localized)</param>
        public static void Info(TraceType traceCategory, string str)
        {
            // TraceInfo is true when the switch level is Info or Verbose.
            if (TraceSettings.GetTraceCategory(traceCategory).TraceInfo)
            {
                WriteLine(TraceLevel.Info, str);
            }
        }

        /// <summary>
        /// Writes Warning trace with the TraceType category
        /// </summary>
        /// <param name="str">The string to be written to the log (not localized)</param>
        public static void Warning(string str)
        {
            Warning(TraceType.General, str);
        }

        /// <summary>
        /// Writes Warning trace with the TraceType category
        /// </summary>
        /// <param name="format">The format for the vars to be written to the log (not localized)</param>
        /// <param name="args">the vars (not localized)</param>
        public static void Warning(string format, params object[] args)
        {
            Warning(TraceType.General, format, args);
        }

        /// <summary>
        /// Writes Warning trace with the TraceType category
        /// </summary>
        /// <param name="traceCategory">The trace category</param>
        /// <param name="format">The format for the vars to be written to the log (not localized)</param>
        /// <param name="args">the vars (not localized)</param>
        public static void Warning(TraceType traceCategory, string format, params object[] args)
        {
            Warning(traceCategory, string.Format(CultureInfo.InvariantCulture, format, args));
        }

        /// <summary>
        /// Writes Warning trace with the TraceType category
        /// </summary>
        /// <param name="traceCategory">The trace category</param>
        /// <param name="str">The string to be written to the log (not localized)</param>
        public static void Warning(TraceType traceCategory, string str)
        {
            if (TraceSettings.GetTraceCategory(traceCategory).TraceWarning)
            {
                WriteLine(TraceLevel.Warning, str);
            }
        }

        /// <summary>
        /// Writes Error trace 
        /// </summary>
        /// <param name="str">The string to be written to the log (not localized)</param>
        public static void Error(string str)
        {
            Error(TraceType.General, str);
        }

        /// <summary>
        /// Writes Error trace 
        /// </summary>
        /// <param name="format">The format for the vars to be written to the log (not localized)</param>
        /// <param name="args">the vars (not localized)</param>
        public static void Error(string format, params object[] args)
        {
            Error(TraceType.General, format, args);
        }

        /// <summary>
        /// Writes Error trace 
        /// </summary>
        /// <param name="traceCategory">The trace category</param>
        /// <param name="format">The format for the vars to be written to the log (not localized)</param>
        /// <param name="args">the vars (not localized)</param>
        public static void Error(TraceType traceCategory, string format, params object[] args)
        {
            Error(traceCategory, string.Format(CultureInfo.InvariantCulture, format, args));
        }

        /// <summary>
        /// Writes Error trace 
        /// </summary>
        /// <param name="traceCategory">The trace category</param>
        /// <param name="str">The string to be written to the log (not localized)</param>
        public static void Error(TraceType traceCategory, string str)
        {
            if (TraceSettings.GetTraceCategory(traceCategory).TraceError)
            {
                WriteLine(TraceLevel.Error, str);
            }
        }

        /// <summary>
        /// Logs exception to the log  If the exception is a FaultException
        /// then all additional information about the error will also be logged. 
        /// Id TraceSwithc for TraceType is Error or higher it will dump info to all exception logs
        /// </summary>
        /// <param name="str">The string to be written to the log (not localized)</param>
        /// <param name="ex">exception</param>
        public static void Error(string str, Exception ex)
        {
            // Exceptions logged through this overload always go to the General category.
            ReportError(TraceType.General, str, null, null, ex);
        }

        /// <summary>
        /// Logs exception to the log  If the exception is a FaultException
        /// then all additional information about the error will also be logged. 
        /// Id TraceSwithc for TraceType is Error or higher it will dump info to all exception logs
        /// </summary>
        /// <param name="traceCategory">The trace category</param>
        /// <param name="category">category</param>
        /// <param name="method">method</param>
        /// <param name="ex">exception</param>
        public static void Error(
            TraceType traceCategory,
            string category,
            string method,
            Exception ex)
        {
            // If the requested category has Error off, the report falls back to General.
            // ReportError checks again, so nothing is written when General has Error off as well.
            if (!TraceSettings.GetTraceCategory(traceCategory).TraceError)
            {
                ReportError(TraceType.General, null, category, method, ex);
            }
            else
            {
                ReportError(traceCategory, null, category, method, ex);
            }
        }

        /// <summary>
        /// Writes Verbose trace with the TraceType category
        /// </summary>
        /// <param name="str">The string to be written to the log (not localized)</param>
        public static void Verbose(string str)
        {
            Verbose(TraceType.General, str);
        }

        /// <summary>
        /// Writes Verbose trace with the TraceType category
        /// </summary>
        /// <param name="format">The format for the vars to be written to the log (not localized)</param>
        /// <param name="args">the vars (not localized)</param>
        public static void Verbose(string format, params object[] args)
        {
            Verbose(TraceType.General, format, args);
        }

        /// <summary>
        /// Writes Verbose trace with the TraceType category
        /// </summary>
        /// <param name="traceCategory">The trace category</param>
        /// <param name="format">The format for the vars to be written to the log (not localized)</param>
        /// <param name="args">the vars (not localized)</param>
        public static void Verbose(TraceType traceCategory, string format, params object[] args)
        {
            Verbose(traceCategory, string.Format(CultureInfo.InvariantCulture, format, args));
        }

        /// <summary>
        /// Writes Verbose trace with the TraceType category
        /// </summary>
        /// <param name="traceCategory">The trace category</param>
        /// <param name="str">The string to be written to the log (not localized)</param>
        public static void Verbose(TraceType traceCategory, string str)
        {
            if (TraceSettings.GetTraceCategory(traceCategory).TraceVerbose)
            {
                WriteLine(TraceLevel.Verbose, str);
            }
        }

        /// <summary>
        /// Logs an exception.
        /// </summary>
        /// <param name="ex">The exception to log.</param>        
        public static void TraceException(Exception ex)
        {
            // With a null message this binds to Error(string, Exception), not the params overload,
            // so the exception is logged under General.
            GeminiTrace.Error(null, ex);
        }

        /// <summary>
        /// Log an exception with a tracecategory
        /// </summary>
        /// <param name="traceCategory"></param>
        /// <param name="ex"></param>
        public static void TraceException(TraceType traceCategory, Exception ex)
        {
            Error(traceCategory, null, null, ex);
        }

        /// <summary>
        /// Does this category at this level is enabled for tracing
        /// </summary>
        /// <param name="traceCategory">traceCategory</param>
        /// <param name="level">level</param>
        /// <returns>True if this category at this level is enabled for tracing</returns>
        public static bool IsTracing(
            TraceType traceCategory,
            TraceLevel level)
        {
            // TraceLevel runs from Off (0) to Verbose (4). A switch set to Warning passes Error
            // and Warning but not Info or Verbose.
            return (TraceSettings.GetTraceCategory(traceCategory).Level >= level);
        }

        #region Private

        /// <summary>
        /// Writes a simple line to the trace log without localization.  This method also
        /// adds the current time and the current thread Id to each message
        /// </summary>
        /// <param name="traceLevel">traceLevel</param>
        /// <param name="str">str</param>
        private static void WriteLine(
            TraceLevel traceLevel,
            string str)
        {
            // Null or empty strings are dropped without output.
            if (!string.IsNullOrEmpty(str))
            {
                // Each line is written as "<UTC time> [<native thread id>] <LEVEL> - <text>",
                // formatted with the invariant culture.
                try
                {
                    // Use invariant culture to format the string before localizing it. This
                    // prevents bogus localizability warnings. "Trace.WriteLine It takes a
                    // single preformatted string-argument, rather than a format string with
                    // arguments", so it should not be a string format. For additional
                    // information about CA1303, see
                    // http://msdn2.microsoft.com/en-US/library/ms182186(VS.80).aspx.
                    Trace.WriteLine(
                        string.Format(
                            CultureInfo.InvariantCulture,
                            "{0} [{1}] {2} - {3}",
                            DateTime.UtcNow,
                            NativeMethods.GetCurrentThreadId(),
                            traceLevel.ToString().ToUpper(CultureInfo.InvariantCulture),
                            str));
                }
                //WriteLine being called from the background thread so we have to make sure not to crash the system.
                catch (GeminiServerException)
                {
                    //Don't catch our own exceptions we need to pass them up to the ui
                    throw;
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Traces error with many additional info
        /// </summary>
        /// <param name="traceCategory">traceCategory</param>
        /// <param name="message">message</param>
        /// <param name="category">category</param>
        /// <param name="method">method</param>
        /// <param name="ex"> exception </param>
        private static void ReportError(TraceType traceCategory, string message, string category, string method, Exception ex)
        {
            // This check repeats the caller's check because the public Error overloads pass the
            // category straight through.
            if (TraceSettings.GetTraceCategory(traceCategory).TraceError)
            {
                using (StringWriter errors = new StringWriter(CultureInfo.InvariantCulture))
                {
                    // The header holds the optional message, a blank line, then optional Category
                    // and Method lines. It is traced as one entry that starts with "{ ".
                    if (!string.IsNullOrEmpty(message))
                        errors.WriteLine(message);
                    errors.WriteLine();
                    if (!string.IsNullOrEmpty(category))
                        errors.WriteLine(string.Format(CultureInfo.InvariantCulture, Properties.Resources.Category, category));
                    if (!string.IsNullOrEmpty(method))
                        errors.WriteLine(string.Format(CultureInfo.InvariantCulture, Properties.Resources.Method, method));

                    WriteLine(TraceLevel.Error, "{ " + errors.ToString());
                    // The header, the exception block and the closing "}" are three separate trace
                    // entries, each with its own time and thread prefix.
                    WriteLine(
                        TraceLevel.Error,
                        Properties.Resources.Exception + " {" + GeminiExceptionFormatter.FormatException(ex, true) + System.Environment.NewLine + " }");
                    WriteLine(TraceLevel.Error, "}");
                }
            }
        }

        #endregion
    }
}
