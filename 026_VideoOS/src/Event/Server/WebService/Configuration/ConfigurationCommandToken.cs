using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.ServiceModel;

using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Domain.UserValidation;
using VideoOS.EventServer.Common.Infrastructure.Logging;
using VideoOS.EventServer.Common.Infrastructure.Session;
using VideoOS.EventServer.Common.SoapApi;
using VideoOS.EventServer.Alarms.Configuration.SoapApi;
using VideoOS.EventServer.Alarms.Domain.Configuration;
using VideoOS.EventServer.Common.Domain.Config;
using VideoOS.EventServer.Common.Domain.Items;
using VideoOS.EventServer.Alarms.Domain.AlarmSettings;
using VideoOS.EventServer.WebService.Configuration;
using VideoOS.Common.UserAuthentication;

namespace VideoOS.Event.Server.WebService.Configuration
{
    using Log = VideoOS.EventServer.Common.Infrastructure.Logging.Log;
	/// <summary>
	/// Wcf web service class for 4.x SOAP Api.
	/// </summary>
	[System.ServiceModel.ServiceBehavior(
		InstanceContextMode = System.ServiceModel.InstanceContextMode.Single,
		ConcurrencyMode = System.ServiceModel.ConcurrencyMode.Multiple,
		UseSynchronizationContext = false,
		IncludeExceptionDetailInFaults = true)]
	internal class ConfigurationCommandToken : SessionAwareWebServiceCommandBaseFramework, IConfigurationCommandToken
	{
		/// <summary>
		/// Set once in the constructor and never reassigned. A single service instance handles
		/// concurrent calls, so every request shares these fields.
		/// </summary>
		private readonly VmoTokenValidation _tokenValidation;
		private readonly ConfigurationCommand _configurationCommand;

		/// <summary>
		/// This one client carries every forwarded call to the alarm service. It is created once
		/// and never replaced.
		/// </summary>
		private readonly global::VideoOS.EventServer.WebService.Configuration.AlarmConfigurationCommandTokenClient _alarmConfigurationCommandTokenClient;

		/// <summary>
		/// Combines alarmUri with a fixed relative path to get the alarm endpoint. Only
		/// tokenValidation and configurationCommand are checked for null here.
		/// </summary>
		public ConfigurationCommandToken(Uri alarmUri, VmoTokenValidation tokenValidation,
			ISessionCacheManager sessionCacheManager, ConfigurationCommand configurationCommand) : 
			base(sessionCacheManager, new LogWrapper("ConfigurationCommandToken"))
		{
			if (tokenValidation == null)
				throw new ArgumentNullException("tokenValidation");
			if (configurationCommand == null)
				throw new ArgumentNullException("configurationCommand");

			this._tokenValidation = tokenValidation;
			this._configurationCommand = configurationCommand;

			//Create clients for communication with the underlying alarm service
			string soapServiceAddressCentralAlarmConfigToken = "Central/AlarmConfigurationServiceToken";

			var resultingAlarmAddress = new Uri(alarmUri, soapServiceAddressCentralAlarmConfigToken);

			// The argument is true only when the resulting address uses https, so the binding's
			// security follows the alarm address scheme.
			var binding = BindingFactory.CreateBasicHttpBindingToken(resultingAlarmAddress.Scheme == Uri.UriSchemeHttps);
			_alarmConfigurationCommandTokenClient = new global::VideoOS.EventServer.WebService.Configuration.AlarmConfigurationCommandTokenClient(binding, new System.ServiceModel.EndpointAddress(resultingAlarmAddress));
		}

		#region CentralServerAlarmConfigurationCommand

