using System;
using System.Collections;
using System.Collections.Generic;
using static System.Environment;

namespace VideoOS.Platform.Common.Logging
{
    /// <summary>
    /// Provide access to log functions implemented in the log service
    /// </summary>
    public class LogClient : Log.LogClient
    {
        /// <summary>
        /// Null when built with the parameterless constructor; every use falls back to the global
        /// Configuration and login settings cache in that case.
        /// </summary>
        private UserContext _userContext;
        public override bool Initialized => true;

        private readonly object _lock = new object();

        private readonly List<Log.LogMessageDictionary> _allMessages = new List<Log.LogMessageDictionary>();

        private readonly Dictionary<Guid, LogClientManager> _logClientManagers = new Dictionary<Guid, LogClientManager>();

        /// <summary>
        /// Culture stamped on every written entry and passed to each new LogClientManager;
        /// SetCulture does not reach managers that already exist.
        /// </summary>
        private string _culture = "en-US";

        private const string FieldTypeString = "string";
        private const string FieldTypeEnum = "enum";

        public LogClient() { }

        /// <summary>
        /// Convert logclient to support UserContext as parameter on constructor
        /// </summary>
        /// <param name="userContext"></param>
        public LogClient(UserContext userContext)
        {
            _userContext = userContext;
        }

        public override void SetCulture(string culture)
        {
            this._culture = culture;
        }

        public override void RegisterDictionary(Log.LogMessageDictionary logMessageDictionary)
        {
            if (logMessageDictionary == null)
            {
                throw new ArgumentNullException("logMessageDictionary");
            }
            // One lock guards both the dictionary list and the manager map, so a manager created
            // concurrently cannot miss a dictionary registered at the same moment.
            lock (_lock)
            {
                // Check if dictionary already registered
                foreach (Log.LogMessageDictionary dictionary in _allMessages)
                {
                    // Identity is Application plus Version plus Culture; a second registration
                    // with the same triple is silently ignored even if its messages differ, and
                    // Component plays no part.
                    if (dictionary.Application == logMessageDictionary.Application && dictionary.Version == logMessageDictionary.Version && dictionary.Culture == logMessageDictionary.Culture)
                    {
                        return;
                    }
                }
                _allMessages.Add(logMessageDictionary);

                // Existing managers get the new dictionary here; managers created later receive
                // the whole list in LookupLogClient instead.
                foreach (LogClientManager client in _logClientManagers.Values)
                {
                    client.AddLogDictionary(logMessageDictionary);
                }
            }
        }

        /// <summary>
        /// Create a log entry in the server's audit log.
        /// A registered LogMessageDictionary with the Application and Component names and a LogMessage with the id must exists.
        /// The resource type is also retrieved from LogMessageDictionary.
        /// For the action string, the LogMessage with the id is picked up, but if a corresponding LogMessage with the id and the suffix: _" + state is found,
        /// that message will be picked up. The state parameter can for example be: Granted or Denied.
        /// </summary>
        /// <param name="application">The application in the source.</param>
        /// <param name="component">The component in the source.</param>
        /// <param name="messageId">The id of the message to log. This id must correspond to a LogMessage in the LogMessageDictionary.</param>
        /// <param name="relatedItem">The Item that the audit log entry must be related to. If null is passed, the entry will be related to the MasterSite.</param>
        /// <param name="parameters">A dictionary with replacements of any parameters in the message, that can look like: {parameterName} in the message.</param>
        /// <param name="permissionState">State of a FQIDPermission given as the action of the audit message.</param>
        public override void AuditEntry(string application, string component, string messageId, Item relatedItem,
                                        Dictionary<string, string> parameters, string permissionState)
        {
            AddEntry(application, component, messageId, relatedItem, parameters, permissionState);
        }


