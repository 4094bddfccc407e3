namespace VideoOS.Event.PlatformPlugin.ConfigurationClient
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Runtime.Serialization;
    using System.ServiceModel;
    using System.Xml.Serialization;
    using VideoOS.Platform;
    
    
    [System.Runtime.Serialization.DataContractAttribute(Name="AlarmDefinition", Namespace="http://videoos.example/2/CentralServerConfigurationCommand")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    public class AlarmDefinition : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private AlarmAction[] AlarmActionsField;
        
        private bool AutoCloseField;
        
        private System.Guid CategoryField;
        
        private string DescriptionField;
        
        private VideoOS.Platform.FQID[] DisablingEventsField;
        
        private EnableRule EnableRuleField;
        
        private bool EnabledField;
        
        private VideoOS.Platform.FQID[] EnablingEventsField;
        
        private string EventTypeField;
        
        private System.Guid IdField;
        
        private VideoOS.Platform.FQID[] ManagementTimeoutEventsField;
        
        private System.TimeSpan ManagementTimeoutTimeField;
        
        private string NameField;
        
        private string OwnerField;
        
        private System.Guid PriorityField;
        
        private VideoOS.Platform.FQID[] RelatedCamerasField;
        
        private VideoOS.Platform.FQID[] SourcesField;
        
        private System.Guid TimeProfileIdField;
        
        private VideoOS.Platform.FQID[] TriggerEventsField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public AlarmAction[] AlarmActions {
            get {
                return this.AlarmActionsField;
            }
            set {
                this.AlarmActionsField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool AutoClose {
            get {
                return this.AutoCloseField;
            }
            set {
                this.AutoCloseField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid Category {
            get {
                return this.CategoryField;
            }
            set {
                this.CategoryField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Description {
            get {
                return this.DescriptionField;
            }
            set {
                this.DescriptionField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public VideoOS.Platform.FQID[] DisablingEvents {
            get {
                return this.DisablingEventsField;
            }
            set {
                this.DisablingEventsField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public EnableRule EnableRule {
            get {
                return this.EnableRuleField;
            }
            set {
                this.EnableRuleField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Enabled {
            get {
                return this.EnabledField;
            }
            set {
                this.EnabledField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public VideoOS.Platform.FQID[] EnablingEvents {
            get {
                return this.EnablingEventsField;
            }
            set {
                this.EnablingEventsField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string EventType {
            get {
                return this.EventTypeField;
            }
            set {
                this.EventTypeField = value;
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
        public VideoOS.Platform.FQID[] ManagementTimeoutEvents {
            get {
                return this.ManagementTimeoutEventsField;
            }
            set {
                this.ManagementTimeoutEventsField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.TimeSpan ManagementTimeoutTime {
            get {
                return this.ManagementTimeoutTimeField;
            }
            set {
                this.ManagementTimeoutTimeField = value;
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
        public string Owner {
            get {
                return this.OwnerField;
            }
            set {
                this.OwnerField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid Priority {
            get {
                return this.PriorityField;
            }
            set {
                this.PriorityField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public VideoOS.Platform.FQID[] RelatedCameras {
            get {
                return this.RelatedCamerasField;
            }
            set {
                this.RelatedCamerasField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public VideoOS.Platform.FQID[] Sources {
            get {
                return this.SourcesField;
            }
            set {
                this.SourcesField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid TimeProfileId {
            get {
                return this.TimeProfileIdField;
            }
            set {
                this.TimeProfileIdField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public VideoOS.Platform.FQID[] TriggerEvents {
            get {
                return this.TriggerEventsField;
            }
            set {
                this.TriggerEventsField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="AlarmAction", Namespace="http://videoos.example/2/CentralServerConfigurationCommand")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class AlarmAction : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private System.Guid ActionTypeField;
        
        private string DataField;
        
        private System.Guid IdField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid ActionType {
            get {
                return this.ActionTypeField;
            }
            set {
                this.ActionTypeField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Data {
            get {
                return this.DataField;
            }
            set {
                this.DataField = value;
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
    }
    
    [System.Runtime.Serialization.DataContractAttribute(Name="TimeProfileDefinition", Namespace="http://videoos.example/2/CentralServerConfigurationCommand")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    public class TimeProfileDefinition : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private string DefinitionField;
        
        private string DescriptionField;
        
        private System.Guid IdField;
        
        private string NameField;
        
        private string PathField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Definition {
            get {
                return this.DefinitionField;
            }
            set {
                this.DefinitionField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Description {
            get {
                return this.DescriptionField;
            }
            set {
                this.DescriptionField = value;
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
        public string Path {
            get {
                return this.PathField;
            }
            set {
                this.PathField = value;
            }
        }
    }
    
    [System.Runtime.Serialization.DataContractAttribute(Name="GeneralSettings", Namespace="http://videoos.example/2/CentralServerConfigurationCommand")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    public class GeneralSettings : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private int DaysToKeepClosedField;
        
        private int DaysToKeepEventsField;
        
        private int DaysToKeepLogsField;
        
        private int DaysToKeepOtherField;
        
        private bool TraceField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int DaysToKeepClosed {
            get {
                return this.DaysToKeepClosedField;
            }
            set {
                this.DaysToKeepClosedField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int DaysToKeepEvents {
            get {
                return this.DaysToKeepEventsField;
            }
            set {
                this.DaysToKeepEventsField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int DaysToKeepLogs {
            get {
                return this.DaysToKeepLogsField;
            }
            set {
                this.DaysToKeepLogsField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int DaysToKeepOther {
            get {
                return this.DaysToKeepOtherField;
            }
            set {
                this.DaysToKeepOtherField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Trace {
            get {
                return this.TraceField;
            }
            set {
                this.TraceField = value;
            }
        }
    }
    
    [System.Runtime.Serialization.DataContractAttribute(Name="EventType", Namespace="http://videoos.example/2/CentralServerConfigurationCommand")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    public class EventType : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private string AutoCloseMessageField;
        
        private System.Guid DefaultSourceKindField;
        
        private System.Guid GroupIDField;
        
        private System.Guid IDField;
        
        private string MessageField;
        
        private TargetServerType ServerTypeField;
        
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
        public TargetServerType ServerType {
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
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="DisableAlarmItem", Namespace="http://videoos.example/2/CentralServerConfigurationCommand")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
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
        
        public void AddSuppressStatusItems(string token, SuppressStatusItem[] suppressStatusItems) {
            base.Channel.AddSuppressStatusItems(token, suppressStatusItems);
        }
        
        public void ModifySuppressStatusItem(string token, SuppressStatusItem suppressStatusItem) {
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
        
        public AlarmDataSettings GetAlarmDataSettings(string token) {
            return base.Channel.GetAlarmDataSettings(token);
        }
        
        public System.Collections.Generic.KeyValuePair<string, string>[] GetActiveProperties(string token, string key) {
            return base.Channel.GetActiveProperties(token, key);
        }
        
        public void SetAlarmDataSettings(string token, AlarmDataSettings alarmDataSettings) {
            base.Channel.SetAlarmDataSettings(token, alarmDataSettings);
        }
        
        public bool CreateAlarmDefinition(string token, AlarmDefinition alarmDefinition) {
            return base.Channel.CreateAlarmDefinition(token, alarmDefinition);
        }
        
        public bool UpdateAlarmDefinition(string token, AlarmDefinition alarmDefinition) {
            return base.Channel.UpdateAlarmDefinition(token, alarmDefinition);
        }
        
        public bool DeleteAlarmDefinition(string token, System.Guid alarmDefinitionId) {
            return base.Channel.DeleteAlarmDefinition(token, alarmDefinitionId);
        }
        
        public AlarmDefinition GetAlarmDefinition(string token, System.Guid alarmDefinitionId) {
            return base.Channel.GetAlarmDefinition(token, alarmDefinitionId);
        }
        
        public AlarmDefinition[] GetAlarmDefinitions(string token) {
            return base.Channel.GetAlarmDefinitions(token);
        }
        
        public bool CreateTimeProfileDefinition(string token, TimeProfileDefinition timeprofileDefinition) {
            return base.Channel.CreateTimeProfileDefinition(token, timeprofileDefinition);
        }
        
        public bool UpdateTimeProfileDefinition(string token, TimeProfileDefinition timeprofileDefinition) {
            return base.Channel.UpdateTimeProfileDefinition(token, timeprofileDefinition);
        }
        
        public bool DeleteTimeProfileDefinition(string token, System.Guid timeprofileDefinitionId) {
            return base.Channel.DeleteTimeProfileDefinition(token, timeprofileDefinitionId);
        }
        
        public TimeProfileDefinition GetTimeProfileDefinition(string token, System.Guid timeprofileDefinitionId) {
            return base.Channel.GetTimeProfileDefinition(token, timeprofileDefinitionId);
        }
        
        public TimeProfileDefinition[] GetTimeProfileDefinitions(string token) {
            return base.Channel.GetTimeProfileDefinitions(token);
        }
        
        public GeneralSettings GetGeneralSettings(string token) {
            return base.Channel.GetGeneralSettings(token);
        }
        
        public bool SetGeneralSettings(string token, GeneralSettings generalSettings) {
            return base.Channel.SetGeneralSettings(token, generalSettings);
        }
        
        public bool ResetGeneralSettings(string token) {
            return base.Channel.ResetGeneralSettings(token);
        }
        
        public SoundConfigurationItem[] GetSoundConfiguration(string token) {
            return base.Channel.GetSoundConfiguration(token);
        }
        
        public bool UploadSound(string token, SoundDataItem soundData) {
            return base.Channel.UploadSound(token, soundData);
        }
        
        public bool DeleteSound(string token, System.Guid id) {
            return base.Channel.DeleteSound(token, id);
        }
        
        public SoundDataItem DownloadSound(string token, System.Guid id) {
            return base.Channel.DownloadSound(token, id);
        }
        
        public EventType[] GetEventTypes(string token, string culture) {
            return base.Channel.GetEventTypes(token, culture);
        }
        
        public EventTypeGroup[] GetEventTypeGroups(string token, string culture) {
            return base.Channel.GetEventTypeGroups(token, culture);
        }
        
        public EventType[] GetEventTypesForUser(string token, System.Guid sourceId, string languageId) {
            return base.Channel.GetEventTypesForUser(token, sourceId, languageId);
        }
        
        public DisableAlarmItem[] GetDisableAlarmItems(string token, string languageId) {
            return base.Channel.GetDisableAlarmItems(token, languageId);
        }
        
        public void AddDisableAlarmItems(string token, DisableAlarmItem[] disableAlarmsItems) {
            base.Channel.AddDisableAlarmItems(token, disableAlarmsItems);
        }
        
        public void ModifyDisableAlarmItem(string token, DisableAlarmItem disableAlarmsItem) {
            base.Channel.ModifyDisableAlarmItem(token, disableAlarmsItem);
        }
        
        public void DeleteDisableAlarmItem(string token, System.Guid sourceId, System.Guid disableAlarmsItemId) {
            base.Channel.DeleteDisableAlarmItem(token, sourceId, disableAlarmsItemId);
        }
        
        public SuppressStatusItem[] GetSuppressStatusItems(string token) {
            return base.Channel.GetSuppressStatusItems(token);
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class ConfigurationCommandCredentialsClient : System.ServiceModel.ClientBase<IConfigurationCommandCredentials>, IConfigurationCommandCredentials {
        
        public ConfigurationCommandCredentialsClient() {
        }
        
        public ConfigurationCommandCredentialsClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public ConfigurationCommandCredentialsClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public ConfigurationCommandCredentialsClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public ConfigurationCommandCredentialsClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public void AddSuppressStatusItems(SuppressStatusItem[] suppressStatusItems) {
            base.Channel.AddSuppressStatusItems(suppressStatusItems);
        }
        
        public void ModifySuppressStatusItem(SuppressStatusItem suppressStatusItem) {
            base.Channel.ModifySuppressStatusItem(suppressStatusItem);
        }
        
        public void DeleteSuppressStatusItem(System.Guid sourceId, System.Guid suppressStatusItemId) {
            base.Channel.DeleteSuppressStatusItem(sourceId, suppressStatusItemId);
        }
        
        public void SetPrioritySoundMappings(System.Tuple<System.Guid, System.Guid>[] mappings) {
            base.Channel.SetPrioritySoundMappings(mappings);
        }
        
        public System.Tuple<System.Guid, System.Guid>[] GetPrioritySoundMappings() {
            return base.Channel.GetPrioritySoundMappings();
        }
        
        public AlarmDataSettings GetAlarmDataSettings() {
            return base.Channel.GetAlarmDataSettings();
        }
        
        public void SetAlarmDataSettings(AlarmDataSettings alarmDataSettings) {
            base.Channel.SetAlarmDataSettings(alarmDataSettings);
        }
        
        public System.Collections.Generic.KeyValuePair<string, string>[] GetActiveProperties(string key) {
            return base.Channel.GetActiveProperties(key);
        }
        
        public bool CreateAlarmDefinition(AlarmDefinition alarmDefinition) {
            return base.Channel.CreateAlarmDefinition(alarmDefinition);
        }
        
        public bool UpdateAlarmDefinition(AlarmDefinition alarmDefinition) {
            return base.Channel.UpdateAlarmDefinition(alarmDefinition);
        }
        
        public bool DeleteAlarmDefinition(System.Guid alarmDefinitionId) {
            return base.Channel.DeleteAlarmDefinition(alarmDefinitionId);
        }
        
        public AlarmDefinition GetAlarmDefinition(System.Guid alarmDefinitionId) {
            return base.Channel.GetAlarmDefinition(alarmDefinitionId);
        }
        
        public AlarmDefinition[] GetAlarmDefinitions() {
            return base.Channel.GetAlarmDefinitions();
        }
        
        public bool CreateTimeProfileDefinition(TimeProfileDefinition timeprofileDefinition) {
            return base.Channel.CreateTimeProfileDefinition(timeprofileDefinition);
        }
        
        public bool UpdateTimeProfileDefinition(TimeProfileDefinition timeprofileDefinition) {
            return base.Channel.UpdateTimeProfileDefinition(timeprofileDefinition);
        }
        
        public bool DeleteTimeProfileDefinition(System.Guid timeprofileDefinitionId) {
            return base.Channel.DeleteTimeProfileDefinition(timeprofileDefinitionId);
        }
        
        public TimeProfileDefinition GetTimeProfileDefinition(System.Guid timeprofileDefinitionId) {
            return base.Channel.GetTimeProfileDefinition(timeprofileDefinitionId);
        }
        
        public TimeProfileDefinition[] GetTimeProfileDefinitions() {
            return base.Channel.GetTimeProfileDefinitions();
        }
        
        public GeneralSettings GetGeneralSettings() {
            return base.Channel.GetGeneralSettings();
        }
        
        public bool SetGeneralSettings(GeneralSettings generalSettings) {
            return base.Channel.SetGeneralSettings(generalSettings);
        }
        
        public bool ResetGeneralSettings() {
            return base.Channel.ResetGeneralSettings();
        }
        
        public SoundConfigurationItem[] GetSoundConfiguration() {
            return base.Channel.GetSoundConfiguration();
        }
        
        public bool UploadSound(SoundDataItem soundData) {
            return base.Channel.UploadSound(soundData);
        }
        
        public bool DeleteSound(System.Guid id) {
            return base.Channel.DeleteSound(id);
        }
        
        public SoundDataItem DownloadSound(System.Guid id) {
            return base.Channel.DownloadSound(id);
        }
        
        public EventType[] GetEventTypes(string culture) {
            return base.Channel.GetEventTypes(culture);
        }
        
        public EventTypeGroup[] GetEventTypeGroups(string culture) {
            return base.Channel.GetEventTypeGroups(culture);
        }
        
        public EventType[] GetEventTypesForUser(System.Guid sourceId, string languageId) {
            return base.Channel.GetEventTypesForUser(sourceId, languageId);
        }
        
        public DisableAlarmItem[] GetDisableAlarmItems(string languageId) {
            return base.Channel.GetDisableAlarmItems(languageId);
        }
        
        public void AddDisableAlarmItems(DisableAlarmItem[] disableAlarmsItems) {
            base.Channel.AddDisableAlarmItems(disableAlarmsItems);
        }
        
        public void ModifyDisableAlarmItem(DisableAlarmItem disableAlarmsItem) {
            base.Channel.ModifyDisableAlarmItem(disableAlarmsItem);
        }
        
        public void DeleteDisableAlarmItem(System.Guid sourceId, System.Guid disableAlarmsItemId) {
            base.Channel.DeleteDisableAlarmItem(sourceId, disableAlarmsItemId);
        }
        
        public SuppressStatusItem[] GetSuppressStatusItems() {
            return base.Channel.GetSuppressStatusItems();
        }
    }
}