		/// <summary>
		/// Creates a new AlarmDefinition.
		/// </summary>
		/// <param name="token">The token.</param>
		/// <param name="alarmDefinition">object that describes the alarm.</param>
		/// <returns>true if successful or false.</returns>
		public bool CreateAlarmDefinition(string token, VideoOS.EventServer.Alarms.Domain.Configuration.AlarmDefinition alarmDefinition)
		{
			// The token goes to the alarm service as received and is not validated here. Faults
			// from this client reach the caller unwrapped, not as ConfigurationServiceFault. The
			// same applies to every call made through _alarmConfigurationCommandTokenClient.
			return _alarmConfigurationCommandTokenClient.CreateAlarmDefinition(token, alarmDefinition);
		}

		/// <summary>
		/// Updates the alarm definition.
		/// </summary>
		/// <param name="token">The token.</param>
		/// <param name="alarmDefinition">The alarm definition.</param>
		/// <returns>true if successful or false.</returns>
		public bool UpdateAlarmDefinition(string token, VideoOS.EventServer.Alarms.Domain.Configuration.AlarmDefinition alarmDefinition)
		{
			return _alarmConfigurationCommandTokenClient.UpdateAlarmDefinition(token, alarmDefinition);
		}

		/// <summary>
		/// Deletes an AlarmDefinition.
		/// </summary>
		/// <param name="token">The token.</param>
		/// <param name="alarmDefinitionId">Guid id of the alarm.</param>
		/// <returns>true if successful or false.</returns>
		public bool DeleteAlarmDefinition(string token, Guid alarmDefinitionId)
		{
			return _alarmConfigurationCommandTokenClient.DeleteAlarmDefinition(token, alarmDefinitionId);
		}

		/// <summary>
		/// Get AlarmDefinition based on guid id.
		/// </summary>
		/// <param name="token">The token.</param>
		/// <param name="alarmDefinitionId">Guid id of the alarm.</param>
		/// <returns>an <see cref="AlarmDefinition" /> object or null if not found.</returns>
		public VideoOS.EventServer.Alarms.Domain.Configuration.AlarmDefinition GetAlarmDefinition(string token, Guid alarmDefinitionId)
		{
			return _alarmConfigurationCommandTokenClient.GetAlarmDefinition(token, alarmDefinitionId);
		}

		/// <summary>
		/// Get All AlarmDefinitions.
		/// </summary>
		/// <param name="token">The token.</param>
		/// <returns>
		/// A list of <see cref="AlarmDefinition" /> objects.
		/// </returns>
		public VideoOS.EventServer.Alarms.Domain.Configuration.AlarmDefinition[] GetAlarmDefinitions(string token)
		{
			return _alarmConfigurationCommandTokenClient.GetAlarmDefinitions(token);
		}

		#endregion CentralServerAlarmConfigurationCommand

		#region CentralServerConfigurationCommand

		/// <summary>
		/// Creates a new TimeProfilelmDefinition.
		/// </summary>
		/// <param name="token">The token.</param>
		/// <param name="timeprofileDefinition">object that describes the alarm.</param>
		/// <returns>true if successful or false.</returns>
		public bool CreateTimeProfileDefinition(string token, TimeProfileDefinition timeprofileDefinition)
		{
			// The token is validated and expanded to users before the definition reaches the
			// configuration command. Failures come back as ConfigurationServiceFault.
			return CallWithUserValidation(token, userIds => _configurationCommand.CreateTimeProfileDefinition(userIds, timeprofileDefinition));
		}

		/// <summary>
		/// Updates the TimeProfile definition.
		/// </summary>
		/// <param name="token">The token.</param>
		/// <param name="timeprofileDefinition">The TimeProfile definition.</param>
		/// <returns>true if successful or false.</returns>
		public bool UpdateTimeProfileDefinition(string token, TimeProfileDefinition timeprofileDefinition)
		{
			return CallWithUserValidation(token, userIds => _configurationCommand.UpdateTimeProfileDefinition(userIds, timeprofileDefinition));
		}

