/*
 * Exposes alarm, time profile, event retention, sound, event type, suppression, settings,
 * heartbeat and lookup operations as a WCF service, each one a thin method that hands a lambda to
 * CallWithUserValidation. That helper validates the caller's credentials and rejects a null user.
 * It then stamps the user with the request's IP address and resolves the user array the commands
 * expect. Only after that does it run the lambda against one of two command objects held in
 * readonly fields. Alarm-related calls go to the alarm configuration command, the rest to the
 * general configuration command. Exceptions raised while validating or while running a command are
 * turned into a FaultException carrying a ConfigurationServiceFault.
 */
using System;
using System.Globalization;
using System.ServiceModel;
using VideoOS.Common.UserAuthentication;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Domain.Config;
using VideoOS.EventServer.Common.Domain.Items;
using VideoOS.EventServer.Common.Domain.UserValidation;
using VideoOS.EventServer.Common.Infrastructure.Logging;
using VideoOS.EventServer.Common.Infrastructure.Session;
using VideoOS.EventServer.Common.SoapApi;
using VideoOS.EventServer.Alarms.Configuration.SoapApi;
using VideoOS.EventServer.Alarms.Domain.AlarmSettings;
using VideoOS.EventServer.Alarms.Domain.Configuration;

namespace VideoOS.Event.Server.WebService.Configuration
{
    using Log = VideoOS.EventServer.Common.Infrastructure.Logging.Log;
    /// <summary>
    /// Action = CreateAlarmDefinition
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
    internal partial class ConfigurationCommandCredentials : SessionAwareWebServiceCommandBaseFramework, IConfigurationCommandCredentials
    {
        /// <summary>
        /// Creates the alarm definition.
        /// </summary>
        /// <param name="alarmDefinition">The alarm definition to be created.</param>
        public bool CreateAlarmDefinition(VideoOS.EventServer.Alarms.Domain.Configuration.AlarmDefinition alarmDefinition)
        {
            // Nothing in the alarm command runs until credentials are validated. The definition is
            // passed through unchecked here, so a null or invalid definition is left to the alarm
            // command. A ConfigurationServiceFaultException it throws reaches the client with its
            // own reason.
            return CallWithUserValidation(
                userIds => _alarmConfigurationCommand.CreateAlarmDefinition(userIds, alarmDefinition));
        }
    }

    /// <summary>
    /// Action = UpdateAlarmDefinition
    /// </summary>
    internal partial class ConfigurationCommandCredentials
    {
        /// <summary>
        /// Updates the alarm definition.
        /// </summary>
        /// <param name="alarmDefinition">The alarm definition to be updated.</param>
        public bool UpdateAlarmDefinition(VideoOS.EventServer.Alarms.Domain.Configuration.AlarmDefinition alarmDefinition)
        {
            // Same path as create: the lambda captures the definition and runs only after
            // validation, and the bool from the alarm command is returned as is.
            return CallWithUserValidation(userIds => _alarmConfigurationCommand.UpdateAlarmDefinition(userIds, alarmDefinition));
        }
    }

    /// <summary>
    /// Action = DeleteAlarmDefinition
    /// </summary>
    internal partial class ConfigurationCommandCredentials
    {
        public bool DeleteAlarmDefinition(Guid alarmDefinitionId)
        {
            // Deleting by id goes to the alarm command, not the general one; an unknown or empty
            // Guid is passed on unchanged and its handling is left to that command.
            return CallWithUserValidation(
                userIds => _alarmConfigurationCommand.DeleteAlarmDefinition(userIds, alarmDefinitionId));
        }
    }

    /// <summary>
    /// Action = GetAlarmDefinition
    /// </summary>
    internal partial class ConfigurationCommandCredentials
    {
        public VideoOS.EventServer.Alarms.Domain.Configuration.AlarmDefinition GetAlarmDefinition(Guid alarmDefinitionId)
        {
            // The definition the alarm command returns is handed back to the client unchanged,
            // including null if the command returns null.
            return CallWithUserValidation(
                userIds => _alarmConfigurationCommand.GetAlarmDefinition(userIds, alarmDefinitionId));
        }
    }
    /// <summary>
    /// Action = GetAlarmDefinitions
    /// Return all alarm definitions.
    /// </summary>
    internal partial class ConfigurationCommandCredentials
    {
        public VideoOS.EventServer.Alarms.Domain.Configuration.AlarmDefinition[] GetAlarmDefinitions()
        {
            // There is no filter argument: the user array built from the caller is the only input,
            // so which definitions come back depends on how the alarm command uses those users.
            return CallWithUserValidation(
                userIds => _alarmConfigurationCommand.GetAlarmDefinitions(userIds));
        }
    }

