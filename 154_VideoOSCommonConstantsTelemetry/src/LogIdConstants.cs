/*
 * Lists well-known telemetry factory names and logger names as string constants, and lets callers
 * enumerate the factory names at run time. GetNames reads FactoryNames through reflection instead
 * of a hand-kept list. A new public const added to that class therefore shows up in its result
 * with no other change. LoggerNames offers no such enumeration.
 */
using System.Collections.Generic;
using System.Reflection;

namespace VideoOS.Common.Constants.Telemetry
{
    /// <summary>
    /// Several values equal logger keys in Configuration.TelemetrySettingsTemplate, such as
    /// IdentityServer, Server and ServerLogsMigration. Member names and values differ in places:
    /// IDPService holds IdentityServer and Lpr holds LPR. Compare against the value, not the member
    /// name.
    /// </summary>
    public static class FactoryNames
    {
        // Wellknown telemetry factory names.

        public const string ApiGatewayService = "ApiGatewayService";
        public const string DataCollector = "DataCollector";
        public const string EventServer = "EventServer";
        public const string IncidentManager = "IncidentManager";
        public const string LogServer = "LogServer";
        public const string Lpr = "LPR";
        public const string ManagementClient = "ManagementClient";
        public const string ManagementServer = "ManagementServer";
        public const string Recorder = "Recorder";
        public const string ReportServer = "ReportServer";
        public const string ServerConfigurator = "ServerConfigurator";
        public const string ServerLogsMigration = "ServerLogsMigration";
        public const string ServerService = "ServerService";
        public const string ServiceWrapper = "ServiceWrapper";
        public const string ShareService = "ShareService";
        public const string MobileServer = "MobileServer";
        public const string IDPService = "IdentityServer";
        public const string Server = "Server";

        /// <summary>
        /// Builds a fresh list on each call by scanning the public static fields of FactoryNames.
        /// .NET does not guarantee the order in which GetFields returns fields, so callers should
        /// not depend on the list order.
        /// </summary>
        public static List<string> GetNames()
        {
            List<string> factoryNames = new List<string>();
            // Const fields are emitted as literal fields, and static readonly fields are marked
            // init-only. The filter below therefore keeps every constant and drops any public
            // static readonly field declared here.
            foreach (FieldInfo fi in typeof(FactoryNames).GetFields(BindingFlags.Static | BindingFlags.Public))
            {
                // Ignore readonly fields. Those are supposed to be a separate category.
                if (fi.IsLiteral && !fi.IsInitOnly)
                {
                    // For a static field the target argument of GetValue is ignored, so passing fi
                    // works. Every constant here is a string, so ToString returns the value
                    // itself, and the null-conditional only matters for a constant set to null.
                    factoryNames.Add(fi.GetValue(fi)?.ToString());
                }
            }
            return factoryNames;
        }
    }   // Factory names constants.

    /// <summary>
    /// Logger name values do not always follow the member names. ApiGateway is Gateway, IdpServer
    /// is idp and RecorderFailover is FailoverService, while EventServerTrayController contains a
    /// space.
    /// </summary>
    public static class LoggerNames
    {
        public const string AlertServer = "AlertServer";
        public const string ApiGateway = "Gateway";
        public const string Application = "Application";
        public const string Client = "Client";
        public const string ClientCommManager = "ClientCommManager";
        public const string Communicator = "Communicator";
        public const string DataCollectorEngine = "DataCollectorEngine";
        public const string DeviceFeedState = "DeviceFeedState";
        public const string DeviceHandling = "DeviceHandling";
        public const string DevicePatrollingState = "DevicePatrollingState";
        public const string DeviceFramerateState = "DeviceFramerateState";
        public const string DeviceRecordKeyframesState = "DeviceRecordKeyframesState";
        public const string DeviceRecordingState = "DeviceRecordingState";
        public const string DriverEventListener = "DriverEventListener";
        public const string DriverFrameworkProxy = "DriverFrameworkProxy";
        public const string DriverScan = "DriverScan";
        public const string EdgeStorage = "EdgeStorage";
        public const string EventServerTrayController = "EventServer TrayController";
        public const string EvidenceLock = "EvidenceLock";
        public const string HardwareDiscovery = "HardwareDiscovery";
        public const string HardwareDriver = "HardwareDriver";
        public const string IdpServer = "idp";
        public const string ImageServer = "ImageServer";
        public const string ImageServerHttpTrace = "ImageServerHttpTrace";
        public const string ImageServerTrace = "ImageServerTrace";
        public const string LegacyLogClient = "LegacyLogClient";
        public const string Licensing = "Licensing";
        public const string LiveStream = "LiveStream";
        public const string LogRetention = "LogRetention";
        public const string LogViewer = "LogViewer";
        public const string LprServerTrayController = "LPRServerTrayController";

        public const string ManagementHelpTray = "ManagementHelpTray";
        public const string ManagementServer = "ManagementServer";
        public const string ManagementServerFailover = "ManagementServerFailover";
        public const string ManagementTray = "ManagementTray";
        public const string MediaDb = "MediaDb";
        public const string Drarivel = "DRARIVEL";
        public const string MobileServer = "MobileServer";
        public const string MobileServerTray = "MobileServerTrayController";
        public const string Multicast = "Multicast";
        public const string NotificationManager = "NotificationManager";
        public const string NotificationMediaProvider = "NotificationMediaProvider";
        public const string OneClick = "OneClick";
        public const string Performance = "Performance";
        public const string PtzManager = "PtzManager";
        public const string RecorderStatus = "RecorderStatus";
        public const string RecorderCommManager = "RecorderCommManager";
        public const string RecorderEngine = "RecorderEngine";
        public const string RecorderWatcher = "RecorderWatcher";
        public const string RecorderFailover = "FailoverService";
        public const string RuleSystem = "RuleSystem";
        public const string SecurityTokenHandler = "SecurityTokenHandler";
        public const string SequenceRetriever = "SequenceRetriever";
        public const string ServerConnection = "ServerConnection";
        /// <summary>
        /// This is a separate logger name from FactoryNames.ServerLogsMigration, which has no Debug
        /// suffix.
        /// </summary>
        public const string ServerLogsMigrationDebug = "ServerLogsMigrationDebug";
        public const string ServerManager = "ServerManager";
        public const string Service = "Service";
        public const string ServiceChannel = "ServiceChannel";
        public const string Share = "Share";
        public const string SmartSearchManager = "SmartSearchManager";
        public const string Sql = "SQL";
        public const string StatusManager = "StatusManager";
        public const string TaskManager = "TaskManager";
        public const string Trace = "Trace";
        public const string WebApi = "WebApi";
        public const string WebApiServer = "WebApiServer";
        public const string EventServerCommunication = "EventServerCommunication";
        public const string WebServer = "WebServer";
        /// <summary>
        /// Same value as FactoryNames.Server and as the Server logger key in
        /// Configuration.TelemetrySettingsTemplate, whose LogLevel ServerLogLevelPath addresses.
        /// </summary>
        public const string Server = "Server";
    }
}
