using System;
using System.IO;
using VideoOS.Common.Integration;
using VideoOS.Common.ServerLog;
using VideoOS.Common.ServerLog.Config;
using VideoOS.Utilities.Telemetry;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// The management server's audit and system log: a localized logger named "Server" over the server's logger factory,
    /// with the level and culture of TelemetrySettings\ServerLogSettings.json, as the server service (059) makes its own.
    /// </summary>
    internal sealed class AuditAndSystemLoggingService : IGeminiServerService
    {
        public ILocalizedLogger Logger { get; private set; }

        public void StartService(IGeminiRequestContext systemRequestContext)
        {
            string telemetrySettingsFolder = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData), OemResources.Instance.App.CompanyName, "TelemetrySettings");
            ServerLogSettings settings = SettingsHandler.ReadSettingsFile(Path.Combine(telemetrySettingsFolder, "ServerLogSettings.json"));
            Logger = LocalizedLoggerFactoryProvider.GetLocalizedLoggerFactory(DebugLogging.LoggerFactory, settings).CreateLocalizedLogger("Server");
        }

        /// <summary>
        /// The logger factory is the process's (DebugLogging disposes it), so nothing is released here.
        /// </summary>
        public void StopService(IGeminiRequestContext systemRequestContext)
        {
        }
    }
}
