using System.ServiceModel;
using VideoOS.EventServer.Alarms.Domain.Configuration;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Alarms.Domain.AlarmSettings;
using VideoOS.EventServer.Common.Domain.Items;
using VideoOS.EventServer.Alarms.Configuration.SoapApi;
using System;
using System.Collections.Generic;

namespace VideoOS.EventServer.WebService.Configuration
{
    /// <summary>
    /// The primary interface for Configuration operations
    /// </summary>
    [ServiceContract(Namespace = "http://vendor.example/2/CentralServerConfigurationCommandToken", Name = "IConfigurationCommandToken", SessionMode = SessionMode.NotAllowed)]
    public interface IAlarmConfigurationCommandToken
    {
        #region Alarm Definition public operations
        /// <summary>
        /// Creates the alarm definition.
        /// </summary>
        /// <param name="token">The token id received after login.</param>
        /// <param name="alarmDefinition">The alarm definition.</param>
        [OperationContract]
        [FaultContract(typeof(ConfigurationServiceFault))]
        bool CreateAlarmDefinition(string token, AlarmDefinition alarmDefinition);


        /// <summary>
        /// Update alarm definition.
        /// </summary>
        /// <param name="token">The token id received after login.</param>
        /// <param name="alarmDefinition">The alarm definition.</param>
        [OperationContract]
        [FaultContract(typeof(ConfigurationServiceFault))]
        bool UpdateAlarmDefinition(string token, AlarmDefinition alarmDefinition);


        /// <summary>
        /// Delete alarm definition.
        /// </summary>
        /// <param name="token">The token id received after login.</param>
        /// <param name="alarmDefinitionId">The alarm definition id.</param>
        [OperationContract]
        [FaultContract(typeof(ConfigurationServiceFault))]
        bool DeleteAlarmDefinition(string token, Guid alarmDefinitionId);


        /// <summary>
        /// Gets the alarm definition.
        /// </summary>
        /// <param name="token">The token id received after login.</param>
        /// <param name="alarmDefinitionId">The alarm definition id.</param>
        /// <returns>The alarm definition</returns>
        [OperationContract]
        [FaultContract(typeof(ConfigurationServiceFault))]
        AlarmDefinition GetAlarmDefinition(string token, Guid alarmDefinitionId);

        /// <summary>
        /// Gets the alarm definitions.
        /// </summary>
        /// <param name="token">The token id received after login.</param>
        /// <returns>The alarm definition array.</returns>
        [OperationContract]
        [FaultContract(typeof(ConfigurationServiceFault))]
        AlarmDefinition[] GetAlarmDefinitions(string token);
        #endregion

        #region General Settings
        /// <summary>
        /// Gets the general settings.
        /// </summary>
        /// <param name="token">The token id received after login.</param>
        [OperationContract]
        [FaultContract(typeof(ConfigurationServiceFault))]
        GeneralSettings GetGeneralSettings(string token);
        #endregion

        #region  SetGeneralSettings
        /// <summary>
        /// Sets the general settings.
        /// </summary>
        /// <param name="token">The token id received after login.</param>
        /// <param name="generalSettings">The general settings.</param>
        /// <returns>Return true if success setting new settings, false otherwise</returns>
        [OperationContract]
        [FaultContract(typeof(ConfigurationServiceFault))]
        bool SetGeneralSettings(string token, GeneralSettings generalSettings);

        /// <summary>
        /// Resets the general settings.
        /// </summary>
        /// <param name="token">The token id received after login.</param>
        [OperationContract]
        [FaultContract(typeof(ConfigurationServiceFault))]
        bool ResetGeneralSettings(string token);

        #endregion

        #region DisableAlarmsItem
        /// <summary>
        /// Gets the disable alarm items.
        /// </summary>
        /// <param name="token">The token id received after login.</param>
        /// <param name="languageId">The language id.</param>
        /// <returns>Return the disable alarms items</returns>
        [OperationContract]
        [FaultContract(typeof(ConfigurationServiceFault))]
        DisableAlarmItem[] GetDisableAlarmItems(string token, string languageId);

