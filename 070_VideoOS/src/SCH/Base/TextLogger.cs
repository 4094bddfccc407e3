/*
 * Concrete Logger that renders each LogEvent as a multi-line text block. It writes the block
 * through an ILogger obtained from the process telemetry logger factory under the configured name,
 * and picks the log level from the event's LogType.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using Microsoft.Extensions.Logging;

using VideoOS.Common.Telemetry;

namespace VideoOS.SCH.Base
{
    public class TextLogger : Logger
    {

        public string LoggerConfigName { get; private set; }



        /// <summary>
        /// Named like the base class; inside this class, this.Logger is the ILogger.
        /// </summary>
        public ILogger Logger { get; }

        public TextLogger(string loggerConfigName)
        {
            this.LoggerConfigName = loggerConfigName;
            this.Logger = Telemetry
                .ProcessLoggerFactoryInstance
                .CreateLogger(this.LoggerConfigName);
        }



        protected override void WriteLogEntry(LogEvent logEvent)
        {
            if (this.Logger != null)
            {
                // The block starts with a newline and then adds labelled lines; error number 0, a
                // null exception class and null additional info are left out.
                var logLine = Environment.NewLine + "Message: " + logEvent.Message;

                if (logEvent.ErrorNumber != 0)
                {
                    logLine += Environment.NewLine + "Error number: " + logEvent.ErrorNumber.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }

                if (logEvent.ExceptionClass != null)
                {
                    logLine += Environment.NewLine + "Exception class: " + logEvent.ExceptionClass;
                }
                logLine += Environment.NewLine + "Assembly name: " + logEvent.AssemblyName;

                if (logEvent.AdditionalInfo != null)
                {
                    logLine += Environment.NewLine + "Additional info: " + logEvent.AdditionalInfo;
                }

                // Stack traces are written only for Error events, even when other events carry
                // one.
                if (logEvent.StackTrace != null && logEvent.Type == LogType.Error)
                {
                    logLine += Environment.NewLine + "Stack trace: " + Environment.NewLine + string.Join(Environment.NewLine, logEvent.StackTrace.ToArray());
                }

                if (logEvent.Type == LogType.Error)
                {
                    this.Logger.LogError(logLine);
                }
                else if (logEvent.Type == LogType.Warning)
                {
                    this.Logger.LogWarning(logLine);
                }
                else if (logEvent.Type == LogType.Information)
                {
                    this.Logger.LogInformation(logLine);
                }
                else
                {
                    // Any LogType other than Error, Warning or Information is written at Debug
                    // level.
                    this.Logger.LogDebug(logLine);
                }
            }
        }
    }
}
