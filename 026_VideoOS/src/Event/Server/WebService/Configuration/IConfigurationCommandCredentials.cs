using System;
using System.Collections.Generic;
using System.ServiceModel;
using VideoOS.EventServer.Alarms.Domain.AlarmSettings;
using VideoOS.EventServer.Alarms.Domain.Configuration;
using VideoOS.EventServer.Alarms.Infrastructure;
using VideoOS.EventServer.Alarms.Configuration.SoapApi;
using VideoOS.EventServer.Alarms.Security.SoapApi;
using VideoOS.EventServer.AccessControl.Infrastructure;
using VideoOS.EventServer.Common.Domain.Config;
using VideoOS.EventServer.Common.Domain.Items;
using VideoOS.EventServer.Common.Domain.Security;
using VideoOS.EventServer.Common.Infrastructure.Logging;
using VideoOS.EventServer.Common.SoapApi;
using VideoOS.EventServer.Maps.Infrastructure;
using Microsoft.Extensions.Logging;
using AlarmDataSettings = VideoOS.EventServer.Alarms.Configuration.SoapApi.AlarmDataSettings;

// ReSharper disable once CheckNamespace
namespace VideoOS.Event.Server.WebService.Configuration
{
	/// <summary>
	/// Special service contract (subset of IConfigurationCommand) user authenticated with VMS credentials
	/// </summary>
	[ServiceContract(SessionMode = SessionMode.NotAllowed, Namespace = "http://videoos.net/2/CentralServerConfigurationCommandCredentials", Name = "IConfigurationCommandCredentials")]
	public interface IConfigurationCommandCredentials
    {
		#region Alarms

		/// <summary>
		/// Creates an alarm definition.
		/// </summary>
		/// <param name="alarmDefinition"></param>
		/// <returns></returns>
		[OperationContract]
        [FaultContract(typeof(VideoOS.EventServer.Common.Domain.ConfigurationServiceFault))]
		bool CreateAlarmDefinition(VideoOS.EventServer.Alarms.Domain.Configuration.AlarmDefinition alarmDefinition);

		/// <summary>
		/// Updates an alarm definition.
		/// </summary>
		/// <param name="alarmDefinition"></param>
		/// <returns></returns>
		[OperationContract]
        [FaultContract(typeof(VideoOS.EventServer.Common.Domain.ConfigurationServiceFault))]
		bool UpdateAlarmDefinition(VideoOS.EventServer.Alarms.Domain.Configuration.AlarmDefinition alarmDefinition);

		/// <summary>
		/// Deletes an alarm definition.
		/// </summary>
		/// <param name="alarmDefinitionId"></param>
		/// <returns></returns>
		[OperationContract]
        [FaultContract(typeof(VideoOS.EventServer.Common.Domain.ConfigurationServiceFault))]
		bool DeleteAlarmDefinition(Guid alarmDefinitionId);

		/// <summary>
		/// Gets an alarm definition.
		/// </summary>
		/// <param name="alarmDefinitionId"></param>
		/// <returns></returns>
		[OperationContract]
        [FaultContract(typeof(VideoOS.EventServer.Common.Domain.ConfigurationServiceFault))]
		VideoOS.EventServer.Alarms.Domain.Configuration.AlarmDefinition GetAlarmDefinition(Guid alarmDefinitionId);

		/// <summary>
		/// Gets alarm definitions.
		/// </summary>
		/// <returns></returns>
		[OperationContract]
        [FaultContract(typeof(VideoOS.EventServer.Common.Domain.ConfigurationServiceFault))]
		VideoOS.EventServer.Alarms.Domain.Configuration.AlarmDefinition[] GetAlarmDefinitions();

        /// <summary>
		/// Creates an time profile definition.
		/// </summary>
		/// <param name="timeprofileDefinition"></param>
		/// <returns></returns>
        [OperationContract]
        [Obsolete("Removed.Enterprise version not supported anymore.", true)]
        [FaultContract(typeof(VideoOS.EventServer.Common.Domain.ConfigurationServiceFault))]
        bool CreateTimeProfileDefinition(TimeProfileDefinition timeprofileDefinition);

		/// <summary>
		/// Updates an time profile definition.
		/// </summary>
		/// <param name="timeprofileDefinition"></param>
		/// <returns></returns>
        [OperationContract]
        [Obsolete("Removed.Enterprise version not supported anymore.", true)]
        [FaultContract(typeof(VideoOS.EventServer.Common.Domain.ConfigurationServiceFault))]
        bool UpdateTimeProfileDefinition(TimeProfileDefinition timeprofileDefinition);

