/*
 * Holds the fixed names, ports, URL paths and JSON templates for laying out telemetry settings on
 * disk and building logging configuration. Defaults carries file and directory names plus the
 * parts of export endpoints. Configuration carries two templates and the token strings that appear
 * inside them, so a caller can swap each token for a real value before writing the JSON.
 */
namespace VideoOS.Common.Constants.Telemetry
{
    public static class Defaults
    {
        public const string LogDirName = "Logs";
        public const string SettingsDirName = "TelemetrySettings";
        public const string ConfigFileName = "TelemetrySettings.json";
        public const string ServerLogSettingsFileName = "ServerLogSettings.json";
        /// <summary>
        /// Unlike the const members around them, these ports are static readonly, so their values
        /// are read from this assembly at run time instead of being copied into callers at compile
        /// time. 4318 is the usual OTLP over HTTP port and 3100 the usual Loki port.
        /// </summary>
        public static readonly int OtlpHttpPort = 4318;
        public static readonly int LokiPort = 3100;
        public const string OtlpLogsUrlPath = "/v1/logs";
        public const string ApiGatewayOtlpLogsUrlPath = "/API/serverlogs/v1";
        public const string LokiOtlpUrlPath = "/otlp";

        public const string FilterLogTypeKey = "FilterLogType";
        public const string VictoriaDirName = "VictoriaLogs";
        public const string VictoriaAuditLogFilename = "VictoriaLogsConfig_Audit.json";
        public const string VictoriaSysLogFilename = "VictoriaLogsConfig_System.json";
        public const string VictoriaRuleLogFilename = "VictoriaLogsConfig_Rule.json";
    }

    public static class Configuration
    {
        /// <summary>
        /// Each placeholder constant equals the literal token embedded in one template below:
        /// OtelEndpointPlaceholder in TelemetrySettingsTemplate and LogLanguagePlaceholder in
        /// ServerLogSettingsTemplate. Replacing that text in the template string fills the value
        /// in.
        /// </summary>
        public const string LogLanguagePlaceholder = "LogLanguagePlaceholder";
        public const string OtelEndpointPlaceholder = "OtelEndpointPlaceholder";
        /// <summary>
        /// Dotted path to the Server logger's LogLevel inside TelemetrySettingsTemplate, where it
        /// starts as None.
        /// </summary>
        public const string ServerLogLevelPath = "LogConfiguration.Loggers.Server.LogLevel";
        /// <summary>
        /// This is a verbatim string, so each doubled quote becomes one quote and backslashes stay
        /// literal. The JSON escape \\ then decodes to a single backslash, which gives NLog the
        /// layout HH\:mm\:ss with its colons escaped. Debug logs archive above 20,000,000 bytes and
        /// IdentityServer logs above 10,000,000.
        /// </summary>
        public static readonly string TelemetrySettingsTemplate = @"{
  ""LogConfiguration"": {
    ""Exporters"": {
      ""NLOG-Debug"": {
        ""targets"": {
          ""allfile"": {
            ""archiveFileName"": ""Archive/${logger}.{#}.log"",
            ""archiveNumbering"": ""Rolling"",
            ""fileName"": ""${logger}.log"",
            ""layout"": ""${date:format=yyyy-MM-dd HH\\:mm\\:ss.fffzzz} [${threadid:padding=6}] ${level:uppercase=true:padding=-10} - ${message}${onexception:inner= ${exception:format=ToString}}"",
            ""ArchiveAboveSize"": 20000000,
            ""MaxArchiveDays"": 14,
            ""MaxArchiveFiles"": 28,
            ""type"": ""File""
          }
        },
        ""rules"": [
          {
            ""logger"": ""*"",
            ""writeTo"": ""allfile""
          }
        ]
      },
      ""NLOG-IDP"": {
        ""targets"": {
          ""allfile"": {
            ""archiveFileName"": ""Archive/idp.{#}.log"",
            ""archiveNumbering"": ""Rolling"",
            ""fileName"": ""idp.log"",
            ""layout"": ""${date:format=yyyy-MM-dd HH\\:mm\\:ss.fffzzz} [${threadid:padding=6}] ${level:uppercase=true:padding=-10} - ${message}${onexception:inner= ${exception:format=ToString}}"",
            ""deleteOldFileOnStartup"": false,
            ""ArchiveAboveSize"": 10000000,
            ""MaxArchiveDays"": 14,
            ""MaxArchiveFiles"": 28,
            ""type"": ""File""
          }
        },
        ""rules"": [
          {
            ""logger"": ""*"",
            ""writeTo"": ""allfile""
          }
        ]
      },
      ""OpenTelemetry-Server"": {
        ""Endpoint"": ""OtelEndpointPlaceholder""
      },
      ""OpenTelemetry-ServerLogsMigration"": {
        ""Endpoint"": ""http://localhost:4317/v1/logs""
      }
    },
    ""Loggers"": {
      ""Default"": {
        ""LogLevel"": ""Information"",
        ""Exporters"": [ ""NLog-Debug"" ]
      },
      ""IdentityServer"": {
        ""LogLevel"": ""Information"",
        ""LogLevels"": [
          { ""LoggerName"": ""Microsoft"", ""LogLevel"": ""Warning"" }
        ],
        ""Exporters"": [ ""NLog-IDP"" ]
      },
      ""Server"": {
        ""LogLevel"": ""None"",
        ""Exporters"": [ ""OpenTelemetry-Server"" ]
      },
      ""ServerLogsMigration"": {
        ""LogLevel"": ""Trace"",
        ""Exporters"": [ ""OpenTelemetry-ServerLogsMigration"" ]
      }
    }
  }
}
";
        public static readonly string ServerLogSettingsTemplate = @"{
  ""LogLanguage"": ""LogLanguagePlaceholder""
}
";
    }
}
