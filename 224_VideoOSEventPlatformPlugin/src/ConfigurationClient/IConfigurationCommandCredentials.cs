namespace VideoOS.Event.PlatformPlugin.ConfigurationClient {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://videoos.net/2/CentralServerConfigurationCommandCredentials", ConfigurationName="VideoOS.Event.PlatformPlugin.ConfigurationClient.IConfigurationCommandCredentials" +
        "", SessionMode=System.ServiceModel.SessionMode.NotAllowed)]
    public interface IConfigurationCommandCredentials {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComma" +
            "ndCredentials/AddSuppressStatusItems", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComma" +
            "ndCredentials/AddSuppressStatusItemsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Event.PlatformPlugin.ConfigurationClient.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComma" +
            "ndCredentials/AddSuppressStatusItemsConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        void AddSuppressStatusItems(VideoOS.Event.PlatformPlugin.ConfigurationClient.SuppressStatusItem[] suppressStatusItems);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComma" +
            "ndCredentials/ModifySuppressStatusItem", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComma" +
            "ndCredentials/ModifySuppressStatusItemResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Event.PlatformPlugin.ConfigurationClient.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComma" +
            "ndCredentials/ModifySuppressStatusItemConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        void ModifySuppressStatusItem(VideoOS.Event.PlatformPlugin.ConfigurationClient.SuppressStatusItem suppressStatusItem);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComma" +
            "ndCredentials/DeleteSuppressStatusItem", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComma" +
            "ndCredentials/DeleteSuppressStatusItemResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Event.PlatformPlugin.ConfigurationClient.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComma" +
            "ndCredentials/DeleteSuppressStatusItemConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        void DeleteSuppressStatusItem(System.Guid sourceId, System.Guid suppressStatusItemId);
        
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComma" +
            "ndCredentials/SetPrioritySoundMappings", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComma" +
            "ndCredentials/SetPrioritySoundMappingsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Event.PlatformPlugin.ConfigurationClient.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComma" +
            "ndCredentials/SetPrioritySoundMappingsConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        void SetPrioritySoundMappings(System.Tuple<System.Guid, System.Guid>[] mappings);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComma" +
            "ndCredentials/GetPrioritySoundMappings", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComma" +
            "ndCredentials/GetPrioritySoundMappingsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Event.PlatformPlugin.ConfigurationClient.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComma" +
            "ndCredentials/GetPrioritySoundMappingsConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        System.Tuple<System.Guid, System.Guid>[] GetPrioritySoundMappings();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComma" +
            "ndCredentials/GetAlarmDataSettings", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComma" +
            "ndCredentials/GetAlarmDataSettingsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Event.PlatformPlugin.ConfigurationClient.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComma" +
            "ndCredentials/GetAlarmDataSettingsConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        VideoOS.Event.PlatformPlugin.ConfigurationClient.AlarmDataSettings GetAlarmDataSettings();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComma" +
            "ndCredentials/SetAlarmDataSettings", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComma" +
            "ndCredentials/SetAlarmDataSettingsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Event.PlatformPlugin.ConfigurationClient.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComma" +
            "ndCredentials/SetAlarmDataSettingsConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        void SetAlarmDataSettings(VideoOS.Event.PlatformPlugin.ConfigurationClient.AlarmDataSettings alarmDataSettings);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComma" +
            "ndCredentials/GetActiveProperties", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComma" +
            "ndCredentials/GetActivePropertiesResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Event.PlatformPlugin.ConfigurationClient.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComma" +
            "ndCredentials/GetActivePropertiesConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        System.Collections.Generic.KeyValuePair<string, string>[] GetActiveProperties(string key);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComma" +
            "ndCredentials/CreateAlarmDefinition", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComma" +
            "ndCredentials/CreateAlarmDefinitionResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Event.PlatformPlugin.ConfigurationClient.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComma" +
            "ndCredentials/CreateAlarmDefinitionConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        bool CreateAlarmDefinition(VideoOS.Event.PlatformPlugin.ConfigurationClient.AlarmDefinition alarmDefinition);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComma" +
            "ndCredentials/UpdateAlarmDefinition", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComma" +
            "ndCredentials/UpdateAlarmDefinitionResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Event.PlatformPlugin.ConfigurationClient.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComma" +
            "ndCredentials/UpdateAlarmDefinitionConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        bool UpdateAlarmDefinition(VideoOS.Event.PlatformPlugin.ConfigurationClient.AlarmDefinition alarmDefinition);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComma" +
            "ndCredentials/DeleteAlarmDefinition", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComma" +
            "ndCredentials/DeleteAlarmDefinitionResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Event.PlatformPlugin.ConfigurationClient.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComma" +
            "ndCredentials/DeleteAlarmDefinitionConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        bool DeleteAlarmDefinition(System.Guid alarmDefinitionId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComma" +
            "ndCredentials/GetAlarmDefinition", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComma" +
            "ndCredentials/GetAlarmDefinitionResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Event.PlatformPlugin.ConfigurationClient.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComma" +
            "ndCredentials/GetAlarmDefinitionConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        VideoOS.Event.PlatformPlugin.ConfigurationClient.AlarmDefinition GetAlarmDefinition(System.Guid alarmDefinitionId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComma" +
            "ndCredentials/GetAlarmDefinitions", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComma" +
            "ndCredentials/GetAlarmDefinitionsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Event.PlatformPlugin.ConfigurationClient.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComma" +
            "ndCredentials/GetAlarmDefinitionsConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        VideoOS.Event.PlatformPlugin.ConfigurationClient.AlarmDefinition[] GetAlarmDefinitions();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComma" +
            "ndCredentials/CreateTimeProfileDefinition", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComma" +
            "ndCredentials/CreateTimeProfileDefinitionResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Event.PlatformPlugin.ConfigurationClient.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComma" +
            "ndCredentials/CreateTimeProfileDefinitionConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        bool CreateTimeProfileDefinition(VideoOS.Event.PlatformPlugin.ConfigurationClient.TimeProfileDefinition timeprofileDefinition);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComma" +
            "ndCredentials/UpdateTimeProfileDefinition", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComma" +
            "ndCredentials/UpdateTimeProfileDefinitionResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Event.PlatformPlugin.ConfigurationClient.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComma" +
            "ndCredentials/UpdateTimeProfileDefinitionConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        bool UpdateTimeProfileDefinition(VideoOS.Event.PlatformPlugin.ConfigurationClient.TimeProfileDefinition timeprofileDefinition);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComma" +
            "ndCredentials/DeleteTimeProfileDefinition", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComma" +
            "ndCredentials/DeleteTimeProfileDefinitionResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Event.PlatformPlugin.ConfigurationClient.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComma" +
            "ndCredentials/DeleteTimeProfileDefinitionConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        bool DeleteTimeProfileDefinition(System.Guid timeprofileDefinitionId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComma" +
            "ndCredentials/GetTimeProfileDefinition", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComma" +
            "ndCredentials/GetTimeProfileDefinitionResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Event.PlatformPlugin.ConfigurationClient.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComma" +
            "ndCredentials/GetTimeProfileDefinitionConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        VideoOS.Event.PlatformPlugin.ConfigurationClient.TimeProfileDefinition GetTimeProfileDefinition(System.Guid timeprofileDefinitionId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComma" +
            "ndCredentials/GetTimeProfileDefinitions", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComma" +
            "ndCredentials/GetTimeProfileDefinitionsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Event.PlatformPlugin.ConfigurationClient.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComma" +
            "ndCredentials/GetTimeProfileDefinitionsConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        VideoOS.Event.PlatformPlugin.ConfigurationClient.TimeProfileDefinition[] GetTimeProfileDefinitions();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComma" +
            "ndCredentials/GetGeneralSettings", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComma" +
            "ndCredentials/GetGeneralSettingsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Event.PlatformPlugin.ConfigurationClient.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComma" +
            "ndCredentials/GetGeneralSettingsConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        VideoOS.Event.PlatformPlugin.ConfigurationClient.GeneralSettings GetGeneralSettings();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComma" +
            "ndCredentials/SetGeneralSettings", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComma" +
            "ndCredentials/SetGeneralSettingsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Event.PlatformPlugin.ConfigurationClient.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComma" +
            "ndCredentials/SetGeneralSettingsConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        bool SetGeneralSettings(VideoOS.Event.PlatformPlugin.ConfigurationClient.GeneralSettings generalSettings);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComma" +
            "ndCredentials/ResetGeneralSettings", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComma" +
            "ndCredentials/ResetGeneralSettingsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Event.PlatformPlugin.ConfigurationClient.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComma" +
            "ndCredentials/ResetGeneralSettingsConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        bool ResetGeneralSettings();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComma" +
            "ndCredentials/GetSoundConfiguration", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComma" +
            "ndCredentials/GetSoundConfigurationResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Event.PlatformPlugin.ConfigurationClient.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComma" +
            "ndCredentials/GetSoundConfigurationConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        VideoOS.Event.PlatformPlugin.ConfigurationClient.SoundConfigurationItem[] GetSoundConfiguration();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComma" +
            "ndCredentials/UploadSound", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComma" +
            "ndCredentials/UploadSoundResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Event.PlatformPlugin.ConfigurationClient.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComma" +
            "ndCredentials/UploadSoundConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        bool UploadSound(VideoOS.Event.PlatformPlugin.ConfigurationClient.SoundDataItem soundData);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComma" +
            "ndCredentials/DeleteSound", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComma" +
            "ndCredentials/DeleteSoundResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Event.PlatformPlugin.ConfigurationClient.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComma" +
            "ndCredentials/DeleteSoundConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        bool DeleteSound(System.Guid id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComma" +
            "ndCredentials/DownloadSound", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComma" +
            "ndCredentials/DownloadSoundResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Event.PlatformPlugin.ConfigurationClient.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComma" +
            "ndCredentials/DownloadSoundConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        VideoOS.Event.PlatformPlugin.ConfigurationClient.SoundDataItem DownloadSound(System.Guid id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComma" +
            "ndCredentials/GetEventTypes", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComma" +
            "ndCredentials/GetEventTypesResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Event.PlatformPlugin.ConfigurationClient.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComma" +
            "ndCredentials/GetEventTypesConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        VideoOS.Event.PlatformPlugin.ConfigurationClient.EventType[] GetEventTypes(string culture);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComma" +
            "ndCredentials/GetEventTypeGroups", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComma" +
            "ndCredentials/GetEventTypeGroupsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Event.PlatformPlugin.ConfigurationClient.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComma" +
            "ndCredentials/GetEventTypeGroupsConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        VideoOS.Event.PlatformPlugin.ConfigurationClient.EventTypeGroup[] GetEventTypeGroups(string culture);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComma" +
            "ndCredentials/GetEventTypesForUser", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComma" +
            "ndCredentials/GetEventTypesForUserResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Event.PlatformPlugin.ConfigurationClient.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComma" +
            "ndCredentials/GetEventTypesForUserConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        VideoOS.Event.PlatformPlugin.ConfigurationClient.EventType[] GetEventTypesForUser(System.Guid sourceId, string languageId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComma" +
            "ndCredentials/GetDisableAlarmItems", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComma" +
            "ndCredentials/GetDisableAlarmItemsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Event.PlatformPlugin.ConfigurationClient.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComma" +
            "ndCredentials/GetDisableAlarmItemsConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        VideoOS.Event.PlatformPlugin.ConfigurationClient.DisableAlarmItem[] GetDisableAlarmItems(string languageId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComma" +
            "ndCredentials/AddDisableAlarmItems", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComma" +
            "ndCredentials/AddDisableAlarmItemsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Event.PlatformPlugin.ConfigurationClient.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComma" +
            "ndCredentials/AddDisableAlarmItemsConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        void AddDisableAlarmItems(VideoOS.Event.PlatformPlugin.ConfigurationClient.DisableAlarmItem[] disableAlarmsItems);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComma" +
            "ndCredentials/ModifyDisableAlarmItem", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComma" +
            "ndCredentials/ModifyDisableAlarmItemResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Event.PlatformPlugin.ConfigurationClient.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComma" +
            "ndCredentials/ModifyDisableAlarmItemConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        void ModifyDisableAlarmItem(VideoOS.Event.PlatformPlugin.ConfigurationClient.DisableAlarmItem disableAlarmsItem);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComma" +
            "ndCredentials/DeleteDisableAlarmItem", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComma" +
            "ndCredentials/DeleteDisableAlarmItemResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Event.PlatformPlugin.ConfigurationClient.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComma" +
            "ndCredentials/DeleteDisableAlarmItemConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        void DeleteDisableAlarmItem(System.Guid sourceId, System.Guid disableAlarmsItemId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComma" +
            "ndCredentials/GetSuppressStatusItems", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComma" +
            "ndCredentials/GetSuppressStatusItemsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Event.PlatformPlugin.ConfigurationClient.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComma" +
            "ndCredentials/GetSuppressStatusItemsConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        VideoOS.Event.PlatformPlugin.ConfigurationClient.SuppressStatusItem[] GetSuppressStatusItems();
    }
}