		/// <summary>
		/// Deletes an time profile definition.
		/// </summary>
		/// <param name="timeprofileDefinitionId"></param>
		/// <returns></returns>
        [OperationContract]
        [Obsolete("Removed.Enterprise version not supported anymore.", true)]
        [FaultContract(typeof(VideoOS.EventServer.Common.Domain.ConfigurationServiceFault))]
        bool DeleteTimeProfileDefinition(Guid timeprofileDefinitionId);

		/// <summary>
		/// Gets an time profile definition.
		/// </summary>
		/// <param name="timeprofileDefinitionId"></param>
		/// <returns></returns>
        [OperationContract]
        [Obsolete("Removed.Enterprise version not supported anymore.", true)]
        [FaultContract(typeof(VideoOS.EventServer.Common.Domain.ConfigurationServiceFault))]
        TimeProfileDefinition GetTimeProfileDefinition(Guid timeprofileDefinitionId);

		/// <summary>
		/// Gets time profile definitions.
		/// </summary>
		/// <returns></returns>
        [OperationContract]
        [Obsolete("Removed.Enterprise version not supported anymore.", true)]
        [FaultContract(typeof(VideoOS.EventServer.Common.Domain.ConfigurationServiceFault))]
        TimeProfileDefinition[] GetTimeProfileDefinitions();

        /// <summary>
		/// Gets the general settings. Event data retention settings are part of the event general setting maintained on the
		/// event sever with the event general setting. Alarm general settigs are maintained on the alarm server.
		/// </summary>
		/// <returns>Returns General settings the General settings. If alarm server not connected also isAlarmServerConnected will be false.</returns>
		[OperationContract]
		[FaultContract(typeof(VideoOS.EventServer.Common.Domain.ConfigurationServiceFault))]
		VideoOS.EventServer.Alarms.Domain.AlarmSettings.GeneralSettings GetGeneralSettings();

		/// <summary>
		/// Sets the general settings. Event data retention settings are part of the event general setting maintained on the
		/// event sever with the event general setting. Alarm general settigs are maintained on the alarm server.
		/// </summary>
		/// <param name="generalSettings"></param>
		/// <returns></returns>
		[OperationContract]
        [FaultContract(typeof(VideoOS.EventServer.Common.Domain.ConfigurationServiceFault))]
		bool SetGeneralSettings(VideoOS.EventServer.Alarms.Domain.AlarmSettings.GeneralSettings generalSettings);

		/// <summary>
		/// Resets the general settings.
		/// </summary>
		/// <returns></returns>
		[OperationContract]
        [FaultContract(typeof(VideoOS.EventServer.Common.Domain.ConfigurationServiceFault))]
		bool ResetGeneralSettings();

        /// <summary>
        /// Gets the event data retention for an event type or event source. If a source has -1 then is inherited from the event retention on event type,
        /// if the event type is -1 the inherited from the retention of the event general setting. 
        /// The given source/Type combination does not have to be a valid combination in system. 
        /// </summary>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(VideoOS.EventServer.Common.Domain.ConfigurationServiceFault))]
        GetEventRetentionResp GetEventRetention(GetEventRetentionParams getEventRetentionParams);

        /// <summary>
        /// Gets the number of defined event sources on eventtypes and ResultType of the operation.
        /// </summary>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(VideoOS.EventServer.Common.Domain.ConfigurationServiceFault))]
        GetDefaultEventRetentionResp GetDefaultEventRetention(GetDefaultEventRetentionParams getEventRetentionParams);

        /// <summary>
        /// Sets/updates the vent data retention for an event type or event source. If a source has -1 then is inherited from the event retention on event type,
        /// if the event type is -1 the inherited from the retention of the event general setting. 
        /// The result is immediate on any definition. delete of any event definition will delete any event retention settings it may be defined for.
        /// </summary>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(VideoOS.EventServer.Common.Domain.ConfigurationServiceFault))]
        SetEventRetentionResp SetEventRetention(SetEventRetentionParams setEventRetentionParams);

        /// <summary>
        /// Gets the configuration of all sounds in the Alarms sound. It is the complete list of all sounds referenced by defition etc. 
        /// Deleted is not part of the list (not binary data).
        /// </summary>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(VideoOS.EventServer.Common.Domain.ConfigurationServiceFault))]
        SoundConfigurationItem[] GetSoundConfiguration();

		/// <summary>
        /// Upload or update a sound to the App Server repository, or marks that sound as default if it is one of those.
		/// </summary>
		/// <param name="soundData"></param>
		/// <returns>True if successful, false otherwise.</returns>
        [OperationContract]
        [FaultContract(typeof(VideoOS.EventServer.Common.Domain.ConfigurationServiceFault))]
        [Obsolete("Removed. Use the Alarms REST API (beta) instead.", error: true)]
        bool UploadSound(SoundDataItem soundData);

