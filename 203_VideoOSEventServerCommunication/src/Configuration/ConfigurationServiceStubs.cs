namespace VideoOS.EventServer.Communication.Configuration {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="EventType", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
    public class EventType : object, System.Runtime.Serialization.IExtensibleDataObject {
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        private string AutoCloseMessageField;
        private System.Guid DefaultSourceKindField;
        private System.Guid GroupIDField;
        private System.Guid IDField;
        private string MessageField;
        private VideoOS.EventServer.Communication.Configuration.TargetServerType ServerTypeField;
        private System.Guid[] SourceKindsField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string AutoCloseMessage {
            get {
                return this.AutoCloseMessageField;
            }
            set {
                this.AutoCloseMessageField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid DefaultSourceKind {
            get {
                return this.DefaultSourceKindField;
            }
            set {
                this.DefaultSourceKindField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid GroupID {
            get {
                return this.GroupIDField;
            }
            set {
                this.GroupIDField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid ID {
            get {
                return this.IDField;
            }
            set {
                this.IDField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Message {
            get {
                return this.MessageField;
            }
            set {
                this.MessageField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public VideoOS.EventServer.Communication.Configuration.TargetServerType ServerType {
            get {
                return this.ServerTypeField;
            }
            set {
                this.ServerTypeField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid[] SourceKinds {
            get {
                return this.SourceKindsField;
            }
            set {
                this.SourceKindsField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="DisableAlarmItem", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
    public class DisableAlarmItem : object, System.Runtime.Serialization.IExtensibleDataObject {
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        private EventType[] AvailableEventTypesField;
        private string CommentField;
        private System.Guid DisableAlarmItemIdField;
        private EventType[] EventTypesField;
        private System.Guid SourceIdField;
        private string SourceNameField;
        private System.DateTime TimeField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public EventType[] AvailableEventTypes {
            get {
                return this.AvailableEventTypesField;
            }
            set {
                this.AvailableEventTypesField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Comment {
            get {
                return this.CommentField;
            }
            set {
                this.CommentField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid DisableAlarmItemId {
            get {
                return this.DisableAlarmItemIdField;
            }
            set {
                this.DisableAlarmItemIdField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public EventType[] EventTypes {
            get {
                return this.EventTypesField;
            }
            set {
                this.EventTypesField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid SourceId {
            get {
                return this.SourceIdField;
            }
            set {
                this.SourceIdField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string SourceName {
            get {
                return this.SourceNameField;
            }
            set {
                this.SourceNameField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime Time {
            get {
                return this.TimeField;
            }
            set {
                this.TimeField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="SuppressStatusItem", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
    public class SuppressStatusItem : object, System.Runtime.Serialization.IExtensibleDataObject {
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        private string CommentField;
        private System.Guid SourceIdField;
        private string SourceNameField;
        private System.Guid SuppressStatusItemIdField;
        private System.DateTime TimeField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Comment {
            get {
                return this.CommentField;
            }
            set {
                this.CommentField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid SourceId {
            get {
                return this.SourceIdField;
            }
            set {
                this.SourceIdField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string SourceName {
            get {
                return this.SourceNameField;
            }
            set {
                this.SourceNameField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid SuppressStatusItemId {
            get {
                return this.SuppressStatusItemIdField;
            }
            set {
                this.SuppressStatusItemIdField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime Time {
            get {
                return this.TimeField;
            }
            set {
                this.TimeField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="AlarmDataSettings", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
    public class AlarmDataSettings : object, System.Runtime.Serialization.IExtensibleDataObject {
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        private VideoOS.EventServer.Communication.Configuration.AlarmCategory[] CategoriesField;
        private VideoOS.EventServer.Communication.Configuration.AlarmListColumn[] ListColumnsField;
        private VideoOS.EventServer.Communication.Configuration.AlarmPriority[] PrioritiesField;
        private bool ReasonCodeEnabledField;
        private string[] ReasonCodesField;
        private VideoOS.EventServer.Communication.Configuration.AlarmCloseReason[] ReasonsField;
        private VideoOS.EventServer.Communication.Configuration.AlarmState[] StatesField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public VideoOS.EventServer.Communication.Configuration.AlarmCategory[] Categories {
            get {
                return this.CategoriesField;
            }
            set {
                this.CategoriesField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public VideoOS.EventServer.Communication.Configuration.AlarmListColumn[] ListColumns {
            get {
                return this.ListColumnsField;
            }
            set {
                this.ListColumnsField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public VideoOS.EventServer.Communication.Configuration.AlarmPriority[] Priorities {
            get {
                return this.PrioritiesField;
            }
            set {
                this.PrioritiesField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool ReasonCodeEnabled {
            get {
                return this.ReasonCodeEnabledField;
            }
            set {
                this.ReasonCodeEnabledField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=false)]
        public VideoOS.EventServer.Communication.Configuration.AlarmCloseReason[] Reasons {
            get {
                return this.ReasonsField;
            }
            set {
                this.ReasonsField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string[] ReasonCodes {
            get {
                return this.ReasonCodesField;
            }
            set {
                this.ReasonCodesField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public VideoOS.EventServer.Communication.Configuration.AlarmState[] States {
            get {
                return this.StatesField;
            }
            set {
                this.StatesField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="AlarmState", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
    public class AlarmState : object, System.Runtime.Serialization.IExtensibleDataObject {
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        private System.Guid IdField;
        private string NameField;
        private int NumberField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid Id {
            get {
                return this.IdField;
            }
            set {
                this.IdField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Name {
            get {
                return this.NameField;
            }
            set {
                this.NameField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int Number {
            get {
                return this.NumberField;
            }
            set {
                this.NumberField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class ConfigurationCommandTokenClient : System.ServiceModel.ClientBase<IConfigurationCommandToken>, IConfigurationCommandToken {
        
        public ConfigurationCommandTokenClient() {
        }
        
        public ConfigurationCommandTokenClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public ConfigurationCommandTokenClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public ConfigurationCommandTokenClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public ConfigurationCommandTokenClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public bool CreateAlarmDefinition(string token, VideoOS.EventServer.Communication.Configuration.AlarmDefinition alarmDefinition) {
            return base.Channel.CreateAlarmDefinition(token, alarmDefinition);
        }
        
        public bool UpdateAlarmDefinition(string token, VideoOS.EventServer.Communication.Configuration.AlarmDefinition alarmDefinition) {
            return base.Channel.UpdateAlarmDefinition(token, alarmDefinition);
        }
        
        public bool DeleteAlarmDefinition(string token, System.Guid alarmDefinitionId) {
            return base.Channel.DeleteAlarmDefinition(token, alarmDefinitionId);
        }
        
        public VideoOS.EventServer.Communication.Configuration.AlarmDefinition GetAlarmDefinition(string token, System.Guid alarmDefinitionId) {
            return base.Channel.GetAlarmDefinition(token, alarmDefinitionId);
        }
        
        public VideoOS.EventServer.Communication.Configuration.AlarmDefinition[] GetAlarmDefinitions(string token) {
            return base.Channel.GetAlarmDefinitions(token);
        }
        
        public bool CreateTimeProfileDefinition(string token, VideoOS.EventServer.Communication.Configuration.TimeProfileDefinition timeprofileDefinition) {
            return base.Channel.CreateTimeProfileDefinition(token, timeprofileDefinition);
        }
        
        public bool UpdateTimeProfileDefinition(string token, VideoOS.EventServer.Communication.Configuration.TimeProfileDefinition timeprofileDefinition) {
            return base.Channel.UpdateTimeProfileDefinition(token, timeprofileDefinition);
        }
        
        public bool DeleteTimeProfileDefinition(string token, System.Guid timeprofileDefinitionId) {
            return base.Channel.DeleteTimeProfileDefinition(token, timeprofileDefinitionId);
        }
        
        public VideoOS.EventServer.Communication.Configuration.TimeProfileDefinition GetTimeProfileDefinition(string token, System.Guid timeprofileDefinitionId) {
            return base.Channel.GetTimeProfileDefinition(token, timeprofileDefinitionId);
        }
        
        public VideoOS.EventServer.Communication.Configuration.TimeProfileDefinition[] GetTimeProfileDefinitions(string token) {
            return base.Channel.GetTimeProfileDefinitions(token);
        }
        
        public VideoOS.EventServer.Communication.Configuration.GeneralSettings GetGeneralSettings(string token) {
            return base.Channel.GetGeneralSettings(token);
        }
        
        public bool SetGeneralSettings(string token, VideoOS.EventServer.Communication.Configuration.GeneralSettings generalSettings) {
            return base.Channel.SetGeneralSettings(token, generalSettings);
        }
        
        public bool ResetGeneralSettings(string token) {
            return base.Channel.ResetGeneralSettings(token);
        }
        
        public VideoOS.EventServer.Communication.Configuration.SoundConfigurationItem[] GetSoundConfiguration(string token) {
            return base.Channel.GetSoundConfiguration(token);
        }
        
        public bool UploadSound(string token, VideoOS.EventServer.Communication.Configuration.SoundDataItem soundData) {
            return base.Channel.UploadSound(token, soundData);
        }
        
        public bool DeleteSound(string token, System.Guid id) {
            return base.Channel.DeleteSound(token, id);
        }
        
        public VideoOS.EventServer.Communication.Configuration.SoundDataItem DownloadSound(string token, System.Guid id) {
            return base.Channel.DownloadSound(token, id);
        }
        
        public VideoOS.EventServer.Communication.Configuration.EventType[] GetEventTypes(string token, string culture) {
            return base.Channel.GetEventTypes(token, culture);
        }
        
        public VideoOS.EventServer.Communication.Configuration.EventTypeGroup[] GetEventTypeGroups(string token, string culture) {
            return base.Channel.GetEventTypeGroups(token, culture);
        }
        
        public VideoOS.EventServer.Communication.Configuration.EventType[] GetEventTypesForUser(string token, System.Guid sourceId, string languageId) {
            return base.Channel.GetEventTypesForUser(token, sourceId, languageId);
        }
        
        public VideoOS.EventServer.Communication.Configuration.DisableAlarmItem[] GetDisableAlarmItems(string token, string languageId) {
            return base.Channel.GetDisableAlarmItems(token, languageId);
        }
        
        public void AddDisableAlarmItems(string token, VideoOS.EventServer.Communication.Configuration.DisableAlarmItem[] disableAlarmsItems) {
            base.Channel.AddDisableAlarmItems(token, disableAlarmsItems);
        }
        
        public void ModifyDisableAlarmItem(string token, VideoOS.EventServer.Communication.Configuration.DisableAlarmItem disableAlarmsItem) {
            base.Channel.ModifyDisableAlarmItem(token, disableAlarmsItem);
        }
        
        public void DeleteDisableAlarmItem(string token, System.Guid sourceId, System.Guid disableAlarmsItemId) {
            base.Channel.DeleteDisableAlarmItem(token, sourceId, disableAlarmsItemId);
        }
        
        public VideoOS.EventServer.Communication.Configuration.SuppressStatusItem[] GetSuppressStatusItems(string token) {
            return base.Channel.GetSuppressStatusItems(token);
        }
        
        public void AddSuppressStatusItems(string token, VideoOS.EventServer.Communication.Configuration.SuppressStatusItem[] suppressStatusItems) {
            base.Channel.AddSuppressStatusItems(token, suppressStatusItems);
        }
        
        public void ModifySuppressStatusItem(string token, VideoOS.EventServer.Communication.Configuration.SuppressStatusItem suppressStatusItem) {
            base.Channel.ModifySuppressStatusItem(token, suppressStatusItem);
        }
        
        public void DeleteSuppressStatusItem(string token, System.Guid sourceId, System.Guid suppressStatusItemId) {
            base.Channel.DeleteSuppressStatusItem(token, sourceId, suppressStatusItemId);
        }
        
        public void SetPrioritySoundMappings(string token, System.Tuple<System.Guid, System.Guid>[] mappings) {
            base.Channel.SetPrioritySoundMappings(token, mappings);
        }
        
        public System.Tuple<System.Guid, System.Guid>[] GetPrioritySoundMappings(string token) {
            return base.Channel.GetPrioritySoundMappings(token);
        }
        
        public VideoOS.EventServer.Communication.Configuration.AlarmDataSettings GetAlarmDataSettings(string token) {
            return base.Channel.GetAlarmDataSettings(token);
        }
        
        public System.Collections.Generic.KeyValuePair<string, string>[] GetActiveProperties(string token, string key) {
            return base.Channel.GetActiveProperties(token, key);
        }
        
        public void SetAlarmDataSettings(string token, VideoOS.EventServer.Communication.Configuration.AlarmDataSettings alarmDataSettings) {
            base.Channel.SetAlarmDataSettings(token, alarmDataSettings);
        }
        
        public VideoOS.EventServer.Communication.Configuration.HeartbeatResp ClientSessionHeartbeat(string token, VideoOS.EventServer.Communication.Configuration.HeartbeatParams heartbeatParams) {
            return base.Channel.ClientSessionHeartbeat(token, heartbeatParams);
        }
        
        public VideoOS.EventServer.Communication.Configuration.UpdateEventsExpirationResp UpdateEventsExpiration(string token, VideoOS.EventServer.Communication.Configuration.UpdateEventsExpirationParams updateEventsExpirationParams) {
            return base.Channel.UpdateEventsExpiration(token, updateEventsExpirationParams);
        }
        
        public VideoOS.EventServer.Communication.Configuration.GetEventRetentionResp GetEventRetention(string token, VideoOS.EventServer.Communication.Configuration.GetEventRetentionParams getEventRetentionParams) {
            return base.Channel.GetEventRetention(token, getEventRetentionParams);
        }
        
        public VideoOS.EventServer.Communication.Configuration.GetDefaultEventRetentionResp GetDefaultEventRetention(string token, VideoOS.EventServer.Communication.Configuration.GetDefaultEventRetentionParams getDefaultEventRetentionParams) {
            return base.Channel.GetDefaultEventRetention(token, getDefaultEventRetentionParams);
        }
        
        public VideoOS.EventServer.Communication.Configuration.SetEventRetentionResp SetEventRetention(string token, VideoOS.EventServer.Communication.Configuration.SetEventRetentionParams setEventRetentionParams) {
            return base.Channel.SetEventRetention(token, setEventRetentionParams);
        }
    }
}
