/*
 * Defines immutable request objects for event server configuration operations, each passing an
 * integer request id to RequestObject and holding at most one argument. They cover alarm
 * definitions, time profiles, general settings, sounds, event types and groups, priority sound
 * mappings, alarm data settings, alarm properties, client session heartbeats and event expiration.
 * No constructor validates its argument, so null is stored as given. Fields are readonly, but
 * reference arguments are kept rather than copied, so later changes to those objects show through
 * the properties.
 */
using System;
using System.Globalization;

namespace VideoOS.EventServer.Communication.Configuration
{
    #region AlarmDefinition requests

    /// <summary>
    /// Carries a whole AlarmDefinition; the definition's own Id travels inside it.
    /// </summary>
    public class CreateAlarmDefinitionRequestObject : RequestObject
    {
        /// <summary>
        /// Holds the caller's reference, and AlarmDefinition has public setters, so edits made
        /// after construction are seen by whoever reads this request.
        /// </summary>
        private readonly AlarmDefinition _alarmDefinition;

        public AlarmDefinition AlarmDefinition
        {
            get { return _alarmDefinition; }
        }

        public CreateAlarmDefinitionRequestObject(Int32 requestId, AlarmDefinition alarmDefinition) : base(requestId)
        {
            _alarmDefinition = alarmDefinition;
        }
    }

    /// <summary>
    /// Same shape as the create request; the target definition is named only by the Id inside the
    /// object.
    /// </summary>
    public class UpdateAlarmDefinitionRequestObject : RequestObject
    {
        private readonly AlarmDefinition _alarmDefinition;

        public AlarmDefinition AlarmDefinition
        {
            get { return _alarmDefinition; }
        }

        public UpdateAlarmDefinitionRequestObject(Int32 requestId, AlarmDefinition alarmDefinition) : base(requestId)
        {
            _alarmDefinition = alarmDefinition;
        }
    }

    /// <summary>
    /// Identifies the definition by Guid alone, so no definition body is needed; Guid.Empty is
    /// accepted unchecked.
    /// </summary>
    public class DeleteAlarmDefinitionRequestObject : RequestObject
    {
        private readonly Guid _alarmDefinitionId;

        public Guid AlarmDefinitionId
        {
            get { return _alarmDefinitionId; }
        }

        public DeleteAlarmDefinitionRequestObject(Int32 requestId, Guid alarmDefinitionId) : base(requestId)
        {
            _alarmDefinitionId = alarmDefinitionId;
        }
    }

    /// <summary>
    /// Asks for one definition by Guid, unlike the plural request, which carries only the request
    /// id.
    /// </summary>
    public class GetAlarmDefinitionRequestObject : RequestObject
    {
        private readonly Guid _alarmDefinitionId;

        public Guid AlarmDefinitionId
        {
            get { return _alarmDefinitionId; }
        }

        public GetAlarmDefinitionRequestObject(Int32 requestId, Guid alarmDefinitionId) : base(requestId)
        {
            _alarmDefinitionId = alarmDefinitionId;
        }
    }

    /// <summary>
    /// Carries nothing beyond the request id.
    /// </summary>
    public class GetAlarmDefinitionsRequestObject : RequestObject
    {
        public GetAlarmDefinitionsRequestObject(Int32 requestId) : base(requestId)
        {
        }
    }

    #endregion

    #region TimeProfileDefinition requests

    /// <summary>
    /// Carries a whole TimeProfileDefinition, including its Definition and Path strings, as a
    /// single reference.
    /// </summary>
    public class CreateTimeProfileDefinitionRequestObject : RequestObject
    {
        private readonly TimeProfileDefinition _timeProfileDefinition;

        public TimeProfileDefinition TimeProfileDefinition
        {
            get { return _timeProfileDefinition; }
        }

        public CreateTimeProfileDefinitionRequestObject(Int32 requestId, TimeProfileDefinition timeProfileDefinition) : base(requestId)
        {
            _timeProfileDefinition = timeProfileDefinition;
        }
    }

    /// <summary>
    /// Like the create request, the profile to change is named only by the Id inside the object.
    /// </summary>
    public class UpdateTimeProfileDefinitionRequestObject : RequestObject
    {
        private readonly TimeProfileDefinition _timeProfileDefinition;