		/// <summary>
		/// Deletes an TimeProfileDefinition.
		/// </summary>
		/// <param name="token">The token.</param>
		/// <param name="timeprofileDefinitionId">Guid id of the TimeProfilecs.</param>
		/// <returns>true if successful or false.</returns>
		public bool DeleteTimeProfileDefinition(string token, Guid timeprofileDefinitionId)
		{
			return CallWithUserValidation(token, userIds => _configurationCommand.DeleteTimeProfileDefinition(userIds, timeprofileDefinitionId));
		}

		/// <summary>
		/// Get TimeProfileDefinition based on guid id.
		/// </summary>
		/// <param name="token">The token.</param>
		/// <param name="timeprofileDefinitionId">Guid id of the TimeProfilecs.</param>
		/// <returns>an <see cref="TimeProfileDefinition" /> object or null if not found.</returns>
		public TimeProfileDefinition GetTimeProfileDefinition(string token, Guid timeprofileDefinitionId)
		{
			return CallWithUserValidation(token, userIds => _configurationCommand.GetTimeProfileDefinition(userIds, timeprofileDefinitionId));
		}

		/// <summary>
		/// Get All TimeProfileDefinitions.
		/// </summary>
		/// <param name="token">The token.</param>
		/// <returns>
		/// A list of <see cref="TimeProfileDefinition" /> objects.
		/// </returns>
		public TimeProfileDefinition[] GetTimeProfileDefinitions(string token)
		{
			return CallWithUserValidation(token, userIds => _configurationCommand.GetTimeProfileDefinitions(userIds));
		}


		/// <summary>
		/// Get general alarm settings.
		/// </summary>
		public VideoOS.EventServer.Alarms.Domain.AlarmSettings.GeneralSettings GetGeneralSettings(string token)
		{
			// Forwarded to the alarm service without local token validation.
			return _alarmConfigurationCommandTokenClient.GetGeneralSettings(token);
		}

		/// <summary>
		/// Set general alarm settings.
		/// </summary>
		public bool SetGeneralSettings(string token, VideoOS.EventServer.Alarms.Domain.AlarmSettings.GeneralSettings generalSettings)
		{
			return _alarmConfigurationCommandTokenClient.SetGeneralSettings(token, generalSettings);
		}

		/// <summary>
		/// Resets general settings through the alarm service, passing the caller's token unchanged.
		/// </summary>
		public bool ResetGeneralSettings(string token)
		{
			return _alarmConfigurationCommandTokenClient.ResetGeneralSettings(token);
		}

		/// <summary>
		/// Get event and alarm retention data.
		/// </summary>
		public GetEventRetentionResp GetEventRetention(string token, GetEventRetentionParams getEventRetentionParams)
		{
			// Same pattern as the time profile calls: validate, resolve users, then delegate.
			return CallWithUserValidation(token, userIds => _configurationCommand.GetEventRetention(userIds, getEventRetentionParams));
		}

		/// <summary>
		/// Get event and alarm default retention data.
		/// </summary>
		public GetDefaultEventRetentionResp GetDefaultEventRetention(string token, GetDefaultEventRetentionParams getEventRetentionParams)
		{
			return CallWithUserValidation(token, userIds => _configurationCommand.GetDefaultEventRetention(userIds, getEventRetentionParams));
		}

		/// <summary>
		/// Set event and alarm retention data.
		/// </summary>
		public SetEventRetentionResp SetEventRetention(string token, SetEventRetentionParams setEventRetentionParams)
		{
			return CallWithUserValidation(token, userIds => _configurationCommand.SetEventRetention(userIds, setEventRetentionParams));
		}

		/// <summary>
		/// Update events expiration on data base with expiration settings.
		/// </summary>
		public UpdateEventsExpirationResp UpdateEventsExpiration(string token, UpdateEventsExpirationParams updateEventsExpirationParams)
		{
			return CallWithUserValidation(token, userIds => _configurationCommand.UpdateEventsExpiration(userIds, updateEventsExpirationParams));
		}

		#region Sound configuration

