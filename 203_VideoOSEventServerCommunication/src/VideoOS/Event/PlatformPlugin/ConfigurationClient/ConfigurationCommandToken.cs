namespace VideoOS.Event.PlatformPlugin.ConfigurationClient
{
    using System.Runtime.Serialization;
    using System.ServiceModel;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://videoos.net/2/CentralServerConfigurationCommandToken", ConfigurationName="VideoOS.Event.PlatformPlugin.ConfigurationClient.IConfigurationCommandToken", SessionMode=System.ServiceModel.SessionMode.NotAllowed)]
    public interface IConfigurationCommandToken
    {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationComman" +
            "dToken/AddSuppressStatusItems", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationComman" +
            "dToken/AddSuppressStatusItemsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationComman" +
            "dToken/AddSuppressStatusItemsConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        void AddSuppressStatusItems(string token, SuppressStatusItem[] suppressStatusItems);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationComman" +
            "dToken/ModifySuppressStatusItem", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationComman" +
            "dToken/ModifySuppressStatusItemResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationComman" +
            "dToken/ModifySuppressStatusItemConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        void ModifySuppressStatusItem(string token, SuppressStatusItem suppressStatusItem);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationComman" +
            "dToken/DeleteSuppressStatusItem", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationComman" +
            "dToken/DeleteSuppressStatusItemResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationComman" +
            "dToken/DeleteSuppressStatusItemConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        void DeleteSuppressStatusItem(string token, System.Guid sourceId, System.Guid suppressStatusItemId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationComman" +
            "dToken/SetPrioritySoundMappings", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationComman" +
            "dToken/SetPrioritySoundMappingsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationComman" +
            "dToken/SetPrioritySoundMappingsConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        void SetPrioritySoundMappings(string token, System.Tuple<System.Guid, System.Guid>[] mappings);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationComman" +
            "dToken/GetPrioritySoundMappings", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationComman" +
            "dToken/GetPrioritySoundMappingsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationComman" +
            "dToken/GetPrioritySoundMappingsConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        System.Tuple<System.Guid, System.Guid>[] GetPrioritySoundMappings(string token);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationComman" +
            "dToken/GetAlarmDataSettings", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationComman" +
            "dToken/GetAlarmDataSettingsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationComman" +
            "dToken/GetAlarmDataSettingsConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        AlarmDataSettings GetAlarmDataSettings(string token);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationComman" +
            "dToken/GetActiveProperties", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationComman" +
            "dToken/GetActivePropertiesResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationComman" +
            "dToken/GetActivePropertiesConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        System.Collections.Generic.KeyValuePair<string, string>[] GetActiveProperties(string token, string key);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationComman" +
            "dToken/SetAlarmDataSettings", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationComman" +
            "dToken/SetAlarmDataSettingsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationComman" +
            "dToken/SetAlarmDataSettingsConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        void SetAlarmDataSettings(string token, AlarmDataSettings alarmDataSettings);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationComman" +
            "dToken/CreateAlarmDefinition", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationComman" +
            "dToken/CreateAlarmDefinitionResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationComman" +
            "dToken/CreateAlarmDefinitionConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        bool CreateAlarmDefinition(string token, AlarmDefinition alarmDefinition);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationComman" +
            "dToken/UpdateAlarmDefinition", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationComman" +
            "dToken/UpdateAlarmDefinitionResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationComman" +
            "dToken/UpdateAlarmDefinitionConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        bool UpdateAlarmDefinition(string token, AlarmDefinition alarmDefinition);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationComman" +
            "dToken/DeleteAlarmDefinition", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationComman" +
            "dToken/DeleteAlarmDefinitionResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationComman" +
            "dToken/DeleteAlarmDefinitionConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        bool DeleteAlarmDefinition(string token, System.Guid alarmDefinitionId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationComman" +
            "dToken/GetAlarmDefinition", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationComman" +
            "dToken/GetAlarmDefinitionResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationComman" +
            "dToken/GetAlarmDefinitionConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        AlarmDefinition GetAlarmDefinition(string token, System.Guid alarmDefinitionId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationComman" +
            "dToken/GetAlarmDefinitions", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationComman" +
            "dToken/GetAlarmDefinitionsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationComman" +
            "dToken/GetAlarmDefinitionsConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        AlarmDefinition[] GetAlarmDefinitions(string token);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationComman" +
            "dToken/CreateTimeProfileDefinition", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationComman" +
            "dToken/CreateTimeProfileDefinitionResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationComman" +
            "dToken/CreateTimeProfileDefinitionConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        bool CreateTimeProfileDefinition(string token, TimeProfileDefinition timeprofileDefinition);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationComman" +
            "dToken/UpdateTimeProfileDefinition", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationComman" +
            "dToken/UpdateTimeProfileDefinitionResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationComman" +
            "dToken/UpdateTimeProfileDefinitionConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        bool UpdateTimeProfileDefinition(string token, TimeProfileDefinition timeprofileDefinition);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationComman" +
            "dToken/DeleteTimeProfileDefinition", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationComman" +
            "dToken/DeleteTimeProfileDefinitionResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationComman" +
            "dToken/DeleteTimeProfileDefinitionConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        bool DeleteTimeProfileDefinition(string token, System.Guid timeprofileDefinitionId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationComman" +
            "dToken/GetTimeProfileDefinition", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationComman" +
            "dToken/GetTimeProfileDefinitionResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationComman" +
            "dToken/GetTimeProfileDefinitionConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        TimeProfileDefinition GetTimeProfileDefinition(string token, System.Guid timeprofileDefinitionId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationComman" +
            "dToken/GetTimeProfileDefinitions", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationComman" +
            "dToken/GetTimeProfileDefinitionsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationComman" +
            "dToken/GetTimeProfileDefinitionsConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        TimeProfileDefinition[] GetTimeProfileDefinitions(string token);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationComman" +
            "dToken/GetGeneralSettings", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationComman" +
            "dToken/GetGeneralSettingsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationComman" +
            "dToken/GetGeneralSettingsConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        GeneralSettings GetGeneralSettings(string token);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationComman" +
            "dToken/SetGeneralSettings", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationComman" +
            "dToken/SetGeneralSettingsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationComman" +
            "dToken/SetGeneralSettingsConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        bool SetGeneralSettings(string token, GeneralSettings generalSettings);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationComman" +
            "dToken/ResetGeneralSettings", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationComman" +
            "dToken/ResetGeneralSettingsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationComman" +
            "dToken/ResetGeneralSettingsConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        bool ResetGeneralSettings(string token);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationComman" +
            "dToken/GetSoundConfiguration", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationComman" +
            "dToken/GetSoundConfigurationResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationComman" +
            "dToken/GetSoundConfigurationConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        SoundConfigurationItem[] GetSoundConfiguration(string token);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationComman" +
            "dToken/UploadSound", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationComman" +
            "dToken/UploadSoundResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationComman" +
            "dToken/UploadSoundConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        bool UploadSound(string token, SoundDataItem soundData);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationComman" +
            "dToken/DeleteSound", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationComman" +
            "dToken/DeleteSoundResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationComman" +
            "dToken/DeleteSoundConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        bool DeleteSound(string token, System.Guid id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationComman" +
            "dToken/DownloadSound", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationComman" +
            "dToken/DownloadSoundResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationComman" +
            "dToken/DownloadSoundConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        SoundDataItem DownloadSound(string token, System.Guid id);
    
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationComman" +
            "dToken/GetEventTypes", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationComman" +
            "dToken/GetEventTypesResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationComman" +
            "dToken/GetEventTypesConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        EventType[] GetEventTypes(string token, string culture);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationComman" +
            "dToken/GetEventTypeGroups", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationComman" +
            "dToken/GetEventTypeGroupsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationComman" +
            "dToken/GetEventTypeGroupsConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        EventTypeGroup[] GetEventTypeGroups(string token, string culture);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationComman" +
            "dToken/GetEventTypesForUser", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationComman" +
            "dToken/GetEventTypesForUserResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationComman" +
            "dToken/GetEventTypesForUserConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        EventType[] GetEventTypesForUser(string token, System.Guid sourceId, string languageId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationComman" +
            "dToken/GetDisableAlarmItems", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationComman" +
            "dToken/GetDisableAlarmItemsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationComman" +
            "dToken/GetDisableAlarmItemsConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        DisableAlarmItem[] GetDisableAlarmItems(string token, string languageId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationComman" +
            "dToken/AddDisableAlarmItems", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationComman" +
            "dToken/AddDisableAlarmItemsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationComman" +
            "dToken/AddDisableAlarmItemsConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        void AddDisableAlarmItems(string token, DisableAlarmItem[] disableAlarmsItems);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationComman" +
            "dToken/ModifyDisableAlarmItem", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationComman" +
            "dToken/ModifyDisableAlarmItemResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationComman" +
            "dToken/ModifyDisableAlarmItemConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        void ModifyDisableAlarmItem(string token, DisableAlarmItem disableAlarmsItem);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationComman" +
            "dToken/DeleteDisableAlarmItem", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationComman" +
            "dToken/DeleteDisableAlarmItemResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationComman" +
            "dToken/DeleteDisableAlarmItemConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        void DeleteDisableAlarmItem(string token, System.Guid sourceId, System.Guid disableAlarmsItemId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationComman" +
            "dToken/GetSuppressStatusItems", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationComman" +
            "dToken/GetSuppressStatusItemsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationComman" +
            "dToken/GetSuppressStatusItemsConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        SuppressStatusItem[] GetSuppressStatusItems(string token);
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="TargetServerType", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
    [System.FlagsAttribute()]
    public enum TargetServerType : int
    {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        XPE = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        XPCO = 2,
    }
}