    /// <summary>
    /// Action = CreateTimeProfileDefinition
    /// </summary>
    internal partial class ConfigurationCommandCredentials
    {      
        /// <summary>
        /// Creates the Time Profile Definition.
        /// </summary>
        /// <param name="timeprofileDefinition">The Time Profile Definition to be created.</param>
        public bool CreateTimeProfileDefinition(TimeProfileDefinition timeprofileDefinition)
        {
            // Time profile calls use the general configuration command rather than the alarm one,
            // but share the same validation, IP stamping and fault translation.
            return CallWithUserValidation(
                userIds => _configurationCommand.CreateTimeProfileDefinition(userIds, timeprofileDefinition));
        }
    }

    /// <summary>
    /// Action = UpdateTimeProfileDefinition
    /// </summary>
    internal partial class ConfigurationCommandCredentials
    {
        /// <summary>
        /// Updates the Time Profile Definition.
        /// </summary>
        /// <param name="timeprofileDefinition">The Time Profile Definition to be updated.</param>
        public bool UpdateTimeProfileDefinition(TimeProfileDefinition timeprofileDefinition)
        {
            return CallWithUserValidation(userIds => _configurationCommand.UpdateTimeProfileDefinition(userIds, timeprofileDefinition));
        }
    }

    /// <summary>
    /// Action = DeleteTimeProfileDefinition
    /// </summary>
    internal partial class ConfigurationCommandCredentials
    {
        public bool DeleteTimeProfileDefinition(Guid timeprofileDefinitionId)
        {
            // The id is forwarded as given; whether an unknown id yields false or a fault is
            // decided by the configuration command.
            return CallWithUserValidation(
                userIds => _configurationCommand.DeleteTimeProfileDefinition(userIds, timeprofileDefinitionId));
        }
    }

    /// <summary>
    /// Action = GetTimeProfileDefinition
    /// </summary>
    internal partial class ConfigurationCommandCredentials
    {
        public TimeProfileDefinition GetTimeProfileDefinition(Guid timeprofileDefinitionId)
        {
            return CallWithUserValidation(
                userIds => _configurationCommand.GetTimeProfileDefinition(userIds, timeprofileDefinitionId));
        }
    }
    /// <summary>
    /// Action = GetTimeProfileDefinitions
    /// Return all Time Profile Definitions.
    /// </summary>
    internal partial class ConfigurationCommandCredentials
    {
        public TimeProfileDefinition[] GetTimeProfileDefinitions()
        {
            // As with GetAlarmDefinitions, the only input is the resolved user array from the
            // validated caller.
            return CallWithUserValidation(
                userIds => _configurationCommand.GetTimeProfileDefinitions(userIds));
        }
    }


    /// <summary>
    /// Generic functionality
    /// </summary>
    internal partial class ConfigurationCommandCredentials
    {
        /// <summary>
        /// The service behavior makes one instance serve all calls with multiple concurrency, so
        /// these three fields are shared by concurrent requests. They are set once in the
        /// constructor and only read afterwards. Per-call data such as the validated user lives
        /// only in locals of CallWithUserValidation.
        /// </summary>
        private readonly CredentialValidation _credentialValidation;
        private readonly ConfigurationCommand _configurationCommand;
        private readonly AlarmConfigurationCommand _alarmConfigurationCommand;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="credentialValidation">Validation of login.</param>
        /// <param name="sessionCacheManager">SessionCacheManager instance</param>
        /// <param name="configurationCommand">ConfigurationCommand instance</param>
        /// <param name="alarmConfigurationCommand">AlarmConfigurationCommand instance</param>
        public ConfigurationCommandCredentials(CredentialValidation credentialValidation, ISessionCacheManager sessionCacheManager, ConfigurationCommand configurationCommand, AlarmConfigurationCommand alarmConfigurationCommand) :
            base(sessionCacheManager, new LogWrapper(nameof(ConfigurationCommandCredentials)))
        {
            // Each dependency is checked once here so the per-call paths can use the fields
            // without null checks; sessionCacheManager goes to the base constructor and is not
            // checked in this class.
            _credentialValidation = credentialValidation ?? throw new ArgumentNullException(nameof(credentialValidation));
            _configurationCommand = configurationCommand ?? throw new ArgumentNullException(nameof(configurationCommand));
            _alarmConfigurationCommand = alarmConfigurationCommand ?? throw new ArgumentNullException(nameof(alarmConfigurationCommand));
        }

