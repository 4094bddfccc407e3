using System;
using System.Collections.Generic;
using System.Globalization;
using System.ServiceModel;
using VideoOS.Event.PlatformPlugin.ConfigurationClient;

namespace VideoOS.Event.PlatformPlugin.Shared
{
    /// <summary>
    /// Contract for configuring the event server: alarm definitions, time profiles, general
    /// settings, sounds, event types, disabled alarms, priority-to-sound mappings and alarm data
    /// settings. Most create, update and delete calls return a bool that reports whether the server
    /// accepted the change.
    /// </summary>
    public interface IConfigurationClient
    {
        #region properties
        /// <summary>
        /// Version number reported by the connected event server. Callers can compare it before
        /// using calls that an older server might not support.
        /// </summary>
        int EventServerVersion { get; }
        /// <summary>
        /// Channel state from Windows Communication Foundation. Calls made while the channel is
        /// Faulted or Closed throw, so check this value or call OpenClient again first.
        /// </summary>
        CommunicationState State { get; }
        #endregion

        #region Alarm definitions

        /// <summary>
        /// Creates the alarm definition.
        /// </summary>
        /// <param name="alarmDefinition">The alarm definition.</param>
        /// <returns></returns>
        bool CreateAlarmDefinition(AlarmDefinition alarmDefinition);

        /// <summary>
        /// Updates the alarm definition.
        /// </summary>
        /// <param name="alarmDefinition">The alarm definition.</param>
        /// <returns></returns>
        bool UpdateAlarmDefinition(AlarmDefinition alarmDefinition);

        /// <summary>
        /// Deletes the alarm definition.
        /// </summary>
        /// <param name="alarmDefinitionId">The alarm definition id.</param>
        /// <returns></returns>
        bool DeleteAlarmDefinition(Guid alarmDefinitionId);

        /// <summary>
        /// Gets the alarm definition.
        /// </summary>
        /// <param name="alarmDefinitionId">The alarm definition id.</param>
        /// <returns></returns>
        AlarmDefinition GetAlarmDefinition(Guid alarmDefinitionId);
        
        /// <summary>
        /// Gets the alarm definitions.
        /// </summary>
        /// <returns></returns>
        AlarmDefinition[] GetAlarmDefinitions();

        #endregion

        #region Timeprofile definitions

        /// <summary>
        /// Creates the timeprofile definition.
        /// </summary>
        /// <param name="timeprofileDefinition">The timeprofile definition.</param>
        /// <returns></returns>
        bool CreateTimeProfileDefinition(TimeProfileDefinition timeprofileDefinition);

        /// <summary>
        /// Updates the timeprofile definition.
        /// </summary>
        /// <param name="timeprofileDefinition">The timeprofile definition.</param>
        /// <returns></returns>
        bool UpdateTimeProfileDefinition(TimeProfileDefinition timeprofileDefinition);

        /// <summary>
        /// Deletes the timeprofile definition.
        /// </summary>
        /// <param name="timeprofileDefinitionId">The timeprofile definition id.</param>
        /// <returns></returns>
        bool DeleteTimeProfileDefinition(Guid timeprofileDefinitionId);

        /// <summary>
        /// Gets the timeprofile definition.
        /// </summary>
        /// <param name="timeprofileDefinitionId">The timeprofile definition id.</param>
        /// <returns></returns>
        TimeProfileDefinition GetTimeProfileDefinition(Guid timeprofileDefinitionId);

        /// <summary>
        /// Gets the timeprofile definitions.
        /// </summary>
        /// <returns></returns>
        TimeProfileDefinition[] GetTimeProfileDefinitions();

        #endregion

        #region General settings

        /// <summary>
        /// Gets the general settings.
        /// </summary>
        /// <returns></returns>
        GeneralSettings GetGeneralSettings();

        /// <summary>
        /// Sets the general settings.
        /// </summary>
        /// <param name="generalSettings">The general settings.</param>
        /// <returns></returns>
        bool SetGeneralSettings(GeneralSettings generalSettings);

