using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using VideoOS.LogServer.Communication;
using VideoOS.LogServer.Communication.LogReaderServiceReference;
using VideoOS.LogServer.Communication.Readers;
using VideoOS.Platform.JsonHandling;
using VideoOS.Platform.Login;
using VideoOS.Platform.Proxy.RestApi;
using VideoOS.Platform.SDK.Log;
using LogLevel = Microsoft.Extensions.Logging.LogLevel;

namespace VideoOS.Platform.Common.Logging
{
    /// <summary>
    /// Provides access to the Log Client (Log Service) API.
    /// </summary>
    internal class LogClientHandler : ILogClientHandler
    {
        private VideoOS.Log.LogClient _logClient;
        private ILogReader _logClientReader;

        private readonly string _culture;
        private readonly LoginSettings _loginSettings;
        private Uri _apiGatewayUri;
        /// <summary>
        /// Null until the first successful fetch; failures are not cached, so every call after a
        /// failure asks the gateway again.
        /// </summary>
        private (LogLevel LogLevel, string Culture)? _serverLogSettings;
        private static (LogLevel LogLevel, string Culture) NoServerLogSettings = (LogLevel.None, string.Empty);

        /// <summary>
        /// Initializes a new instance of the <see cref="LogClientHandler"/> class.
        /// </summary>
        /// <param name="loginSettings">The login settings.</param>
        /// <param name="culture">The culture.</param>
        /// <param name="serverId">The server id.</param>
        public LogClientHandler(LoginSettings loginSettings, string culture, ServerId serverId)
        {
            // Falls back to the cache when no login settings are given; serverId is dereferenced
            // here before the null check below, so a null serverId throws here.
            _loginSettings = loginSettings ?? LoginSettingsCache.GetLoginSettings(serverId.Id);
            _culture = culture;

            if (serverId != null)
            {
                _logClientReader = LogReaderFactory.Create(new VideoOS.Platform.SDK.Log.Logger(), serverId);
            }
            else
            {
                _logClientReader = LogReaderFactory.Create(new VideoOS.Platform.SDK.Log.Logger());
            }
        }

        /// <summary>
        /// This should exist only until BM no longer communicates on the back of LogClient, but on LogHandler.
        /// </summary>
        private VideoOS.Log.LogClient LogClient
        {
            get
            {
                if (_logClient == null)
                {
                    // The internal client is only enabled when the server reports no log level, so
                    // entries go to one of the two paths rather than both.
                    VideoOS.Log.LogClientInternal.Enabled = GetServerLogSettings().LogLevel == LogLevel.None;
                    _logClient = new VideoOS.Log.LogClient(_culture);
                }

                return _logClient;
            }
        }

        /// <summary>
        /// Copy of <see cref="VideoOS.Log.LogClient.SetUserId(string)"/> </summary>
        public void SetUserId(string userName)
        {
            LogClient.SetUserId(userName);
        }

        /// <summary>
        /// Copy of <see cref="VideoOS.Log.LogClient.UploadCultureFile(string, bool, bool)"/> </summary>
        public bool UploadCultureFile(string fileName, bool forceupload, bool asynchronous)
        {
            return LogClient.UploadCultureFile(fileName, forceupload, asynchronous);
        }

        /// <summary>
        /// Copy of <see cref="VideoOS.Log.LogClient.GetColumnValues(string, string, string, string, int, int, out ArrayList)"/> </summary>
        public int GetColumnValues(string column, string culture, string table, string filter, int page, int pagesize, out ArrayList result)
        {
            return LogClient.GetColumnValues(column, culture, table, filter, page, pagesize, out result);
        }

        /// <summary>
        /// Copy of <see cref="VideoOS.Log.LogClient.GetLogMessages(string, string, int, int, out ArrayList, out ArrayList)"/> </summary>
        public void GetLogMessages(string query, string culture, int page, int pagesize, out ArrayList result, out ArrayList names)
        {
            LogClient.GetLogMessages(query, culture, page, pagesize, out result, out names);
        }

