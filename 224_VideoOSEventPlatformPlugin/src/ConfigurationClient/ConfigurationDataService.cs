using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ServiceModel;
using VideoOS.Platform;

namespace VideoOS.Event.PlatformPlugin.ConfigurationClient
{
    [ServiceContractAttribute(ConfigurationName = "VideoOS.Event.PlatformPlugin.ConfigurationClient.IConfigurationCommandToken", Namespace = "http://videoos.net/2/CentralServerConfigurationCommandToken", SessionMode = SessionMode.NotAllowed)]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public interface IConfigurationCommandToken
    {
        [OperationContractAttribute(Action = "http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken/AddSuppressStatusItems", ReplyAction = "http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken/AddSuppressStatusItemsResponse")]
        [FaultContractAttribute(typeof(ConfigurationServiceFault), Action = "http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken/AddSuppressStatusItemsConfigurationServiceFaultFault", Name = "ConfigurationServiceFault", Namespace = "http://videoos.net/2/CentralServerConfigurationCommand")]
        void AddSuppressStatusItems(string token, SuppressStatusItem[] suppressStatusItems);

        [OperationContractAttribute(Action = "http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken/ModifySuppressStatusItem", ReplyAction = "http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken/ModifySuppressStatusItemResponse")]
        [FaultContractAttribute(typeof(ConfigurationServiceFault), Action = "http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken/ModifySuppressStatusItemConfigurationServiceFaultFault", Name = "ConfigurationServiceFault", Namespace = "http://videoos.net/2/CentralServerConfigurationCommand")]
        void ModifySuppressStatusItem(string token, SuppressStatusItem suppressStatusItem);

        [OperationContractAttribute(Action = "http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken/DeleteSuppressStatusItem", ReplyAction = "http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken/DeleteSuppressStatusItemResponse")]
        [FaultContractAttribute(typeof(ConfigurationServiceFault), Action = "http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken/DeleteSuppressStatusItemConfigurationServiceFaultFault", Name = "ConfigurationServiceFault", Namespace = "http://videoos.net/2/CentralServerConfigurationCommand")]
        void DeleteSuppressStatusItem(string token, Guid sourceId, Guid suppressStatusItemId);

        [OperationContractAttribute(Action = "http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken/SetPrioritySoundMappings", ReplyAction = "http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken/SetPrioritySoundMappingsResponse")]
        [FaultContractAttribute(typeof(ConfigurationServiceFault), Action = "http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken/SetPrioritySoundMappingsConfigurationServiceFaultFault", Name = "ConfigurationServiceFault", Namespace = "http://videoos.net/2/CentralServerConfigurationCommand")]
        void SetPrioritySoundMappings(string token, Tuple<Guid, Guid>[] mappings);

        [OperationContractAttribute(Action = "http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken/GetPrioritySoundMappings", ReplyAction = "http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken/GetPrioritySoundMappingsResponse")]
        [FaultContractAttribute(typeof(ConfigurationServiceFault), Action = "http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken/GetPrioritySoundMappingsConfigurationServiceFaultFault", Name = "ConfigurationServiceFault", Namespace = "http://videoos.net/2/CentralServerConfigurationCommand")]
        Tuple<Guid, Guid>[] GetPrioritySoundMappings(string token);

        [OperationContractAttribute(Action = "http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken/GetAlarmDataSettings", ReplyAction = "http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken/GetAlarmDataSettingsResponse")]
        [FaultContractAttribute(typeof(ConfigurationServiceFault), Action = "http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken/GetAlarmDataSettingsConfigurationServiceFaultFault", Name = "ConfigurationServiceFault", Namespace = "http://videoos.net/2/CentralServerConfigurationCommand")]
        AlarmDataSettings GetAlarmDataSettings(string token);

        [OperationContractAttribute(Action = "http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken/GetActiveProperties", ReplyAction = "http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken/GetActivePropertiesResponse")]
        [FaultContractAttribute(typeof(ConfigurationServiceFault), Action = "http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken/GetActivePropertiesConfigurationServiceFaultFault", Name = "ConfigurationServiceFault", Namespace = "http://videoos.net/2/CentralServerConfigurationCommand")]
        KeyValuePair<string, string>[] GetActiveProperties(string token, string key);

        [OperationContractAttribute(Action = "http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken/SetAlarmDataSettings", ReplyAction = "http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken/SetAlarmDataSettingsResponse")]
        [FaultContractAttribute(typeof(ConfigurationServiceFault), Action = "http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken/SetAlarmDataSettingsConfigurationServiceFaultFault", Name = "ConfigurationServiceFault", Namespace = "http://videoos.net/2/CentralServerConfigurationCommand")]
        void SetAlarmDataSettings(string token, AlarmDataSettings alarmDataSettings);

        [OperationContractAttribute(Action = "http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken/CreateAlarmDefinition", ReplyAction = "http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken/CreateAlarmDefinitionResponse")]
        [FaultContractAttribute(typeof(ConfigurationServiceFault), Action = "http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken/CreateAlarmDefinitionConfigurationServiceFaultFault", Name = "ConfigurationServiceFault", Namespace = "http://videoos.net/2/CentralServerConfigurationCommand")]
        bool CreateAlarmDefinition(string token, AlarmDefinition alarmDefinition);

        [OperationContractAttribute(Action = "http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken/UpdateAlarmDefinition", ReplyAction = "http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken/UpdateAlarmDefinitionResponse")]
        [FaultContractAttribute(typeof(ConfigurationServiceFault), Action = "http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken/UpdateAlarmDefinitionConfigurationServiceFaultFault", Name = "ConfigurationServiceFault", Namespace = "http://videoos.net/2/CentralServerConfigurationCommand")]
        bool UpdateAlarmDefinition(string token, AlarmDefinition alarmDefinition);

        [OperationContractAttribute(Action = "http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken/DeleteAlarmDefinition", ReplyAction = "http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken/DeleteAlarmDefinitionResponse")]
        [FaultContractAttribute(typeof(ConfigurationServiceFault), Action = "http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken/DeleteAlarmDefinitionConfigurationServiceFaultFault", Name = "ConfigurationServiceFault", Namespace = "http://videoos.net/2/CentralServerConfigurationCommand")]
        bool DeleteAlarmDefinition(string token, Guid alarmDefinitionId);

        [OperationContractAttribute(Action = "http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken/GetAlarmDefinition", ReplyAction = "http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken/GetAlarmDefinitionResponse")]
        [FaultContractAttribute(typeof(ConfigurationServiceFault), Action = "http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken/GetAlarmDefinitionConfigurationServiceFaultFault", Name = "ConfigurationServiceFault", Namespace = "http://videoos.net/2/CentralServerConfigurationCommand")]
        AlarmDefinition GetAlarmDefinition(string token, Guid alarmDefinitionId);

        [OperationContractAttribute(Action = "http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken/GetAlarmDefinitions", ReplyAction = "http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken/GetAlarmDefinitionsResponse")]
        [FaultContractAttribute(typeof(ConfigurationServiceFault), Action = "http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken/GetAlarmDefinitionsConfigurationServiceFaultFault", Name = "ConfigurationServiceFault", Namespace = "http://videoos.net/2/CentralServerConfigurationCommand")]
        AlarmDefinition[] GetAlarmDefinitions(string token);

        [OperationContractAttribute(Action = "http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken/CreateTimeProfileDefinition", ReplyAction = "http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken/CreateTimeProfileDefinitionResponse")]
        [FaultContractAttribute(typeof(ConfigurationServiceFault), Action = "http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken/CreateTimeProfileDefinitionConfigurationServiceFaultFault", Name = "ConfigurationServiceFault", Namespace = "http://videoos.net/2/CentralServerConfigurationCommand")]
        bool CreateTimeProfileDefinition(string token, TimeProfileDefinition timeprofileDefinition);

        [OperationContractAttribute(Action = "http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken/UpdateTimeProfileDefinition", ReplyAction = "http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken/UpdateTimeProfileDefinitionResponse")]
        [FaultContractAttribute(typeof(ConfigurationServiceFault), Action = "http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken/UpdateTimeProfileDefinitionConfigurationServiceFaultFault", Name = "ConfigurationServiceFault", Namespace = "http://videoos.net/2/CentralServerConfigurationCommand")]
        bool UpdateTimeProfileDefinition(string token, TimeProfileDefinition timeprofileDefinition);

        [OperationContractAttribute(Action = "http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken/DeleteTimeProfileDefinition", ReplyAction = "http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken/DeleteTimeProfileDefinitionResponse")]
        [FaultContractAttribute(typeof(ConfigurationServiceFault), Action = "http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken/DeleteTimeProfileDefinitionConfigurationServiceFaultFault", Name = "ConfigurationServiceFault", Namespace = "http://videoos.net/2/CentralServerConfigurationCommand")]
        bool DeleteTimeProfileDefinition(string token, Guid timeprofileDefinitionId);

        [OperationContractAttribute(Action = "http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken/GetTimeProfileDefinition", ReplyAction = "http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken/GetTimeProfileDefinitionResponse")]
        [FaultContractAttribute(typeof(ConfigurationServiceFault), Action = "http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken/GetTimeProfileDefinitionConfigurationServiceFaultFault", Name = "ConfigurationServiceFault", Namespace = "http://videoos.net/2/CentralServerConfigurationCommand")]
        TimeProfileDefinition GetTimeProfileDefinition(string token, Guid timeprofileDefinitionId);

        [OperationContractAttribute(Action = "http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken/GetTimeProfileDefinitions", ReplyAction = "http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken/GetTimeProfileDefinitionsResponse")]
        [FaultContractAttribute(typeof(ConfigurationServiceFault), Action = "http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken/GetTimeProfileDefinitionsConfigurationServiceFaultFault", Name = "ConfigurationServiceFault", Namespace = "http://videoos.net/2/CentralServerConfigurationCommand")]
        TimeProfileDefinition[] GetTimeProfileDefinitions(string token);

        [OperationContractAttribute(Action = "http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken/GetGeneralSettings", ReplyAction = "http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken/GetGeneralSettingsResponse")]
        [FaultContractAttribute(typeof(ConfigurationServiceFault), Action = "http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken/GetGeneralSettingsConfigurationServiceFaultFault", Name = "ConfigurationServiceFault", Namespace = "http://videoos.net/2/CentralServerConfigurationCommand")]
        GeneralSettings GetGeneralSettings(string token);

        [OperationContractAttribute(Action = "http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken/SetGeneralSettings", ReplyAction = "http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken/SetGeneralSettingsResponse")]
        [FaultContractAttribute(typeof(ConfigurationServiceFault), Action = "http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken/SetGeneralSettingsConfigurationServiceFaultFault", Name = "ConfigurationServiceFault", Namespace = "http://videoos.net/2/CentralServerConfigurationCommand")]
        bool SetGeneralSettings(string token, GeneralSettings generalSettings);

        [OperationContractAttribute(Action = "http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken/ResetGeneralSettings", ReplyAction = "http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken/ResetGeneralSettingsResponse")]
        [FaultContractAttribute(typeof(ConfigurationServiceFault), Action = "http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken/ResetGeneralSettingsConfigurationServiceFaultFault", Name = "ConfigurationServiceFault", Namespace = "http://videoos.net/2/CentralServerConfigurationCommand")]
        bool ResetGeneralSettings(string token);

        [OperationContractAttribute(Action = "http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken/GetSoundConfiguration", ReplyAction = "http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken/GetSoundConfigurationResponse")]
        [FaultContractAttribute(typeof(ConfigurationServiceFault), Action = "http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken/GetSoundConfigurationConfigurationServiceFaultFault", Name = "ConfigurationServiceFault", Namespace = "http://videoos.net/2/CentralServerConfigurationCommand")]
        SoundConfigurationItem[] GetSoundConfiguration(string token);

        [OperationContractAttribute(Action = "http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken/UploadSound", ReplyAction = "http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken/UploadSoundResponse")]
        [FaultContractAttribute(typeof(ConfigurationServiceFault), Action = "http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken/UploadSoundConfigurationServiceFaultFault", Name = "ConfigurationServiceFault", Namespace = "http://videoos.net/2/CentralServerConfigurationCommand")]
        bool UploadSound(string token, SoundDataItem soundData);

        [OperationContractAttribute(Action = "http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken/DeleteSound", ReplyAction = "http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken/DeleteSoundResponse")]
        [FaultContractAttribute(typeof(ConfigurationServiceFault), Action = "http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken/DeleteSoundConfigurationServiceFaultFault", Name = "ConfigurationServiceFault", Namespace = "http://videoos.net/2/CentralServerConfigurationCommand")]
        bool DeleteSound(string token, Guid id);

        [OperationContractAttribute(Action = "http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken/DownloadSound", ReplyAction = "http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken/DownloadSoundResponse")]
        [FaultContractAttribute(typeof(ConfigurationServiceFault), Action = "http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken/DownloadSoundConfigurationServiceFaultFault", Name = "ConfigurationServiceFault", Namespace = "http://videoos.net/2/CentralServerConfigurationCommand")]
        SoundDataItem DownloadSound(string token, Guid id);

        [OperationContractAttribute(Action = "http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken/GetEventTypes", ReplyAction = "http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken/GetEventTypesResponse")]
        [FaultContractAttribute(typeof(ConfigurationServiceFault), Action = "http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken/GetEventTypesConfigurationServiceFaultFault", Name = "ConfigurationServiceFault", Namespace = "http://videoos.net/2/CentralServerConfigurationCommand")]
        EventType[] GetEventTypes(string token, string culture);

        [OperationContractAttribute(Action = "http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken/GetEventTypeGroups", ReplyAction = "http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken/GetEventTypeGroupsResponse")]
        [FaultContractAttribute(typeof(ConfigurationServiceFault), Action = "http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken/GetEventTypeGroupsConfigurationServiceFaultFault", Name = "ConfigurationServiceFault", Namespace = "http://videoos.net/2/CentralServerConfigurationCommand")]
        EventTypeGroup[] GetEventTypeGroups(string token, string culture);

        [OperationContractAttribute(Action = "http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken/GetEventTypesForUser", ReplyAction = "http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken/GetEventTypesForUserResponse")]
        [FaultContractAttribute(typeof(ConfigurationServiceFault), Action = "http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken/GetEventTypesForUserConfigurationServiceFaultFault", Name = "ConfigurationServiceFault", Namespace = "http://videoos.net/2/CentralServerConfigurationCommand")]
        EventType[] GetEventTypesForUser(string token, Guid sourceId, string languageId);

        [OperationContractAttribute(Action = "http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken/GetDisableAlarmItems", ReplyAction = "http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken/GetDisableAlarmItemsResponse")]
        [FaultContractAttribute(typeof(ConfigurationServiceFault), Action = "http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken/GetDisableAlarmItemsConfigurationServiceFaultFault", Name = "ConfigurationServiceFault", Namespace = "http://videoos.net/2/CentralServerConfigurationCommand")]
        DisableAlarmItem[] GetDisableAlarmItems(string token, string languageId);

        [OperationContractAttribute(Action = "http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken/AddDisableAlarmItems", ReplyAction = "http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken/AddDisableAlarmItemsResponse")]
        [FaultContractAttribute(typeof(ConfigurationServiceFault), Action = "http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken/AddDisableAlarmItemsConfigurationServiceFaultFault", Name = "ConfigurationServiceFault", Namespace = "http://videoos.net/2/CentralServerConfigurationCommand")]
        void AddDisableAlarmItems(string token, DisableAlarmItem[] disableAlarmsItems);

        [OperationContractAttribute(Action = "http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken/ModifyDisableAlarmItem", ReplyAction = "http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken/ModifyDisableAlarmItemResponse")]
        [FaultContractAttribute(typeof(ConfigurationServiceFault), Action = "http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken/ModifyDisableAlarmItemConfigurationServiceFaultFault", Name = "ConfigurationServiceFault", Namespace = "http://videoos.net/2/CentralServerConfigurationCommand")]
        void ModifyDisableAlarmItem(string token, DisableAlarmItem disableAlarmsItem);

        [OperationContractAttribute(Action = "http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken/DeleteDisableAlarmItem", ReplyAction = "http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken/DeleteDisableAlarmItemResponse")]
        [FaultContractAttribute(typeof(ConfigurationServiceFault), Action = "http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken/DeleteDisableAlarmItemConfigurationServiceFaultFault", Name = "ConfigurationServiceFault", Namespace = "http://videoos.net/2/CentralServerConfigurationCommand")]
        void DeleteDisableAlarmItem(string token, Guid sourceId, Guid disableAlarmsItemId);

        [OperationContractAttribute(Action = "http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken/GetSuppressStatusItems", ReplyAction = "http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken/GetSuppressStatusItemsResponse")]
        [FaultContractAttribute(typeof(ConfigurationServiceFault), Action = "http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken/GetSuppressStatusItemsConfigurationServiceFaultFault", Name = "ConfigurationServiceFault", Namespace = "http://videoos.net/2/CentralServerConfigurationCommand")]
        SuppressStatusItem[] GetSuppressStatusItems(string token);
    }

    [DataContractAttribute(Name = "TargetServerType", Namespace = "http://videoos.net/2/CentralServerConfigurationCommand")]
    [GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [Flags]
    public enum TargetServerType
    {

        [EnumMemberAttribute()]
        XPE = 1,

        [EnumMemberAttribute()]
        XPCO = 2,
    }
}
