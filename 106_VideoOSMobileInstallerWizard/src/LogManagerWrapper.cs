/*
 * Adapts the static LogManager to the ILogManager interface by forwarding both Write overloads
 * unchanged, so classes such as LegacyCertificateThumbprintProvider can take a logger instance.
 */
using System.Diagnostics;
using VideoOS.Installer.Logging;

using VideoOS.Mobile.InstallerWizard.Utilities;

namespace VideoOS.Mobile.InstallerWizard
{
    public class LogManagerWrapper : ILogManager
    {
        public void Write(string logMessage)
        {
            LogManager.Write(logMessage);
        }

        public void Write(string logMessage, TraceEventType severity)
        {
            LogManager.Write(logMessage, severity);
        }
    }
}
