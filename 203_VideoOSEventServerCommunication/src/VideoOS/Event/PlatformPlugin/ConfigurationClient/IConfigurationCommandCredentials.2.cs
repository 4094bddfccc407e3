namespace VideoOS.Event.PlatformPlugin.ConfigurationClient {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://videoos.net/2/CentralServerConfigurationCommandCredentials", ConfigurationName="VideoOS.Event.PlatformPlugin.ConfigurationClient.IConfigurationCommandCredential" +
        "s", SessionMode=System.ServiceModel.SessionMode.NotAllowed)]
    public interface IConfigurationCommandCredentials {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationCommandCredentia" +
            "ls/AddSuppressStatusItems", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationCommandCredentials/A" +
            "ddSuppressStatusItemsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Event.PlatformPlugin.ConfigurationClient.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationCommandCreden" +
            "tials/AddSuppressStatusItemsConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        void AddSuppressStatusItems(VideoOS.Event.PlatformPlugin.ConfigurationClient.SuppressStatusItem[] suppressStatusItems);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationCommandCredentials/Mo" +
            "difySuppressStatusItem", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationCommandCredentials/ModifySupp" +
            "ressStatusItemResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Event.PlatformPlugin.ConfigurationClient.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationCommandCredentials/Mo" +
            "difySuppressStatusItemConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        void ModifySuppressStatusItem(VideoOS.Event.PlatformPlugin.ConfigurationClient.SuppressStatusItem suppressStatusItem);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationCommandCredentials/De" +
            "leteSuppressStatusItem", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationCommandCredentials/Delete" +
            "SuppressStatusItemResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Event.PlatformPlugin.ConfigurationClient.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationCommandCredentials/De" +
            "leteSuppressStatusItemConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        void DeleteSuppressStatusItem(System.Guid sourceId, System.Guid suppressStatusItemId);
        
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Event.PlatformPlugin.ConfigurationClient.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationCommandCreden" +
            "tials/SetPrioritySoundMappingsConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationCommandCredentials/Se" +
            "tPrioritySoundMappings", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationCommandCredentials/SetPriorit" +
            "ySoundMappingsResponse")]
        void SetPrioritySoundMappings(System.Tuple<System.Guid, System.Guid>[] mappings);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationCommandCredentials/Ge" +
            "tPrioritySoundMappings", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationCommandCredentials/GetPriorit" +
            "ySoundMappingsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Event.PlatformPlugin.ConfigurationClient.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationCommandCreden" +
            "tials/GetPrioritySoundMappingsConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        System.Tuple<System.Guid, System.Guid>[] GetPrioritySoundMappings();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationCommandCredentials/Ge" +
            "tAlarmDataSettings", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationCommandCredentials/GetAlarmDat" +
            "aSettingsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Event.PlatformPlugin.ConfigurationClient.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationCommandCreden" +
            "tials/GetAlarmDataSettingsConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        VideoOS.Event.PlatformPlugin.ConfigurationClient.AlarmDataSettings GetAlarmDataSettings();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationCommandCredentials/Se" +
            "tAlarmDataSettings", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationCommandCredentials/SetAlarmDat" +
            "aSettingsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Event.PlatformPlugin.ConfigurationClient.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationCommandCreden" +
            "tials/SetAlarmDataSettingsConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        void SetAlarmDataSettings(VideoOS.Event.PlatformPlugin.ConfigurationClient.AlarmDataSettings alarmDataSettings);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationCommandCredentials/Ge" +
            "tActiveProperties", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationCommandCredentials/GetActiveProp" +
            "ertiesResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Event.PlatformPlugin.ConfigurationClient.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationCommandCreden" +
            "tials/GetActivePropertiesConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        System.Collections.Generic.KeyValuePair<string, string>[] GetActiveProperties(string key);
        
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Event.PlatformPlugin.ConfigurationClient.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationCommandCreden" +
            "tials/CreateAlarmDefinitionConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationCommandCredentials/Cr" +
            "eateAlarmDefinition", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationCommandCredentials/CreateA" +
            "larmDefinitionResponse")]
        bool CreateAlarmDefinition(VideoOS.Event.PlatformPlugin.ConfigurationClient.AlarmDefinition alarmDefinition);
        
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Event.PlatformPlugin.ConfigurationClient.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationCommandCreden" +
            "tials/UpdateAlarmDefinitionConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationCommandCredentials/Up" +
            "dateAlarmDefinition", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationCommandCredentials/Update" +
            "AlarmDefinitionResponse")]
        bool UpdateAlarmDefinition(VideoOS.Event.PlatformPlugin.ConfigurationClient.AlarmDefinition alarmDefinition);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationCommandCredentials/De" +
            "leteAlarmDefinition", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationCommandCredentials/Delete" +
            "AlarmDefinitionResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Event.PlatformPlugin.ConfigurationClient.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationCommandCredentials/De" +
            "leteAlarmDefinitionConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        bool DeleteAlarmDefinition(System.Guid alarmDefinitionId);
        
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Event.PlatformPlugin.ConfigurationClient.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationCommandCreden" +
            "tials/GetAlarmDefinitionConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationCommandCredentials/Ge" +
            "tAlarmDefinition", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationCommandCredentials/GetAlarmD" +
            "efinitionResponse")]
        VideoOS.Event.PlatformPlugin.ConfigurationClient.AlarmDefinition GetAlarmDefinition(System.Guid alarmDefinitionId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationCommandCredentials/Ge" +
            "tAlarmDefinitions", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationCommandCredentials/GetAlarmD" +
            "efinitionsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Event.PlatformPlugin.ConfigurationClient.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationCommandCreden" +
            "tials/GetAlarmDefinitionsConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        VideoOS.Event.PlatformPlugin.ConfigurationClient.AlarmDefinition[] GetAlarmDefinitions();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationCommandCredentials/Cr" +
            "eateTimeProfileDefinition", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationCommandCredentials" +
            "/CreateTimeProfileDefinitionResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Event.PlatformPlugin.ConfigurationClient.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationCommandCreden" +
            "tials/CreateTimeProfileDefinitionConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        bool CreateTimeProfileDefinition(VideoOS.Event.PlatformPlugin.ConfigurationClient.TimeProfileDefinition timeprofileDefinition);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationCommandCredentials/Up" +
            "dateTimeProfileDefinition", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationCommandCredentials" +
            "/UpdateTimeProfileDefinitionResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Event.PlatformPlugin.ConfigurationClient.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationCommandCreden" +
            "tials/UpdateTimeProfileDefinitionConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        bool UpdateTimeProfileDefinition(VideoOS.Event.PlatformPlugin.ConfigurationClient.TimeProfileDefinition timeprofileDefinition);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationCommandCredentials/De" +
            "leteTimeProfileDefinition", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationCommandCredentials" +
            "/DeleteTimeProfileDefinitionResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Event.PlatformPlugin.ConfigurationClient.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationCommandCreden" +
            "tials/DeleteTimeProfileDefinitionConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        bool DeleteTimeProfileDefinition(System.Guid timeprofileDefinitionId);
        
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Event.PlatformPlugin.ConfigurationClient.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationCommandCreden" +
            "tials/GetTimeProfileDefinitionConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationCommandCredentials/Ge" +
            "tTimeProfileDefinition", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationCommandCredentials" +
            "/GetTimeProfileDefinitionResponse")]
        VideoOS.Event.PlatformPlugin.ConfigurationClient.TimeProfileDefinition GetTimeProfileDefinition(System.Guid timeprofileDefinitionId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationCommandCredentials/Ge" +
            "tTimeProfileDefinitions", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationCommandCredentials" +
            "/GetTimeProfileDefinitionsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Event.PlatformPlugin.ConfigurationClient.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationCommandCreden" +
            "tials/GetTimeProfileDefinitionsConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        VideoOS.Event.PlatformPlugin.ConfigurationClient.TimeProfileDefinition[] GetTimeProfileDefinitions();
        
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Event.PlatformPlugin.ConfigurationClient.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationCommandCreden" +
            "tials/GetGeneralSettingsConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationCommandCredentials/Ge" +
            "tGeneralSettings", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationCommandCredentials/GetGenera" +
            "lSettingsResponse")]
        VideoOS.Event.PlatformPlugin.ConfigurationClient.GeneralSettings GetGeneralSettings();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationCommandCredentials/Se" +
            "tGeneralSettings", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationCommandCredentials/SetGeneral" +
            "SettingsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Event.PlatformPlugin.ConfigurationClient.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationCommandCreden" +
            "tials/SetGeneralSettingsConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        bool SetGeneralSettings(VideoOS.Event.PlatformPlugin.ConfigurationClient.GeneralSettings generalSettings);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationCommandCredentials/Re" +
            "setGeneralSettings", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationCommandCredentials/ResetGeneral" +
            "SettingsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Event.PlatformPlugin.ConfigurationClient.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationCommandCreden" +
            "tials/ResetGeneralSettingsConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        bool ResetGeneralSettings();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationCommandCredentials/Ge" +
            "tSoundConfiguration", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationCommandCredentials/GetSo" +
            "undConfigurationResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Event.PlatformPlugin.ConfigurationClient.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationCommandCreden" +
            "tials/GetSoundConfigurationConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        VideoOS.Event.PlatformPlugin.ConfigurationClient.SoundConfigurationItem[] GetSoundConfiguration();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationCommandCredentials/Up" +
            "loadSound", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationCommandCredentials/UploadSoundRes" +
            "ponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Event.PlatformPlugin.ConfigurationClient.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationCommandCreden" +
            "tials/UploadSoundConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        bool UploadSound(VideoOS.Event.PlatformPlugin.ConfigurationClient.SoundDataItem soundData);
        
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Event.PlatformPlugin.ConfigurationClient.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationCommandCreden" +
            "tials/DeleteSoundConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationCommandCredentials/De" +
            "leteSound", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationCommandCredentials/DeleteSoundRes" +
            "ponse")]
        bool DeleteSound(System.Guid id);
        
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Event.PlatformPlugin.ConfigurationClient.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationCommandCreden" +
            "tials/DownloadSoundConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationCommandCredentials/Do" +
            "wnloadSound", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationCommandCredentials/DownloadSoun" +
            "dResponse")]
        VideoOS.Event.PlatformPlugin.ConfigurationClient.SoundDataItem DownloadSound(System.Guid id);
        
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Event.PlatformPlugin.ConfigurationClient.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationCommandCreden" +
            "tials/GetEventTypesConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationCommandCredentials/Ge" +
            "tEventTypes", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationCommandCredentials/GetEventTyp" +
            "esResponse")]
        VideoOS.Event.PlatformPlugin.ConfigurationClient.EventType[] GetEventTypes(string culture);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationCommandCredentials/Ge" +
            "tEventTypeGroups", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationCommandCredentials/GetEven" +
            "tTypeGroupsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Event.PlatformPlugin.ConfigurationClient.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationCommandCreden" +
            "tials/GetEventTypeGroupsConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        VideoOS.Event.PlatformPlugin.ConfigurationClient.EventTypeGroup[] GetEventTypeGroups(string culture);
        
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Event.PlatformPlugin.ConfigurationClient.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationCommandCreden" +
            "tials/GetEventTypesForUserConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationCommandCredentials/Ge" +
            "tEventTypesForUser", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationCommandCredentials/GetEve" +
            "ntTypesForUserResponse")]
        VideoOS.Event.PlatformPlugin.ConfigurationClient.EventType[] GetEventTypesForUser(System.Guid sourceId, string languageId);
        
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Event.PlatformPlugin.ConfigurationClient.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationCommandCreden" +
            "tials/GetDisableAlarmItemsConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationCommandCredentials/Ge" +
            "tDisableAlarmItems", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationCommandCredentials/GetD" +
            "isableAlarmItemsResponse")]
        VideoOS.Event.PlatformPlugin.ConfigurationClient.DisableAlarmItem[] GetDisableAlarmItems(string languageId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationCommandCredentials/" +
            "AddDisableAlarmItems", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationCommandCredentials/Add" +
            "DisableAlarmItemsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Event.PlatformPlugin.ConfigurationClient.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationCommandCreden" +
            "tials/AddDisableAlarmItemsConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        void AddDisableAlarmItems(VideoOS.Event.PlatformPlugin.ConfigurationClient.DisableAlarmItem[] disableAlarmsItems);
        
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Event.PlatformPlugin.ConfigurationClient.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationCommandCreden" +
            "tials/ModifyDisableAlarmItemConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationCommandCredentials/Mo" +
            "difyDisableAlarmItem", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationCommandCredentials/M" +
            "odifyDisableAlarmItemResponse")]
        void ModifyDisableAlarmItem(VideoOS.Event.PlatformPlugin.ConfigurationClient.DisableAlarmItem disableAlarmsItem);
        
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Event.PlatformPlugin.ConfigurationClient.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationCommandCreden" +
            "tials/DeleteDisableAlarmItemConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationCommandCredentials/De" +
            "leteDisableAlarmItem", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationCommandCredentials/D" +
            "eleteDisableAlarmItemResponse")]
        void DeleteDisableAlarmItem(System.Guid sourceId, System.Guid disableAlarmsItemId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationCommandCredentials/Ge" +
            "tSuppressStatusItems", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationCommandCredentials/G" +
            "etSuppressStatusItemsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Event.PlatformPlugin.ConfigurationClient.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationCommandCreden" +
            "tials/GetSuppressStatusItemsConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        VideoOS.Event.PlatformPlugin.ConfigurationClient.SuppressStatusItem[] GetSuppressStatusItems();
    }
}
