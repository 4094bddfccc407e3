// The localized logger that files of this part import from VideoOS.Common.ServerLog stands in 085
// (VideoOS.Utilities.Telemetry), as for the management server (059).
global using ILocalizedLogger = VideoOS.Utilities.Telemetry.ILocalizedLogger;
global using ILocalizedLoggerFactory = VideoOS.Utilities.Telemetry.ILocalizedLoggerFactory;
