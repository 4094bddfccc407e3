namespace VideoOS.Event.Server.WebService.Alarm {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class AlarmFeatureCommandTokenClient : System.ServiceModel.ClientBase<IAlarmCommandToken>, IAlarmCommandToken {
        
        public AlarmFeatureCommandTokenClient() {
        }
        
        public AlarmFeatureCommandTokenClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public AlarmFeatureCommandTokenClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public AlarmFeatureCommandTokenClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public AlarmFeatureCommandTokenClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public void Add(string token, VideoOS.Platform.Data.Alarm alarm) {
            base.Channel.Add(token, alarm);
        }
        
        public void AddEvent(string token, VideoOS.Platform.Data.BaseEvent baseEvent) {
            base.Channel.AddEvent(token, baseEvent);
        }
        
        public void AddAsEvent(string token, VideoOS.Platform.Data.Alarm alarm) {
            base.Channel.AddAsEvent(token, alarm);
        }
        
        public VideoOS.Platform.Data.Alarm Get(string token, System.Guid id) {
            return base.Channel.Get(token, id);
        }
        
        public VideoOS.Platform.Data.BaseEvent GetEvent(string token, System.Guid id) {
            return base.Channel.GetEvent(token, id);
        }
        
        public VideoOS.Platform.Data.EventHeader GetHeader(string token, System.Guid id) {
            return base.Channel.GetHeader(token, id);
        }
        
        public VideoOS.Platform.Data.SnapshotList GetSnapshots(string token, System.Guid id) {
            return base.Channel.GetSnapshots(token, id);
        }
        
        public void AttachSnapshot(string token, System.Guid id, VideoOS.Platform.Data.Snapshot snapshot) {
            base.Channel.AttachSnapshot(token, id, snapshot);
        }
        
        public void UpdateAlarmValues(string token, System.Guid id, System.Collections.Generic.KeyValuePair<string, string>[] updates) {
            base.Channel.UpdateAlarmValues(token, id, updates);
        }
        
        public void UpdateAlarm(string token, System.Guid id, string text, int state, int priority, System.DateTime time, string assignedTo) {
            base.Channel.UpdateAlarm(token, id, text, state, priority, time, assignedTo);
        }
        
        public void Acknowledge(string token, System.Guid id) {
            base.Channel.Acknowledge(token, id);
        }
        
        public void UpdateMultipleAlarms(string token, System.Guid objectId, int oldState, int newState, System.DateTime time, string assignedTo) {
            base.Channel.UpdateMultipleAlarms(token, objectId, oldState, newState, time, assignedTo);
        }
        
        public void AcknowledgeMultipleAlarms(string token, System.Guid objectId) {
            base.Channel.AcknowledgeMultipleAlarms(token, objectId);
        }
        
        public System.Guid StartAlarmLineSession(string token, VideoOS.EventServer.Alarms.Domain.AlarmFilter filter) {
            return base.Channel.StartAlarmLineSession(token, filter);
        }
        
        public void StopAlarmLineSession(string token, System.Guid sessionId) {
            base.Channel.StopAlarmLineSession(token, sessionId);
        }
        
        public VideoOS.EventServer.Alarms.Domain.AlarmUpdateData GetSessionAlarmLines(string token, int maxCount, System.Guid sessionId) {
            return base.Channel.GetSessionAlarmLines(token, maxCount, sessionId);
        }
        
        public VideoOS.EventServer.Alarms.Domain.AlarmLine[] GetAlarmLines(string token, int from, int maxCount, VideoOS.EventServer.Alarms.Domain.AlarmFilter filter) {
            return base.Channel.GetAlarmLines(token, from, maxCount, filter);
        }
        
        public VideoOS.EventServer.Alarms.Domain.AlarmLine[] GetAlarmsWithRelatedHardware(string token, int maxCount, VideoOS.EventServer.Alarms.Domain.AlarmSearchCriteria[] filter) {
            return base.Channel.GetAlarmsWithRelatedHardware(token, maxCount, filter);
        }
        
        public System.Guid StartEventLineSession(string token, VideoOS.EventServer.Events.Domain.Communication.EventFilter filter) {
            return base.Channel.StartEventLineSession(token, filter);
        }
        
        public void StopEventLineSession(string token, System.Guid sessionId) {
            base.Channel.StopEventLineSession(token, sessionId);
        }
        
        public VideoOS.EventServer.Events.Domain.FetchSession.EventUpdateData GetSessionEventLines(string token, int maxCount, System.Guid sessionId) {
            return base.Channel.GetSessionEventLines(token, maxCount, sessionId);
        }
        
        public VideoOS.EventServer.Events.Domain.EventLine[] GetEventLines(string token, int from, int maxCount, VideoOS.EventServer.Events.Domain.Communication.EventFilter filter) {
            return base.Channel.GetEventLines(token, from, maxCount, filter);
        }
        
        public VideoOS.EventServer.Alarms.Domain.Statistic[] GetStatistics(string token) {
            return base.Channel.GetStatistics(token);
        }
        
        public VideoOS.EventServer.Alarms.Domain.AlarmHistory[] GetAlarmHistory(string token, System.Guid id) {
            return base.Channel.GetAlarmHistory(token, id);
        }

        public VideoOS.EventServer.Alarms.Domain.Dto.AlarmUpdate[] GetAlarmUpdateHistory(string token, System.Guid id)
        {
            return base.Channel.GetAlarmUpdateHistory(token, id);
        }

        public string[] GetAlarmMessages(string token) {
            return base.Channel.GetAlarmMessages(token);
        }
        
        public System.IAsyncResult BeginGetEventLines2(string token, GetEventLines2Params parameters, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetEventLines2(token, parameters, callback, asyncState);
        }
        
        public GetEventLines2Resp EndGetEventLines2(System.IAsyncResult result) {
            return base.Channel.EndGetEventLines2(result);
        }
        
        public System.IAsyncResult BeginGetEventCount(string token, GetEventCountParams parameters, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetEventCount(token, parameters, callback, asyncState);
        }
        
        public GetEventCountResp EndGetEventCount(System.IAsyncResult result) {
            return base.Channel.EndGetEventCount(result);
        }
        
        public System.IAsyncResult BeginGetEvents(string token, GetEventsParams parameters, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetEvents(token, parameters, callback, asyncState);
        }
        
        public GetEventsResp EndGetEvents(System.IAsyncResult result) {
            return base.Channel.EndGetEvents(result);
        }
    }
    
    [System.Runtime.Serialization.DataContractAttribute(Name="GetEventCountParams", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
    public class GetEventCountParams : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private VideoOS.EventServer.Common.Domain.Communication.SearchGroup SearchGroupField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public VideoOS.EventServer.Common.Domain.Communication.SearchGroup SearchGroup {
            get {
                return this.SearchGroupField;
            }
            set {
                this.SearchGroupField = value;
            }
        }
    }
    
    [System.Runtime.Serialization.DataContractAttribute(Name="GetEventCountResp", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
    public class GetEventCountResp : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private int CountField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int Count {
            get {
                return this.CountField;
            }
            set {
                this.CountField = value;
            }
        }
    }
    
    [System.Runtime.Serialization.DataContractAttribute(Name="GetEventLines2Resp", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
    public class GetEventLines2Resp : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private System.Guid SearchIdField;
        
        private VideoOS.EventServer.Events.Domain.EventLine[] ResultField;
        
        private bool TruePagingField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid SearchId {
            get {
                return this.SearchIdField;
            }
            set {
                this.SearchIdField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public VideoOS.EventServer.Events.Domain.EventLine[] Result {
            get {
                return this.ResultField;
            }
            set {
                this.ResultField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool TruePaging {
            get {
                return this.TruePagingField;
            }
            set {
                this.TruePagingField = value;
            }
        }
    }
    
    [System.Runtime.Serialization.DataContractAttribute(Name="GetEventsParams", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
    public class GetEventsParams : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private System.Guid[] EventIdsField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid[] EventIds {
            get {
                return this.EventIdsField;
            }
            set {
                this.EventIdsField = value;
            }
        }
    }
    
    [System.Runtime.Serialization.DataContractAttribute(Name="GetEventsResp", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
    public class GetEventsResp : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private VideoOS.Platform.Data.BaseEvent[] EventsField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public VideoOS.Platform.Data.BaseEvent[] Events {
            get {
                return this.EventsField;
            }
            set {
                this.EventsField = value;
            }
        }
    }
    
    [System.Runtime.Serialization.DataContractAttribute(Name="IdentifierAndNameCriteria", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
    public class IdentifierAndNameCriteria : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private string NameField;
        
        private System.Guid IdentifierField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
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
        public System.Guid Identifier {
            get {
                return this.IdentifierField;
            }
            set {
                this.IdentifierField = value;
            }
        }
    }
}