        /// <summary>
        /// Adapter for commands that return nothing. It wraps the action in a Func that returns
        /// null, so the action runs through the same validation, IP stamping and fault translation
        /// as the generic overload. The null result is dropped.
        /// </summary>
        private void CallWithUserValidation(Action<IUser[]> action)
        {
            CallWithUserValidation<object>(userIds =>
            {
                action(userIds);
                return null;
            });
        }

        /// <summary>
        /// The steps run in this order: validate, reject a null user, set its location, resolve
        /// user ids, then call func. A null from Validate becomes a
        /// ConfigurationServiceFaultException through InvalidAuth, which the first catch maps to a
        /// fault with the InvalidAuthentication reason. An unauthenticated caller therefore never
        /// reaches the command.
        /// </summary>
        private T CallWithUserValidation<T>(Func<IUser[], T> func)
        {
            try
            {
                var user = _credentialValidation.Validate();

                if (user == null)
                {
                    throw InvalidAuth();
                }

                // The location is set before the user is passed to GetResultingUserIds, so that
                // method and anything it hands the user to see this request's address.
                user.Location = GetIPAddress();

                var userIds = GetResultingUserIds(user);
                // func runs inside the try, so exceptions thrown by the command itself are
                // translated by the same catch clauses as validation failures.
                return func(userIds);
            }
            catch (ConfigurationServiceFaultException e)
            {
                // This catch must stay before the general one: it keeps the description and reason
                // chosen by whoever threw, while the general handler would replace the reason with
                // Unknown. For example, InvalidAuth yields a fault whose description is its
                // message and whose reason is InvalidAuthentication.
                var fault = new ConfigurationServiceFault(e.ErrorDescription, e.ErrorReason);
                var faultReasonText = new FaultReasonText(fault.ErrorDescription, CultureInfo.InvariantCulture);
                // The fault code "Sender" marks the fault as caused by the request. The reason
                // text is tagged with the invariant culture so it does not depend on the server's
                // locale.
                throw new FaultException<ConfigurationServiceFault>(fault, new FaultReason(faultReasonText), new FaultCode("Sender"));
            }
            catch (Exception e)
            {
                // Unexpected exceptions are logged together with the exception object before
                // translation, since the fault sent back carries only the message text.
                Log.Error(this, $@"Unhandled exception in web service with message: {e.Message}", e);
                // Only the message is sent back to the client; the exception type, the inner
                // exceptions and the stack trace are in the log. Every unexpected failure is
                // reported as CommunicationProtocolError, whatever its real cause.
                var fault = new ConfigurationServiceFault("Unhandled exception: " + e.Message, ConfigurationFaultType.Unknown);
                // The reason set in this fault is ConfigurationFaultType.Unknown, and the
                // description is the message prefixed with "Unhandled exception: "; an exception
                // with message "x" reaches the client as "Unhandled exception: x".
                var faultReasonText = new FaultReasonText(fault.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<ConfigurationServiceFault>(fault, new FaultReason(faultReasonText), new FaultCode("Sender"));
            }
        }

        private static ConfigurationServiceFaultException InvalidAuth()
        {
            // Returned rather than thrown so the caller writes throw InvalidAuth(); the exception
            // is then handled by the ConfigurationServiceFaultException catch like any fault
            // raised by a command.
            return new ConfigurationServiceFaultException("Invalid authentification", ConfigurationFaultType.InvalidAuthentication);
        }
    }