        /// <summary>
        /// Adds the disable alarm items.
        /// </summary>
        /// <param name="token">The token id received after login.</param>
        /// <param name="disableAlarmsItems">The disable alarms items.</param>
        [OperationContract]
        [FaultContract(typeof(ConfigurationServiceFault))]
        void AddDisableAlarmItems(string token, DisableAlarmItem[] disableAlarmsItems);

        /// <summary>
        /// Modifies the disable alarm item.
        /// </summary>
        /// <param name="token">The token id received after login.</param>
        /// <param name="disableAlarmsItem">The disable alarms item.</param>
        [OperationContract]
        [FaultContract(typeof(ConfigurationServiceFault))]
        void ModifyDisableAlarmItem(string token, DisableAlarmItem disableAlarmsItem);

        /// <summary>
        /// Deletes the disable alarm item.
        /// </summary>
        /// <param name="token">The token id received after login.</param>
        /// <param name="sourceId">The source id.</param>
        /// <param name="disableAlarmsItemId">The disable alarms item id.</param>
        [OperationContract]
        [FaultContract(typeof(ConfigurationServiceFault))]
        void DeleteDisableAlarmItem(string token, Guid sourceId, Guid disableAlarmsItemId);
        #endregion

        #region SuppressStatusProperties
        /// <summary>
        /// Gets the suppress status items.
        /// </summary>
        /// <param name="token">The token id received after login.</param>
        [OperationContract]
        [FaultContract(typeof(ConfigurationServiceFault))]
        SuppressStatusItem[] GetSuppressStatusItems(string token);

        /// <summary>
        /// Adds the suppress status items.
        /// </summary>
        /// <param name="token">The token id received after login.</param>
        /// <param name="suppressStatusItems">The suppress status items.</param>
        [OperationContract]
        [FaultContract(typeof(ConfigurationServiceFault))]
        void AddSuppressStatusItems(string token, SuppressStatusItem[] suppressStatusItems);

        /// <summary>
        /// Modifies the suppress status item.
        /// </summary>
        /// <param name="token">The token id received after login.</param>
        /// <param name="suppressStatusItem">The suppress status item.</param>
        [OperationContract]
        [FaultContract(typeof(ConfigurationServiceFault))]
        void ModifySuppressStatusItem(string token, SuppressStatusItem suppressStatusItem);

        /// <summary>
        /// Deletes the suppress status item.
        /// </summary>
        /// <param name="token">The token id received after login.</param>
        /// <param name="sourceId">The source id.</param>
        /// <param name="suppressStatusItemId">The suppress status item id.</param>
        [OperationContract]
        [FaultContract(typeof(ConfigurationServiceFault))]
        void DeleteSuppressStatusItem(string token, Guid sourceId, Guid suppressStatusItemId);
        #endregion

        #region Alarm Properties Settings
        /// <summary>
        /// Gets the alarm data settings.
        /// </summary>
        /// <param name="token">The token id received after login.</param>
        [OperationContract]
        [FaultContract(typeof(ConfigurationServiceFault))]
        AlarmDataSettings GetAlarmDataSettings(string token);

        /// <summary>
        /// Gets the active properties.
        /// </summary>
        /// <param name="token">The token id received after login.</param>
        /// <param name="key">The key.</param>
        /// <returns>The active properties</returns>
        [OperationContract]
        [FaultContract(typeof(ConfigurationServiceFault))]
        KeyValuePair<string, string>[] GetActiveProperties(string token, string key);

        /// <summary>
        /// Sets the alarm data settings.
        /// </summary>
        /// <param name="token">The token id received after login.</param>
        /// <param name="alarmDataSettings">The alarm data settings.</param>
        [OperationContract]
        [FaultContract(typeof(ConfigurationServiceFault))]
        void SetAlarmDataSettings(string token, AlarmDataSettings alarmDataSettings);
        #endregion
    }

}
