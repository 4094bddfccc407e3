/*
 * Implements ILogService by handing the message, details and event type unchanged to the
 * installer's static LogManager.
 */
using System.Diagnostics;
using VideoOS.Installer.Logging;

namespace VideoOS.ProcessingServer.Plugin.Admin.WarningWizardPage.Services
{
    /// <summary>
    /// Writes to the installer's log.
    /// </summary>
    internal sealed class InstallerLogService : ILogService
    {
        public void Write(string message, string details, TraceEventType eventType)
        {
            LogManager.Write(message, details, eventType);
        }
    }
}