    /// <summary>
    /// Action - GetEventRetention
    /// </summary>
    internal partial class ConfigurationCommandCredentials
    {
        public GetEventRetentionResp GetEventRetention(GetEventRetentionParams getEventRetentionParams)
        {
            // Event retention calls are handled by the general configuration command; the request
            // object is forwarded whole and the response object comes straight back.
            return CallWithUserValidation(
                userIds => _configurationCommand.GetEventRetention(userIds, getEventRetentionParams));
        }
    }

    /// <summary>
    /// Action - GetDefaultEventRetention
    /// </summary>
    internal partial class ConfigurationCommandCredentials
    {
        public GetDefaultEventRetentionResp GetDefaultEventRetention(GetDefaultEventRetentionParams getEventRetentionParams)
        {
            // The parameter is named like the one in GetEventRetention but has the
            // default-retention parameter type; it is forwarded unchanged.
            return CallWithUserValidation(
                userIds => _configurationCommand.GetDefaultEventRetention(userIds, getEventRetentionParams));
        }
    }

    /// <summary>
    /// Action - SetEventRetention
    /// </summary>
    internal partial class ConfigurationCommandCredentials
    {
        public SetEventRetentionResp SetEventRetention(SetEventRetentionParams setEventRetentionParams)
        {
            return CallWithUserValidation(
                userIds => _configurationCommand.SetEventRetention(userIds, setEventRetentionParams));
        }
    }

    /// <summary>
    /// Action - UpdateEventsExpiration
    /// </summary>
    internal partial class ConfigurationCommandCredentials
    {
        public UpdateEventsExpirationResp UpdateEventsExpiration(UpdateEventsExpirationParams updateEventsExpirationParams)
        {
            // The expiration update is forwarded only after validation; the response object from
            // the configuration command is returned as is.
            return CallWithUserValidation(
                userIds => _configurationCommand.UpdateEventsExpiration(userIds, updateEventsExpirationParams));
        }
    }

    /// <summary>
    /// Action - GetSoundConfiguration
    /// </summary>
    internal partial class ConfigurationCommandCredentials
    {
        public SoundConfigurationItem[] GetSoundConfiguration()
        {
            // Sound calls go to the general configuration command; this one takes no input beyond
            // the resolved users.
            return CallWithUserValidation(
                userIds => _configurationCommand.GetSoundConfiguration(userIds));
        }
    }

    /// <summary>
    /// Action - UploadSound
    /// </summary>
    internal partial class ConfigurationCommandCredentials
    {
        public bool UploadSound(SoundDataItem soundData)
        {
            // The sound data item is forwarded unchanged after validation, so checks on its size
            // or contents, if any, happen in the command.
            return CallWithUserValidation(
                userIds => _configurationCommand.UploadSound(userIds, soundData));
        }
    }

    /// <summary>
    /// Action - DownloadSound
    /// </summary>
    internal partial class ConfigurationCommandCredentials
    {
        public SoundDataItem DownloadSound(Guid id)
        {
            return CallWithUserValidation(
                userIds => _configurationCommand.DownloadSound(userIds, id));
        }
    }

    /// <summary>
    /// Action - DeleteSound
    /// </summary>
    internal partial class ConfigurationCommandCredentials
    {
        public bool DeleteSound(Guid id)
        {
            return CallWithUserValidation(
                userIds => _configurationCommand.DeleteSound(userIds, id));
        }
    }

    /// <summary>
    /// Action - GetEventTypes
    /// </summary>
    internal partial class ConfigurationCommandCredentials
    {
        public VideoOS.EventServer.Common.Domain.Config.EventType[] GetEventTypes(string cultureStr)
        {
            // The culture string is passed through as text, with no parsing into a CultureInfo
            // here, so an empty or unknown value is handled by the command.
            return CallWithUserValidation(
                userIds => _configurationCommand.GetEventTypes(userIds, cultureStr));
        }
    }

    /// <summary>
    /// Action - GetEventTypeGroups
    /// </summary>
    internal partial class ConfigurationCommandCredentials
    {
        public VideoOS.EventServer.Common.Domain.Config.EventTypeGroup[] GetEventTypeGroups(string cultureStr)
        {
            return CallWithUserValidation(
                userIds => _configurationCommand.GetEventTypeGroups(userIds, cultureStr));
        }
    }

