namespace VideoOS.EventServer.Communication.Configuration {
    [System.Runtime.Serialization.DataContractAttribute(Name="TargetServerType", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Flags()]
    public enum TargetServerType : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        XPE = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        XPCO = 2,
    }

    [System.ServiceModel.ServiceContractAttribute(Namespace="http://videoos.net/2/CentralServerConfigurationCommandToken", ConfigurationName="VideoOS.EventServer.Communication.Configuration.IConfigurationCommandToken" +
        "", SessionMode=System.ServiceModel.SessionMode.NotAllowed)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public interface IConfigurationCommandToken {

        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken" +
            "/CreateAlarmDefinition", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken" +
            "/CreateAlarmDefinitionResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.EventServer.Communication.Configuration.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken" +
            "/CreateAlarmDefinitionConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        bool CreateAlarmDefinition(string token, VideoOS.EventServer.Communication.Configuration.AlarmDefinition alarmDefinition);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken" +
            "/UpdateAlarmDefinition", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken" +
            "/UpdateAlarmDefinitionResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.EventServer.Communication.Configuration.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken" +
            "/UpdateAlarmDefinitionConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        bool UpdateAlarmDefinition(string token, VideoOS.EventServer.Communication.Configuration.AlarmDefinition alarmDefinition);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken" +
            "/DeleteAlarmDefinition", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken" +
            "/DeleteAlarmDefinitionResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.EventServer.Communication.Configuration.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken" +
            "/DeleteAlarmDefinitionConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        bool DeleteAlarmDefinition(string token, System.Guid alarmDefinitionId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken" +
            "/GetAlarmDefinition", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken" +
            "/GetAlarmDefinitionResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.EventServer.Communication.Configuration.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken" +
            "/GetAlarmDefinitionConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        VideoOS.EventServer.Communication.Configuration.AlarmDefinition GetAlarmDefinition(string token, System.Guid alarmDefinitionId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken" +
            "/GetAlarmDefinitions", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken" +
            "/GetAlarmDefinitionsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.EventServer.Communication.Configuration.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken" +
            "/GetAlarmDefinitionsConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        VideoOS.EventServer.Communication.Configuration.AlarmDefinition[] GetAlarmDefinitions(string token);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken" +
            "/CreateTimeProfileDefinition", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken" +
            "/CreateTimeProfileDefinitionResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.EventServer.Communication.Configuration.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken" +
            "/CreateTimeProfileDefinitionConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        bool CreateTimeProfileDefinition(string token, VideoOS.EventServer.Communication.Configuration.TimeProfileDefinition timeprofileDefinition);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken" +
            "/UpdateTimeProfileDefinition", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken" +
            "/UpdateTimeProfileDefinitionResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.EventServer.Communication.Configuration.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken" +
            "/UpdateTimeProfileDefinitionConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        bool UpdateTimeProfileDefinition(string token, VideoOS.EventServer.Communication.Configuration.TimeProfileDefinition timeprofileDefinition);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken" +
            "/DeleteTimeProfileDefinition", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken" +
            "/DeleteTimeProfileDefinitionResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.EventServer.Communication.Configuration.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken" +
            "/DeleteTimeProfileDefinitionConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        bool DeleteTimeProfileDefinition(string token, System.Guid timeprofileDefinitionId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken" +
            "/GetTimeProfileDefinition", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken" +
            "/GetTimeProfileDefinitionResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.EventServer.Communication.Configuration.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken" +
            "/GetTimeProfileDefinitionConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        VideoOS.EventServer.Communication.Configuration.TimeProfileDefinition GetTimeProfileDefinition(string token, System.Guid timeprofileDefinitionId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken" +
            "/GetTimeProfileDefinitions", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken" +
            "/GetTimeProfileDefinitionsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.EventServer.Communication.Configuration.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken" +
            "/GetTimeProfileDefinitionsConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        VideoOS.EventServer.Communication.Configuration.TimeProfileDefinition[] GetTimeProfileDefinitions(string token);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken" +
            "/GetGeneralSettings", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken" +
            "/GetGeneralSettingsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.EventServer.Communication.Configuration.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken" +
            "/GetGeneralSettingsConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        VideoOS.EventServer.Communication.Configuration.GeneralSettings GetGeneralSettings(string token);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken" +
            "/SetGeneralSettings", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken" +
            "/SetGeneralSettingsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.EventServer.Communication.Configuration.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken" +
            "/SetGeneralSettingsConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        bool SetGeneralSettings(string token, VideoOS.EventServer.Communication.Configuration.GeneralSettings generalSettings);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken" +
            "/ResetGeneralSettings", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken" +
            "/ResetGeneralSettingsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.EventServer.Communication.Configuration.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken" +
            "/ResetGeneralSettingsConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        bool ResetGeneralSettings(string token);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken" +
            "/GetSoundConfiguration", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken" +
            "/GetSoundConfigurationResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.EventServer.Communication.Configuration.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken" +
            "/GetSoundConfigurationConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        VideoOS.EventServer.Communication.Configuration.SoundConfigurationItem[] GetSoundConfiguration(string token);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken" +
            "/UploadSound", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken" +
            "/UploadSoundResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.EventServer.Communication.Configuration.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken" +
            "/UploadSoundConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        bool UploadSound(string token, VideoOS.EventServer.Communication.Configuration.SoundDataItem soundData);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken" +
            "/DeleteSound", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken" +
            "/DeleteSoundResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.EventServer.Communication.Configuration.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken" +
            "/DeleteSoundConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        bool DeleteSound(string token, System.Guid id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken" +
            "/DownloadSound", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken" +
            "/DownloadSoundResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.EventServer.Communication.Configuration.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken" +
            "/DownloadSoundConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        VideoOS.EventServer.Communication.Configuration.SoundDataItem DownloadSound(string token, System.Guid id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken" +
            "/GetEventTypes", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken" +
            "/GetEventTypesResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.EventServer.Communication.Configuration.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken" +
            "/GetEventTypesConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        VideoOS.EventServer.Communication.Configuration.EventType[] GetEventTypes(string token, string culture);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken" +
            "/GetEventTypeGroups", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken" +
            "/GetEventTypeGroupsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.EventServer.Communication.Configuration.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken" +
            "/GetEventTypeGroupsConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        VideoOS.EventServer.Communication.Configuration.EventTypeGroup[] GetEventTypeGroups(string token, string culture);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken" +
            "/GetEventTypesForUser", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken" +
            "/GetEventTypesForUserResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.EventServer.Communication.Configuration.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken" +
            "/GetEventTypesForUserConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        VideoOS.EventServer.Communication.Configuration.EventType[] GetEventTypesForUser(string token, System.Guid sourceId, string languageId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken" +
            "/GetDisableAlarmItems", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken" +
            "/GetDisableAlarmItemsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.EventServer.Communication.Configuration.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken" +
            "/GetDisableAlarmItemsConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        VideoOS.EventServer.Communication.Configuration.DisableAlarmItem[] GetDisableAlarmItems(string token, string languageId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken" +
            "/AddDisableAlarmItems", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken" +
            "/AddDisableAlarmItemsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.EventServer.Communication.Configuration.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken" +
            "/AddDisableAlarmItemsConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        void AddDisableAlarmItems(string token, VideoOS.EventServer.Communication.Configuration.DisableAlarmItem[] disableAlarmsItems);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken" +
            "/ModifyDisableAlarmItem", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken" +
            "/ModifyDisableAlarmItemResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.EventServer.Communication.Configuration.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken" +
            "/ModifyDisableAlarmItemConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        void ModifyDisableAlarmItem(string token, VideoOS.EventServer.Communication.Configuration.DisableAlarmItem disableAlarmsItem);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken" +
            "/DeleteDisableAlarmItem", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken" +
            "/DeleteDisableAlarmItemResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.EventServer.Communication.Configuration.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken" +
            "/DeleteDisableAlarmItemConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        void DeleteDisableAlarmItem(string token, System.Guid sourceId, System.Guid disableAlarmsItemId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken" +
            "/GetSuppressStatusItems", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken" +
            "/GetSuppressStatusItemsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.EventServer.Communication.Configuration.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken" +
            "/GetSuppressStatusItemsConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        VideoOS.EventServer.Communication.Configuration.SuppressStatusItem[] GetSuppressStatusItems(string token);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken" +
            "/AddSuppressStatusItems", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken" +
            "/AddSuppressStatusItemsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.EventServer.Communication.Configuration.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken" +
            "/AddSuppressStatusItemsConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        void AddSuppressStatusItems(string token, VideoOS.EventServer.Communication.Configuration.SuppressStatusItem[] suppressStatusItems);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken" +
            "/ModifySuppressStatusItem", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken" +
            "/ModifySuppressStatusItemResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.EventServer.Communication.Configuration.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken" +
            "/ModifySuppressStatusItemConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        void ModifySuppressStatusItem(string token, VideoOS.EventServer.Communication.Configuration.SuppressStatusItem suppressStatusItem);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken" +
            "/DeleteSuppressStatusItem", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken" +
            "/DeleteSuppressStatusItemResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.EventServer.Communication.Configuration.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken" +
            "/DeleteSuppressStatusItemConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        void DeleteSuppressStatusItem(string token, System.Guid sourceId, System.Guid suppressStatusItemId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken" +
            "/SetPrioritySoundMappings", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken" +
            "/SetPrioritySoundMappingsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.EventServer.Communication.Configuration.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken" +
            "/SetPrioritySoundMappingsConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        void SetPrioritySoundMappings(string token, System.Tuple<System.Guid, System.Guid>[] mappings);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken" +
            "/GetPrioritySoundMappings", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken" +
            "/GetPrioritySoundMappingsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.EventServer.Communication.Configuration.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken" +
            "/GetPrioritySoundMappingsConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        System.Tuple<System.Guid, System.Guid>[] GetPrioritySoundMappings(string token);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken" +
            "/GetAlarmDataSettings", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken" +
            "/GetAlarmDataSettingsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.EventServer.Communication.Configuration.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken" +
            "/GetAlarmDataSettingsConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        VideoOS.EventServer.Communication.Configuration.AlarmDataSettings GetAlarmDataSettings(string token);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken" +
            "/GetActiveProperties", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken" +
            "/GetActivePropertiesResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.EventServer.Communication.Configuration.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken" +
            "/GetActivePropertiesConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        System.Collections.Generic.KeyValuePair<string, string>[] GetActiveProperties(string token, string key);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken" +
            "/SetAlarmDataSettings", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken" +
            "/SetAlarmDataSettingsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.EventServer.Communication.Configuration.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken" +
            "/SetAlarmDataSettingsConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        void SetAlarmDataSettings(string token, VideoOS.EventServer.Communication.Configuration.AlarmDataSettings alarmDataSettings);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken" +
            "/ClientSessionHeartbeat", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken" +
            "/ClientSessionHeartbeatResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.EventServer.Communication.Configuration.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken" +
            "/ClientSessionHeartbeatConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        VideoOS.EventServer.Communication.Configuration.HeartbeatResp ClientSessionHeartbeat(string token, VideoOS.EventServer.Communication.Configuration.HeartbeatParams heartbeatParams);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken" +
            "/UpdateEventsExpiration", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken" +
            "/UpdateEventsExpirationResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.EventServer.Communication.Configuration.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken" +
            "/UpdateEventsExpirationConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        VideoOS.EventServer.Communication.Configuration.UpdateEventsExpirationResp UpdateEventsExpiration(string token, VideoOS.EventServer.Communication.Configuration.UpdateEventsExpirationParams updateEventsExpirationParams);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken/GetEventRetention", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken/GetEventRetentionResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.EventServer.Communication.Configuration.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken/GetEventRetentionConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        VideoOS.EventServer.Communication.Configuration.GetEventRetentionResp GetEventRetention(string token, VideoOS.EventServer.Communication.Configuration.GetEventRetentionParams getEventRetentionParams);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken/GetDefaultEventRetention", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken/GetDefaultEventRetentionResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.EventServer.Communication.Configuration.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken/GetDefaultEventRetentionConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        VideoOS.EventServer.Communication.Configuration.GetDefaultEventRetentionResp GetDefaultEventRetention(string token, VideoOS.EventServer.Communication.Configuration.GetDefaultEventRetentionParams getDefaultEventRetentionParams);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken/SetEventRetention", ReplyAction="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken/SetEventRetentionResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.EventServer.Communication.Configuration.ConfigurationServiceFault), Action="http://videoos.net/2/CentralServerConfigurationCommandToken/IConfigurationCommandToken/SetEventRetentionConfigurationServiceFaultFault", Name="ConfigurationServiceFault", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
        VideoOS.EventServer.Communication.Configuration.SetEventRetentionResp SetEventRetention(string token, VideoOS.EventServer.Communication.Configuration.SetEventRetentionParams setEventRetentionParams);
    }

    public enum ProviderType : int {
        
        EventServer = 0,
        
        AccessControl = 1,
        
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId="LPR")]
        LPR = 2,
    }
}