        /// <summary>
        /// Create a log entry in the server's system log.
        /// A registered LogMessageDictionary with the Application and Component names and a LogMessage with the id must exists.
        /// The resource type is also retrieved from LogMessageDictionary.
        /// For the action string, the LogMessage with the id is picked up, but if a corresponding LogMessage with the id and the suffix: _" + state is found,
        /// that message will be picked up. The state parameter can for example be: Granted or Denied.
        /// </summary>
        /// <param name="application">The application in the source.</param>
        /// <param name="component">The component in the source.</param>
        /// <param name="messageId">The id of the message to log. This id must correspond to a LogMessage in the LogMessageDictionary.</param>
        /// <param name="relatedItem">The Item that the audit log entry must be related to. If null is passed, the entry will be related to the MasterSite.</param>
        /// <param name="parameters">A dictionary with replacements of any parameters in the message, that can look like: {parameterName} in the message.</param>
        public override void NewEntry(string application, string component, string messageId, Item relatedItem, Dictionary<string, string> parameters)
        {
            AddEntry(application, component, messageId, relatedItem, parameters, "");
        }

        /// <summary>
        /// Add a log message to the log.
        /// </summary>
        /// <param name="application"></param>
        /// <param name="component"></param>
        /// <param name="id">The message Id to add.</param>
        /// <param name="relatedItem"></param>
        /// <param name="parameters"></param>
        /// <param name="permissionState"></param>
        private void AddEntry(string application, string component, string id, Item relatedItem,
                              Dictionary<string, string> parameters, string permissionState)
        {
            try
            {
                // A null item means the entry is attached to the master site, read from the user
                // context configuration when one exists.
                if (relatedItem == null)
                {
                    relatedItem = (_userContext?.Configuration ?? VideoOS.Platform.Configuration.Instance).GetItem(EnvironmentManager.Instance.MasterSite);
                }
                LogClientManager logClientManager = LookupLogClient(relatedItem);
                var serverLogSettings = logClientManager.LogClient.GetServerLogSettings();
                // The dictionary is chosen for the server's culture, not _culture, while _culture
                // is still what LogWrite reports as the message culture.
                Log.LogMessageDictionary dictionary = logClientManager.CheckForUpload(application, component, serverLogSettings.Culture);

                Log.LogMessage logMessage;
                // An unknown message id, or no matching dictionary, logs a local diagnostic and
                // writes nothing to the server.
                if (dictionary != null && dictionary.LogMessages.TryGetValue(id, out logMessage))
                {
                    // Without a login token for the item's server nothing can be written, so the
                    // entry is dropped with a local diagnostic.
                    var loginSettings = _userContext?.GetLoginSettings(relatedItem.FQID) ?? Login.LoginSettingsCache.GetLoginSettings(relatedItem.FQID);
                    if (loginSettings != null)
                    {
                        string objectType = ConvertToObjectType(relatedItem.FQID.Kind);

                        // Copied into a Hashtable because LogWrite takes one; a null parameters
                        // dictionary gives an empty table rather than a failure.
                        Hashtable parameterTable = new Hashtable();
                        if (parameters != null)
                        {
                            foreach (string key in parameters.Keys)
                                parameterTable[key] = parameters[key];
                        }

                        List<VideoOS.Log.LogMessageUserField> personalDataList = new List<VideoOS.Log.LogMessageUserField>
                        {
                            new VideoOS.Log.LogMessageUserField { FieldName = "SourceType", Type = FieldTypeEnum, Value = "Application" },
                            new VideoOS.Log.LogMessageUserField { FieldName = "ResourceType", Type = FieldTypeEnum, Value = dictionary.ResourceType },
                            new VideoOS.Log.LogMessageUserField { FieldName = "ResourceId", Type = FieldTypeString,  Value = MachineName },
                            new VideoOS.Log.LogMessageUserField { FieldName = "ResourceName", Type = FieldTypeString,  Value = application },
                        };
                        // AccessGranted and AuditType are only added for a real permission state;
                        // NewEntry passes an empty string, so system entries never carry them, and
                        // "Default" is treated the same as none.
                        if (!string.IsNullOrEmpty(permissionState) && !"Default".Equals(permissionState, StringComparison.Ordinal))
                        {
                            personalDataList.Add(new VideoOS.Log.LogMessageUserField { FieldName = "AccessGranted", Type = FieldTypeEnum, Value = permissionState });
                            personalDataList.Add(new VideoOS.Log.LogMessageUserField { FieldName = "AuditType", Type = FieldTypeEnum, Value = logMessage.Category });
                        }

                        logClientManager.LogClient.LogWrite(
                            loginSettings.Token,
                            objectType,
                            relatedItem.FQID.ObjectId.ToString(),
                            relatedItem.Name,
                            dictionary.ResourceType,
                            MachineName,
                            DateTime.UtcNow,
                            dictionary.Version,
                            dictionary.Application,
                            dictionary.Component,
                            "",
                            logMessage.Group,
                            logMessage.Category,
                            logMessage.Status,
                            logMessage.Severity,
                            id,
                            logMessage.Message,
                            _culture,
                            parameterTable,
                            personalDataList
                        );

                        // The gateway endpoint is only called when the server reports a log level;
                        // a failed settings fetch yields None, so only the LogWrite call is made.
                        if (logClientManager.LogClient.GetServerLogSettings().LogLevel != Microsoft.Extensions.Logging.LogLevel.None)
                        {
                            // This copy into paramTable is not passed on; ServerLogger receives
                            // the original parameters dictionary.
                            var paramTable = new object[parameterTable.Count];
                            parameterTable.CopyTo(paramTable, 0);

                            logClientManager.LogClient.ServerLogger(GetLocalizedLogType(logMessage.Group), 
                                                                    logMessage.Group, 
                                                                    id, 
                                                                    dictionary.ResourceType, 
                                                                    relatedItem.Name, 
                                                                    MachineName, 
                                                                    logMessage.Category, 
                                                                    logMessage.Message,
                                                                    parameters,
                                                                    permissionState
                            );
                        }
                    }
                    else
                    {
                        EnvironmentManager.Instance.Log(true, @"LogClient", @"Unable to log messages on server, when not logged in");
                    }
                }
                else
                {
                    EnvironmentManager.Instance.Log(true, @"LogClient", @"Unable to find log message with id=" + id);
                }
            }
            catch (Exception ex)
            {
                EnvironmentManager.Instance.Log(true, @"LogClient", @"Exception: " + ex.Message);
            }
        }

