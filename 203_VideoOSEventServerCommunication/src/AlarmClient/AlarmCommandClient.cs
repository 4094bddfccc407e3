namespace VideoOS.EventServer.Communication.AlarmClient
{
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class AlarmCommandClient : System.ServiceModel.ClientBase<IAlarmCommand>, IAlarmCommand {
        public AlarmCommandClient() {
        }
        
        public AlarmCommandClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public AlarmCommandClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public AlarmCommandClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public AlarmCommandClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public void Add(VideoOS.Platform.Data.Alarm alarm) {
            base.Channel.Add(alarm);
        }

        public void AddEvent(VideoOS.Platform.Data.BaseEvent baseEvent) {
            base.Channel.AddEvent(baseEvent);
        }

        public void AddAsEvent(VideoOS.Platform.Data.Alarm alarm) {
            base.Channel.AddAsEvent(alarm);
        }

        public VideoOS.Platform.Data.Alarm Get(System.Guid id) {
            return base.Channel.Get(id);
        }

        public VideoOS.Platform.Data.BaseEvent GetEvent(System.Guid id) {
            return base.Channel.GetEvent(id);
        }

        public VideoOS.Platform.Data.EventHeader GetHeader(System.Guid id) {
            return base.Channel.GetHeader(id);
        }

        public VideoOS.Platform.Data.SnapshotList GetSnapshots(System.Guid id) {
            return base.Channel.GetSnapshots(id);
        }

        public void AttachSnapshot(System.Guid id, VideoOS.Platform.Data.Snapshot snapshot) {
            base.Channel.AttachSnapshot(id, snapshot);
        }

        public void UpdateAlarmValues(System.Guid id, System.Collections.Generic.KeyValuePair<string, string>[] updates) {
            base.Channel.UpdateAlarmValues(id, updates);
        }

        public void UpdateAlarm(System.Guid id, string text, int state, int priority, System.DateTime time, string assignedTo) {
            base.Channel.UpdateAlarm(id, text, state, priority, time, assignedTo);
        }

        public void Acknowledge(System.Guid id) {
            base.Channel.Acknowledge(id);
        }

        public void UpdateMultipleAlarms(System.Guid objectId, int oldState, int newState, System.DateTime time, string assignedTo) {
            base.Channel.UpdateMultipleAlarms(objectId, oldState, newState, time, assignedTo);
        }

        public void AcknowledgeMultipleAlarms(System.Guid objectId) {
            base.Channel.AcknowledgeMultipleAlarms(objectId);
        }

        public System.Guid StartAlarmLineSession(VideoOS.Platform.Proxy.Alarm.AlarmFilter filter) {
            return base.Channel.StartAlarmLineSession(filter);
        }

        public void StopAlarmLineSession(System.Guid sessionId) {
            base.Channel.StopAlarmLineSession(sessionId);
        }
        
        public VideoOS.Platform.Proxy.Alarm.AlarmUpdateData GetSessionAlarmLines(int maxCount, System.Guid sessionId) {
            return base.Channel.GetSessionAlarmLines(maxCount, sessionId);
        }
        
        public VideoOS.Platform.Proxy.Alarm.AlarmLine[] GetAlarmLines(int from, int maxCount, VideoOS.Platform.Proxy.Alarm.AlarmFilter filter) {
            return base.Channel.GetAlarmLines(from, maxCount, filter);
        }
        
        public System.Guid StartEventLineSession(VideoOS.Platform.Proxy.Alarm.EventFilter filter) {
            return base.Channel.StartEventLineSession(filter);
        }
        
        public void StopEventLineSession(System.Guid sessionId) {
            base.Channel.StopEventLineSession(sessionId);
        }
        
        public VideoOS.Platform.Proxy.Alarm.EventUpdateData GetSessionEventLines(int maxCount, System.Guid sessionId) {
            return base.Channel.GetSessionEventLines(maxCount, sessionId);
        }
        
        public VideoOS.Platform.Proxy.Alarm.EventLine[] GetEventLines(int from, int maxCount, VideoOS.Platform.Proxy.Alarm.EventFilter filter) {
            return base.Channel.GetEventLines(from, maxCount, filter);
        }

        public VideoOS.Platform.Proxy.Alarm.AlarmLine[] GetAlarmsWithRelatedHardware(int maxCount, VideoOS.Platform.Proxy.Alarm.AlarmSearchCriteria[] filter) {
            return base.Channel.GetAlarmsWithRelatedHardware(maxCount, filter);
        }
        
        public VideoOS.Platform.Proxy.Alarm.Statistic[] GetStatistics() {
            return base.Channel.GetStatistics();
        }
        
        public VideoOS.Platform.Proxy.Alarm.AlarmHistory[] GetAlarmHistory(System.Guid id) {
            return base.Channel.GetAlarmHistory(id);
        }
        
        public VideoOS.Platform.Proxy.Alarm.AlarmUpdate[] GetAlarmUpdateHistory(System.Guid id) {
            return base.Channel.GetAlarmUpdateHistory(id);
        }
        
        public string[] GetAlarmMessages() {
            return base.Channel.GetAlarmMessages();
        }
        
        public System.IAsyncResult BeginGetEventLines2(GetEventLines2Params parameters, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetEventLines2(parameters, callback, asyncState);
        }
        
        public GetEventLines2Resp EndGetEventLines2(System.IAsyncResult result) {
            return base.Channel.EndGetEventLines2(result);
        }
        
        public System.IAsyncResult BeginGetAccessControlEvents(GetAccessControlEventsParams parameters, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetAccessControlEvents(parameters, callback, asyncState);
        }
        
        public GetAccessControlEventsResp EndGetAccessControlEvents(System.IAsyncResult result) {
            return base.Channel.EndGetAccessControlEvents(result);
        }
        
        public System.IAsyncResult BeginGetEventCount(GetEventCountParams parameters, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetEventCount(parameters, callback, asyncState);
        }
        
        public GetEventCountResp EndGetEventCount(System.IAsyncResult result) {
            return base.Channel.EndGetEventCount(result);
        }
        
        public System.IAsyncResult BeginGetEvents(GetEventsParams parameters, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetEvents(parameters, callback, asyncState);
        }
        
        public GetEventsResp EndGetEvents(System.IAsyncResult result) {
            return base.Channel.EndGetEvents(result);
        }
    }
}
