using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Common.UserAuthentication;
using VideoOS.EventServer.Alarms.Domain.AlarmDisables;
using VideoOS.EventServer.Alarms.Domain.AlarmSettings;
using VideoOS.EventServer.Alarms.Domain.Authorization;
using VideoOS.EventServer.Alarms.Domain.Configuration;
using VideoOS.EventServer.Alarms.Domain.PropertyUpdate;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Domain.Items;

namespace VideoOS.EventServer.Alarms.Configuration.SoapApi
{
    /// <summary>
    /// The alarm configuration commands for the users of a call: the alarm definitions, the
    /// general and the alarm data settings (read by users who may read alarms, changed by users
    /// who may edit alarm settings), and the disabled alarms and suppressed states of sources
    /// (whose managers check the users' rights on each source).
    /// </summary>
    public class AlarmConfigurationCommand
    {
        private readonly AlarmConfigurationManager _alarmConfigurationManager;
        private readonly IAlarmAuthorization _alarmAuthorization;
        private readonly IDisableAlarmManager _disableAlarmManager;
        private readonly ISuppressAlarmManager _suppressAlarmManager;
        private readonly AlarmDataSettingsManager _alarmDataSettingsManager;
        private readonly IPropertyManager _propertyManager;
        private readonly IAlarmConfigurationSettingsService _alarmConfigurationSettingsService;

        public AlarmConfigurationCommand(AlarmConfigurationManager alarmConfigurationManager, IAlarmAuthorization alarmAuthorization,
            IDisableAlarmManager disableAlarmManager, ISuppressAlarmManager suppressAlarmManager, AlarmDataSettingsManager alarmDataSettingsManager,
            IPropertyManager propertyManager, IAlarmConfigurationSettingsService alarmConfigurationSettingsService)
        {
            _alarmConfigurationManager = alarmConfigurationManager ?? throw new ArgumentNullException(nameof(alarmConfigurationManager));
            _alarmAuthorization = alarmAuthorization ?? throw new ArgumentNullException(nameof(alarmAuthorization));
            _disableAlarmManager = disableAlarmManager;
            _suppressAlarmManager = suppressAlarmManager;
            _alarmDataSettingsManager = alarmDataSettingsManager;
            _propertyManager = propertyManager;
            _alarmConfigurationSettingsService = alarmConfigurationSettingsService;
        }

        public bool CreateAlarmDefinition(IUser[] userIds, AlarmDefinition alarmDefinition)
        {
            ThrowIfCannotEditSettings(userIds);
            _alarmConfigurationManager.CreateAlarmDefinition(alarmDefinition, userIds);
            return true;
        }

        public bool UpdateAlarmDefinition(IUser[] userIds, AlarmDefinition alarmDefinition)
        {
            ThrowIfCannotEditSettings(userIds);
            _alarmConfigurationManager.UpdateAlarmDefinition(alarmDefinition, userIds);
            return true;
        }

        /// <summary>
        /// False when no definition has the id.
        /// </summary>
        public bool DeleteAlarmDefinition(IUser[] userIds, Guid alarmDefinitionId)
        {
            ThrowIfCannotEditSettings(userIds);
            return _alarmConfigurationManager.DeleteAlarmDefinition(alarmDefinitionId, userIds) != null;
        }

        public AlarmDefinition GetAlarmDefinition(IUser[] userIds, Guid alarmDefinitionId)
        {
            _alarmAuthorization.ThrowIfCannotReadAlarmDefinition(userIds, alarmDefinitionId);
            return _alarmConfigurationManager.GetAlarmDefinition(alarmDefinitionId);
        }

        /// <summary>
        /// The definitions that the users may read.
        /// </summary>
        public AlarmDefinition[] GetAlarmDefinitions(IUser[] userIds)
        {
            return _alarmConfigurationManager.GetAlarmDefinitions().Where(x => _alarmAuthorization.CanReadAlarmDefinition(userIds, x.Id)).ToArray();
        }

        public GeneralSettings GetGeneralSettings(IUser[] userIds)
        {
            ThrowIfCannotRead(userIds);
            return _alarmConfigurationSettingsService.GetGeneralSettings();
        }

        public bool SetGeneralSettings(IUser[] userIds, GeneralSettings generalSettings)
        {
            ThrowIfCannotEditSettings(userIds);
            _alarmConfigurationSettingsService.SetGeneralSettings(generalSettings, userIds);
            return true;
        }

        public bool ResetGeneralSettings(IUser[] userIds)
        {
            ThrowIfCannotEditSettings(userIds);
            _alarmConfigurationSettingsService.ResetGeneralSettings();
            return true;
        }

