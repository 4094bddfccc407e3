/*
 * Lets REST clients write entries into the server's audit and system log and read that log's
 * current settings. ServerLogsController.Post gathers the caller's name claim and host address,
 * then DeserializeAndLog parses the optional level and maps the JSON fields to localized log
 * items. ServerLogsSettingsController.Get reports the lowest enabled log level and the logger's
 * culture name.
 */
using System;
using System.Collections.Generic;
using System.Security.Claims;
using System.Web;
using System.Net.Http;
using System.Web.Http;
using VideoOS.Common.ServerLog;
using VideoOS.Common.ServerLog.Properties;
using VideoOS.Common.Telemetry;
using ILocalizedLogger = VideoOS.Utilities.Telemetry.ILocalizedLogger;
using static VideoOS.Utilities.Telemetry.ILoggerExtensions;
using VideoOS.Management.Server.Logging;
using VideoOS.Management.Server.ConfigurationApi;
using VideoOS.Server.ConfigurationAPI;
using System.Diagnostics;
using VideoOS.Server.ConfigurationAPI.Messages;
using VideoOS.Management.Server.Services;
using Microsoft.Extensions.Logging;
using VideoOS.ConfigurationAPI;
using Newtonsoft.Json.Linq;
using VideoOS.Management.Server.Items;

namespace VideoOS.Management.Server.RestApi
{
    using LogResources = VideoOS.Common.Integration.Properties.LogDefinitions;
    using LogItem = VideoOS.Utilities.Telemetry.LogItem;

    /// <summary>
    /// The route has no id segment, and the controller handles only POST.
    /// </summary>
    [Route("api/serverLogs")]
    public class ServerLogsController : ApiController
    {
        /// <summary>
        /// Produces the per-request context that supplies the logging service; it is set once in
        /// the constructor.
        /// </summary>
        private readonly IRestApiRequestContextFactory _requestContextFactory;

        public ServerLogsController() : this(new RestApiRequestContextFactory())
        {
        }

        internal ServerLogsController(IRestApiRequestContextFactory requestContextFactory)
        {
            _requestContextFactory = requestContextFactory;
        }

        /// <summary>
        /// JSON property names read from the posted log entry.
        /// </summary>
        internal const string JsonField_LogType = "logType";
        internal const string JsonField_LogLevel = "logLevel";
        internal const string JsonField_LogEntryID = "logEntryID";
        internal const string JsonField_ResourceID = "resourceID";
        internal const string JsonField_ResourceName = "resourceName";
        internal const string JsonField_ResourceLocation = "resourceLocation";
        internal const string JsonField_ResourceType = "resourceType";
        internal const string JsonField_AuditType = "auditType";
        internal const string JsonField_AccessGranted = "accessGranted";
        internal const string JsonField_Description = "description";

        [HttpPost]
        public IHttpActionResult Post([FromBody] JObject postContent)
        {
            using (var requestContext = _requestContextFactory.GetRequestContext(Request))
            {
                var aasLoggingService = requestContext.GetService<AuditAndSystemLoggingService>();
                var serverLogger = aasLoggingService.Logger;
                
                // Takes the "name" claim when the user is a ClaimsPrincipal, which gives null if
                // the claim is missing, and an empty string otherwise.
                var userName = User is ClaimsPrincipal principal ? principal.FindFirst("name")?.Value : string.Empty;
                // The client address is read from the current HttpContext rather than from the Web
                // API request.
                var locationIPAddress = HttpContext.Current.Request.UserHostAddress;

                DeserializeAndLog(serverLogger, postContent, userName, locationIPAddress);
                return Ok();
            }
        }