		/// <summary>
		/// Get sound configuration items.
		/// </summary>
		/// <returns>Array of sound configuration item.</returns>
		public SoundConfigurationItem[] GetSoundConfiguration(string token)
		{
			return CallWithUserValidation(token, userIds => _configurationCommand.GetSoundConfiguration(userIds));
		}

		/// <summary>
		/// Upload sound data.
		/// Overwrites entity if it already exists.
		/// </summary>
		/// <param name="soundData">Sound entry.</param>
		/// <returns>true if successful or false.</returns>
		public bool UploadSound(string token, SoundDataItem soundData)
		{
			return CallWithUserValidation(token, userIds => _configurationCommand.UploadSound(userIds, soundData));
		}

		/// <summary>
		/// Download sound data.
		/// </summary>
		/// <param name="id">Sound entry Guid.</param>
		/// <returns>Sound entry if available or null.</returns>
		public SoundDataItem DownloadSound(string token, Guid id)
		{
			return CallWithUserValidation(token, userIds => _configurationCommand.DownloadSound(userIds, id));
		}

		/// <summary>
		/// Delete sound data.
		/// </summary>
		/// <param name="id">Sound entry Guid.</param>
		/// <returns>true if successful or false.</returns>
		public bool DeleteSound(string token, Guid id)
		{
			return CallWithUserValidation(token, userIds => _configurationCommand.DeleteSound(userIds, id));
		}

		#endregion Sound configuration

		#region Event type configuration

		/// <summary>
		/// Get event types in localized form.
		/// </summary>
		/// <param name="cultureStr">Identifier for culture, like en-US and da-DK.</param>
		/// <returns>Array of EventType.</returns>
		public VideoOS.EventServer.Common.Domain.Config.EventType[] GetEventTypes(string token, string cultureStr)
		{
			return CallWithUserValidation(token, userIds => _configurationCommand.GetEventTypes(userIds, cultureStr));
		}

		/// <summary>
		/// Get event type groups in localized form.
		/// </summary>
		/// <param name="cultureStr">Identifier for culture, like en-US and da-DK.</param>
		/// <returns>Array of event type group.</returns>
		public VideoOS.EventServer.Common.Domain.Config.EventTypeGroup[] GetEventTypeGroups(string token, string cultureStr)
		{
			return CallWithUserValidation(token, userIds => _configurationCommand.GetEventTypeGroups(userIds, cultureStr));
		}

		/// <summary>
		/// Get list of user visible event types.
		/// </summary>
		/// <param name="sourceId">FQID to be used for filtering supported event types, currently this can be a Hardware of Device.</param>
		/// <param name="languageId">Identifier of language localization to be used.</param>
		/// <returns>Array of user visible event types.</returns>
		public VideoOS.EventServer.Common.Domain.Config.EventType[] GetEventTypesForUser(string token, Guid sourceId, string languageId)
		{
			return CallWithUserValidation(token, userIds => _configurationCommand.GetEventTypesForUser(userIds, sourceId, languageId));
		}

		#endregion Event type configuration

		#region Disable Alarm

		/// <summary>
		/// Get all disable alarm item from configuration.
		/// </summary>
		public DisableAlarmItem[] GetDisableAlarmItems(string token, string languageId)
		{
			// Forwarded to the alarm service without local token validation. The languageId is
			// passed on unchanged.
			return _alarmConfigurationCommandTokenClient.GetDisableAlarmItems(token, languageId);
		}

		/// <summary>
		/// Add DisableAlarm items.
		/// </summary>
		public void AddDisableAlarmItems(string token, DisableAlarmItem[] disableAlarmsItems)
		{
			_alarmConfigurationCommandTokenClient.AddDisableAlarmItems(token, disableAlarmsItems);
		}

		/// <summary>
		/// Modify disable alarm configuration item.
		/// </summary>
		public void ModifyDisableAlarmItem(string token, DisableAlarmItem disableAlarmsItem)
		{
			_alarmConfigurationCommandTokenClient.ModifyDisableAlarmItem(token, disableAlarmsItem);
		}