        /// <summary>
        /// This should exist only until BM no longer communicates on the back of LogClient, but on LogHandler.
        /// </summary>
        /// <param name="token"></param>
        /// <param name="objectType"></param>
        /// <param name="objectId"></param>
        /// <param name="objectName"></param>
        /// <param name="objectLocationId"></param>
        /// <param name="objectLocationName"></param>
        /// <param name="timestamp"></param>
        /// <param name="version"></param>
        /// <param name="application"></param>
        /// <param name="component"></param>
        /// <param name="module"></param>
        /// <param name="group"></param>
        /// <param name="category"></param>
        /// <param name="status"></param>
        /// <param name="severity"></param>
        /// <param name="messageId"></param>
        /// <param name="messageText"></param>
        /// <param name="messageCulture"></param>
        /// <param name="variables"></param>
        /// <param name="fields"></param>
        public void LogWrite(string token, string objectType, string objectId, string objectName, string objectLocationId, string objectLocationName, DateTime timestamp, string version, string application,
            string component, string module, string group, string category, string status, string severity, string messageId, string messageText, string messageCulture, Hashtable variables, List<VideoOS.Log.LogMessageUserField> fields)
        {
            LogClient.LogWrite(token, objectType, objectId, objectName, objectLocationId, objectLocationName, timestamp, version, application,
                                         component, module, group, category, status.ToClientStatus(), severity.ToClientSeverity(), messageId, messageText, messageCulture, variables, fields);
        }

        /// <summary>
        /// This should exist only until BM no longer communicates on the back of LogClient, but on LogHandler.
        /// </summary>
        public void Dispose()
        {
            ((VideoOS.Log.LogClientInternal)_logClient)?.Dispose();
        }

        /// <summary>
        /// Read types of logs that exist in the log service
        /// </summary>
        /// <returns>Array containing a list of available log types.</returns>
        public ArrayList ReadGroups()
        {
            // Fixed list; the server is not asked, and Event is not offered although
            // GetLocalizedLogType knows it.
            return new ArrayList() { "System", "Audit", "Rules" };
        }

        /// <summary>
        /// Read number of entries in the log for a specific type of log
        /// </summary>
        /// <param name="group">log type to retrieve</param>
        /// <param name="beginTime"></param>
        /// <param name="endTime"></param>
        /// <returns>Total number of log entries in the specified log group</returns>
        public long GetCount(string group, DateTime beginTime, DateTime endTime)
        {
            var queryFilters = new QueryFilters
            {
                LogType = group.ToLogReaderLogType(),
                FromTime = beginTime,
                ToTime = endTime
            };

            // Starting a query session is how the reader produces a total, so each count call
            // opens a new session; Wait rethrows failures wrapped in AggregateException.
            Task.Run(async () =>
                await _logClientReader.StartQuerySessionAsync(queryFilters, _culture)).Wait();

            return _logClientReader.TotalLoglinesCount;

        }

        /// <summary>
        /// Read log entries
        /// </summary>
        /// <param name="page">batch of logs to return</param>
        /// <param name="result">Array, each entry will contain a single log entry. Each log entry will contain an array with log information</param>
        /// <param name="names">Array log information names</param>
        /// <param name="group">log group to retrieve</param>
        public void ReadLogs(int page, out ArrayList result, out ArrayList names, string group)
        {
            // A window of 20 years either side of now stands in for an unbounded time range.
            ReadLogs(page, out result, out names, group, DateTime.UtcNow.AddYears(-20), DateTime.UtcNow.AddYears(20));
        }

        /// <summary>
        /// Read log entries
        /// </summary>
        /// <param name="page">batch of logs to return</param>
        /// <param name="result">Array, each entry will contain a single log entry. Each log entry will contain an array with log information</param>
        /// <param name="names">Array log information names</param>
        /// <param name="group">log group to retrieve</param>
        /// <param name="beginTime"></param>
        /// <param name="endTime"></param>
        public void ReadLogs(int page, out ArrayList result, out ArrayList names, string group, DateTime beginTime, DateTime endTime)
        {
            var queryFilters = new QueryFilters
            {
                LogType = group.ToLogReaderLogType(),
                FromTime = beginTime,
                ToTime = endTime
            };

            // Changing  name list for the result from ReadLogs. 
            names = BuildColumnNames(group);

            // Must be set before the offset below, which is derived from it.
            _logClientReader.BatchSize = 1000;

            //To be backwards compatible: sync call to async initialization
            Task.Run(async () =>
                await _logClientReader.StartQuerySessionAsync(queryFilters, _culture)).Wait();

            // Pages are 1-based: page 1 gives offset 0, page 3 gives 2000; page 0 or less gives a
            // negative offset.
            int offset = ((page - 1) * _logClientReader.BatchSize);
            switch (queryFilters.LogType)
            {
                case LogServer.Communication.LogReaderServiceReference.LogType.Audit:
                    var auditLoglines = Task.Run(async () =>
                        await _logClientReader.FetchAuditLoglinesAsync(offset)
                    );
                    result = BuildResults(auditLoglines.Result, offset);
                    break;
                case LogServer.Communication.LogReaderServiceReference.LogType.Rule:
                    var ruleLoglines = Task.Run(async () =>
                        await _logClientReader.FetchRuleLoglinesAsync(offset)
                    );
                    result = BuildResults(ruleLoglines.Result, offset);
                    break;
                case LogServer.Communication.LogReaderServiceReference.LogType.System:
                    var systemLoglines = Task.Run(async () =>
                        await _logClientReader.FetchSystemLoglinesAsync(offset)
                    );
                    result = BuildResults(systemLoglines.Result, offset);
                    break;
                // Any group that maps to another log type is read as the system log.
                default:
                    var defaultLoglines = Task.Run(async () =>
                        await _logClientReader.FetchSystemLoglinesAsync(offset)
                    );
                    result = BuildResults(defaultLoglines.Result, offset);
                    break;
            }
        }