        private LogClientManager LookupLogClient(Item relatedItem)
        {
            // Used as is unless the item is reported under an XPCORS server id.
            ServerId serverId = relatedItem.FQID.ServerId;

            // Handling remote clients in hierachy use case:
            // Ported items do not match on serverId of item, so searching for parent with different and using that as ServerId
            Item item = relatedItem;
            // Walks up parents until the server type is no longer XPCORS; if the root is reached
            // the last server id seen is kept, so the result may still be an XPCORS id.
            while (item.FQID.ServerId.ServerType == "XPCORS")
            {
                item = item.GetParent();
                if (item == null)
                    break;
                serverId = item.FQID.ServerId;
            }

            return LookupLogClient(serverId);
        }

        private LogClientManager LookupLogClient(ServerId serverId)
        {
            lock (_lock)
            {
                // Managers are cached per server Guid, so each server gets one connection for the
                // life of this client or until Close.
                if (!_logClientManagers.ContainsKey(serverId.Id))
                {
                    LogClientManager logClientManager = new LogClientManager(serverId, this._culture, _userContext?.GetLoginSettings(serverId));
                    // The manager is not cached on failure, so a later call retries the
                    // connection.
                    if (logClientManager.LogClient == null)
                        throw new DRARIVELException("Server not logged on");

                    // A new manager must receive every dictionary registered so far, or earlier
                    // registrations would be unknown to it.
                    logClientManager.AddRangeLogDictionary(_allMessages);
                    _logClientManagers.Add(serverId.Id, logClientManager);
                    return logClientManager;
                }
                return _logClientManagers[serverId.Id];
            }
        }

        /// <summary>
        /// Read available log categories.
        /// </summary>
        /// <returns>System.Collections.ArrayList with a list of available log categories.</returns>
        public override System.Collections.ArrayList ReadGroups(ServerId serverId)
        {
            return LookupLogClient(serverId).LogClient.ReadGroups();
        }

