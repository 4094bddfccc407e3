/*
 * Sends Enterprise Library trace output to a remote log service through a LogClient whose server
 * address comes from an application setting. The constructor creates the client and an
 * InstallerLog wrapper around it, and swallows any exception, so either field can stay null. Only
 * TraceData forwards anything: it writes one record per LogEntry, with a severity mapped from the
 * entry's trace event type. Plain Write and WriteLine calls are dropped.
 */
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Microsoft.Practices.EnterpriseLibrary.Logging.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Logging.TraceListeners;
using System;
using System.Collections;
using System.Diagnostics;
using VideoOS.Log.Installer_en_US;

namespace VideoOS.Installer.Logging.LogService
{
    [ConfigurationElementType(typeof(CustomTraceListenerData))]
    public class LogServiceTraceListener : CustomTraceListener
    {
        private InstallerLog _installerLogClient;
        private VideoOS.Log.LogClient _logClient;

        public LogServiceTraceListener()
            : base()
        {
            try
            {
                _logClient = new VideoOS.Log.LogClient();
                _logClient.SetServer(VideoOS.Installer.Logging.Properties.Settings.Default.LogServiceUrl);
                _installerLogClient = new InstallerLog(_logClient);
            }
            catch (Exception)
            {

            }
        }

        public override void Write(string message)
        {

        }
        public override void WriteLine(string message)
        {

        }

        /// <summary>
        /// Error maps to Alert and Verbose maps to Debug. Critical, Start, Stop and every other
        /// unlisted type fall through to Information.
        /// </summary>
        private VideoOS.Log.Severity GetSeverity(TraceEventType traceEventType)
        {
            switch (traceEventType)
            {
                case TraceEventType.Information:
                    return VideoOS.Log.Severity.Information;
                case TraceEventType.Error:
                    return VideoOS.Log.Severity.Alert;
                case TraceEventType.Verbose:
                    return VideoOS.Log.Severity.Debug;
                case TraceEventType.Warning:
                    return VideoOS.Log.Severity.Warning;
                default:
                    return VideoOS.Log.Severity.Information;
            }
        }

        public override void TraceData(TraceEventCache eventCache, string source, TraceEventType eventType, int id, object data)
        {
            // Data that is not a LogEntry is ignored, and so is every entry when no Formatter is
            // configured. The Formatter itself is never used to build the message text.
            if (data is LogEntry && this.Formatter != null)
            {
                LogEntry loggingEventEntry = (LogEntry)data;
                try
                {
                    _logClient.LogWrite("TOKEN", "System", source, loggingEventEntry.MachineName, loggingEventEntry.ProcessId, loggingEventEntry.ProcessName, loggingEventEntry.TimeStamp, "System", "General", VideoOS.Log.Status.Success, GetSeverity(loggingEventEntry.Severity), "InstallerLogEntry", loggingEventEntry.Message, (Hashtable)null);
                }
                catch (Exception exception)
                {
                    // The rethrown LoggingException carries the resource message and the caught
                    // exception's InnerException, not the caught exception itself.
                    throw new LoggingException(VideoOS.Installer.Logging.Properties.Resources.Logging_LogServiceError, exception.InnerException);
                }
            }
        }
    }
}
