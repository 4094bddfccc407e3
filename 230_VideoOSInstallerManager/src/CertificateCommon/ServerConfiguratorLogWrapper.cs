/*
 * Routes the server configurator's ILogger calls into the installer's LogManager, mapping each
 * level to a TraceEventType (debug becomes Verbose), and reports LogManager's file as the log
 * path.
 */
using System;
using System.Diagnostics;
using VideoOS.Installer.Logging;
using VideoOS.ServerConfigurator.Interfaces;

namespace VideoOS.Installer.Manager.CertificateCommon
{
    /// <summary>
    /// Deriving from MarshalByRefObject lets callers in another application domain use this logger
    /// by reference instead of receiving a copy.
    /// </summary>
    public class ServerConfiguratorLogWrapper : MarshalByRefObject, ILogger
    {
        public string LogFilePath
        {
            get { return LogManager.GetLogFilename(); }
        }
        public void LogDebug(string entry)
        {
            LogManager.Write(entry, TraceEventType.Verbose);
        }

        public void LogError(string entry)
        {
            LogManager.Write(entry, TraceEventType.Error);
        }

        public void LogInfo(string entry)
        {
            LogManager.Write(entry, TraceEventType.Information);
        }

        public void LogWarning(string entry)
        {
            LogManager.Write(entry, TraceEventType.Warning);
        }
    }
}
