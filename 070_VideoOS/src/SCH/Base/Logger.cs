/*
 * Abstract base that builds a LogEvent from either an error number with text or an exception, and
 * hands it to the subclass's WriteLogEntry. Stack traces become lists of lines, and for exceptions
 * the inner-exception chain is walked recursively. A ServiceChannelException supplies its first
 * error number and is flagged as Logged once its entry is written.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;

namespace VideoOS.SCH.Base
{
    public abstract class Logger
    {
        /// <summary>
        /// Each Log overload calls this exactly once with a filled-in event; the subclass decides
        /// the format and destination.
        /// </summary>
        protected abstract void WriteLogEntry(LogEvent logEvent);

        protected Logger()
        {
        }

        public virtual void Log(int errorNumber, string logText, LogType logType, StackTrace stackTrace)
        {
            LogEvent logEvent = new LogEvent();
            logEvent.ErrorNumber = errorNumber;
            logEvent.Message = logText;
            logEvent.StackTrace = UnwindStackTrace(stackTrace);
            logEvent.ExceptionClass = null;
            // GetCallingAssembly names the assembly of the method that called this overload, so a
            // call made through the three-argument overload reports the assembly that holds
            // Logger.
            logEvent.AssemblyName = Assembly.GetCallingAssembly().GetName().Name;
            logEvent.Type = logType;
            logEvent.AdditionalInfo = null;
            WriteLogEntry(logEvent);
        }

        public virtual void Log(int errorNumber, string logText, LogType logType)
        {
            Log(errorNumber, logText, logType, null);
        }

        public virtual void Log(Exception ex, string additionalInfo, LogType logType)
        {
            LogEvent logEvent = new LogEvent();
            // The error number stays 0 unless the exception is a ServiceChannelException with at
            // least one error item, in which case the number of item 0 is used.
            if (ex is ServiceChannelException)
            {
                ServiceChannelException sce = (ServiceChannelException)ex;
                if (sce.Errors.Count > 0)
                {
                    logEvent.ErrorNumber = sce.Errors[0].ErrorNumber;
                }
            }
            // ex must not be null, because it is dereferenced here.
            logEvent.Message = ex.Message;
            logEvent.StackTrace = UnwindStackTrace(ex);
            logEvent.ExceptionClass = ex.GetType().FullName;
            logEvent.AssemblyName = Assembly.GetCallingAssembly().GetName().Name;
            logEvent.Type = logType;
            logEvent.AdditionalInfo = additionalInfo;
            WriteLogEntry(logEvent);
            // Logged is set only after WriteLogEntry returns, so an exception thrown while writing
            // leaves it false.
            if (ex is ServiceChannelException)
            {
                ((ServiceChannelException)ex).Logged = true;
            }
        }

        public static List<string> UnwindStackTrace(StackTrace stackTrace)
        {
            if (stackTrace == null)
            {
                return null;
            }
            List<string> returnList = new List<string>();
            // The trace's text is split on Environment.NewLine, and empty lines are dropped.
            returnList.AddRange(stackTrace.ToString().Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries));
            return returnList;
        }

        public static List<string> UnwindStackTrace(Exception ex)
        {
            List<string> stackTraceLines = new List<string>();
            if (ex == null)
            {
                return null;
            }
            else
            {
                // Each level adds a "[FullTypeName]: message" header, then its trace lines or a
                // null marker, then "Inner: " and the inner exception's lines. For A wrapping B,
                // the list is A's header and lines, "Inner: ", then B's header and lines.
                stackTraceLines.Add("[" + ex.GetType().FullName + "]: " + ex.Message);
                if (ex.StackTrace == null)
                {
                    stackTraceLines.Add("{null StackTrace}");
                }
                else
                {
                    stackTraceLines.AddRange(ex.StackTrace.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries));
                }
                if (ex.InnerException != null)
                {
                    stackTraceLines.Add("Inner: ");
                    stackTraceLines.AddRange(UnwindStackTrace(ex.InnerException));
                }
                return stackTraceLines;
            }
        }

        protected class LogEvent
        {
            public int ErrorNumber { get; set; }
            public string Message { get; set; }
            public string AdditionalInfo { get; set; }
            public string ExceptionClass { get; set; }
            public string AssemblyName { get; set; }
            public LogType Type { get; set; }
            public List<string> StackTrace { get; set; }
        }
    }
}
