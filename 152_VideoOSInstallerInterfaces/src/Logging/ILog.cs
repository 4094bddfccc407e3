/*
 * Contract for writing string messages, optionally with a TraceEventType severity, and for
 * disposal.
 */
using System.Diagnostics;

namespace VideoOS.Installer.Interfaces.Logging
{
    public interface ILog
    {
        void LogWrite(string logMessage, TraceEventType severity);

        void LogWrite(string logMessage);

        void Dispose();
    }
}