		/// <summary>
		/// Delete disable alarm configuration item.
		/// </summary>
		public void DeleteDisableAlarmItem(string token, Guid sourceId, Guid disableAlarmsItemId)
		{
			_alarmConfigurationCommandTokenClient.DeleteDisableAlarmItem(token, sourceId, disableAlarmsItemId);
		}

		#endregion Disable Alarm

		#region Suppress Status
		/// <summary>
		/// Get all suppress status item from configuration.
		/// </summary>
		public SuppressStatusItem[] GetSuppressStatusItems(string token)
		{
			return _alarmConfigurationCommandTokenClient.GetSuppressStatusItems(token);
		}

		/// <summary>
		/// Add suppress status items.
		/// </summary>
		public void AddSuppressStatusItems(string token, SuppressStatusItem[] suppressStatusItems)
		{
			_alarmConfigurationCommandTokenClient.AddSuppressStatusItems(token, suppressStatusItems);
		}

		/// <summary>
		/// Modify suppress status configuration item.
		/// </summary>
		public void ModifySuppressStatusItem(string token, SuppressStatusItem suppressStatusItem)
		{
			_alarmConfigurationCommandTokenClient.ModifySuppressStatusItem(token, suppressStatusItem);
		}

		/// <summary>
		/// Delete suppress status configuration item.
		/// </summary>
		public void DeleteSuppressStatusItem(string token, Guid sourceId, Guid suppressStatusItemId)
		{
			_alarmConfigurationCommandTokenClient.DeleteSuppressStatusItem(token, sourceId, suppressStatusItemId);
		}
		#endregion Suppress Status

		#region Player settings

		/// <summary>Set priority-sound mappings.</summary>
		public void SetPrioritySoundMappings(string token, Tuple<Guid, Guid>[] mappings)
		{
			// Uses the Action overload, so failures still become ConfigurationServiceFault even
			// though nothing is returned.
			CallWithUserValidation(token, userIds => _configurationCommand.SetPrioritySoundMappings(userIds, mappings));
		}

		/// <summary>Get priority-sound mappings.</summary>
		public Tuple<Guid, Guid>[] GetPrioritySoundMappings(string token)
		{
			return CallWithUserValidation(token, userIds => _configurationCommand.GetPrioritySoundMappings(userIds));
		}

		#endregion Player settings

		#region LookupItemById

		/// <summary>
		/// Lookup item by Id.
		/// </summary>
		public LookupItemResp LookupItem(string token, LookupItemParams lookupItemParams)
		{
			return CallWithUserValidation(token, userIds => _configurationCommand.LookupItem(userIds, lookupItemParams));
		}

		#endregion LookupItemById

		#region Alarm database configuration (Mobile server settings)

		/// <summary>
		/// Get alarm data settings.
		/// </summary>
		public AlarmDataSettings GetAlarmDataSettings(string token)
		{
			return _alarmConfigurationCommandTokenClient.GetAlarmDataSettings(token);
		}

		/// <summary>
		/// Set alarm data settings.
		/// </summary>
		public void SetAlarmDataSettings(string token, AlarmDataSettings alarmDataSettings)
		{
			_alarmConfigurationCommandTokenClient.SetAlarmDataSettings(token, alarmDataSettings);
		}



		#endregion Alarm database configuration (Mobile server settings)

		#region ClientSessionHeartbeat

		/// <summary>
		/// Registers user activity.
		/// </summary>
		/// <param name="heartbeatParams">A param collection to used for heartbeat.</param>
		/// <returns>A response holder which should be checked for information/updates to be used by current client session.</returns>
		public HeartbeatResp ClientSessionHeartbeat(string token, HeartbeatParams heartbeatParams)
		{
			// The session id is taken from the current call context, so the heartbeat applies to
			// the caller's session, not just the user.
			return CallWithUserValidation(token, userIds => _configurationCommand.ClientSessionHeartbeat(userIds, ExtractSessionId(), heartbeatParams));
		}