        public DisableAlarmItem[] GetDisableAlarmItems(IUser[] userIds, string languageId)
        {
            return _disableAlarmManager.GetDisableAlarmItems(userIds, languageId).ToArray();
        }

        public void AddDisableAlarmItems(IUser[] userIds, DisableAlarmItem[] disableAlarmsItems)
        {
            _disableAlarmManager.AddDisableAlarmsItems(disableAlarmsItems.ToList(), userIds);
        }

        public void ModifyDisableAlarmItem(IUser[] userIds, DisableAlarmItem disableAlarmsItem)
        {
            _disableAlarmManager.ModifyDisableAlarmItem(disableAlarmsItem, userIds);
        }

        public void DeleteDisableAlarmItem(IUser[] userIds, Guid sourceId, Guid disableAlarmsItemId)
        {
            _disableAlarmManager.DeleteDisableAlarmItem(sourceId, disableAlarmsItemId, userIds);
        }

        public SuppressStatusItem[] GetSuppressStatusItems(IUser[] userIds)
        {
            return _suppressAlarmManager.GetSuppressStatusItems(userIds).ToArray();
        }

        public void AddSuppressStatusItems(IUser[] userIds, SuppressStatusItem[] suppressStatusItems)
        {
            _suppressAlarmManager.AddSuppressStatusItems(suppressStatusItems.ToList(), userIds);
        }

        public void ModifySuppressStatusItem(IUser[] userIds, SuppressStatusItem suppressStatusItem)
        {
            _suppressAlarmManager.ModifySuppressStatusItem(suppressStatusItem, userIds);
        }

        public void DeleteSuppressStatusItem(IUser[] userIds, Guid sourceId, Guid suppressStatusItemId)
        {
            _suppressAlarmManager.DeleteSuppressStatusItem(suppressStatusItemId, userIds);
        }

        public AlarmDataSettings GetAlarmDataSettings(IUser[] userIds)
        {
            ThrowIfCannotRead(userIds);
            return new AlarmDataSettings
            {
                Priorities = _alarmDataSettingsManager.Priorities,
                States = _alarmDataSettingsManager.States,
                Categories = _alarmDataSettingsManager.Categories,
                ListColumns = _alarmDataSettingsManager.ListColumns,
                ReasonCodes = _alarmDataSettingsManager.GetReasons().Select(x => x.Code).ToArray(),
                ReasonCodeEnabled = _alarmDataSettingsManager.ReasonCodeEnabled,
            };
        }

        /// <summary>
        /// Changes the priorities, states and categories that exist (by id), the list columns,
        /// the reason codes and whether reason codes are used.
        /// </summary>
        public void SetAlarmDataSettings(IUser[] userIds, AlarmDataSettings alarmDataSettings)
        {
            ThrowIfCannotEditSettings(userIds);
            foreach (var priority in alarmDataSettings.Priorities ?? new AlarmPriority[0])
            {
                _alarmDataSettingsManager.UpdatePriority(priority.Id, priority.Name, priority.Number, priority.IsRepeatedSound, priority.AllowDesktopNotifications);
            }
            foreach (var state in alarmDataSettings.States ?? new AlarmState[0])
            {
                _alarmDataSettingsManager.UpdateState(state.Id, state.Name, state.Number);
            }
            foreach (var category in alarmDataSettings.Categories ?? new AlarmCategory[0])
            {
                _alarmDataSettingsManager.UpdateCategory(category.Id, category.Name, category.Number);
            }
            if (alarmDataSettings.ListColumns != null)
            {
                _alarmDataSettingsManager.ListColumns = alarmDataSettings.ListColumns;
            }
            _alarmDataSettingsManager.UpdateReasonCodesLegacy(alarmDataSettings.ReasonCodes ?? new string[0]);
            _alarmDataSettingsManager.ReasonCodeEnabled = alarmDataSettings.ReasonCodeEnabled;
        }

        public KeyValuePair<string, string>[] GetActiveProperties(IUser[] userIds, string key)
        {
            ThrowIfCannotRead(userIds);
            return _propertyManager.GetProperties(key);
        }

        private void ThrowIfCannotRead(IUser[] userIds)
        {
            if (!userIds.Any(_alarmAuthorization.CanRead))
            {
                throw new ConfigurationServiceFaultException("Invalid authentication", ConfigurationFaultType.InvalidAuthentication);
            }
        }

        private void ThrowIfCannotEditSettings(IUser[] userIds)
        {
            if (!_alarmAuthorization.CanEditSettings(userIds))
            {
                throw new ConfigurationServiceFaultException("Invalid authentication", ConfigurationFaultType.InvalidAuthentication);
            }
        }
    }
}
