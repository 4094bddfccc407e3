using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;
using System.Net.Security;
using System.Xml.Serialization;

using VideoOS.EventServer.Shared;

using VideoOS.Management.Common;

using VideoOS.Platform.AccessControl.Internal;
using VideoOS.Platform.Data;
using VideoOS.Platform.Proxy.Alarm;

using Alarm = VideoOS.Platform.Data.Alarm;

namespace VideoOS.EventServer.Communication.AlarmClient
{
    public class GetAlarmRequestObject : RequestObject
    {
        private Guid _id;

        /// <summary>
        /// Gets the alarm id
        /// </summary>
        public Guid Id
        {
            get
            {
                return _id;
            }
        }

        /// <summary>
        /// Creates a new instance of a GetAlarmRequestObject.
        /// </summary>
        /// <param name="requestId">Request Id</param>
        /// <param name="id">The alarm id</param>
        public GetAlarmRequestObject(int requestId, Guid id) : base(requestId)
        {
            _id = id;
        }
    }

    public class GetEventRequestObject : RequestObject
    {
        private Guid _id;

        /// <summary>
        /// Gets the event id
        /// </summary>
        public Guid Id
        {
            get
            {
                return _id;
            }
        }

        /// <summary>
        /// Creates a new instance of a GetEventRequestObject.
        /// </summary>
        /// <param name="requestId">Request Id</param>
        /// <param name="id">The event id</param>
        public GetEventRequestObject(int requestId, Guid id)
            : base(requestId)
        {
            _id = id;
        }
    }

    public class UpdateAlarmValuesRequestObject : RequestObject
    {
        private Guid _id;
        private KeyValuePair<string, string>[] _updates;

        public Guid Id
        {
            get { return _id; }
        }

        public KeyValuePair<string, string>[] Updates
        {
            get { return _updates; }
        }

        /// <summary>
        /// Creates a new instance of a UpdateAlarmValuesRequestObject.
        /// </summary>
        /// <param name="requestId">Request Id</param>
        /// <param name="id">The alarm id</param>
        /// <param name="updates">The updates to be performed on the alarm</param>
        public UpdateAlarmValuesRequestObject(int requestId, Guid id, KeyValuePair<string, string>[] updates)
            : base(requestId)
        {
            _id = id;
            _updates = updates;
        }
    }

    public class UpdateAlarmRequestObject : RequestObject
    {
        private Guid _id;
        private string _text;
        private int _state;
        private int _priority;
        private DateTime _time;
        private string _assignedTo;

        public Guid Id
        {
            get { return _id; }
        }

        public String Text
        {
            get { return _text; }
        }

        public int State
        {
            get { return _state; }
        }

        public int Priority
        {
            get { return _priority; }
        }

        public DateTime Time
        {
            get { return _time; }
        }

        public string AssignedTo
        {
            get { return _assignedTo; }
        }

        public UpdateAlarmRequestObject(int requestId, Guid id, string text, int state, int priority, DateTime time, string assignedTo)
            : base(requestId)
        {
            _id = id;
            _text = text;
            _state = state;
            _priority = priority;
            _time = time;
            _assignedTo = assignedTo;
        }
    }

    public class UpdateMultipleAlarmsRequestObject : RequestObject
    {
        private Guid _objectId;
        private int _oldState;
        private int _newState;
        private DateTime _time;
        private string _assignedTo;

        public Guid OjectId
        {
            get { return _objectId; }
        }
        public int OldState
        {
            get { return _oldState; }
        }
        public int NewState
        {
            get { return _newState; }
        }
        public DateTime Time
        {
            get { return _time; }
        }
        public string AssignedTo
        {
            get { return _assignedTo; }
        }

        public UpdateMultipleAlarmsRequestObject(int requestId, Guid objectId, int oldState, int newState,
                                                 DateTime time, string assignedTo)
            : base(requestId)
        {
            _objectId = objectId;
            _oldState = oldState;
            _newState = newState;
            _time = time;
            _assignedTo = assignedTo;
        }
    }

    public class AcknowledgeRequestObject : RequestObject
    {
        private Guid _id;