        /// <summary>
        /// Deletes a sound. A default sound cannot be deleted; a uploaded sound will be changed to deleted state.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(VideoOS.EventServer.Common.Domain.ConfigurationServiceFault))]
        bool DeleteSound(Guid id);
        /// <summary>
        /// Downloads a sound item including its data.
        /// </summary>
        /// <returns> A data item.</returns>
        [OperationContract]
        [FaultContract(typeof(VideoOS.EventServer.Common.Domain.ConfigurationServiceFault))]
        SoundDataItem DownloadSound(Guid id);

       #endregion
      
        #region Configuration
        /// <summary>
        /// The method retrieves the list of available event types.
        /// </summary>
        /// <returns>The list of event types</returns>
        [OperationContract]
        [FaultContract(typeof(VideoOS.EventServer.Common.Domain.ConfigurationServiceFault))]
        VideoOS.EventServer.Common.Domain.Config.EventType[] GetEventTypes(string culture);

        /// <summary>
        /// Returns the event type groups with names in the given culture. This contract has no
        /// token parameter, so the caller is identified by the VMS credentials on the call itself.
        /// With SessionMode.NotAllowed, every call stands alone and no state is kept between calls.
        /// The signature should stay in step with GetEventTypeGroups on IConfigurationCommandToken,
        /// which differs only by its leading token, so that both contracts expose the same subset
        /// of IConfigurationCommand.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(VideoOS.EventServer.Common.Domain.ConfigurationServiceFault))]
        VideoOS.EventServer.Common.Domain.Config.EventTypeGroup[] GetEventTypeGroups(string culture);

        /// <summary>
        /// The method retrieves the list of available event types for the given user and the given source.
        /// </summary>
        /// <param name="sourceId">the event source id for which the event types will be fetched</param>
        /// <param name="languageId">the language if for which the event type names will be fetched</param>
        /// <returns> the list of requested events types on success</returns>
        [OperationContract]
        [FaultContract(typeof(VideoOS.EventServer.Common.Domain.ConfigurationServiceFault))]
        VideoOS.EventServer.Common.Domain.Config.EventType[] GetEventTypesForUser(Guid sourceId, string languageId);

        /// <summary>
        /// The method reads all active DisableAlarmItems.
        /// </summary>
        /// <param name="languageId"> the language for for which the source and event type names will be fetched</param>
        /// <returns> list of DisableAlarmItems</returns>
        [OperationContract]
        [FaultContract(typeof(VideoOS.EventServer.Common.Domain.ConfigurationServiceFault))]
        VideoOS.EventServer.Common.Domain.Items.DisableAlarmItem[] GetDisableAlarmItems(string languageId);

        /// <summary>
        /// The method adds new DisableAlarmItems.
        /// </summary>
        /// <param name="disableAlarmsItems"> the list of DisableAlarmItems to be added</param>
        /// <returns>none</returns>
        [OperationContract]
        [FaultContract(typeof(VideoOS.EventServer.Common.Domain.ConfigurationServiceFault))]
        void AddDisableAlarmItems(VideoOS.EventServer.Common.Domain.Items.DisableAlarmItem[] disableAlarmsItems);

        /// <summary>
        /// The method modifies a DisableAlarmItem
        /// </summary>
        /// <param name="disableAlarmsItem"> this parameter contains information about the requested change</param>
        /// <returns>none</returns>
        [OperationContract]
        [FaultContract(typeof(VideoOS.EventServer.Common.Domain.ConfigurationServiceFault))]
        void ModifyDisableAlarmItem(VideoOS.EventServer.Common.Domain.Items.DisableAlarmItem disableAlarmsItem);

        /// <summary>
        /// The method deletes a DisableAlarmItem.
        /// </summary>
        /// <returns>none</returns>
        [OperationContract]
        [FaultContract(typeof(VideoOS.EventServer.Common.Domain.ConfigurationServiceFault))]
        void DeleteDisableAlarmItem(Guid sourceId, Guid disableAlarmsItemId);

        /// <summary>
        /// The method reads all active SuppressStatusItems.
        /// </summary>
        /// <returns> list of SuppressStatusItems</returns>
        [OperationContract]
        [FaultContract(typeof(VideoOS.EventServer.Common.Domain.ConfigurationServiceFault))]
        VideoOS.EventServer.Common.Domain.Items.SuppressStatusItem[] GetSuppressStatusItems();

        /// <summary>
        /// Adds new SuppressStatusItems.
        /// </summary>
        /// <param name="suppressStatusItems"> the list of SuppressStatusItems to be added</param>
        /// <returns>none</returns>
        [OperationContract]
        [FaultContract(typeof(VideoOS.EventServer.Common.Domain.ConfigurationServiceFault))]
        void AddSuppressStatusItems(VideoOS.EventServer.Common.Domain.Items.SuppressStatusItem[] suppressStatusItems);