        /// <summary>
        /// Resets the general settings.
        /// </summary>
        bool ResetGeneralSettings();

        #endregion

        #region Sound configuration

        /// <summary>
        /// Gets the sound configuration.
        /// </summary>
        /// <returns></returns>
        SoundConfigurationItem[] GetSoundConfiguration();

        /// <summary>
        /// Uploads the sound.
        /// </summary>
        /// <param name="soundData">The sound data.</param>
        /// <returns></returns>
        bool UploadSound(SoundDataItem soundData);

        /// <summary>
        /// Deletes the sound.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <returns></returns>
        bool DeleteSound(Guid id);

        /// <summary>
        /// Downloads the sound.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <returns></returns>
        SoundDataItem DownloadSound(Guid id);
        

        #endregion

        #region EventTypes

        /// <summary>
        /// Gets the event types.
        /// </summary>
        /// <returns></returns>
        EventType[] GetEventTypes();

        /// <summary>
        /// Gets the event types.
        /// </summary>
        /// <param name="culture">The culture.</param>
        /// <returns></returns>
        EventType[] GetEventTypes(CultureInfo culture);

        /// <summary>
        /// Gets the event type groups.
        /// </summary>
        /// <returns></returns>
        EventTypeGroup[] GetEventTypeGroups();

        /// <summary>
        /// Gets the event types for user.
        /// </summary>
        /// <param name="sourceId">The source id.</param>
        /// <param name="languageId">The language id.</param>
        /// <returns></returns>
        EventType[] GetEventTypesForUser(Guid sourceId, string languageId);

        #endregion

        #region disable alarm settings

        /// <summary>
        /// Gets the disable alarm items.
        /// </summary>
        /// <param name="languageId">The language id.</param>
        /// <returns></returns>
        DisableAlarmItem[] GetDisableAlarmItems(string languageId);

        /// <summary>
        /// Adds the disable alarm items.
        /// </summary>
        /// <param name="disableAlarmItems">The disable alarm items.</param>
        void AddDisableAlarmItems(DisableAlarmItem[] disableAlarmItems);

        /// <summary>
        /// Modifies the disable alarm item.
        /// </summary>
        /// <param name="disableAlarmItem">The disable alarm item.</param>
        void ModifyDisableAlarmItem(DisableAlarmItem disableAlarmItem);

        /// <summary>
        /// Deletes the disable alarm item.
        /// </summary>
        /// <param name="sourceId">The source id.</param>
        /// <param name="disableAlarmItemId">The disable alarm item id.</param>
        void DeleteDisableAlarmItem(Guid sourceId, Guid disableAlarmItemId);
        #endregion

        #region Alarm sound priority

        /// <summary>
        /// Gets the priority sound mappings.
        /// </summary>
        /// <returns></returns>
        Tuple<Guid, Guid>[] GetPrioritySoundMappings();

        /// <summary>
        /// Sets the priority sound mappings.
        /// </summary>
        /// <param name="mappings">The mappings.</param>
        void SetPrioritySoundMappings(Tuple<Guid, Guid>[] mappings);

        #endregion

        #region Alarm data settings

        /// <summary>
        /// Gets the alarm data setting.
        /// </summary>
        /// <returns></returns>
        AlarmDataSettings GetAlarmDataSettings();

        /// <summary>
        /// Sets the alarm data setting.
        /// </summary>
        /// <param name="alarmDataSetting">The alarm data setting.</param>
        void SetAlarmDataSettings( AlarmDataSettings alarmDataSetting);

        #endregion
        #region alarm properties

        /// <summary>
        /// Gets the alarm properties.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns></returns>
        KeyValuePair<string, string>[] GetAlarmProperties(string key);


        #endregion

        /// <summary>
        /// Opens the client.
        /// </summary>
        void OpenClient();

        /// <summary>
        /// Closes the client.
        /// </summary>
        void Close();
    }
}
