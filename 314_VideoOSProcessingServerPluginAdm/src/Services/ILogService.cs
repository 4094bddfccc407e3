using System.Diagnostics;

namespace VideoOS.ProcessingServer.Plugin.Admin.WarningWizardPage.Services
{
    /// <summary>
    /// Writes to the log.
    /// </summary>
    internal interface ILogService
    {
        void Write(string message, string details, TraceEventType eventType);
    }
}
