namespace VideoOS.EventServer.Communication.Configuration
{
    using System;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.ServiceModel;

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class ConfigurationCommandCredentialsClient : System.ServiceModel.ClientBase<VideoOS.EventServer.Communication.Configuration.IConfigurationCommandCredentials>, VideoOS.EventServer.Communication.Configuration.IConfigurationCommandCredentials
    {

        public ConfigurationCommandCredentialsClient() : 
                base()
        {
        }

        public ConfigurationCommandCredentialsClient(string endpointConfigurationName) : 
                base(endpointConfigurationName)
        {
        }

        public ConfigurationCommandCredentialsClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress)
        {
        }

        public ConfigurationCommandCredentialsClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress)
        {
        }

        public ConfigurationCommandCredentialsClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress)
        {
        }

        public bool CreateAlarmDefinition(VideoOS.EventServer.Communication.Configuration.AlarmDefinition alarmDefinition)
        {
            return base.Channel.CreateAlarmDefinition(alarmDefinition);
        }
        
        public bool UpdateAlarmDefinition(VideoOS.EventServer.Communication.Configuration.AlarmDefinition alarmDefinition)
        {
            return base.Channel.UpdateAlarmDefinition(alarmDefinition);
        }
        
        public bool DeleteAlarmDefinition(System.Guid alarmDefinitionId)
        {
            return base.Channel.DeleteAlarmDefinition(alarmDefinitionId);
        }
        
        public VideoOS.EventServer.Communication.Configuration.AlarmDefinition GetAlarmDefinition(System.Guid alarmDefinitionId)
        {
            return base.Channel.GetAlarmDefinition(alarmDefinitionId);
        }
        
        public VideoOS.EventServer.Communication.Configuration.AlarmDefinition[] GetAlarmDefinitions()
        {
            return base.Channel.GetAlarmDefinitions();
        }

        public bool CreateTimeProfileDefinition(VideoOS.EventServer.Communication.Configuration.TimeProfileDefinition timeprofileDefinition)
        {
            return base.Channel.CreateTimeProfileDefinition(timeprofileDefinition);
        }
        
        public bool UpdateTimeProfileDefinition(VideoOS.EventServer.Communication.Configuration.TimeProfileDefinition timeprofileDefinition)
        {
            return base.Channel.UpdateTimeProfileDefinition(timeprofileDefinition);
        }
        
        public bool DeleteTimeProfileDefinition(System.Guid timeprofileDefinitionId)
        {
            return base.Channel.DeleteTimeProfileDefinition(timeprofileDefinitionId);
        }
        
        public VideoOS.EventServer.Communication.Configuration.TimeProfileDefinition GetTimeProfileDefinition(System.Guid timeprofileDefinitionId)
        {
            return base.Channel.GetTimeProfileDefinition(timeprofileDefinitionId);
        }
        
        public VideoOS.EventServer.Communication.Configuration.TimeProfileDefinition[] GetTimeProfileDefinitions()
        {
            return base.Channel.GetTimeProfileDefinitions();
        }

        public VideoOS.EventServer.Communication.Configuration.GeneralSettings GetGeneralSettings()
        {
            return base.Channel.GetGeneralSettings();
        }
        
        public bool SetGeneralSettings(VideoOS.EventServer.Communication.Configuration.GeneralSettings generalSettings)
        {
            return base.Channel.SetGeneralSettings(generalSettings);
        }
        
        public bool ResetGeneralSettings()
        {
            return base.Channel.ResetGeneralSettings();
        }
        
        public VideoOS.EventServer.Communication.Configuration.SoundConfigurationItem[] GetSoundConfiguration()
        {
            return base.Channel.GetSoundConfiguration();
        }
        
        public bool UploadSound(VideoOS.EventServer.Communication.Configuration.SoundDataItem soundData)
        {
            return base.Channel.UploadSound(soundData);
        }
        
        public bool DeleteSound(System.Guid id)
        {
            return base.Channel.DeleteSound(id);
        }
        
        public VideoOS.EventServer.Communication.Configuration.SoundDataItem DownloadSound(System.Guid id)
        {
            return base.Channel.DownloadSound(id);
        }

        public VideoOS.EventServer.Communication.Configuration.EventType[] GetEventTypes(string culture)
        {
            return base.Channel.GetEventTypes(culture);
        }

        public VideoOS.EventServer.Communication.Configuration.EventTypeGroup[] GetEventTypeGroups(string culture)
        {
            return base.Channel.GetEventTypeGroups(culture);
        }

        public VideoOS.EventServer.Communication.Configuration.EventType[] GetEventTypesForUser(System.Guid sourceId, string languageId)
        {
            return base.Channel.GetEventTypesForUser(sourceId, languageId);
        }

        public VideoOS.EventServer.Communication.Configuration.DisableAlarmItem[] GetDisableAlarmItems(string languageId)
        {
            return base.Channel.GetDisableAlarmItems(languageId);
        }

        public void AddDisableAlarmItems(VideoOS.EventServer.Communication.Configuration.DisableAlarmItem[] disableAlarmsItems)
        {
            base.Channel.AddDisableAlarmItems(disableAlarmsItems);
        }

        public void ModifyDisableAlarmItem(VideoOS.EventServer.Communication.Configuration.DisableAlarmItem disableAlarmsItem)
        {
            base.Channel.ModifyDisableAlarmItem(disableAlarmsItem);
        }

        public void DeleteDisableAlarmItem(System.Guid sourceId, System.Guid disableAlarmsItemId)
        {
            base.Channel.DeleteDisableAlarmItem(sourceId, disableAlarmsItemId);
        }

        public VideoOS.EventServer.Communication.Configuration.SuppressStatusItem[] GetSuppressStatusItems()
        {
            return base.Channel.GetSuppressStatusItems();
        }

        public void AddSuppressStatusItems(VideoOS.EventServer.Communication.Configuration.SuppressStatusItem[] suppressStatusItems)
        {
            base.Channel.AddSuppressStatusItems(suppressStatusItems);
        }

        public void ModifySuppressStatusItem(VideoOS.EventServer.Communication.Configuration.SuppressStatusItem suppressStatusItem)
        {
            base.Channel.ModifySuppressStatusItem(suppressStatusItem);
        }

        public void DeleteSuppressStatusItem(System.Guid sourceId, System.Guid suppressStatusItemId)
        {
            base.Channel.DeleteSuppressStatusItem(sourceId, suppressStatusItemId);
        }
        
        public void SetPrioritySoundMappings(System.Tuple<System.Guid, System.Guid>[] mappings)
        {
            base.Channel.SetPrioritySoundMappings(mappings);
        }
        
        public System.Tuple<System.Guid, System.Guid>[] GetPrioritySoundMappings()
        {
            return base.Channel.GetPrioritySoundMappings();
        }
        
        public VideoOS.EventServer.Communication.Configuration.AlarmDataSettings GetAlarmDataSettings()
        {
            return base.Channel.GetAlarmDataSettings();
        }
        
        public void SetAlarmDataSettings(VideoOS.EventServer.Communication.Configuration.AlarmDataSettings alarmDataSettings)
        {
            base.Channel.SetAlarmDataSettings(alarmDataSettings);
        }

        public System.Collections.Generic.KeyValuePair<string, string>[] GetActiveProperties(string key)
        {
            return base.Channel.GetActiveProperties(key);
        }

        public VideoOS.EventServer.Communication.Configuration.HeartbeatResp ClientSessionHeartbeat(VideoOS.EventServer.Communication.Configuration.HeartbeatParams heartbeatParams)
        {
            return base.Channel.ClientSessionHeartbeat(heartbeatParams);
        }
        
        public VideoOS.EventServer.Communication.Configuration.UpdateEventsExpirationResp UpdateEventsExpiration(VideoOS.EventServer.Communication.Configuration.UpdateEventsExpirationParams updateEventsExpirationParams)
        {
            return base.Channel.UpdateEventsExpiration(updateEventsExpirationParams);
        }

        public VideoOS.EventServer.Communication.Configuration.GetEventRetentionResp GetEventRetention(VideoOS.EventServer.Communication.Configuration.GetEventRetentionParams getEventRetentionParams)
        {
            return base.Channel.GetEventRetention(getEventRetentionParams);
        }

        public VideoOS.EventServer.Communication.Configuration.GetDefaultEventRetentionResp GetDefaultEventRetention(VideoOS.EventServer.Communication.Configuration.GetDefaultEventRetentionParams getDefaultEventRetentionParams)
        {
            return base.Channel.GetDefaultEventRetention(getDefaultEventRetentionParams);
        }

        public VideoOS.EventServer.Communication.Configuration.SetEventRetentionResp SetEventRetention(VideoOS.EventServer.Communication.Configuration.SetEventRetentionParams setEventRetentionParams)
        {
            return base.Channel.SetEventRetention(setEventRetentionParams);
        }
    }
}