        public TimeProfileDefinition TimeProfileDefinition
        {
            get { return _timeProfileDefinition; }
        }

        public UpdateTimeProfileDefinitionRequestObject(Int32 requestId, TimeProfileDefinition timeProfileDefinition) : base(requestId)
        {
            _timeProfileDefinition = timeProfileDefinition;
        }
    }

    /// <summary>
    /// Names the profile by Guid alone; the value is not checked.
    /// </summary>
    public class DeleteTimeProfileDefinitionRequestObject : RequestObject
    {
        private readonly Guid _timeProfileDefinitionId;

        public Guid TimeProfileDefinitionId
        {
            get { return _timeProfileDefinitionId; }
        }

        public DeleteTimeProfileDefinitionRequestObject(Int32 requestId, Guid timeProfileDefinitionId) : base(requestId)
        {
            _timeProfileDefinitionId = timeProfileDefinitionId;
        }
    }

    /// <summary>
    /// Fetches a single profile by Guid; the plural request below has no argument.
    /// </summary>
    public class GetTimeProfileDefinitionRequestObject : RequestObject
    {
        private readonly Guid _timeProfileDefinitionId;

        public Guid TimeProfileDefinitionId
        {
            get { return _timeProfileDefinitionId; }
        }

        public GetTimeProfileDefinitionRequestObject(Int32 requestId, Guid timeProfileDefinitionId) : base(requestId)
        {
            _timeProfileDefinitionId = timeProfileDefinitionId;
        }
    }

    public class GetTimeProfileDefinitionsRequestObject : RequestObject
    {
        public GetTimeProfileDefinitionsRequestObject(Int32 requestId) : base(requestId)
        {
        }
    }

    #endregion

    #region GeneralSettings requests

    /// <summary>
    /// Has no payload, as do the reset request and the other requests here that take only a request
    /// id.
    /// </summary>
    public class GetGeneralSettingsRequestObject : RequestObject
    {
        public GetGeneralSettingsRequestObject(Int32 requestId) : base(requestId)
        {
        }
    }

    /// <summary>
    /// The GeneralSettings object is held by reference, so its retention days and Trace flag can
    /// still change after construction.
    /// </summary>
    public class SetGeneralSettingsRequestObject : RequestObject
    {
        private readonly GeneralSettings _generalSettings;

        public GeneralSettings GeneralSettings
        {
            get { return _generalSettings; }
        }

        public SetGeneralSettingsRequestObject(Int32 requestId, GeneralSettings generalSettings) : base(requestId)
        {
            _generalSettings = generalSettings;
        }
    }

    public class ResetGeneralSettingsRequestObject : RequestObject
    {
        public ResetGeneralSettingsRequestObject(Int32 requestId) : base(requestId)
        {
        }
    }
    #endregion

    #region Sound requests

    /// <summary>
    /// Takes no argument; the sound configuration asked for is not narrowed by any id.
    /// </summary>
    public class GetSoundConfigurationRequestObject : RequestObject
    {
        public GetSoundConfigurationRequestObject(Int32 requestId) : base(requestId)
        {
        }
    }

    /// <summary>
    /// SoundDataItem derives from SoundConfigurationItem, so this one object carries the Id, the
    /// Name and the SoundXML content together.
    /// </summary>
    public class UploadSoundRequestObject : RequestObject
    {
        private readonly SoundDataItem _soundData;

        public SoundDataItem SoundData
        {
            get { return _soundData; }
        }

        public UploadSoundRequestObject(Int32 requestId, SoundDataItem soundData) : base(requestId)
        {
            _soundData = soundData;
        }
    }

    /// <summary>
    /// Names the sound by Guid only, so no sound content is sent.
    /// </summary>
    public class DeleteSoundRequestObject : RequestObject
    {
        private readonly Guid _id;

        public Guid Id
        {
            get { return _id; }
        }

        public DeleteSoundRequestObject(Int32 requestId, Guid id) : base(requestId)
        {
            _id = id;
        }
    }

    /// <summary>
    /// Takes only the Guid of the sound; unlike upload, the request carries no content.
    /// </summary>
    public class DownloadSoundRequestObject : RequestObject
    {
        private readonly Guid _id;

        public Guid Id
        {
            get { return _id; }
        }