    /// <summary>
    /// Action - GetEventTypesForUser
    /// </summary>
    internal partial class ConfigurationCommandCredentials
    {
        public VideoOS.EventServer.Common.Domain.Config.EventType[] GetEventTypesForUser(Guid sourceId, string languageId)
        {
            // Unlike GetEventTypes, this variant also forwards a source id alongside the language
            // id and the validated users.
            return CallWithUserValidation(
                userIds => _configurationCommand.GetEventTypesForUser(userIds, sourceId, languageId));
        }
    }

    /// <summary>
    /// Action - GetDisableAlarmItems
    /// </summary>
    internal partial class ConfigurationCommandCredentials
    {
        public DisableAlarmItem[] GetDisableAlarmItems(string languageId)
        {
            // Disable and suppress items go to the alarm configuration command, together with the
            // language id for this read.
            return CallWithUserValidation(
                userIds => _alarmConfigurationCommand.GetDisableAlarmItems(userIds, languageId));
        }
    }

    /// <summary>
    /// Action - AddDisableAlarmItems
    /// </summary>
    internal partial class ConfigurationCommandCredentials
    {
        public void AddDisableAlarmItems(DisableAlarmItem[] disableAlarmsItems)
        {
            // Although this endpoint returns nothing, failures still reach the client as
            // FaultException, because the helper discards only the result, not exceptions.
            CallWithUserValidation(
                userIds => _alarmConfigurationCommand.AddDisableAlarmItems(userIds, disableAlarmsItems));
        }
    }

    /// <summary>
    /// Action - ModifyDisableAlarmItem
    /// </summary>
    internal partial class ConfigurationCommandCredentials
    {
        public void ModifyDisableAlarmItem(DisableAlarmItem disableAlarmsItem)
        {
            CallWithUserValidation(
                userIds => _alarmConfigurationCommand.ModifyDisableAlarmItem(userIds, disableAlarmsItem));
        }
    }

    /// <summary>
    /// Action - DeleteDisableAlarmItem
    /// </summary>
    internal partial class ConfigurationCommandCredentials
    {
        public void DeleteDisableAlarmItem(Guid sourceId, Guid disableAlarmsItemId)
        {
            // Both the source id and the item id are forwarded; any check that they belong
            // together is left to the alarm command.
            CallWithUserValidation(
                userIds => _alarmConfigurationCommand.DeleteDisableAlarmItem(userIds, sourceId, disableAlarmsItemId));
        }
    }

    /// <summary>
    /// Action - GetSuppressStatusItems
    /// </summary>
    internal partial class ConfigurationCommandCredentials
    {
        public SuppressStatusItem[] GetSuppressStatusItems()
        {
            return CallWithUserValidation(
                userIds => _alarmConfigurationCommand.GetSuppressStatusItems(userIds));
        }
    }

    /// <summary>
    /// Action - AddSuppressStatusItems
    /// </summary>
    internal partial class ConfigurationCommandCredentials
    {
        public void AddSuppressStatusItems(SuppressStatusItem[] suppressStatusItems)
        {
            // The item array is forwarded as is, including null or empty arrays, so any checks on
            // it happen in the alarm command.
            CallWithUserValidation(
                userIds => _alarmConfigurationCommand.AddSuppressStatusItems(userIds, suppressStatusItems));
        }
    }

    /// <summary>
    /// Action - ModifySuppressStatusItem
    /// </summary>
    internal partial class ConfigurationCommandCredentials
    {
        public void ModifySuppressStatusItem(SuppressStatusItem suppressStatusItem)
        {
            CallWithUserValidation(
                userIds => _alarmConfigurationCommand.ModifySuppressStatusItem(userIds, suppressStatusItem));
        }
    }

    /// <summary>
    /// Action - DeleteSuppressStatusItem
    /// </summary>
    internal partial class ConfigurationCommandCredentials
    {
        public void DeleteSuppressStatusItem(Guid sourceId, Guid suppressStatusItemId)
        {
            CallWithUserValidation(
                userIds => _alarmConfigurationCommand.DeleteSuppressStatusItem(userIds, sourceId, suppressStatusItemId));
        }
    }