        /// <summary>
        /// Gets the total number of lines contained in a specific type of the log.
        /// </summary>
        /// <param name="serverId"></param>
        /// <param name="group">The category to look up for.</param>
        /// <param name="beginTime">Minimum time stamp. The logs returned will contain a time stamp newer than the given.</param>
        /// <param name="endTime">Maximum time stamp. The logs returned will contain a time stamp older than the given.</param>
        /// <returns>The number of lines in the given log category, that exists between the time stamps.</returns>
        public override long GetCount(ServerId serverId, string group, DateTime beginTime, DateTime endTime)
        {
            return LookupLogClient(serverId).LogClient.GetCount(group, beginTime, endTime);
        }

        /// <summary>
        /// Read a specific page of the log.
        /// </summary>
        /// <param name="serverId"></param>
        /// <param name="page">Specifies the log elements page to retrieve.</param>
        /// <param name="result">Output array with a list of log entries.</param>
        /// <param name="names">Output array with a list of title names of the log entry items.</param>
        /// <param name="group">The category to look up for.</param>
        public override void ReadLog(ServerId serverId, int page, out System.Collections.ArrayList result, out System.Collections.ArrayList names, string group)
        {
            LookupLogClient(serverId).LogClient.ReadLogs(page, out result, out names, group);
        }

        /// <summary>
        /// Read a specific page of the log, only logEntries within a given dateTime 
        /// </summary>
        /// <param name="serverId"></param>
        /// <param name="page">Specifies the log elements page to retrieve.</param>
        /// <param name="result">Output array with a list of log entries.</param>
        /// <param name="names">Output array with a list of title names of the log entry items.</param>
        /// <param name="group">The category to look up for.</param>
        /// <param name="beginTime">Minimum time stamp. The logs returned will contain a time stamp newer than the given.</param>
        /// <param name="endTime">Maximum time stamp. The logs returned will contain a time stamp older than the given.</param>
        public override void ReadLog(ServerId serverId, int page, out System.Collections.ArrayList result, out System.Collections.ArrayList names, string group, DateTime beginTime, DateTime endTime)
        {
            LookupLogClient(serverId).LogClient.ReadLogs(page, out result, out names, group, beginTime, endTime);
        }

        /// <summary>
        /// Close the connection to a specific log server.
        /// </summary>
        /// <param name="serverGuid">Specifies the log server GUID.</param>
        public override void Close(Guid serverGuid)
        {
            lock (_lock)
            {
                LogClientManager logClientManager;
                // An unknown Guid is ignored.
                if (_logClientManagers.TryGetValue(serverGuid, out logClientManager))
                {
                    logClientManager.Close();
                    _logClientManagers.Remove(serverGuid);
                }
            }
        }

        /// <summary>
        /// Close the connection to all log servers.
        /// </summary>
        public override void Close()
        {
            lock (_lock)
            {
                // Every manager is closed before the map is cleared; the next lookup for any
                // server builds a fresh manager.
                foreach (KeyValuePair<Guid, LogClientManager> kv in _logClientManagers)
                {
                    kv.Value.Close();
                }
                _logClientManagers.Clear();
            }
        }

        private static string ConvertToObjectType(Guid kind)
        {
            // A kind missing from the table, or mapped to a non-string value, gives an empty
            // object type.
            object fromKind = Kind.DefaultTypeToNameTable[kind];
            if (fromKind is string)
            {
                return (string)fromKind;
            }

            return "";
        }

        private static string GetLocalizedLogType(string logType)
        {
            switch (logType)
            {
                case "Audit":
                    return VideoOS.Platform.Common.Properties.Resources.Enum_ServerLogType_Audit;
                case "System":
                    return VideoOS.Platform.Common.Properties.Resources.Enum_ServerLogType_System;
                case "Rules":
                    return VideoOS.Platform.Common.Properties.Resources.Enum_ServerLogType_Rules;
                case "Event":
                    return VideoOS.Platform.Common.Properties.Resources.Enum_ServerLogType_Event;
                default:
                    // Unknown groups are passed through unlocalized after a diagnostic log rather
                    // than failing the write.
                    EnvironmentManager.Instance.Log(false, @"LogClient", @"Unknown LogType encountered: '" + logType + "'");
                    return logType;
            }
        }
    }
}