		#endregion ClientSessionHeartbeat

		/// <summary>Get properties set in the active dynamic configuration file or properties with default value. Case sensitive.</summary>
		/// <param name="key">The server configuration property that will be accessible in the active dynamic properties (e.g. LogLevel, IpTimeoutIntervalSeconds etc.)</param>
		/// <returns>The value for the keys requested.</returns>
		public KeyValuePair<string, string>[] GetActiveProperties(string token, string key)
		{
			return _alarmConfigurationCommandTokenClient.GetActiveProperties(token, key);
		}

		#endregion CentralServerConfigurationCommand

		#region Utility methods with User validation

		/// <summary>
		/// Wraps the action in a Func that returns null. Validation and fault mapping therefore
		/// live only in the generic overload.
		/// </summary>
		private void CallWithUserValidation(string token, Action<IUser[]> action)
		{
			CallWithUserValidation<object>(token, (userIds) => { action(userIds); return null; });
		}

		/// <summary>
		/// Runs func only after the token validates. The order is: validate, stamp the caller
		/// address, resolve users, invoke. Every exception leaves as FaultException of
		/// ConfigurationServiceFault.
		/// </summary>
		private T CallWithUserValidation<T>(string token, Func<IUser[], T> func)
		{
			try
			{
				var userId = _tokenValidation.Validate(token);
				// A null result means the token was rejected. The thrown exception is caught by
				// the first catch below and reaches the client with the InvalidAuth reason.
				if (userId == null) throw InvalidAuth();

				// Sets the caller's address on the validated user object before it is expanded
				// into the user array.
				userId.Location = GetIPAddress();

				// func receives this resolved array, not the single validated user.
				var resultingUserIds = GetResultingUserIds(userId);

				return func(resultingUserIds);
			}
			catch (ConfigurationServiceFaultException e)
			{
				//Custom Fault Exception (Handled)
				ConfigurationServiceFault fault = new ConfigurationServiceFault(e.ErrorDescription, e.ErrorReason);
				// The reason text is tagged with the invariant culture, whatever the server locale
				// is.
				FaultReasonText faultReasonText = new FaultReasonText(fault.ErrorDescription, CultureInfo.InvariantCulture);
				// Keeps the ErrorReason from the exception and marks the fault as a Sender fault.
				throw new System.ServiceModel.FaultException<ConfigurationServiceFault>(fault, new FaultReason(faultReasonText), new FaultCode("Sender"));
			}
			catch (Exception ex)
			{
				// Anything else is logged here, including a FaultException raised inside func, and
				// then rewrapped below.
				Log.Error(this, String.Format(CultureInfo.InvariantCulture, "Unhandled exception in web service with message: {0}", ex.Message), ex);
				// The description carries only ex.Message; the rest is in the log. The reason is always
				// NoErrorInformation, so clients cannot tell these failures apart by reason.
				ConfigurationServiceFault fault = new ConfigurationServiceFault("Unhandled exception: " + ex.Message, ConfigurationFaultType.Unknown);
				FaultReasonText faultReasonText = new FaultReasonText(fault.ErrorDescription, CultureInfo.InvariantCulture);
				throw new System.ServiceModel.FaultException<ConfigurationServiceFault>(fault, new FaultReason(faultReasonText), new FaultCode("Sender"));
			}
		}

		/// <summary>
		/// Returns instead of throwing, so call sites can write "throw InvalidAuth()" and the
		/// compiler sees the throw.
		/// </summary>
		private static ConfigurationServiceFaultException InvalidAuth()
		{
			return new ConfigurationServiceFaultException("Invalid authentification", ConfigurationFaultType.InvalidAuthentication);
		}

		#endregion Utility methods with User validation
	}
}
