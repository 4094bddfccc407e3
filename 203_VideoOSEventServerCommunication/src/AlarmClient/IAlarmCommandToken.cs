namespace VideoOS.EventServer.Communication.AlarmClient
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="LogicalOperator", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
    public enum LogicalOperator : int {

        [System.Runtime.Serialization.EnumMemberAttribute()]
        And = 0,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        Or = 1,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="SearchOperator", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
    public enum SearchOperator : int {

        [System.Runtime.Serialization.EnumMemberAttribute()]
        Equals = 0,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        NotEquals = 1,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        LessThan = 2,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        GreaterThan = 3,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        Contains = 4,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        BeginsWith = 5,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="VideoOS.Event.PlatformPlugin.AlarmCommandClient.IAlarmCommandToken", SessionMode=System.ServiceModel.SessionMode.NotAllowed, Namespace="http://videoos.net/2/CentralServerAlarmCommand")]
    public interface IAlarmCommandToken {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/Add", ReplyAction="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/AddResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Platform.Proxy.Alarm.AlarmServiceFault), Action="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/AddAlarmServiceFaultF" +
            "ault", Name="AlarmServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
        void Add(string token, VideoOS.Platform.Data.Alarm alarm);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/AddEvent", ReplyAction="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/AddEventResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Platform.Proxy.Alarm.AlarmServiceFault), Action="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/AddEventAlarmServiceF" +
            "aultFault", Name="AlarmServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
        void AddEvent(string token, VideoOS.Platform.Data.BaseEvent baseEvent);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/AddAsEvent", ReplyAction="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/AddAsEventResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Platform.Proxy.Alarm.AlarmServiceFault), Action="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/AddAsEventAlarmService" +
            "FaultFault", Name="AlarmServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
        void AddAsEvent(string token, VideoOS.Platform.Data.Alarm alarm);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/Get", ReplyAction="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/GetResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Platform.Proxy.Alarm.AlarmServiceFault), Action="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/GetAlarmServiceFaultFa" +
            "ult", Name="AlarmServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
        VideoOS.Platform.Data.Alarm Get(string token, System.Guid id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/GetEvent", ReplyAction="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/GetEventResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Platform.Proxy.Alarm.AlarmServiceFault), Action="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/GetEventAlarmServiceF" +
            "aultFault", Name="AlarmServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
        VideoOS.Platform.Data.BaseEvent GetEvent(string token, System.Guid id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/GetHeader", ReplyAction="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/GetHeaderResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Platform.Proxy.Alarm.AlarmServiceFault), Action="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/GetHeaderAlarmService" +
            "FaultFault", Name="AlarmServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
        VideoOS.Platform.Data.EventHeader GetHeader(string token, System.Guid id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/GetSnapshots", ReplyAction="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/GetSnapshotsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Platform.Proxy.Alarm.AlarmServiceFault), Action="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/GetSnapshotsAlarm" +
            "ServiceFaultFault", Name="AlarmServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
        VideoOS.Platform.Data.SnapshotList GetSnapshots(string token, System.Guid id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/AttachSnapshot", ReplyAction="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/AttachSnapshotResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Platform.Proxy.Alarm.AlarmServiceFault), Action="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/AttachSnapshotAlarmS" +
            "erviceFaultFault", Name="AlarmServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
        void AttachSnapshot(string token, System.Guid id, VideoOS.Platform.Data.Snapshot snapshot);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/UpdateAlarmValues", ReplyAction="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/UpdateAlarmValuesResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Platform.Proxy.Alarm.AlarmServiceFault), Action="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/UpdateAlarmValuesAl" +
            "armServiceFaultFault", Name="AlarmServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
        void UpdateAlarmValues(string token, System.Guid id, System.Collections.Generic.KeyValuePair<string, string>[] updates);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/UpdateAlarm", ReplyAction="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/UpdateAlarmResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Platform.Proxy.Alarm.AlarmServiceFault), Action="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/UpdateAlarmAlarmService" +
            "FaultFault", Name="AlarmServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
        void UpdateAlarm(string token, System.Guid id, string text, int state, int priority, System.DateTime time, string assignedTo);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/Acknowledge", ReplyAction="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/AcknowledgeResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Platform.Proxy.Alarm.AlarmServiceFault), Action="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/AcknowledgeAlarmServ" +
            "iceFaultFault", Name="AlarmServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
        void Acknowledge(string token, System.Guid id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/UpdateMultipleA" +
            "larms", ReplyAction="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/UpdateMultipleAlarmsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Platform.Proxy.Alarm.AlarmServiceFault), Action="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/UpdateMultipleAlarms" +
            "AlarmServiceFaultFault", Name="AlarmServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
        void UpdateMultipleAlarms(string token, System.Guid objectId, int oldState, int newState, System.DateTime time, string assignedTo);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/AcknowledgeMulti" +
            "pleAlarms", ReplyAction="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/AcknowledgeMultipleAlarmsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Platform.Proxy.Alarm.AlarmServiceFault), Action="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/AcknowledgeMultipleAl" +
            "armsAlarmServiceFaultFault", Name="AlarmServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
        void AcknowledgeMultipleAlarms(string token, System.Guid objectId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/StartAlarmLineSe" +
            "ssion", ReplyAction="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/StartAlarmLineSessionResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Platform.Proxy.Alarm.AlarmServiceFault), Action="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/StartAlarmLineSessio" +
            "nAlarmServiceFaultFault", Name="AlarmServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
        System.Guid StartAlarmLineSession(string token, VideoOS.Platform.Proxy.Alarm.AlarmFilter filter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/StopAlarmLineSe" +
            "ssion", ReplyAction="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/StopAlarmLineSessionResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Platform.Proxy.Alarm.AlarmServiceFault), Action="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/StopAlarmLineSessio" +
            "nAlarmServiceFaultFault", Name="AlarmServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
        void StopAlarmLineSession(string token, System.Guid sessionId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/GetSessionAlarm" +
            "Lines", ReplyAction="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/GetSessionAlarmLinesResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Platform.Proxy.Alarm.AlarmServiceFault), Action="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/GetSessionAlarmLines" +
            "AlarmServiceFaultFault", Name="AlarmServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
        VideoOS.Platform.Proxy.Alarm.AlarmUpdateData GetSessionAlarmLines(string token, int maxCount, System.Guid sessionId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/GetAlarmLines" +
            "", ReplyAction="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/GetAlarmLinesResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Platform.Proxy.Alarm.AlarmServiceFault), Action="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/GetAlarmLinesAlarmSe" +
            "rviceFaultFault", Name="AlarmServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
        VideoOS.Platform.Proxy.Alarm.AlarmLine[] GetAlarmLines(string token, int from, int maxCount, VideoOS.Platform.Proxy.Alarm.AlarmFilter filter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/StartEventLine" +
            "Session", ReplyAction="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/StartEventLineSessionResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Platform.Proxy.Alarm.AlarmServiceFault), Action="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/StartEventLineSessi" +
            "onAlarmServiceFaultFault", Name="AlarmServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
        System.Guid StartEventLineSession(string token, VideoOS.Platform.Proxy.Alarm.EventFilter filter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/StopEventLine" +
            "Session", ReplyAction="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/StopEventLineSessionResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Platform.Proxy.Alarm.AlarmServiceFault), Action="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/StopEventLineSessi" +
            "onAlarmServiceFaultFault", Name="AlarmServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
        void StopEventLineSession(string token, System.Guid sessionId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/GetSessionEven" +
            "tLines", ReplyAction="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/GetSessionEventLinesResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Platform.Proxy.Alarm.AlarmServiceFault), Action="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/GetSessionEventLine" +
            "sAlarmServiceFaultFault", Name="AlarmServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
        VideoOS.Platform.Proxy.Alarm.EventUpdateData GetSessionEventLines(string token, int maxCount, System.Guid sessionId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/GetEventLines" +
            "", ReplyAction="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/GetEventLinesResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Platform.Proxy.Alarm.AlarmServiceFault), Action="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/GetEventLinesAlarmSe" +
            "rviceFaultFault", Name="AlarmServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
        VideoOS.Platform.Proxy.Alarm.EventLine[] GetEventLines(string token, int from, int maxCount, VideoOS.Platform.Proxy.Alarm.EventFilter filter);

        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/GetAlarmsWithRelatedHardware", ReplyAction="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/GetAlarmsWithRelatedHardwareResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Platform.Proxy.Alarm.AlarmServiceFault), Action="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/GetAlarmsWithRelatedHardwareAlarmServiceFaultFault", Name="AlarmServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
        VideoOS.Platform.Proxy.Alarm.AlarmLine[] GetAlarmsWithRelatedHardware(string token, int maxCount, VideoOS.Platform.Proxy.Alarm.AlarmSearchCriteria[] filter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/GetStatistics", ReplyAction="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/GetStatisticsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Platform.Proxy.Alarm.AlarmServiceFault), Action="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/GetStatisticsAlarmSe" +
            "rviceFaultFault", Name="AlarmServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
        VideoOS.Platform.Proxy.Alarm.Statistic[] GetStatistics(string token);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/GetAlarmHistor" +
            "y", ReplyAction="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/GetAlarmHistoryResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Platform.Proxy.Alarm.AlarmServiceFault), Action="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/GetAlarmHistoryAlarmSer" +
            "viceFaultFault", Name="AlarmServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
        VideoOS.Platform.Proxy.Alarm.AlarmHistory[] GetAlarmHistory(string token, System.Guid id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/GetAlarmUpdate" +
            "History", ReplyAction="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/GetAlarmUpdateHistoryResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Platform.Proxy.Alarm.AlarmServiceFault), Action="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/GetAlarmUpdateHist" +
            "oryAlarmServiceFaultFault", Name="AlarmServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
        VideoOS.Platform.Proxy.Alarm.AlarmUpdate[] GetAlarmUpdateHistory(string token, System.Guid id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/GetAlarmMessag" +
            "es", ReplyAction="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/GetAlarmMessagesResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Platform.Proxy.Alarm.AlarmServiceFault), Action="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/GetAlarmMessagesAlar" +
            "mServiceFaultFault", Name="AlarmServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
        string[] GetAlarmMessages(string token);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Platform.Proxy.Alarm.AlarmServiceFault), Action="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommand/GetAlarmMessagesAlarmServ" +
            "iceFaultFault", Name="AlarmServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
        System.IAsyncResult BeginGetEventLines2(string token, GetEventLines2Params parameters, System.AsyncCallback callback, object asyncState);

        GetEventLines2Resp EndGetEventLines2(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Platform.Proxy.Alarm.AlarmServiceFault), Action="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommand/BeginGetAccessControlEvent" +
            "sServiceFaultFault", Name="AlarmServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
        System.IAsyncResult BeginGetAccessControlEvents(string token, GetAccessControlEventsParams parameters, System.AsyncCallback callback, object asyncState);
        
        GetAccessControlEventsResp EndGetAccessControlEvents(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Platform.Proxy.Alarm.AlarmServiceFault), Action="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommand/GetEventCountServiceFaultFa" +
            "ult", Name="AlarmServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
        System.IAsyncResult BeginGetEventCount(string token, GetEventCountParams parameters, System.AsyncCallback callback, object asyncState);
        
        GetEventCountResp EndGetEventCount(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Platform.Proxy.Alarm.AlarmServiceFault), Action="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommand/GetEventsServiceFaultFault", Name="AlarmServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
        System.IAsyncResult BeginGetEvents(string token, GetEventsParams parameters, System.AsyncCallback callback, object asyncState);
        
        GetEventsResp EndGetEvents(System.IAsyncResult result);
    }
}