        /// <summary>
        /// Static method for column names
        /// </summary>
        /// <param name="group"></param>
        /// <returns></returns>
        private static ArrayList BuildColumnNames(string group)
        {
            switch (group.ToLogReaderLogType())
            {
                case LogServer.Communication.LogReaderServiceReference.LogType.Audit:
                    return new ArrayList() { "Local time", "Message text", "Permission", "Category", "Source type", "Source name", "User", "User location" };
                case LogServer.Communication.LogReaderServiceReference.LogType.Rule:
                    return new ArrayList() { "Local time", "Message text", "Category", "Source type", "Source name", "Event type", "Rule name", "Service name" };
                default:
                    return new ArrayList() { "Log level", "Local time", "Message text", "Category", "Source type", "Source name", "Event type" };
            }
        }

        /// <summary>
        /// Static method for building audit results
        /// </summary>
        /// <param name="loglines"></param>
        /// <param name="offset"></param>
        /// <returns></returns>
        private static ArrayList BuildResults(IEnumerable<LogServer.Communication.LogReaderServiceReference.AuditLogline> loglines, int offset)
        {
            ArrayList result = new ArrayList();
            // The first column of every row is its absolute position across pages, e.g. 1000 to
            // 1999 for page 2, so rows hold one more value than the names list.
            var log_offset = offset;
            foreach (var item in loglines)
            {
                ArrayList row = new ArrayList {
                    log_offset.ToString(CultureInfo.InvariantCulture),
                    item.ClientTimestampUtc.ToLocalTime().ToString(CultureInfo.InvariantCulture),
                    item.MessageText,
                    item.PermissionType.ToString(),
                    item.Category,
                    item.SourceType,
                    item.SourceName,
                    item.User,
                    item.UserLocation
                    };
                result.Add(row);
                log_offset++;
            }
            return result;
        }

        /// <summary>
        /// Static method for building system log results
        /// </summary>
        /// <param name="loglines"></param>
        /// <param name="offset"></param>
        /// <returns></returns>
        private static ArrayList BuildResults(IEnumerable<LogServer.Communication.LogReaderServiceReference.SystemLogline> loglines, int offset)
        {
            ArrayList result = new ArrayList();
            var log_offset = offset;
            foreach (var item in loglines)
                {
                    ArrayList row = new ArrayList {

                        log_offset.ToString(CultureInfo.InvariantCulture),
                        item.LogLevel.ToString(),
                        item.ClientTimestampUtc.ToLocalTime().ToString(CultureInfo.InvariantCulture),
                        item.MessageText,
                        item.Category,
                        item.SourceType,
                        item.SourceName,
                        item.EventType
                    };
                    result.Add(row);
                    log_offset++;
                }
            return result;
        }

        /// <summary>
        /// Static method for building rule log results
        /// </summary>
        /// <param name="loglines"></param>
        /// <param name="offset"></param>
        /// <returns></returns>
        private static ArrayList BuildResults(IEnumerable<LogServer.Communication.LogReaderServiceReference.RuleLogline> loglines, int offset)
        {
            ArrayList result = new ArrayList();
            var log_offset = offset;
            foreach (var item in loglines)
            {
                ArrayList row = new ArrayList {
                    log_offset.ToString(CultureInfo.InvariantCulture),
                    item.ClientTimestampUtc.ToLocalTime().ToString(CultureInfo.InvariantCulture),
                    item.MessageText,
                    item.Category,
                    item.SourceType,
                    item.SourceName,
                    item.EventType,
                    item.RuleName,
                    item.ServiceName
                    };
                result.Add(row);
                log_offset++;
            }
            return result;
        }