        /// <summary>
        /// The severity is parsed before Log is called, so an invalid level throws before anything
        /// is written. The log items are built inside the callback that is passed to Log.
        /// </summary>
        internal static void DeserializeAndLog(ILocalizedLogger serverLogger, JObject content, string userName, string locationIPAddress)
        {
            // Interpret the severity as defined by the caller and if not specified or invalid then default to Information.
            var severityRequested = JObjectUtil.GetStringValue(content, JsonField_LogLevel, true);
            var severity = LogLevel.Information;
            // Parsing ignores case and accepts any LogLevel name, so "warning" gives Warning. An
            // absent or empty value keeps Information.
            if (!string.IsNullOrEmpty(severityRequested) &&
                !Enum.TryParse<LogLevel>(severityRequested, true, out severity))
            {
                throw new ArgumentException($"Invalid value specified for {JsonField_LogLevel}, must be one of Trace, Debug, Information, Warning, Error, Critical, None");
            }

            serverLogger.Log(severity, c =>
            {
                // logType, logEntryID and description are read without the optional flag, while
                // every other field may be absent and is replaced by an empty string.
                return new[]
                {
                    # region Required properties
                    new LogItem(LogResources.Field_LogType, JObjectUtil.GetStringValue(content, JsonField_LogType)),
                    new LogItem(LogResources.Field_LogEntryId, JObjectUtil.GetStringValue(content, JsonField_LogEntryID)),
                    // All the following properties are allowed to be empty string or null (for 'not set')
                    new LogItem(LogResources.Field_ResourceId, JObjectUtil.GetStringValue(content, JsonField_ResourceID, true) ?? string.Empty), // allowed to be null, we will use empty string instead
                    new LogItem(LogResources.Field_ResourceName, JObjectUtil.GetStringValue(content, JsonField_ResourceName, true) ?? string.Empty), // allowed to be null, we will use empty string instead
                    new LogItem(LogResources.Field_ResourceLocation, JObjectUtil.GetStringValue(content, JsonField_ResourceLocation, true) ?? string.Empty), // allowed to be null, we will use empty string instead
                    new LogItem(LogResources.Field_ResourceType, JObjectUtil.GetStringValue(content, JsonField_ResourceType, true) ?? string.Empty), // allowed to be null, we will use empty string instead
                    new LogItem(LogResources.Field_LocationIPAddress, locationIPAddress ?? string.Empty), // allowed to be null, we will use empty string instead
                    new LogItem(LogResources.Field_UserName, userName),
                    new LogItem(LogResources.Field_AuditType, JObjectUtil.GetStringValue(content, JsonField_AuditType, true) ?? string.Empty),   // allowed to be null, we will use empty string instead
                    new LogItem(LogResources.Field_AccessGranted, JObjectUtil.GetStringValue(content, JsonField_AccessGranted, true) ?? string.Empty), // allowed to be null
                    new LogItem(LogResources.Field_Description, JObjectUtil.GetStringValue(content, JsonField_Description)),
                    # endregion
                };
            });
        }
    }

    /// <summary>
    /// Read-only view of the audit and system logger's current configuration.
    /// </summary>
    [Route("api/serverLogsSettings")]
    public class ServerLogsSettingsController : ApiController
    {
        private readonly IRestApiRequestContextFactory _requestContextFactory;

        public ServerLogsSettingsController() : this(new RestApiRequestContextFactory())
        {
        }

        /// <summary>
        /// The constructor is private, so the parameterless one is the only way to create this
        /// controller.
        /// </summary>
        private ServerLogsSettingsController(IRestApiRequestContextFactory requestContextFactory)
        {
            _requestContextFactory = requestContextFactory;
        }

        internal const string JsonField_LogLevels = "logLevel";
        internal const string JsonField_Culture = "culture";

        [HttpGet]
        public IHttpActionResult Get(string pathId = null)
        {
            var response = new Dictionary<string, dynamic>();
            using (var requestContext = _requestContextFactory.GetRequestContext(Request))
            {
                var aasLoggingService = requestContext.GetService<AuditAndSystemLoggingService>();
                var serverLogger = aasLoggingService.Logger;
                // LowestEnabledLogLevel is the most verbose level still enabled, reported by its
                // enum name, for example "Information".
                var logLevel = serverLogger.BaseLogger.LowestEnabledLogLevel().ToString();
                var culture = serverLogger.Culture.Name;
                // The anonymous object is serialized as an object with logLevel and culture
                // properties.
                var response2 = new
                {
                    logLevel,
                    culture
                };
                return Ok(response2);
            }
        }
    }

}
