/*
 * Forwards the installer's ILog debug messages to LogManager.Write and reports null as the log
 * file path.
 */
using VideoOS.Installer.Logging;
using VideoOS.Server.Admin;

namespace VideoOS.GatewayService.InstallerPlugin
{
    internal class LogManagerWrapper : ILog
    {
        public LogManagerWrapper() { }
        public bool Enable { get; set; }

        public string FilePath => null;

        public void WriteDebugLog(string log)
        {
            LogManager.Write(log);
        }
    }
}