        public DownloadSoundRequestObject(Int32 requestId, Guid id) : base(requestId)
        {
            _id = id;
        }
    }

    #endregion

    public class GetEventTypesRequestObject : RequestObject
    {
        public GetEventTypesRequestObject(Int32 requestId)
            : base(requestId)
        {
        }
    }

    /// <summary>
    /// Keeps the CultureInfo as given; a null culture is stored without a check.
    /// </summary>
    public class GetEventTypesTranslatedRequestObject : RequestObject
    {
        private readonly CultureInfo _cultureInfo;

        public CultureInfo CultureInfo
        {
            get { return _cultureInfo; }
        }

        public GetEventTypesTranslatedRequestObject(Int32 requestId, CultureInfo cultureInfo)
            : base(requestId)
        {
            _cultureInfo = cultureInfo;
        }
    }

    public class GetEventTypeGroupsRequestObject : RequestObject
    {
        public GetEventTypeGroupsRequestObject(Int32 requestId)
            : base(requestId)
        {
        }
    }

    public class GetPrioritySoundMappingsRequestObject : RequestObject
    {
        public GetPrioritySoundMappingsRequestObject(Int32 requestId)
            : base(requestId)
        {
        }
    }

    /// <summary>
    /// Holds an array of Guid pairs. The tuples cannot change, but the array is the caller's, so
    /// replacing an element after construction shows through Mappings.
    /// </summary>
    public class SetPrioritySoundMappingsRequestObject : RequestObject
    {
        private readonly Tuple<Guid, Guid>[] _mappings;

        public Tuple<Guid, Guid>[] Mappings
        {
            get { return _mappings; }
        }

        public SetPrioritySoundMappingsRequestObject(Int32 requestId, Tuple<Guid, Guid>[] mappings)
            : base(requestId)
        {
            _mappings = mappings;
        }
    }

    public class GetAlarmDataSettingsRequestObject : RequestObject
    {
        public GetAlarmDataSettingsRequestObject(Int32 requestId)
            : base(requestId)
        {
        }
    }

    /// <summary>
    /// AlarmDataSettings is stored by reference, like the other payload-carrying requests.
    /// </summary>
    public class SetAlarmDataSettingsRequestObject : RequestObject
    {
        private readonly AlarmDataSettings _settings;

        public AlarmDataSettings Settings
        {
            get { return _settings; }
        }

        public SetAlarmDataSettingsRequestObject(Int32 requestId, AlarmDataSettings settings)
            : base(requestId)
        {
            _settings = settings;
        }
    }

    /// <summary>
    /// The key is stored as given; null and empty strings are not rejected here.
    /// </summary>
    public class GetAlarmPropertiesRequestObject : RequestObject
    {
        private readonly String _key;

        public String Key
        {
            get { return _key; }
        }

        public GetAlarmPropertiesRequestObject(Int32 requestId, String key)
            : base(requestId)
        {
            _key = key;
        }
    }
    
    /// <summary>
    /// Wraps a HeartbeatParams, the same type ClientSessionManager fills with a per-server snapshot
    /// array before each heartbeat call.
    /// </summary>
    public class ClientSessionHeartbeatRequestObject : RequestObject
    {
        private readonly HeartbeatParams _heartbeatParams;

        public HeartbeatParams HeartbeatParams
        {
            get { return _heartbeatParams; }
        }

        public ClientSessionHeartbeatRequestObject(Int32 requestId, HeartbeatParams heartbeatParams)
            : base(requestId)
        {
            _heartbeatParams = heartbeatParams;
        }
    }

    /// <summary>
    /// Carries a single UpdateEventsExpirationParams reference, not copied and not checked for
    /// null.
    /// </summary>
    public class UpdateEventsExpirationRequestObject : RequestObject
    {
        private readonly UpdateEventsExpirationParams _updateEventsExpirationParams;

        public UpdateEventsExpirationParams UpdateEventsExpirationParams
        {
            get { return _updateEventsExpirationParams; }
        }

        public UpdateEventsExpirationRequestObject(Int32 requestId, UpdateEventsExpirationParams updateEventsExpirationParams)
            : base(requestId)
        {
            _updateEventsExpirationParams = updateEventsExpirationParams;
        }
    }
}