        /// <summary>
        /// Gets the id
        /// </summary>
        public Guid Id
        {
            get
            {
                return _id;
            }
        }

        /// <summary>
        /// Creates a new instance of a AcknowledgeRequestObject.
        /// </summary>
        /// <param name="requestId">Request Id</param>
        /// <param name="id">The id</param>
        public AcknowledgeRequestObject(int requestId, Guid id)
            : base(requestId)
        {
            _id = id;
        }
    }

    public class AcknowledgeMultipleAlarmsRequestObject : RequestObject
    {
        private Guid _objectId;

        /// <summary>
        /// Gets the id
        /// </summary>
        public Guid ObjectId
        {
            get
            {
                return _objectId;
            }
        }

        /// <summary>
        /// Creates a new instance of a AcknowledgeMultipleAlarmsRequestObject.
        /// </summary>
        /// <param name="requestId">Request Id</param>
        /// <param name="objectId">The id</param>
        public AcknowledgeMultipleAlarmsRequestObject(int requestId, Guid objectId)
            : base(requestId)
        {
            _objectId = objectId;
        }
    }

    public class StartAlarmLineSessionRequestObject : RequestObject
    {
        private AlarmFilter _filter;

        public AlarmFilter Filter
        {
            get { return _filter; }
        }

        public StartAlarmLineSessionRequestObject(int requestId, AlarmFilter filter)
            : base(requestId)
        {
            _filter = filter;
        }
    }

    public class StopAlarmLineSessionRequestObject : RequestObject
    {
        private Guid _sessionId;

        public Guid SessionId
        {
            get { return _sessionId; }
        }

        public StopAlarmLineSessionRequestObject(int requestId, Guid sessionId)
            : base(requestId)
        {
            _sessionId = sessionId;
        }
    }

    public class GetSessionAlarmLinesRequestObject : RequestObject
    {
        private int _maxCount;
        private Guid _sessionId;

        public int MaxCount
        {
            get { return _maxCount; }
        }
        public Guid SessionId
        {
            get { return _sessionId; }
        }

        public GetSessionAlarmLinesRequestObject(int requestId, int maxCount, Guid sessionId)
            : base(requestId)
        {
            _maxCount = maxCount;
            _sessionId = sessionId;
        }
    }

    public class GetAlarmLinesRequestObject : RequestObject
    {
        private int _from;
        private int _maxCount;
        private AlarmFilter _filter;

        public int From
        {
            get { return _from; }
        }
        public int MaxCount
        {
            get { return _maxCount; }
        }
        public AlarmFilter Filter
        {
            get { return _filter; }
        }

        public GetAlarmLinesRequestObject(int requestId, int from, int maxCount, AlarmFilter filter)
            : base(requestId)
        {
            _from = from;
            _maxCount = maxCount;
            _filter = filter;
        }
    }

    public class StartEventLineSessionRequestObject : RequestObject
    {
        private EventFilter _filter;

        public EventFilter Filter
        {
            get { return _filter; }
        }

        public StartEventLineSessionRequestObject(int requestId, EventFilter filter)
            : base(requestId)
        {
            _filter = filter;
        }
    }

    public class StopEventLineSessionRequestObject : RequestObject
    {
        private Guid _sessionId;

        public Guid SessionId
        {
            get { return _sessionId; }
        }

        public StopEventLineSessionRequestObject(int requestId, Guid sessionId)
            : base(requestId)
        {
            _sessionId = sessionId;
        }
    }

    public class GetSessionEventLinesRequestObject : RequestObject
    {
        private int _maxCount;
        private Guid _sessionId;

        public int MaxCount
        {
            get { return _maxCount; }
        }
        public Guid SessionId
        {
            get { return _sessionId; }
        }

        public GetSessionEventLinesRequestObject(int requestId, int maxCount, Guid sessionId)
            : base(requestId)
        {
            _maxCount = maxCount;
            _sessionId = sessionId;
        }
    }

    public class GetEventLinesRequestObject : RequestObject
    {
        private int _from;
        private int _maxCount;
        private EventFilter _filter;

