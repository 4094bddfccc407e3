using System;
using System.Collections.Generic;
using System.ServiceModel;
using VideoOS.Platform.Data;

namespace VideoOS.Platform.Proxy.Alarm
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://videoos.net/2/CentralServerAlarmCommand", ConfigurationName="IAlarmCommandToken", SessionMode= SessionMode.NotAllowed)]
    public interface IAlarmCommandToken {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/Add", ReplyAction="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/AddResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Platform.Proxy.Alarm.AlarmServiceFault), Action="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/AddAlarmServiceFaultFa" +
            "ult", Name="AlarmServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
        void Add(string token, VideoOS.Platform.Data.Alarm alarm);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/AddEvent", ReplyAction="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/AddEventResponse" +
            "")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Platform.Proxy.Alarm.AlarmServiceFault), Action="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/AddEventAlarmSer" +
            "viceFaultFault", Name="AlarmServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
        void AddEvent(string token, VideoOS.Platform.Data.BaseEvent baseEvent);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/AddAsEvent", ReplyAction="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/AddAsEventRes" +
            "ponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Platform.Proxy.Alarm.AlarmServiceFault), Action="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/AddAsEventAlarmS" +
            "erviceFaultFault", Name="AlarmServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
        void AddAsEvent(string token, VideoOS.Platform.Data.Alarm alarm);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/Get", ReplyAction="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/GetResponse" +
            "")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Platform.Proxy.Alarm.AlarmServiceFault), Action="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/GetAlarmServiceF" +
            "aultFault", Name="AlarmServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
        VideoOS.Platform.Data.Alarm Get(string token, System.Guid id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/GetEvent", ReplyAction="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/GetEventResp" +
            "onse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Platform.Proxy.Alarm.AlarmServiceFault), Action="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/GetEventAlarmSe" +
            "rviceFaultFault", Name="AlarmServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
        VideoOS.Platform.Data.BaseEvent GetEvent(string token, System.Guid id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/GetHeader", ReplyAction="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/GetHeaderRes" +
            "ponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Platform.Proxy.Alarm.AlarmServiceFault), Action="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/GetHeaderAlarmS" +
            "erviceFaultFault", Name="AlarmServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
        VideoOS.Platform.Data.EventHeader GetHeader(string token, System.Guid id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/GetSnapshots", ReplyAction="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/GetSnapsho" +
            "tsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Platform.Proxy.Alarm.AlarmServiceFault), Action="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/GetSnapshotsAl" +
            "armServiceFaultFault", Name="AlarmServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
        VideoOS.Platform.Data.SnapshotList GetSnapshots(string token, System.Guid id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/AttachSnapshot", ReplyAction="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/AttachSnapsh" +
            "otResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Platform.Proxy.Alarm.AlarmServiceFault), Action="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/AttachSnapshotAl" +
            "armServiceFaultFault", Name="AlarmServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
        void AttachSnapshot(string token, System.Guid id, VideoOS.Platform.Data.Snapshot snapshot);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/UpdateAlarmValues", ReplyAction="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/UpdateAlarmV" +
            "aluesResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Platform.Proxy.Alarm.AlarmServiceFault), Action="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/UpdateAlarmValu" +
            "esAlarmServiceFaultFault", Name="AlarmServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
        void UpdateAlarmValues(string token, System.Guid id, System.Collections.Generic.KeyValuePair<string, string>[] updates);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/UpdateAlarm", ReplyAction="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/UpdateAlarmRespon" +
            "se")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Platform.Proxy.Alarm.AlarmServiceFault), Action="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/UpdateAlarmAlarmSer" +
            "viceFaultFault", Name="AlarmServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
        void UpdateAlarm(string token, System.Guid id, string text, int state, int priority, System.DateTime time, string assignedTo);

        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/Acknowledge", ReplyAction="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/AcknowledgeResponse" +
            "")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Platform.Proxy.Alarm.AlarmServiceFault), Action="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/AcknowledgeAlarmServ" +
            "iceFaultFault", Name="AlarmServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
        void Acknowledge(string token, System.Guid id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/UpdateMultipleAla" +
            "rms", ReplyAction="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/UpdateMultipleAlarmsResp" +
            "onse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Platform.Proxy.Alarm.AlarmServiceFault), Action="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/UpdateMultipleAlarm" +
            "sAlarmServiceFaultFault", Name="AlarmServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
        void UpdateMultipleAlarms(string token, System.Guid objectId, int oldState, int newState, System.DateTime time, string assignedTo);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/AcknowledgeMultipl" +
            "eAlarms", ReplyAction="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/AcknowledgeMultiple" +
            "AlarmsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Platform.Proxy.Alarm.AlarmServiceFault), Action="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/AcknowledgeMultiple" +
            "AlarmsAlarmServiceFaultFault", Name="AlarmServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
        void AcknowledgeMultipleAlarms(string token, System.Guid objectId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/StartAlarmLineSession", ReplyAction="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/StartAlarmL" +
            "ineSessionResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Platform.Proxy.Alarm.AlarmServiceFault), Action="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/StartAlarmLineSessio" +
            "nAlarmServiceFaultFault", Name="AlarmServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
        System.Guid StartAlarmLineSession(string token, VideoOS.Platform.Proxy.Alarm.AlarmFilter filter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/StopAlarmLineSess" +
            "ion", ReplyAction="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/StopAlarmLineSessionRespo" +
            "nse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Platform.Proxy.Alarm.AlarmServiceFault), Action="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/StopAlarmLineSessio" +
            "nAlarmServiceFaultFault", Name="AlarmServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
        void StopAlarmLineSession(string token, System.Guid sessionId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/GetSessionAlarmLin" +
            "es", ReplyAction="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/GetSessionAlarmLinesResp" +
            "onse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Platform.Proxy.Alarm.AlarmServiceFault), Action="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/GetSessionAlarmLines" +
            "AlarmServiceFaultFault", Name="AlarmServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
        VideoOS.Platform.Proxy.Alarm.AlarmUpdateData GetSessionAlarmLines(string token, int maxCount, System.Guid sessionId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/GetAlarmLines", ReplyAction="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/GetAlarmLinesResp" +
            "onse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Platform.Proxy.Alarm.AlarmServiceFault), Action="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/GetAlarmLinesAlarmSe" +
            "rviceFaultFault", Name="AlarmServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
        VideoOS.Platform.Proxy.Alarm.AlarmLine[] GetAlarmLines(string token, int from, int maxCount, VideoOS.Platform.Proxy.Alarm.AlarmFilter filter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/StartEventLineSessio" +
            "n", ReplyAction="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/StartEventLineSessionResp" +
            "onse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Platform.Proxy.Alarm.AlarmServiceFault), Action="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/StartEventLineSessionA" +
            "larmServiceFaultFault", Name="AlarmServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
        System.Guid StartEventLineSession(string token, VideoOS.Platform.Proxy.Alarm.EventFilter filter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/StopEventLineSessi" +
            "on", ReplyAction="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/StopEventLineSessionResp" +
            "onse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Platform.Proxy.Alarm.AlarmServiceFault), Action="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/StopEventLineSession" +
            "AlarmServiceFaultFault", Name="AlarmServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
        void StopEventLineSession(string token, System.Guid sessionId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/GetSessionEventLin" +
            "es", ReplyAction="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/GetEventLinesResponse" +
            "")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Platform.Proxy.Alarm.AlarmServiceFault), Action="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/GetSessionEventLines" +
            "AlarmServiceFaultFault", Name="AlarmServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
        VideoOS.Platform.Proxy.Alarm.EventUpdateData GetSessionEventLines(string token, int maxCount, System.Guid sessionId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/GetEventLines", ReplyAction="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/GetEventLinesRes" +
            "ponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Platform.Proxy.Alarm.AlarmServiceFault), Action="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/GetEventLinesAlarmS" +
            "erviceFaultFault", Name="AlarmServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
        VideoOS.Platform.Proxy.Alarm.EventLine[] GetEventLines(string token, int from, int maxCount, VideoOS.Platform.Proxy.Alarm.EventFilter filter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/GetStatistics", ReplyAction="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/GetStatisticsResp" +
            "onse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Platform.Proxy.Alarm.AlarmServiceFault), Action="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/GetStatisticsAlarmS" +
            "erviceFaultFault", Name="AlarmServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
        VideoOS.Platform.Proxy.Alarm.Statistic[] GetStatistics(string token);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/GetAlarmHistory", ReplyAction="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/GetAlarmHistoryResp" +
            "onse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Platform.Proxy.Alarm.AlarmServiceFault), Action="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/GetAlarmHistoryAlarm" +
            "ServiceFaultFault", Name="AlarmServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
        VideoOS.Platform.Proxy.Alarm.AlarmHistory[] GetAlarmHistory(string token, System.Guid id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/GetAlarmUpdateHisto" +
            "ry", ReplyAction="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/GetAlarmUpdateHistoryRes" +
            "ponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Platform.Proxy.Alarm.AlarmServiceFault), Action="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/GetAlarmUpdateHistor" +
            "yAlarmServiceFaultFault", Name="AlarmServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
        VideoOS.Platform.Proxy.Alarm.AlarmUpdate[] GetAlarmUpdateHistory(string token, System.Guid id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/GetAlarmMessages" +
            "", ReplyAction="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/GetAlarmMessagesRespons" +
            "e")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Platform.Proxy.Alarm.AlarmServiceFault), Action="http://videoos.net/2/CentralServerAlarmCommand/IAlarmCommandToken/GetAlarmMessagesAl" +
            "armServiceFaultFault", Name="AlarmServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
        string[] GetAlarmMessages(string token);
    }
}
