/*
 * Builds one process-wide logger factory on first use and publishes it to the shared telemetry
 * class, along with a diagnostics listener created from it; logs go under the common application
 * data folder. Dispose releases the listener and then the factory.
 */
using System;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using VideoOS.Common.Integration;
using VideoOS.Common.Telemetry;

namespace VideoOS.Management.Server
{
    internal static class DebugLogging
    {
        private static ILoggerFactory _loggerFactory;
        private static DiagnosticsListener _telemetryDiagnosticsListener;

        internal static ILoggerFactory LoggerFactory
        {
            get
            {
                // Reading LoggerFactory before Initialize has run starts initialization here, so
                // callers need not call Initialize first.
                if (_loggerFactory == null)
                {
                    Initialize();
                }

                return _loggerFactory;
            }
        }

        internal static void Initialize()
        {
            // Once the factory exists, a second Initialize call does nothing.
            if (_loggerFactory != null)
            {
                return;
            }

            string logFolder = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData),
                OemResources.Instance.App.CompanyName,
                OemResources.Instance.Server.CommonApplicationDataFolder, "Logs");

            string telemetrySettingsFile = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData), OemResources.Instance.App.CompanyName, "TelemetrySettings", "TelemetrySettings.json");

            _loggerFactory = VideoOS.Common.Telemetry.Telemetry.GetILoggerFactory("ManagementServer", logFolder, NullLogger.Instance, telemetrySettingsFile, "ManagementServerService");
            VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance = _loggerFactory;
            // The listener is built from the factory, so Dispose releases the listener before the
            // factory.
            _telemetryDiagnosticsListener = VideoOS.Common.Telemetry.Telemetry.GetOtelExporterDiagnosticsListener(_loggerFactory);
        }

        internal static void Dispose()
        {
            _telemetryDiagnosticsListener?.Dispose();
            _loggerFactory?.Dispose();
        }
    }
}