        /// <summary>
        /// Returns the Api Gateway URI, but don't use 'LoginSettings.ApigatewayUri' for this as that might not always be up-to-date.
        /// </summary>
        private string ApiGatewayUri
        {
            get
            {
                if (_apiGatewayUri == null)
                {
                    _apiGatewayUri = WellKnownInformation.GetApiGatewayUri(_loginSettings);
                }

                return _apiGatewayUri.ToString();
            }
        }

        /// <summary>
        /// Add a log to serverlogs.
        /// </summary>
        /// <param name="logType">Types of logs.</param>
        /// <param name="filterLogType">Types of logs in the standard language.</param>
        /// <param name="logEntryId">Audit message code.</param>
        /// <param name="resourceType">This name must be provided by the server.</param>
        /// <param name="resourceName">The name of the affected item passed as parameter. E.g. name of the camera in a logical tree.</param>
        /// <param name="auditType">e.g. Granted/Denied</param>
        /// <param name="description">A text description of the event that takes place</param>
        /// <param name="parameters">A table of parameters and their values.</param>
        /// <param name="accessGranted">The access rights</param>
        public void ServerLogger(string logType, string filterLogType, string logEntryId, string resourceType, string resourceName, string resourceLocation, string auditType, string description, Dictionary<string, string> parameters, string accessGranted)
        {
            string msg = description;
            if (parameters != null)
            {
                // Null values are skipped so their {name} placeholders remain in the formatted
                // text instead of disappearing.
                foreach (var kv in parameters.Where(p => p.Value != null))
                {
                    var pattern = "{" + kv.Key + "}";
                    msg = msg.Replace(pattern, kv.Value);
                }
            }

            var serlogRequest = JsonSerializer.Serialize(new
            {
                LogType = logType,
                FilterLogType = filterLogType,
                LogLevel = "Information",
                LogEntryId = logEntryId,
                MessageText = description,
                ResourceName = resourceName,
                ResourceLocation = resourceLocation,
                ResourceType = resourceType,
                AuditType = auditType,
                AccessGranted = accessGranted,
                FormattedMessageText = msg
            });

            string loggingUrl = "/serverlogs";
            try
            {
                using (var client = new HttpClient())
                {
                    client.DefaultRequestHeaders.Accept.Clear();
                    client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                    // The bearer token is read on every call, so a refreshed identity token is
                    // used without rebuilding this handler.
                    client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", _loginSettings.IdentityTokenCache.Token);

                    using (var request = new StringContent(serlogRequest, Encoding.UTF8, "application/json"))
                    {
                        // Blocks until the gateway answers; a non-success status throws and is
                        // then swallowed below, so a failed forward never reaches the caller.
                        client.PostAsync(ApiGatewayUri + loggingUrl, request).ConfigureAwait(false).GetAwaiter().GetResult().EnsureSuccessStatusCode();
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        public (LogLevel LogLevel, string Culture) GetServerLogSettings()
        {
            // Only a successful response is cached; from then on the server settings are read once
            // per handler.
            if (_serverLogSettings.HasValue)
            {
                return _serverLogSettings.Value;
            }

            string url = "/serverLogsSettings";
            try
            {
                using (var client = new HttpClient())
                {
                    client.DefaultRequestHeaders.Accept.Clear();
                    client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                    client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", _loginSettings.IdentityTokenCache.Token);
                    var task = client.GetAsync(ApiGatewayUri + url).ConfigureAwait(false);
                    using (var response = task.GetAwaiter().GetResult())
                    {
                        // A missing body or non-200 status means no server logging, without
                        // caching that result.
                        if (response.Content == null || response.StatusCode != HttpStatusCode.OK)
                        {
                            return NoServerLogSettings;
                        }

                        ElementList responseJson = new JsonReader(response.Content.ReadAsStringAsync().ConfigureAwait(false).GetAwaiter().GetResult()).Parse();
                        // A missing or unrecognised logLevel string becomes None, which turns off
                        // the gateway path and enables the internal client.
                        if (!Enum.TryParse<LogLevel>(responseJson.GetStringElementValue("logLevel"), out var logLevel))
                        {
                            logLevel = LogLevel.None;
                        }

                        var culture = responseJson.GetStringElementValue("culture");

                        _serverLogSettings = (logLevel, culture);
                        return _serverLogSettings.Value;
                    }
                }
            }
            catch (Exception)
            {
                return NoServerLogSettings;
            }
        }
    }
}