        public int From
        {
            get
            {
                return _from;
            }
        }
        public int MaxCount
        {
            get { return _maxCount; }
        }
        public EventFilter Filter
        {
            get { return _filter; }
        }

        public GetEventLinesRequestObject(int requestId, int from, int maxCount, EventFilter filter)
            : base(requestId)
        {
            _from = from;
            _maxCount = maxCount;
            _filter = filter;
        }
    }

    public class GetStatisticsRequestObject : RequestObject
    {
        public GetStatisticsRequestObject(int requestId) : base(requestId)
        {
        }
    }

    public class GetAlarmHistoryRequestObject : RequestObject
    {
        private Guid _id;

        public Guid Id
        {
            get { return _id; }
        }

        public GetAlarmHistoryRequestObject(int requestId, Guid id) : base(requestId)
        {
            _id = id;
        }
    }

    public class GetAlarmUpdateHistoryRequestObject : RequestObject
    {
        private Guid _id;

        public Guid Id
        {
            get { return _id; }
        }

        public GetAlarmUpdateHistoryRequestObject(int requestId, Guid id) : base(requestId)
        {
            _id = id;
        }
    }

    public class GetAlarmMessagesRequestObject : RequestObject
    {
        public GetAlarmMessagesRequestObject(int requestId) : base(requestId)
        {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class AlarmCommandClientToken : System.ServiceModel.ClientBase<IAlarmCommandToken>, IAlarmCommandToken
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public AlarmCommandClientToken()
        {            
        }

        /// <summary>
        /// Constructor using configuration name for the endpoint
        /// </summary>
        public AlarmCommandClientToken(string endpointConfigurationName) : 
            base(endpointConfigurationName)
        {            
        }

        /// <summary>
        /// Constructor giving configuration and remote address
        /// </summary>
        public AlarmCommandClientToken(string endpointConfigurationName, string remoteAddress) : 
            base(endpointConfigurationName, remoteAddress)
        {            
        }

        /// <summary>
        /// Constructor using binding contsruction
        /// </summary>
        public AlarmCommandClientToken(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
            base(endpointConfigurationName, remoteAddress)
        {            
        }

        /// <summary>
        /// Constructor using binding contsruction
        /// </summary>
        public AlarmCommandClientToken(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
            base(binding, remoteAddress)
        {            
        }

        public void Add(string token, VideoOS.Platform.Data.Alarm alarm)
        {
            base.Channel.Add(token, alarm);
        }

        public void AddEvent(string token, VideoOS.Platform.Data.BaseEvent baseEvent)
        {
            base.Channel.AddEvent(token, baseEvent);
        }

        public void AddAsEvent(string token, VideoOS.Platform.Data.Alarm alarm)
        {
            base.Channel.AddAsEvent(token, alarm);
        }

        public VideoOS.Platform.Data.Alarm Get(string token, System.Guid id)
        {
            return base.Channel.Get(token, id);                        
        }
        
        public VideoOS.Platform.Data.BaseEvent GetEvent(string token, System.Guid id)
        {
            return base.Channel.GetEvent(token, id);                        
        }

        public VideoOS.Platform.Data.EventHeader GetHeader(string token, System.Guid id)
        {
            return base.Channel.GetHeader(token, id);                        
        }

        public VideoOS.Platform.Data.SnapshotList GetSnapshots(string token, System.Guid id)
        {
            return base.Channel.GetSnapshots(token, id);                        
        }
        
        public void AttachSnapshot(string token, System.Guid id, VideoOS.Platform.Data.Snapshot snapshot)
        {
            base.Channel.AttachSnapshot(token, id, snapshot);
        }

        public void UpdateAlarmValues(string token, System.Guid id, KeyValuePair<string, string>[] updates)
        {
            base.Channel.UpdateAlarmValues(token, id, updates);
        }

        public void UpdateAlarm(string token, System.Guid id, string text, int state, int priority, DateTime time, string assignedTo)
        {
            base.Channel.UpdateAlarm(token, id, text, state, priority, time, assignedTo);
        }

        public void Acknowledge(string token, System.Guid id)
        {
            base.Channel.Acknowledge(token, id);
        }

        public void UpdateMultipleAlarms(string token, System.Guid objectId, int oldState, int newState,
            DateTime time, string assignedTo)
        {
            base.Channel.UpdateMultipleAlarms(token, objectId, oldState, newState, time, assignedTo);
        }
        
        public void AcknowledgeMultipleAlarms(string token, System.Guid objectId)
        {
            base.Channel.AcknowledgeMultipleAlarms(token, objectId);
        }

        public Guid StartAlarmLineSession(String token, AlarmFilter filter)
        {            
            return base.Channel.StartAlarmLineSession(token, filter);
        }

        public void StopAlarmLineSession(String token, Guid sessionId)
        {
            base.Channel.StopAlarmLineSession(token, sessionId);
        }

        public AlarmUpdateData GetSessionAlarmLines(String token, int maxCount, Guid sessionId)
        {
            return base.Channel.GetSessionAlarmLines(token, maxCount, sessionId);            
        }

        public VideoOS.Platform.Proxy.Alarm.AlarmLine[] GetAlarmLines(String token, int from, int maxCount, AlarmFilter filter)
        {
            return base.Channel.GetAlarmLines(token, from, maxCount, filter);            
        }

        public Guid StartEventLineSession(String token, EventFilter filter)
        {            
            return base.Channel.StartEventLineSession(token, filter);
        }

        public void StopEventLineSession(String token, Guid sessionId)
        {
            base.Channel.StopEventLineSession(token, sessionId);
        }

        public EventUpdateData GetSessionEventLines(String token, int maxCount, Guid sessionId)
        {
            return base.Channel.GetSessionEventLines(token, maxCount, sessionId);            
        }

        public VideoOS.Platform.Proxy.Alarm.EventLine[] GetEventLines(String token, int from, int maxCount, EventFilter filter)
        {
            return base.Channel.GetEventLines(token, from, maxCount, filter);            
        }

        public VideoOS.Platform.Proxy.Alarm.AlarmLine[] GetAlarmsWithRelatedHardware(String token, int maxCount, AlarmSearchCriteria[] filter)
        {
            return base.Channel.GetAlarmsWithRelatedHardware(token, maxCount, filter);
        }

        public Statistic[] GetStatistics(String token)
        {
            return base.Channel.GetStatistics(token);            
        }

        public AlarmHistory[] GetAlarmHistory(String token, Guid id)
        {
            return base.Channel.GetAlarmHistory(token, id);            
        }

        public AlarmUpdate[] GetAlarmUpdateHistory(String token, Guid id)
        {
            return base.Channel.GetAlarmUpdateHistory(token, id);            
        }

        public String[] GetAlarmMessages(String token)
        {
            return base.Channel.GetAlarmMessages(token);            
        }

        public System.IAsyncResult BeginGetEventLines2(string token, GetEventLines2Params parameters, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginGetEventLines2(token, parameters, callback, asyncState);            
        }

        public GetEventLines2Resp EndGetEventLines2(System.IAsyncResult result)
        {
            return base.Channel.EndGetEventLines2(result);            
        }

        public System.IAsyncResult BeginGetAccessControlEvents(string token, GetAccessControlEventsParams parameters, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginGetAccessControlEvents(token, parameters, callback, asyncState);            
        }

        public GetAccessControlEventsResp EndGetAccessControlEvents(System.IAsyncResult result)
        {
            return base.Channel.EndGetAccessControlEvents(result);            
        }

        public System.IAsyncResult BeginGetEventCount(string token, GetEventCountParams parameters, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginGetEventCount(token, parameters, callback, asyncState);            
        }

        public GetEventCountResp EndGetEventCount(System.IAsyncResult result)
        {
            return base.Channel.EndGetEventCount(result);            
        }

        public System.IAsyncResult BeginGetEvents(string token, GetEventsParams parameters, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginGetEvents(token, parameters, callback, asyncState);            
        }

        public GetEventsResp EndGetEvents(System.IAsyncResult result)
        {
            return base.Channel.EndGetEvents(result);            
        }
    }
}