        /// <summary>
        /// Modifies a SuppressStatusItem
        /// </summary>
        /// <param name="suppressStatusItem"> this parameter contains information about the requested change</param>
        /// <returns>none</returns>
        [OperationContract]
        [FaultContract(typeof(VideoOS.EventServer.Common.Domain.ConfigurationServiceFault))]
        void ModifySuppressStatusItem(VideoOS.EventServer.Common.Domain.Items.SuppressStatusItem suppressStatusItem);

        /// <summary>
        /// Deletes a SuppressStatusItem.
        /// </summary>
        /// <returns>none</returns>
        [OperationContract]
        [FaultContract(typeof(VideoOS.EventServer.Common.Domain.ConfigurationServiceFault))]
        void DeleteSuppressStatusItem(Guid sourceId, Guid suppressStatusItemId);

        /// <summary>
        /// Sets all priority sound mapping values. The first value is the priority id and the second is the sound id.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(VideoOS.EventServer.Common.Domain.ConfigurationServiceFault))]
        [Obsolete("Removed. Use the Alarms REST API (beta) instead.", error: true)]
        void SetPrioritySoundMappings(Tuple<Guid, Guid>[] mappings);

        /// <summary>
        /// Returns the current priority sound mappings. The first value is the priority id and the second is the sound id.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(VideoOS.EventServer.Common.Domain.ConfigurationServiceFault))]
        Tuple<Guid, Guid>[] GetPrioritySoundMappings();

        #endregion

        #region Alarm data

        /// <summary>
        /// Returns the current settings for history and data retention.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(VideoOS.EventServer.Common.Domain.ConfigurationServiceFault))]
        AlarmDataSettings GetAlarmDataSettings();

		/// <summary>
		/// Sets the settings for history and data retention.
		/// </summary>
		/// <param name="alarmDataSettings">The settings.</param>
		[OperationContract]
        [FaultContract(typeof(VideoOS.EventServer.Common.Domain.ConfigurationServiceFault))]
        [Obsolete("Removed. Use the Alarms REST API (beta) instead.", error: true)]
        void SetAlarmDataSettings(AlarmDataSettings alarmDataSettings);

		#endregion Alarm data end.

		/// <summary>
		/// Get properties stored in the current active configuration. 
		/// </summary>
		/// <param name="key">If a key is given the settings are limited to this context, otherwise all keys are returned.</param>
		/// <returns>List of properties as Xpath:value. The Xpath will be absolute path from Root.</returns>
		[OperationContract]
        [FaultContract(typeof(VideoOS.EventServer.Common.Domain.ConfigurationServiceFault))]
		KeyValuePair<string, string>[] GetActiveProperties(string key);

        /// <summary>
        /// To track connection of clients (Event Manager, Smart Client) that are using the event server configuration api. The client is required to 
        /// have a configured heartbeat with this method. If the event server is of enterprise version and have enabled logining operators then the client
        /// can connect to this method to be notified of login and logout of operaters.
        /// This methods should is recommended to be called with Request/Response, but there is no restriction on this.
        /// </summary>
        /// <param name="clientId">The identify of the client that relates to this configration connection.</param>
        /// <param name="clientUserName">The username of the client application (Smart client) currently logged in.</param>
        /// <param name="requestedOack">The server will respond and include 'ACK' property with value same as the requestedOack if this is not null or empty.</param>
        /// <returns>Only when heartbeat option is supported is there response values </returns>
        [OperationContract]
        [FaultContract(typeof(VideoOS.EventServer.Common.Domain.ConfigurationServiceFault))]
        HeartbeatResp ClientSessionHeartbeat(HeartbeatParams heartbeatParams);

        /// <summary>
        /// Updates the update events expiration.
        /// </summary>
        /// <param name="updateEventsExpirationParams">The update events expiration params.</param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(VideoOS.EventServer.Common.Domain.ConfigurationServiceFault))]
        UpdateEventsExpirationResp UpdateEventsExpiration(UpdateEventsExpirationParams updateEventsExpirationParams);

        /// <summary>
        /// Lookup an item by FQID. Will query the integrations databases regardless of association.
        /// </summary>
        /// <param name="lookupItemParams">The lookup item parameters.</param>
        /// <returns>the result</returns>
        [OperationContract]
        [FaultContract(typeof(VideoOS.EventServer.Common.Domain.ConfigurationServiceFault))]
        LookupItemResp LookupItem(LookupItemParams lookupItemParams);
    }
}
