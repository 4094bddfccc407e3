using System.Diagnostics;

namespace VideoOS.Mobile.InstallerWizard.Utilities
{
    /// <summary>The installer's log as the plug-in writes to it (LogManagerWrapper hands on to the installer's LogManager).</summary>
    public interface ILogManager
    {
        void Write(string logMessage);

        void Write(string logMessage, TraceEventType severity);
    }
}
