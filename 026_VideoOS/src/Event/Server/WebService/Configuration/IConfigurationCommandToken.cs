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
    /// Special service contract (subset of IConfigurationCommand) user authenticated with token
    /// </summary>
    [ServiceContract(SessionMode = SessionMode.NotAllowed, Namespace = "http://videoos.net/2/CentralServerConfigurationCommandToken", Name = "IConfigurationCommandToken")]
    public interface IConfigurationCommandToken
    {
        #region Alarms

        /// <summary>
        /// Creates an alarm definition.
        /// </summary>
        /// <param name="token"></param>
        /// <param name="alarmDefinition"></param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(VideoOS.EventServer.Common.Domain.ConfigurationServiceFault))]
        bool CreateAlarmDefinition(string token, VideoOS.EventServer.Alarms.Domain.Configuration.AlarmDefinition alarmDefinition);

        /// <summary>
        /// Updates an alarm definition.
        /// </summary>
        /// <param name="token"></param>
        /// <param name="alarmDefinition"></param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(VideoOS.EventServer.Common.Domain.ConfigurationServiceFault))]
        bool UpdateAlarmDefinition(string token, VideoOS.EventServer.Alarms.Domain.Configuration.AlarmDefinition alarmDefinition);

        /// <summary>
        /// Deletes an alarm definition.
        /// </summary>
        /// <param name="token"></param>
        /// <param name="alarmDefinitionId"></param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(VideoOS.EventServer.Common.Domain.ConfigurationServiceFault))]
        bool DeleteAlarmDefinition(string token, Guid alarmDefinitionId);

        /// <summary>
        /// Gets an alarm definition.
        /// </summary>
        /// <param name="token"></param>
        /// <param name="alarmDefinitionId"></param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(VideoOS.EventServer.Common.Domain.ConfigurationServiceFault))]
        VideoOS.EventServer.Alarms.Domain.Configuration.AlarmDefinition GetAlarmDefinition(string token, Guid alarmDefinitionId);

        /// <summary>
        /// Gets alarm definitions.
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(VideoOS.EventServer.Common.Domain.ConfigurationServiceFault))]
        VideoOS.EventServer.Alarms.Domain.Configuration.AlarmDefinition[] GetAlarmDefinitions(string token);

        /// <summary>
		/// Creates an time profile definition.
		/// </summary>
		/// <param name="token"></param>
		/// <param name="timeprofileDefinition"></param>
		/// <returns></returns>
        [OperationContract]
        [Obsolete("Removed.Enterprise version not supported anymore.", true)]
        [FaultContract(typeof(VideoOS.EventServer.Common.Domain.ConfigurationServiceFault))]
        bool CreateTimeProfileDefinition(string token, TimeProfileDefinition timeprofileDefinition);

		/// <summary>
		/// Updates an time profile definition.
		/// </summary>
		/// <param name="token"></param>
		/// <param name="timeprofileDefinition"></param>
		/// <returns></returns>
        [OperationContract]
        [Obsolete("Removed.Enterprise version not supported anymore.", true)]
        [FaultContract(typeof(VideoOS.EventServer.Common.Domain.ConfigurationServiceFault))]
        bool UpdateTimeProfileDefinition(string token, TimeProfileDefinition timeprofileDefinition);

		/// <summary>
		/// Deletes an time profile definition.
		/// </summary>
		/// <param name="token"></param>
		/// <param name="timeprofileDefinitionId"></param>
		/// <returns></returns>
        [OperationContract]
        [Obsolete("Removed.Enterprise version not supported anymore.", true)]
        [FaultContract(typeof(VideoOS.EventServer.Common.Domain.ConfigurationServiceFault))]
        bool DeleteTimeProfileDefinition(string token, Guid timeprofileDefinitionId);

		/// <summary>
		/// Gets an time profile definition.
		/// </summary>
		/// <param name="token"></param>
		/// <param name="timeprofileDefinitionId"></param>
		/// <returns></returns>
        [OperationContract]
        [Obsolete("Removed.Enterprise version not supported anymore.", true)]
        [FaultContract(typeof(VideoOS.EventServer.Common.Domain.ConfigurationServiceFault))]
        TimeProfileDefinition GetTimeProfileDefinition(string token, Guid timeprofileDefinitionId);

		/// <summary>
		/// Gets time profile definitions.
		/// </summary>
		/// <param name="token"></param>
		/// <returns></returns>
        [OperationContract]
        [Obsolete("Removed.Enterprise version not supported anymore.", true)]
        [FaultContract(typeof(VideoOS.EventServer.Common.Domain.ConfigurationServiceFault))]
        TimeProfileDefinition[] GetTimeProfileDefinitions(string token);

        /// <summary>
		/// Gets the general settings. Event data retention settings are part of the event general setting maintained on the
		/// event sever with the event general setting. Alarm general settigs are maintained on the alarm server.
		/// </summary>
		/// <param name="token"></param>
		/// <returns>Returns General settings the General settings. If alarm server not connected also isAlarmServerConnected will be false.</returns>
		[OperationContract]
		[FaultContract(typeof(VideoOS.EventServer.Common.Domain.ConfigurationServiceFault))]
		VideoOS.EventServer.Alarms.Domain.AlarmSettings.GeneralSettings GetGeneralSettings(string token);

		/// <summary>
		/// Sets the general settings. Event data retention settings are part of the event general setting maintained on the
		/// event sever with the event general setting. Alarm general settigs are maintained on the alarm server.
		/// </summary>
		/// <param name="token"></param>
		/// <param name="generalSettings"></param>
		/// <returns></returns>
		[OperationContract]
        [FaultContract(typeof(VideoOS.EventServer.Common.Domain.ConfigurationServiceFault))]
		bool SetGeneralSettings(string token, VideoOS.EventServer.Alarms.Domain.AlarmSettings.GeneralSettings generalSettings);

		/// <summary>
		/// Resets the general settings.
		/// </summary>
		/// <param name="token"></param>
		/// <returns></returns>
		[OperationContract]
        [FaultContract(typeof(VideoOS.EventServer.Common.Domain.ConfigurationServiceFault))]
		bool ResetGeneralSettings(string token);

        /// <summary>
        /// Gets the event data retention for an event type or event source. If a source has -1 then is inherited from the event retention on event type,
        /// if the event type is -1 the inherited from the retention of the event general setting. 
        /// The given source/Type combination does not have to be a valid combination in system. 
        /// </summary>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(VideoOS.EventServer.Common.Domain.ConfigurationServiceFault))]
        GetEventRetentionResp GetEventRetention(string token, GetEventRetentionParams getEventRetentionParams);

        /// <summary>
        /// Gets the number of defined event sources on eventtypes and ResultType of the operation.
        /// </summary>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(VideoOS.EventServer.Common.Domain.ConfigurationServiceFault))]
        GetDefaultEventRetentionResp GetDefaultEventRetention(string token, GetDefaultEventRetentionParams getEventRetentionParams);

        /// <summary>
        /// Sets/updates the vent data retention for an event type or event source. If a source has -1 then is inherited from the event retention on event type,
        /// if the event type is -1 the inherited from the retention of the event general setting. 
        /// The result is immediate on any definition. delete of any event definition will delete any event retention settings it may be defined for.
        /// </summary>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(VideoOS.EventServer.Common.Domain.ConfigurationServiceFault))]
        SetEventRetentionResp SetEventRetention(string token, SetEventRetentionParams setEventRetentionParams);

        /// <summary>
        /// Gets the configuration of all sounds in the Alarms sound. It is the complete list of all sounds referenced by defition etc. 
        /// Deleted is not part of the list (not binary data).
        /// </summary>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(VideoOS.EventServer.Common.Domain.ConfigurationServiceFault))]
        SoundConfigurationItem[] GetSoundConfiguration(string token);

		/// <summary>
        /// Upload or update a sound to the App Server repository, or marks that sound as default if it is one of those.
		/// </summary>
		/// <param name="token"></param>
		/// <param name="soundData"></param>
		/// <returns>True if successful, false otherwise.</returns>
        [OperationContract]
        [FaultContract(typeof(VideoOS.EventServer.Common.Domain.ConfigurationServiceFault))]
        [Obsolete("Removed. Use the Alarms REST API (beta) instead.", error: true)]
        bool UploadSound(string token, SoundDataItem soundData);

        /// <summary>
        /// Deletes a sound. A default sound cannot be deleted; a uploaded sound will be changed to deleted state.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(VideoOS.EventServer.Common.Domain.ConfigurationServiceFault))]
        bool DeleteSound(string token, Guid id);
        /// <summary>
        /// Downloads a sound item including its data.
        /// </summary>
        /// <returns> A data item.</returns>
        [OperationContract]
        [FaultContract(typeof(VideoOS.EventServer.Common.Domain.ConfigurationServiceFault))]
        SoundDataItem DownloadSound(string token, Guid id);

        #endregion

        #region Configuration

        /// <summary>
        /// The method retrieves the list of available event types.
        /// </summary>
        /// <returns>The list of event types</returns>
        [OperationContract]
        [FaultContract(typeof(VideoOS.EventServer.Common.Domain.ConfigurationServiceFault))]
        VideoOS.EventServer.Common.Domain.Config.EventType[] GetEventTypes(string token, string culture);

        /// <summary>
        /// Returns the event type groups with names in the given culture. This is the
        /// token-authenticated form of the same operation on IConfigurationCommandCredentials, with
        /// the token passed as the first argument on every call because the contract allows no
        /// session. Keep the remaining parameters in the same order as the credentials contract so
        /// that both stay interchangeable subsets of IConfigurationCommand.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(VideoOS.EventServer.Common.Domain.ConfigurationServiceFault))]
        VideoOS.EventServer.Common.Domain.Config.EventTypeGroup[] GetEventTypeGroups(string token, string culture);

        /// <summary>
        /// The method retrieves the list of available event types for the given user and the given source.
        /// </summary>
        /// <param name="token">The session token</param>
        /// <param name="sourceId">the event source id for which the event types will be fetched</param>
        /// <param name="languageId">the language if for which the event type names will be fetched</param>
        /// <returns> the list of requested events types on success</returns>
        [OperationContract]
        [FaultContract(typeof(VideoOS.EventServer.Common.Domain.ConfigurationServiceFault))]
        VideoOS.EventServer.Common.Domain.Config.EventType[] GetEventTypesForUser(string token, Guid sourceId, string languageId);

        /// <summary>
        /// The method reads all active DisableAlarmItems.
        /// </summary>
        /// <param name="token">The session token</param>
        /// <param name="languageId"> the language id for which the source and event type names will be fetched</param>
        /// <returns> list of DisableAlarmItems</returns>
        [OperationContract]
        [FaultContract(typeof(VideoOS.EventServer.Common.Domain.ConfigurationServiceFault))]
        VideoOS.EventServer.Common.Domain.Items.DisableAlarmItem[] GetDisableAlarmItems(string token, string languageId);

        /// <summary>
        /// The method creates new DisableAlarmItems.
        /// </summary>
        /// <param name="token">The session token</param>
        /// <param name="disableAlarmsItems"> the list of DisableAlarmItems to be added</param>
        /// <returns>none</returns>
        [OperationContract]
        [FaultContract(typeof(VideoOS.EventServer.Common.Domain.ConfigurationServiceFault))]
        void AddDisableAlarmItems(string token, VideoOS.EventServer.Common.Domain.Items.DisableAlarmItem[] disableAlarmsItems);

        /// <summary>
        /// The method modifies a DisableAlarmItem
        /// </summary>
        /// <param name="token">The session token</param>
        /// <param name="disableAlarmsItem"> this parameter contains information about the requested change</param>
        /// <returns>none</returns>
        [OperationContract]
        [FaultContract(typeof(VideoOS.EventServer.Common.Domain.ConfigurationServiceFault))]
        void ModifyDisableAlarmItem(string token, VideoOS.EventServer.Common.Domain.Items.DisableAlarmItem disableAlarmsItem);

        /// <summary>
        /// The method deletes a DisableAlarmItem.
        /// </summary>
        /// <param name="token">The session token</param>
        /// <param name="sourceId"> the event source id for which the event types and status will be deleted</param>
        /// <param name="disableAlarmsItemId">the id of the item to be deleted</param>
        /// <returns>none</returns>
        [OperationContract]
        [FaultContract(typeof(VideoOS.EventServer.Common.Domain.ConfigurationServiceFault))]
        void DeleteDisableAlarmItem(string token, Guid sourceId, Guid disableAlarmsItemId);

        /// <summary>
        /// The method reads all active SuppressStatusItems.
        /// </summary>
        /// <param name="token">The session token</param>
        /// <returns> list of SuppressStatusItems</returns>
        [OperationContract]
        [FaultContract(typeof(VideoOS.EventServer.Common.Domain.ConfigurationServiceFault))]
        VideoOS.EventServer.Common.Domain.Items.SuppressStatusItem[] GetSuppressStatusItems(string token);

        /// <summary>
        /// The method add new SuppressStatusItems.
        /// </summary>
        /// <param name="token">The session token</param>
        /// <param name="suppressStatusItems"> the list of SuppressStatusItems to be added</param>
        /// <returns>none</returns>
        [OperationContract]
        [FaultContract(typeof(VideoOS.EventServer.Common.Domain.ConfigurationServiceFault))]
        void AddSuppressStatusItems(string token, VideoOS.EventServer.Common.Domain.Items.SuppressStatusItem[] suppressStatusItems);

        /// <summary>
        /// The method modifies a SuppressStatusItem
        /// </summary>
        /// <param name="token">The session token</param>
        /// <param name="suppressStatusItem"> this parameter contains information about the requested change</param>
        /// <returns>none</returns>
        [OperationContract]
        [FaultContract(typeof(VideoOS.EventServer.Common.Domain.ConfigurationServiceFault))]
        void ModifySuppressStatusItem(string token, VideoOS.EventServer.Common.Domain.Items.SuppressStatusItem suppressStatusItem);

        /// <summary>
        /// The method deletes a SuppressStatusItem.
        /// </summary>
        /// <param name="token">The session token</param>
        /// <param name="sourceId"> the event source id for which the event types and status will be deleted</param>
        /// <param name="suppressStatusItemId">the id of the item to be deleted</param>
        /// <returns>none</returns>
        [OperationContract]
        [FaultContract(typeof(VideoOS.EventServer.Common.Domain.ConfigurationServiceFault))]
        void DeleteSuppressStatusItem(string token, Guid sourceId, Guid suppressStatusItemId);

        /// <summary>
        /// Sets all priority sound mapping values. The first value is the priority id and the second is the sound id.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(VideoOS.EventServer.Common.Domain.ConfigurationServiceFault))]
        [Obsolete("Removed. Use the Alarms REST API (beta) instead.", error: true)]
        void SetPrioritySoundMappings(string token, Tuple<Guid, Guid>[] mappings);

        /// <summary>
        /// Returns the current priority sound mappings.
        /// </summary>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(VideoOS.EventServer.Common.Domain.ConfigurationServiceFault))]
        Tuple<Guid, Guid>[] GetPrioritySoundMappings(string token);


        #endregion

        #region Alarm data

        /// <summary>
        /// Returns the current settings for history and data retention.
        /// </summary>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(VideoOS.EventServer.Common.Domain.ConfigurationServiceFault))]
        AlarmDataSettings GetAlarmDataSettings(string token);

        /// <summary>
        /// Get properties stored in the current active configuration. 
        /// </summary>
        /// <param name="token"></param>
        /// <param name="key">If a key is given the settings are limited to this context, otherwise all keys are returned.</param>
        /// <returns>List of properties as Xpath:value. The Xpath will be absolute path from Root.</returns>
        [OperationContract]
        [FaultContract(typeof(VideoOS.EventServer.Common.Domain.ConfigurationServiceFault))]
        KeyValuePair<string,string>[] GetActiveProperties(string token, string key);

        /// <summary>
        /// Sets the settings for history and data retention.
        /// </summary>
        /// <param name="token"></param>
        /// <param name="alarmDataSettings">The settings.</param>
        [OperationContract]
        [FaultContract(typeof(VideoOS.EventServer.Common.Domain.ConfigurationServiceFault))]
        [Obsolete("Removed. Use the Alarms REST API (beta) instead.", error: true)]
        void SetAlarmDataSettings(string token, AlarmDataSettings alarmDataSettings);

        #endregion Alarm data end.

        /// <summary>
        /// To track connection of clients (Event Manager, Smart Client) that are using the event server configuration api. The client is required to 
        /// have a configured heartbeat with this method. If the event server is of enterprise version and have enabled logining operators then the client
        /// can connect to this method to be notified of login and logout of operaters.
        /// This methods should is recommended to be called with Request/Response, but there is no restriction on this.
        /// </summary>
        /// <param name="token"></param>
        /// <param name="clientId">The identify of the client that relates to this configration connection.</param>
        /// <param name="clientUserName">The username of the client application (Smart client) currently logged in.</param>
        /// <param name="requestedOack">The server will respond and include 'ACK' property with value same as the requestedOack if this is not null or empty.</param>
        /// <returns>Only when heartbeat option is supported is there response values </returns>
        [OperationContract]
        [FaultContract(typeof(VideoOS.EventServer.Common.Domain.ConfigurationServiceFault))]
        HeartbeatResp ClientSessionHeartbeat(string token, HeartbeatParams heartbeatParams);

        /// <summary>
        /// Updates the update events expiration.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <param name="updateEventsExpirationParams">The update events expiration params.</param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(VideoOS.EventServer.Common.Domain.ConfigurationServiceFault))]
        UpdateEventsExpirationResp UpdateEventsExpiration(string token, UpdateEventsExpirationParams updateEventsExpirationParams);

        /// <summary>
        /// Lookup an item by FQID. Will query the integrations databases regardless of association.
        /// </summary>
        /// <param name="token">The session token</param>
        /// <param name="lookupItemParams">The lookup item parameters.</param>
        /// <returns>the result</returns>
        [OperationContract]
        [FaultContract(typeof(VideoOS.EventServer.Common.Domain.ConfigurationServiceFault))]
        LookupItemResp LookupItem(string token, LookupItemParams lookupItemParams);
    }
}
