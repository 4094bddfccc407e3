namespace VideoOS.EventServer.Communication.Configuration {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://videoos.net/2/CentralServerConfigurationCommandCredentials", ConfigurationName="VideoOS.EventServer.Communication.Configuration.IConfigurationCommandCredential" +
        "s", SessionMode=System.ServiceModel.SessionMode.NotAllowed)]
    public interface IConfigurationCommandCredentials {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComman" +
            "dCredentials/CreateAlarmDefinition", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComman" +
            "dCredentials/CreateAlarmDefinitionResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.EventServer.Communication.Configuration.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComman" +
            "dCredentials/CreateAlarmDefinitionConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        bool CreateAlarmDefinition(VideoOS.EventServer.Communication.Configuration.AlarmDefinition alarmDefinition);

        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComman" +
            "dCredentials/UpdateAlarmDefinition", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComman" +
            "dCredentials/UpdateAlarmDefinitionResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.EventServer.Communication.Configuration.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComman" +
            "dCredentials/UpdateAlarmDefinitionConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        bool UpdateAlarmDefinition(VideoOS.EventServer.Communication.Configuration.AlarmDefinition alarmDefinition);

        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComman" +
            "dCredentials/DeleteAlarmDefinition", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComman" +
            "dCredentials/DeleteAlarmDefinitionResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.EventServer.Communication.Configuration.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComman" +
            "dCredentials/DeleteAlarmDefinitionConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        bool DeleteAlarmDefinition(System.Guid alarmDefinitionId);

        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComman" +
            "dCredentials/GetAlarmDefinition", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComman" +
            "dCredentials/GetAlarmDefinitionResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.EventServer.Communication.Configuration.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComman" +
            "dCredentials/GetAlarmDefinitionConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        VideoOS.EventServer.Communication.Configuration.AlarmDefinition GetAlarmDefinition(System.Guid alarmDefinitionId);

        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComman" +
            "dCredentials/GetAlarmDefinitions", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComman" +
            "dCredentials/GetAlarmDefinitionsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.EventServer.Communication.Configuration.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComman" +
            "dCredentials/GetAlarmDefinitionsConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        VideoOS.EventServer.Communication.Configuration.AlarmDefinition[] GetAlarmDefinitions();

        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComman" +
            "dCredentials/CreateTimeProfileDefinition", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComman" +
            "dCredentials/CreateTimeProfileDefinitionResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.EventServer.Communication.Configuration.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComman" +
            "dCredentials/CreateTimeProfileDefinitionConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        bool CreateTimeProfileDefinition(VideoOS.EventServer.Communication.Configuration.TimeProfileDefinition timeprofileDefinition);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComman" +
            "dCredentials/UpdateTimeProfileDefinition", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComman" +
            "dCredentials/UpdateTimeProfileDefinitionResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.EventServer.Communication.Configuration.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComman" +
            "dCredentials/UpdateTimeProfileDefinitionConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        bool UpdateTimeProfileDefinition(VideoOS.EventServer.Communication.Configuration.TimeProfileDefinition timeprofileDefinition);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComman" +
            "dCredentials/DeleteTimeProfileDefinition", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComman" +
            "dCredentials/DeleteTimeProfileDefinitionResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.EventServer.Communication.Configuration.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComman" +
            "dCredentials/DeleteTimeProfileDefinitionConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        bool DeleteTimeProfileDefinition(System.Guid timeprofileDefinitionId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComman" +
            "dCredentials/GetTimeProfileDefinition", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComman" +
            "dCredentials/GetTimeProfileDefinitionResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.EventServer.Communication.Configuration.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComman" +
            "dCredentials/GetTimeProfileDefinitionConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        VideoOS.EventServer.Communication.Configuration.TimeProfileDefinition GetTimeProfileDefinition(System.Guid timeprofileDefinitionId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComman" +
            "dCredentials/GetTimeProfileDefinitions", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComman" +
            "dCredentials/GetTimeProfileDefinitionsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.EventServer.Communication.Configuration.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComman" +
            "dCredentials/GetTimeProfileDefinitionsConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        VideoOS.EventServer.Communication.Configuration.TimeProfileDefinition[] GetTimeProfileDefinitions();

        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComman" +
            "dCredentials/GetGeneralSettings", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComman" +
            "dCredentials/GetGeneralSettingsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.EventServer.Communication.Configuration.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComman" +
            "dCredentials/GetGeneralSettingsConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        VideoOS.EventServer.Communication.Configuration.GeneralSettings GetGeneralSettings();

        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComman" +
            "dCredentials/SetGeneralSettings", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComman" +
            "dCredentials/SetGeneralSettingsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.EventServer.Communication.Configuration.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComman" +
            "dCredentials/SetGeneralSettingsConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        bool SetGeneralSettings(VideoOS.EventServer.Communication.Configuration.GeneralSettings generalSettings);

        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComman" +
            "dCredentials/ResetGeneralSettings", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComman" +
            "dCredentials/ResetGeneralSettingsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.EventServer.Communication.Configuration.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComman" +
            "dCredentials/ResetGeneralSettingsConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        bool ResetGeneralSettings();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComman" +
            "dCredentials/GetSoundConfiguration", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComman" +
            "dCredentials/GetSoundConfigurationResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.EventServer.Communication.Configuration.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComman" +
            "dCredentials/GetSoundConfigurationConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        VideoOS.EventServer.Communication.Configuration.SoundConfigurationItem[] GetSoundConfiguration();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComman" +
            "dCredentials/UploadSound", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComman" +
            "dCredentials/UploadSoundResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.EventServer.Communication.Configuration.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComman" +
            "dCredentials/UploadSoundConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        bool UploadSound(VideoOS.EventServer.Communication.Configuration.SoundDataItem soundData);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComman" +
            "dCredentials/DeleteSound", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComman" +
            "dCredentials/DeleteSoundResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.EventServer.Communication.Configuration.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComman" +
            "dCredentials/DeleteSoundConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        bool DeleteSound(System.Guid id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComman" +
            "dCredentials/DownloadSound", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComman" +
            "dCredentials/DownloadSoundResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.EventServer.Communication.Configuration.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComman" +
            "dCredentials/DownloadSoundConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        VideoOS.EventServer.Communication.Configuration.SoundDataItem DownloadSound(System.Guid id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComman" +
            "dCredentials/GetEventTypes", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComman" +
            "dCredentials/GetEventTypesResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.EventServer.Communication.Configuration.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComman" +
            "dCredentials/GetEventTypesConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        VideoOS.EventServer.Communication.Configuration.EventType[] GetEventTypes(string culture);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComman" +
            "dCredentials/GetEventTypeGroups", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComman" +
            "dCredentials/GetEventTypeGroupsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.EventServer.Communication.Configuration.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComman" +
            "dCredentials/GetEventTypeGroupsConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        VideoOS.EventServer.Communication.Configuration.EventTypeGroup[] GetEventTypeGroups(string culture);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComman" +
            "dCredentials/GetEventTypesForUser", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComman" +
            "dCredentials/GetEventTypesForUserResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.EventServer.Communication.Configuration.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComman" +
            "dCredentials/GetEventTypesForUserConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        VideoOS.EventServer.Communication.Configuration.EventType[] GetEventTypesForUser(System.Guid sourceId, string languageId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComman" +
            "dCredentials/GetDisableAlarmItems", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComman" +
            "dCredentials/GetDisableAlarmItemsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.EventServer.Communication.Configuration.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComman" +
            "dCredentials/GetDisableAlarmItemsConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        VideoOS.EventServer.Communication.Configuration.DisableAlarmItem[] GetDisableAlarmItems(string languageId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComman" +
            "dCredentials/AddDisableAlarmItems", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComman" +
            "dCredentials/AddDisableAlarmItemsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.EventServer.Communication.Configuration.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComman" +
            "dCredentials/AddDisableAlarmItemsConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        void AddDisableAlarmItems(VideoOS.EventServer.Communication.Configuration.DisableAlarmItem[] disableAlarmsItems);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComman" +
            "dCredentials/ModifyDisableAlarmItem", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComman" +
            "dCredentials/ModifyDisableAlarmItemResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.EventServer.Communication.Configuration.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComman" +
            "dCredentials/ModifyDisableAlarmItemConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        void ModifyDisableAlarmItem(VideoOS.EventServer.Communication.Configuration.DisableAlarmItem disableAlarmsItem);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComman" +
            "dCredentials/DeleteDisableAlarmItem", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComman" +
            "dCredentials/DeleteDisableAlarmItemResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.EventServer.Communication.Configuration.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComman" +
            "dCredentials/DeleteDisableAlarmItemConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        void DeleteDisableAlarmItem(System.Guid sourceId, System.Guid disableAlarmsItemId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComman" +
            "dCredentials/GetSuppressStatusItems", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComman" +
            "dCredentials/GetSuppressStatusItemsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.EventServer.Communication.Configuration.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComman" +
            "dCredentials/GetSuppressStatusItemsConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        VideoOS.EventServer.Communication.Configuration.SuppressStatusItem[] GetSuppressStatusItems();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComman" +
            "dCredentials/AddSuppressStatusItems", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComman" +
            "dCredentials/AddSuppressStatusItemsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.EventServer.Communication.Configuration.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComman" +
            "dCredentials/AddSuppressStatusItemsConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        void AddSuppressStatusItems(VideoOS.EventServer.Communication.Configuration.SuppressStatusItem[] suppressStatusItems);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComman" +
            "dCredentials/ModifySuppressStatusItem", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComman" +
            "dCredentials/ModifySuppressStatusItemResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.EventServer.Communication.Configuration.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComman" +
            "dCredentials/ModifySuppressStatusItemConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        void ModifySuppressStatusItem(VideoOS.EventServer.Communication.Configuration.SuppressStatusItem suppressStatusItem);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComman" +
            "dCredentials/DeleteSuppressStatusItem", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComman" +
            "dCredentials/DeleteSuppressStatusItemResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.EventServer.Communication.Configuration.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComman" +
            "dCredentials/DeleteSuppressStatusItemConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        void DeleteSuppressStatusItem(System.Guid sourceId, System.Guid suppressStatusItemId);

        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComman" +
            "dCredentials/SetPrioritySoundMappings", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComman" +
            "dCredentials/SetPrioritySoundMappingsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.EventServer.Communication.Configuration.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComman" +
            "dCredentials/SetPrioritySoundMappingsConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        void SetPrioritySoundMappings(System.Tuple<System.Guid,System.Guid>[] mappings);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComman" +
            "dCredentials/GetPrioritySoundMappings", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComman" +
            "dCredentials/GetPrioritySoundMappingsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.EventServer.Communication.Configuration.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComman" +
            "dCredentials/GetPrioritySoundMappingsConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        System.Tuple<System.Guid,System.Guid>[] GetPrioritySoundMappings();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComman" +
            "dCredentials/GetAlarmDataSettings", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComman" +
            "dCredentials/GetAlarmDataSettingsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.EventServer.Communication.Configuration.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComman" +
            "dCredentials/GetAlarmDataSettingsConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        VideoOS.EventServer.Communication.Configuration.AlarmDataSettings GetAlarmDataSettings();

        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComman" +
            "dCredentials/SetAlarmDataSettings", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComman" +
            "dCredentials/SetAlarmDataSettingsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.EventServer.Communication.Configuration.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComman" +
            "dCredentials/SetAlarmDataSettingsConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        void SetAlarmDataSettings(VideoOS.EventServer.Communication.Configuration.AlarmDataSettings alarmDataSettings);

        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComman" +
            "dCredentials/GetActiveProperties", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComman" +
            "dCredentials/GetActivePropertiesResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.EventServer.Communication.Configuration.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComman" +
            "dCredentials/GetActivePropertiesConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        System.Collections.Generic.KeyValuePair<string,string>[] GetActiveProperties(string key);

        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComman" +
            "dCredentials/ClientSessionHeartbeat", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComman" +
            "dCredentials/ClientSessionHeartbeatResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.EventServer.Communication.Configuration.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComman" +
            "dCredentials/ClientSessionHeartbeatConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        VideoOS.EventServer.Communication.Configuration.HeartbeatResp ClientSessionHeartbeat(VideoOS.EventServer.Communication.Configuration.HeartbeatParams heartbeatParams);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComman" +
            "dCredentials/UpdateEventsExpiration", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComman" +
            "dCredentials/UpdateEventsExpirationResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.EventServer.Communication.Configuration.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationComman" +
            "dCredentials/UpdateEventsExpirationConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        VideoOS.EventServer.Communication.Configuration.UpdateEventsExpirationResp UpdateEventsExpiration(VideoOS.EventServer.Communication.Configuration.UpdateEventsExpirationParams updateEventsExpirationParams);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationCommandCredentials/GetEventRetention", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationCommandCredentials/GetEventRetentionResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.EventServer.Communication.Configuration.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationCommandCredentials/GetEventRetentionConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        VideoOS.EventServer.Communication.Configuration.GetEventRetentionResp GetEventRetention(VideoOS.EventServer.Communication.Configuration.GetEventRetentionParams getEventRetentionParams);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationCommandCredentials/GetDefaultEventRetention", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationCommandCredentials/GetDefaultEventRetentionResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.EventServer.Communication.Configuration.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationCommandCredentials/GetDefaultEventRetentionConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        VideoOS.EventServer.Communication.Configuration.GetDefaultEventRetentionResp GetDefaultEventRetention(VideoOS.EventServer.Communication.Configuration.GetDefaultEventRetentionParams getDefaultEventRetentionParams);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationCommandCredentials/SetEventRetention", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationCommandCredentials/SetEventRetentionResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.EventServer.Communication.Configuration.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandCredentials/IConfigurationCommandCredentials/SetEventRetentionConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        VideoOS.EventServer.Communication.Configuration.SetEventRetentionResp SetEventRetention(VideoOS.EventServer.Communication.Configuration.SetEventRetentionParams setEventRetentionParams);
    }
}