    /// <summary>
    /// Action - SetPrioritySoundMappings
    /// </summary>
    internal partial class ConfigurationCommandCredentials
    {
        public void SetPrioritySoundMappings(Tuple<Guid, Guid>[] mappings)
        {
            // The mapping array is forwarded unchanged, including null or empty arrays, so
            // validation of the pairs happens in the configuration command.
            CallWithUserValidation(
                userIds => _configurationCommand.SetPrioritySoundMappings(userIds, mappings));
        }
    }

    /// <summary>
    /// Action - GetPrioritySoundMappings
    /// </summary>
    internal partial class ConfigurationCommandCredentials
    {
        public Tuple<Guid, Guid>[] GetPrioritySoundMappings()
        {
            return CallWithUserValidation(
                userIds => _configurationCommand.GetPrioritySoundMappings(userIds));
        }
    }

    /// <summary>
    /// Action - GetAlarmDataSettings
    /// </summary>
    internal partial class ConfigurationCommandCredentials
    {
        public AlarmDataSettings GetAlarmDataSettings()
        {
            // Alarm data settings are read and written through the alarm configuration command,
            // with the same validation as every other call.
            return CallWithUserValidation(
                userIds => _alarmConfigurationCommand.GetAlarmDataSettings(userIds));
        }
    }

    /// <summary>
    /// Action - SetAlarmDataSettings
    /// </summary>
    internal partial class ConfigurationCommandCredentials
    {
        public void SetAlarmDataSettings(AlarmDataSettings alarmDataSettings)
        {
            CallWithUserValidation(
                userIds => _alarmConfigurationCommand.SetAlarmDataSettings(userIds, alarmDataSettings));
        }
    }

    /// <summary>
    /// Action - GetActiveProperties
    /// </summary>
    internal partial class ConfigurationCommandCredentials
    {
        public System.Collections.Generic.KeyValuePair<string, string>[] GetActiveProperties(string key)
        {
            // The key is passed through, and the key-value pairs returned by the alarm command
            // come straight back to the client.
            return CallWithUserValidation(
                userIds => _alarmConfigurationCommand.GetActiveProperties(userIds, key));
        }
    }

    /// <summary>
    /// Action - GetGeneralSettings
    /// </summary>
    internal partial class ConfigurationCommandCredentials
    {
        public VideoOS.EventServer.Alarms.Domain.AlarmSettings.GeneralSettings GetGeneralSettings()
        {
            return CallWithUserValidation(
                userIds => _alarmConfigurationCommand.GetGeneralSettings(userIds));
        }

        public bool SetGeneralSettings(VideoOS.EventServer.Alarms.Domain.AlarmSettings.GeneralSettings generalSettings)
        {
            // Set and reset return the alarm command's bool unchanged. Reset takes no settings and
            // acts only on the validated users.
            return CallWithUserValidation(
                userIds => _alarmConfigurationCommand.SetGeneralSettings(userIds, generalSettings));
        }

        public bool ResetGeneralSettings()
        {
            return CallWithUserValidation(
                userIds => _alarmConfigurationCommand.ResetGeneralSettings(userIds));
        }
    }

    /// <summary>
    /// Action - ClientSessionHeartbeat
    /// </summary>
    internal partial class ConfigurationCommandCredentials
    {
        public HeartbeatResp ClientSessionHeartbeat(HeartbeatParams heartbeatParams)
        {
            // ExtractSessionId is called inside the lambda, so it runs only after the caller has
            // been validated and the user ids resolved. The session id is passed along with the
            // users and the heartbeat parameters.
            return CallWithUserValidation(
                userIds => _configurationCommand.ClientSessionHeartbeat(userIds, ExtractSessionId(), heartbeatParams));
        }
    }

    /// <summary>
    /// Action - LookupItem
    /// </summary>
    internal partial class ConfigurationCommandCredentials
    {
        public LookupItemResp LookupItem(LookupItemParams lookupItemParams)
        {
            // Lookup requests go to the general configuration command with the validated users,
            // and the response object is returned unchanged.
            return CallWithUserValidation(
                userIds => _configurationCommand.LookupItem(userIds, lookupItemParams));
        }
    }
}
