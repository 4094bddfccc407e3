/*
 * Serves the event server's configuration web service operations. Most public methods first check
 * the calling users' alarm read or alarm edit-settings rights through the alarm authorization
 * service. They then hand the work to the retention, sound, filter or disable-alarm managers and
 * wrap the result in a response object. A denial is raised as an InvalidAuthentication fault. Time
 * profile calls, sound upload and delete, and setting priority sound mappings log an error and
 * throw a FatalError fault instead of doing any work, while heartbeats refresh the caller's
 * session and item lookup checks read permission on the resolved item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.Logging;
using VideoOS.Event.Server.Utils;
using VideoOS.EventServer.Alarms.Configuration.SoapApi;
using VideoOS.EventServer.Alarms.Domain.AlarmDisables;
using VideoOS.EventServer.Alarms.Domain.Authorization;
using VideoOS.EventServer.Alarms.Domain.Sound;
using VideoOS.EventServer.Common.Cache;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Domain.Config;
using VideoOS.EventServer.Common.Infrastructure.Session;
using VideoOS.EventServer.Common.SoapApi.Configuration;
using VideoOS.EventServer.Events.Domain.Retention;
using VideoOS.Platform;
using IHeartbeatDataHandler = VideoOS.EventServer.Common.SoapApi.Configuration.IHeartbeatDataHandler;

namespace VideoOS.Event.Server.WebService.Configuration
{
    /// <summary>
    /// Receives all collaborators through its constructor and keeps no mutable state of its own, so
    /// every operation's outcome depends only on those services and the arguments passed in.
    /// </summary>
    internal class ConfigurationCommand
    {
        /// <summary>
        /// Holds a private list copy of the heartbeat handlers, taken at construction. Adding to or
        /// changing the source sequence later has no effect here.
        /// </summary>
        private readonly IList<IHeartbeatDataHandler> _heartbeatDataHandlers;
        private readonly IEventRetentionManager _eventRetentionManager;
        private readonly IEventRetentionConfig _eventRetentionConfig;
        private readonly ISoundManager _soundManager;
        private readonly IDisableAlarmManager _disableAlarmManager;
        /// <summary>
        /// Lets LookupItem resolve an item id to an item, from which it builds the FQID and the
        /// returned name.
        /// </summary>
        private readonly ItemRepository _itemStatus;
        private readonly ILogger _logger;
        private readonly IPermissionManager _permissionManager;
        private readonly IAlarmAuthorization _alarmAuthorization;
        private readonly ISessionCacheManager _sessionCacheManager;
        private readonly IConfigFilterManager _configFilterManager;

        public ConfigurationCommand(ISessionCacheManager sessionCacheManager,
            IEnumerable<IHeartbeatDataHandler> heartbeatDataHandlers,
            IEventRetentionManager eventRetentionManager,
            IEventRetentionConfig eventRetentionConfig,
            ISoundManager soundManager,
            IDisableAlarmManager disableAlarmManager,
            ItemRepository itemStatus,
            ILogger logger,
            IPermissionManager permissionManager,
            IAlarmAuthorization alarmAuthorization,
            IConfigFilterManager configFilterManager)
        {
            // The handler sequence is enumerated once and copied here. It is not checked like the
            // other arguments, so a null sequence fails inside the List constructor with its own
            // ArgumentNullException.
            _heartbeatDataHandlers = new List<IHeartbeatDataHandler>(heartbeatDataHandlers);
            _eventRetentionManager = eventRetentionManager ?? throw new ArgumentNullException(nameof(eventRetentionManager));
            _eventRetentionConfig = eventRetentionConfig ?? throw new ArgumentNullException(nameof(eventRetentionConfig));
            _soundManager = soundManager ?? throw new ArgumentNullException(nameof(soundManager));
            _disableAlarmManager = disableAlarmManager ?? throw new ArgumentNullException(nameof(disableAlarmManager));
            _itemStatus = itemStatus ?? throw new ArgumentNullException(nameof(itemStatus));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _permissionManager = permissionManager ?? throw new ArgumentNullException(nameof(permissionManager));
            _alarmAuthorization = alarmAuthorization ?? throw new ArgumentNullException(nameof(alarmAuthorization));
            _sessionCacheManager = sessionCacheManager ?? throw new ArgumentNullException(nameof(sessionCacheManager));
            _configFilterManager = configFilterManager ?? throw new ArgumentNullException(nameof(configFilterManager));
        }

        /// <summary>
        /// Logs the fixed message under the given method name and then always throws a FatalError
        /// fault with the same text. Callers therefore never reach their own return statements.
        /// </summary>
        void LogAndThrow(string methodName)
        {
            string errorMessage = "removed. Enterprise version not supported anymore.";
            _logger.LogError("{Class}.{Method} {ErrorMessage}", "ConfigurationCommand", methodName, errorMessage);
            throw new ConfigurationServiceFaultException("ConfigurationCommand."+methodName+" "+ errorMessage, ConfigurationFaultType.FatalError);
        }

        /// <summary>
        /// Every time profile operation ends in LogAndThrow, so a client only ever receives the
        /// FatalError fault and never a value.
        /// </summary>
        public bool CreateTimeProfileDefinition(Common.UserAuthentication.IUser[] userIds, TimeProfileDefinition timeprofileDefinition)
        {
            LogAndThrow("CreateTimeProfileDefinition");
            return false;
        }

        public bool UpdateTimeProfileDefinition(Common.UserAuthentication.IUser[] userIds, TimeProfileDefinition timeprofileDefinition)
        {
            LogAndThrow("UpdateTimeProfileDefinition");
            return false;
        }

        public bool DeleteTimeProfileDefinition(Common.UserAuthentication.IUser[] userIds, Guid timeprofileDefinitionId)
        {
            LogAndThrow("DeleteTimeProfileDefinition");
            return false;
        }

        public TimeProfileDefinition GetTimeProfileDefinition(Common.UserAuthentication.IUser[] userIds, Guid timeprofileDefinitionId)
        {
            LogAndThrow("GetTimeProfileDefinition");
            return null;
        }

        public TimeProfileDefinition[] GetTimeProfileDefinitions(Common.UserAuthentication.IUser[] userIds)
        {
            LogAndThrow("GetTimeProfileDefinitions");
            return null;
        }

        // Event Retentions
        public GetEventRetentionResp GetEventRetention(Common.UserAuthentication.IUser[] userIds, GetEventRetentionParams getEventRetentionParams)
        {
            // Read rights are enough here; the response carries all configured retentions as the
            // retention config currently holds them.
            ThrowIfCannotReadAlarms(userIds);
            return new GetEventRetentionResp { EventRetentions = _eventRetentionConfig.AllEventRetentions };
        }

        public GetDefaultEventRetentionResp GetDefaultEventRetention(Common.UserAuthentication.IUser[] userIds, GetDefaultEventRetentionParams getEventRetentionParams)
        {
            ThrowIfCannotReadAlarms(userIds);
            return new GetDefaultEventRetentionResp { EventRetentions = _eventRetentionConfig.DefaultEventRetentions };
        }

        public SetEventRetentionResp SetEventRetention(Common.UserAuthentication.IUser[] userIds, SetEventRetentionParams setEventRetentionParams)
        {
            // Changing retentions needs edit-settings rights, which are stricter than the read
            // rights used by the getters.
            ThrowIfCannotEditAlarmSettings(userIds);

            // The users are passed along with the new values, and the config is stored before
            // expirations are updated.
            _eventRetentionConfig.SetAllEventRetentions(userIds, setEventRetentionParams.EventRetentions);
            // Wait blocks until the expiration update finishes, so the reply is sent only after it
            // completes. An exception from the task arrives wrapped in an AggregateException
            // rather than as a configuration fault.
            _eventRetentionManager.UpdateExpirationAsync().Wait();
            return new SetEventRetentionResp();
        }

        public UpdateEventsExpirationResp UpdateEventsExpiration(Common.UserAuthentication.IUser[] userIds, UpdateEventsExpirationParams updateEventsExpirationParams)
        {
            ThrowIfCannotEditAlarmSettings(userIds);

            // A single day count is applied to both LPR-related retention groups at once. For
            // example, a DaysToKeepLPREvents of 30 sets both the LPR server group and the match
            // list group to 30.
            _eventRetentionManager.SetRetentionGroupsAsync(new[]
            {
                Config.EventRetentionGroupIds.LPRServer,
                Config.EventRetentionGroupIds.LicensePlateMatchLists
            }, updateEventsExpirationParams.DaysToKeepLPREvents).Wait();

            return new UpdateEventsExpirationResp();
        }

        public SoundConfigurationItem[] GetSoundConfiguration(Common.UserAuthentication.IUser[] userIds)
        {
            ThrowIfCannotReadAlarms(userIds);
            // Each key/value pair from the sound manager becomes one SoundConfigurationItem in the
            // same order. An empty configuration yields an empty array, not null.
            return _soundManager.SoundConfiguration().Select(configurationItem => new SoundConfigurationItem(configurationItem.Key, configurationItem.Value)).ToArray();
        }

        public bool UploadSound(Common.UserAuthentication.IUser[] userIds, SoundDataItem soundData)
        {
            // Unlike DownloadSound, this method runs no authorization check first, so every caller
            // gets the same FatalError fault.
            string errorMessage = "is removed. Use the Alarms REST API (beta) instead.";
            _logger.LogError("{Class}.{Method} {ErrorMessage}", "ConfigurationCommand", "UploadSound", errorMessage);
            throw new ConfigurationServiceFaultException("ConfigurationCommand.UploadSound "+errorMessage, ConfigurationFaultType.FatalError);
        }

        public SoundDataItem DownloadSound(Common.UserAuthentication.IUser[] userIds, Guid id)
        {
            ThrowIfCannotReadAlarms(userIds);
            var alarmSound = _soundManager.DownloadSound(id);
            // A null result from the sound manager is reported to the client as an ItemNotFound
            // fault rather than as an empty item.
            if (alarmSound == null)
            {
                throw new ConfigurationServiceFaultException("Unknown sound", ConfigurationFaultType.ItemNotFound);
            }
            return new SoundDataItem(alarmSound.Id, alarmSound.Name, alarmSound.SoundXml);
        }

        public bool DeleteSound(Common.UserAuthentication.IUser[] userIds, Guid id)
        {
            string errorMessage = "is removed. Use the Alarms REST API (beta) instead.";
            _logger.LogError("{Class}.{Method} {ErrorMessage}", "ConfigurationCommand", "DeleteSound", errorMessage);
            throw new ConfigurationServiceFaultException("ConfigurationCommand.DeleteSound " + errorMessage, ConfigurationFaultType.FatalError);
        }

        public EventType[] GetEventTypes(Common.UserAuthentication.IUser[] userIds, string cultureStr)
        {
            ThrowIfCannotReadAlarms(userIds);
            return _configFilterManager.GetEventTypes(cultureStr);
        }

        public EventTypeGroup[] GetEventTypeGroups(Common.UserAuthentication.IUser[] userIds, string cultureStr)
        {
            ThrowIfCannotReadAlarms(userIds);
            return _configFilterManager.GetEventTypeGroups(cultureStr);
        }

        /// <summary>
        /// Copies the manager's collection into a new array sized to its Count. The array length
        /// always matches the number of event types returned.
        /// </summary>
        public EventType[] GetEventTypesForUser(Common.UserAuthentication.IUser[] userIds, Guid sourceId, string languageId)
        {
            ThrowIfCannotReadAlarms(userIds);
            var eventTypes = _disableAlarmManager.GetEventTypesForUser(userIds, sourceId, languageId, false);
            var array = new EventType[eventTypes.Count];
            eventTypes.CopyTo(array, 0);
            return array;
        }

        public void SetPrioritySoundMappings(Common.UserAuthentication.IUser[] userIds, Tuple<Guid, Guid>[] mappings)
        {
            // Edit rights are checked before the removal fault. A caller without them receives
            // InvalidAuthentication, and only an authorized caller sees the FatalError message.
            ThrowIfCannotEditAlarmSettings(userIds);
            string errorMessage = "is removed. Use the Alarms REST API (beta) instead.";
            _logger.LogError("{Class}.{Method} {ErrorMessage}", "ConfigurationCommand", "SetPrioritySoundMappings", errorMessage);
            throw new ConfigurationServiceFaultException("ConfigurationCommand.SetPrioritySoundMappings " + errorMessage, ConfigurationFaultType.FatalError);
        }

        public Tuple<Guid, Guid>[] GetPrioritySoundMappings(Common.UserAuthentication.IUser[] userIds)
        {
            ThrowIfCannotReadAlarms(userIds);
            // Materializes the sound manager's mappings into an array of (Guid, Guid) tuples for
            // the service contract.
            return _soundManager.GetPrioritySoundMappings().ToArray();
        }

        public HeartbeatResp ClientSessionHeartbeat(Common.UserAuthentication.IUser[] userIds, Guid sessionId, HeartbeatParams heartbeatParams)
        {
            // The session is touched before any heartbeat data is processed, and this happens even
            // when the heartbeat carries no data.
            _sessionCacheManager.Touch(sessionId);
            // Every handler receives the same data and session id, in the order the handlers were
            // supplied to the constructor. If one handler throws, the later handlers are skipped.
            if (heartbeatParams.HeartbeatData != null)
                foreach (var heartbeatDataHandler in _heartbeatDataHandlers)
                    heartbeatDataHandler.Handle(heartbeatParams.HeartbeatData, sessionId);
            return new HeartbeatResp();
        }

        public LookupItemResp LookupItem(Common.UserAuthentication.IUser[] userIds, LookupItemParams lookupItemParams)
        {
            // Only a null parameter object is rejected as an invalid argument. An unknown id is
            // reported through ItemExists instead.
            if (lookupItemParams == null)
            {
                throw new ConfigurationServiceFaultException("Invalid argument", ConfigurationFaultType.InvalidArgument);
            }

            var item = _itemStatus.Item(lookupItemParams.ItemId);

            if (item == null)
            {
                // A missing item is a normal answer rather than a fault. Apart from ItemExists,
                // the other response fields keep their default values.
                return new LookupItemResp { ItemExists = false };
            }

            // Builds the item's FQID from the item and its parent id. The permission check and the
            // response both use this value.
            var fqid = TypeConverter.GetItemFQID(item, item.ParentGuid);


            // The read permission check runs only when an FQID was built. When it was not, the
            // response still reports the item as existing, with a null ItemFqid and the item's
            // name.
            if (fqid != null)
            {
                var result = _permissionManager.CheckReadPermission(userIds, fqid);
                // Any result other than Allowed leads to the InvalidAuthentication fault.
                if (result != VideoOS.EventServer.Common.Domain.AuthorizationType.Allowed)
                {
                    throw InvalidAuth();
                }
            }

            return new LookupItemResp
            {
                ItemExists = true,
                ItemFqid = fqid,
                ItemName = item.Name
            };
        }

        /// <summary>
        /// Returns the fault instead of throwing it, so callers write throw InvalidAuth() and every
        /// denial shares one message and fault type.
        /// </summary>
        private static ConfigurationServiceFaultException InvalidAuth()
        {
            return new ConfigurationServiceFaultException("Invalid authentication", ConfigurationFaultType.InvalidAuthentication);
        }

        private void ThrowIfCannotEditAlarmSettings(Common.UserAuthentication.IUser[] users)
        {
            // Used by the operations that change alarm-related settings.
            if (!_alarmAuthorization.CanEditSettings(users))
            {
                throw InvalidAuth();
            }
        }

        private void ThrowIfCannotReadAlarms(Common.UserAuthentication.IUser[] users)
        {
            // Used by the read-only operations and by DownloadSound before they touch any manager.
            if (!_alarmAuthorization.CanRead(users))
            {
                throw InvalidAuth();
            }
        }
    }
}
