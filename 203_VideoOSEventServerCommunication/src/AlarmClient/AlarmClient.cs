using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

using VideoOS.Platform;
using VideoOS.Platform.Data;
using VideoOS.Platform.Proxy.Alarm;

namespace VideoOS.EventServer.Communication.AlarmClient
{
    /// <summary>
    /// Subclasses supply the actual calls by implementing the abstract operations, while this class
    /// owns the queue-to-event plumbing. A subclass must not raise the events itself, because the
    /// private Fire methods are the only path to them.
    /// </summary>
    public abstract class AlarmClient : AbstractClient
    {
        /// <summary>
        /// Only the constructor assigns this, since the setter is private, so it stays fixed for
        /// the client's lifetime and is available to subclasses.
        /// </summary>
        protected ServerId ServerId { get; private set; }

        /// <summary>
        /// MessageId "3#" names the parameter at index 3 counting from zero (serverId 0,
        /// eventServerAddress 1, eventServerVersion 2, uri 3), so the string-URI warning is
        /// silenced for uri only.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1054:UriParametersShouldNotBeStrings", MessageId = "3#")]
        protected AlarmClient(ServerId serverId, string eventServerAddress, int eventServerVersion, string uri)
            : base(eventServerAddress, eventServerVersion, uri)
        {
            ServerId = serverId;
        }

        /// <summary>
        /// Dispatches one dequeued request: it finds the branch for the object's runtime type, runs
        /// the matching abstract operation synchronously on the calling thread, then fires the
        /// completion event with the request's id. If the operation throws, the Fire call after it
        /// is skipped and the exception leaves this method for the base class to handle.
        /// </summary>
        protected override void HandleRequestObject(RequestObject requestObject)
        {
            // The branches use "is" in a fixed order, so if one request type derives from another,
            // the earlier branch would take it; keep subtypes above their base types when adding
            // cases.
            if (requestObject is GetAlarmRequestObject)
            {
                // The "is" test just above guarantees this "as" cast is not null.
                GetAlarmRequestObject request = requestObject as GetAlarmRequestObject;
                Alarm alarm = GetAlarm(request.Id);
                // The event fires only after GetAlarm returns, so subscribers see either a result
                // or nothing; whatever GetAlarm returns, including null, is passed on unchanged.
                FireGetAlarm(request.RequestId, alarm);
            }
            else if (requestObject is GetEventRequestObject)
            {
                GetEventRequestObject request = requestObject as GetEventRequestObject;
                BaseEvent baseEvent = GetEvent(request.Id);
                FireGetEvent(request.RequestId, baseEvent);
            }
            else if (requestObject is UpdateAlarmValuesRequestObject)
            {
                UpdateAlarmValuesRequestObject request = requestObject as UpdateAlarmValuesRequestObject;
                UpdateAlarmValues(request.Id, request.Updates);
                // Void operations still fire an event carrying only the request id, which is the
                // caller's only signal that the update finished.
                FireUpdateAlarmValues(request.RequestId);
            }
            else if (requestObject is UpdateAlarmRequestObject)
            {
                UpdateAlarmRequestObject request = requestObject as UpdateAlarmRequestObject;
                UpdateAlarm(request.Id, request.Text, request.State, request.Priority, request.Time, request.AssignedTo);
                FireUpdateAlarm(request.RequestId);
            }
            else if (requestObject is UpdateMultipleAlarmsRequestObject)
            {
                UpdateMultipleAlarmsRequestObject request = requestObject as UpdateMultipleAlarmsRequestObject;
                // Both the old and the new state travel with the request, along with the time and
                // assignee, and are passed through without any check here.
                UpdateMultipleAlarms(request.OjectId, request.OldState, request.NewState, request.Time, request.AssignedTo);
                FireUpdateMultipleAlarms(request.RequestId);
            }
            else if (requestObject is AcknowledgeRequestObject)
            {
                AcknowledgeRequestObject request = requestObject as AcknowledgeRequestObject;
                Acknowledge(request.Id);
                FireAcknowledge(request.RequestId);
            }
            else if (requestObject is AcknowledgeMultipleAlarmsRequestObject)
            {
                AcknowledgeMultipleAlarmsRequestObject request = requestObject as AcknowledgeMultipleAlarmsRequestObject;
                AcknowledgeMultipleAlarms(request.ObjectId);
                FireAcknowledgeMultipleAlarms(request.RequestId);
            }
            else if (requestObject is StartAlarmLineSessionRequestObject)
            {
                StartAlarmLineSessionRequestObject request = requestObject as StartAlarmLineSessionRequestObject;
                // The session id produced by the subclass is delivered only through the event; the
                // caller needs it later for the GetSession*Lines and Stop calls of the same
                // session.
                Guid sessionId = StartAlarmLineSession(request.Filter);
                FireStartAlarmLineSession(request.RequestId, sessionId);
            }
            else if (requestObject is StopAlarmLineSessionRequestObject)
            {
                StopAlarmLineSessionRequestObject request = requestObject as StopAlarmLineSessionRequestObject;
                StopAlarmLineSession(request.SessionId);
                FireStopAlarmLineSession(request.RequestId);
            }
            else if (requestObject is GetAlarmLinesRequestObject)
            {
                GetAlarmLinesRequestObject request = requestObject as GetAlarmLinesRequestObject;
                // From, maxCount and filter are passed through unvalidated; range checking, if
                // any, is the subclass's job.
                AlarmLine[] alarmLines = GetAlarmLines(request.From, request.MaxCount, request.Filter);
                FireGetAlarmLines(request.RequestId, alarmLines);
            }
            else if (requestObject is StartEventLineSessionRequestObject)
            {
                StartEventLineSessionRequestObject request = requestObject as StartEventLineSessionRequestObject;
                Guid sessionId = StartEventLineSession(request.Filter);
                FireStartEventLineSession(request.RequestId, sessionId);
            }
            else if (requestObject is StopEventLineSessionRequestObject)
            {
                StopEventLineSessionRequestObject request = requestObject as StopEventLineSessionRequestObject;
                StopEventLineSession(request.SessionId);
                FireStopEventLineSession(request.RequestId);
            }
            else if (requestObject is GetSessionEventLinesRequestObject)
            {
                GetSessionEventLinesRequestObject request = requestObject as GetSessionEventLinesRequestObject;
                // Note the argument order: maxCount comes before the session id here, unlike the
                // request's field order in the Begin method's caller-facing signature.
                EventUpdateData eventUpdateData = GetSessionEventLines(request.MaxCount, request.SessionId);
                FireGetSessionEventLines(request.RequestId, eventUpdateData);
            }
            else if (requestObject is GetEventLinesRequestObject)
            {
                GetEventLinesRequestObject request = requestObject as GetEventLinesRequestObject;
                EventLine[] eventLines = GetEventLines(request.From, request.MaxCount, request.Filter);
                FireGetEventLines(request.RequestId, eventLines);
            }
            else if (requestObject is GetStatisticsRequestObject)
            {
                GetStatisticsRequestObject request = requestObject as GetStatisticsRequestObject;
                // Statistics and alarm messages take no arguments, so their requests carry only
                // the request id.
                Statistic[] statistics = GetStatistics();
                FireGetStatistics(request.RequestId, statistics);
            }
            else if (requestObject is GetAlarmHistoryRequestObject)
            {
                GetAlarmHistoryRequestObject request = requestObject as GetAlarmHistoryRequestObject;
                AlarmHistory[] alarmHistory = GetAlarmHistory(request.Id);
                FireGetAlarmHistory(request.RequestId, alarmHistory);
            }
            else if (requestObject is GetAlarmUpdateHistoryRequestObject)
            {
                GetAlarmUpdateHistoryRequestObject request = requestObject as GetAlarmUpdateHistoryRequestObject;
                AlarmUpdate[] alarmUpdate = GetAlarmUpdateHistory(request.Id);
                FireGetAlarmUpdateHistory(request.RequestId, alarmUpdate);
            }
            else if (requestObject is GetAlarmMessagesRequestObject)
            {
                GetAlarmMessagesRequestObject request = requestObject as GetAlarmMessagesRequestObject;
                string[] messages = GetAlarmMessages();
                FireGetAlarmMessages(request.RequestId, messages);
            }
            else if (requestObject is GetSessionAlarmLinesRequestObject)
            {
                GetSessionAlarmLinesRequestObject request = requestObject as GetSessionAlarmLinesRequestObject;
                AlarmUpdateData alarmUpdateData = GetSessionAlarmLines(request.MaxCount, request.SessionId);
                FireGetSessionAlarmLines(request.RequestId, alarmUpdateData);
            }
            else
            {
                // Reached for a null request as well, because "is" is false for null; the
                // exception leaves this method, so no completion event fires for such an object.
                throw new ArgumentException("Unknown request object");
            }
        }

        /// <summary>
        /// Carries the exception and the id of the request it belongs to, so a subscriber can tell
        /// which pending call failed.
        /// </summary>
        public delegate void FaultExceptionHandler(Exception exception, int requestId);
        public event FaultExceptionHandler FaultExceptionEvent;
        /// <summary>
        /// Overrides the base class hook; with no subscriber the fault is silently dropped.
        /// </summary>
        protected override void FireFaultException(Exception exception, int requestId)
        {
            if (FaultExceptionEvent != null)
                FaultExceptionEvent(exception, requestId);
        }

        public delegate void GetAlarmHandler(int requestId, Alarm alarm);
        public event GetAlarmHandler GetAlarmEvent;
        /// <summary>
        /// Every Fire method follows this shape: invoke the event only when at least one handler is
        /// attached, otherwise the result is discarded without error.
        /// </summary>
        private void FireGetAlarm(int requestId, Alarm alarm)
        {
            if (GetAlarmEvent != null)
                GetAlarmEvent(requestId, alarm);
        }
        /// <summary>
        /// Every Begin method returns as soon as the request is queued; the answer arrives later on
        /// GetAlarmEvent tagged with the same requestId, which this class neither checks for
        /// uniqueness nor generates.
        /// </summary>
        public void BeginGetAlarm(int requestId, Guid id)
        {
            Enqueue(new GetAlarmRequestObject(requestId, id));
        }
        /// <summary>
        /// Called from HandleRequestObject, not by the Begin method, so its implementation runs
        /// when the queued request is processed.
        /// </summary>
        public abstract Alarm GetAlarm(Guid id);

        public delegate void GetEventHandler(int requestId, BaseEvent baseEvent);
        public event GetEventHandler GetEventEvent;
        private void FireGetEvent(int requestId, BaseEvent baseEvent)
        {
            if (GetEventEvent != null)
                GetEventEvent(requestId, baseEvent);
        }
        public void BeginGetEvent(int requestId, Guid id)
        {
            Enqueue(new GetEventRequestObject(requestId, id));
        }
        public abstract BaseEvent GetEvent(Guid id);

        public delegate void UpdateAlarmValuesHandler(int requestId);
        public event UpdateAlarmValuesHandler UpdateAlarmValuesEvent;
        private void FireUpdateAlarmValues(int requestId)
        {
            if (UpdateAlarmValuesEvent != null)
                UpdateAlarmValuesEvent(requestId);
        }
        /// <summary>
        /// Each pair is a name and a new value for a field of the alarm with the given id; the
        /// array is queued with the request and applied later by UpdateAlarmValues.
        /// </summary>
        public void BeginUpdateAlarmValues(int requestId, Guid id, KeyValuePair<string, string>[] updates)
        {
            Enqueue(new UpdateAlarmValuesRequestObject(requestId, id, updates));
        }
        public abstract void UpdateAlarmValues(Guid id, KeyValuePair<string, string>[] updates);

        public delegate void UpdateAlarmHandler(int requestId);
        public event UpdateAlarmHandler UpdateAlarmEvent;
        private void FireUpdateAlarm(int requestId)
        {
            if (UpdateAlarmEvent != null)
                UpdateAlarmEvent(requestId);
        }
        /// <summary>
        /// State and priority are plain integers here and are forwarded as given; their meaning is
        /// defined by the event server.
        /// </summary>
        public void BeginUpdateAlarm(int requestId, Guid id, string text, int state, int priority, DateTime time, string assignedTo)
        {
            Enqueue(new UpdateAlarmRequestObject(requestId, id, text, state, priority, time, assignedTo));
        }
        public abstract void UpdateAlarm(Guid id, string text, int state, int priority, DateTime time, string assignedTo);

        public delegate void UpdateMultipleAlarmsHandler(int requestId);
        public event UpdateMultipleAlarmsHandler UpdateMultipleAlarmsEvent;
        private void FireUpdateMultipleAlarms(int requestId)
        {
            if (UpdateMultipleAlarmsEvent != null)
                UpdateMultipleAlarmsEvent(requestId);
        }
        /// <summary>
        /// Works on a group selected by objectId and oldState rather than a single alarm id, moving
        /// matches to newState.
        /// </summary>
        public void BeginUpdateMultipleAlarms(int requestId, Guid objectId, int oldState, int newState, DateTime time, string assignedTo)
        {
            Enqueue(new UpdateMultipleAlarmsRequestObject(requestId, objectId, oldState, newState, time, assignedTo));
        }
        public abstract void UpdateMultipleAlarms(Guid objectId, int oldState, int newState, DateTime time, string assignedTo);

        public delegate void AcknowledgeHandler(int requestId);
        public event AcknowledgeHandler AcknowledgeEvent;
        private void FireAcknowledge(int requestId)
        {
            if (AcknowledgeEvent != null)
                AcknowledgeEvent(requestId);
        }
        /// <summary>
        /// Acknowledges one alarm by id; BeginAcknowledgeMultipleAlarms below covers a group
        /// selected by an object id.
        /// </summary>
        public void BeginAcknowledge(int requestId, Guid id)
        {
            Enqueue(new AcknowledgeRequestObject(requestId, id));
        }
        public abstract void Acknowledge(Guid id);

        public delegate void AcknowledgeMultipleAlarmsHandler(int requestId);
        public event AcknowledgeMultipleAlarmsHandler AcknowledgeMultipleAlarmsEvent;
        private void FireAcknowledgeMultipleAlarms(int requestId)
        {
            if (AcknowledgeMultipleAlarmsEvent != null)
                AcknowledgeMultipleAlarmsEvent(requestId);
        }
        public void BeginAcknowledgeMultipleAlarms(int requestId, Guid objectId)
        {
            Enqueue(new AcknowledgeMultipleAlarmsRequestObject(requestId, objectId));
        }
        public abstract void AcknowledgeMultipleAlarms(Guid objectId);

        public delegate void StartAlarmLineSessionHandler(int requestId, Guid sessionId);
        public event StartAlarmLineSessionHandler StartAlarmLineSessionEvent;
        private void FireStartAlarmLineSession(int requestId, Guid sessionId)
        {
            if (StartAlarmLineSessionEvent != null)
                StartAlarmLineSessionEvent(requestId, sessionId);
        }
        /// <summary>
        /// Starts the first step of a session: wait for StartAlarmLineSessionEvent to get the
        /// session id, read lines with BeginGetSessionAlarmLines, then end with
        /// BeginStopAlarmLineSession.
        /// </summary>
        public void BeginStartAlarmLineSession(int requestId, AlarmFilter filter)
        {
            Enqueue(new StartAlarmLineSessionRequestObject(requestId, filter));
        }
        public abstract Guid StartAlarmLineSession(AlarmFilter filter);

        public delegate void StopAlarmLineSessionHandler(int requestId);
        public event StopAlarmLineSessionHandler StopAlarmLineSessionEvent;
        private void FireStopAlarmLineSession(int requestId)
        {
            if (StopAlarmLineSessionEvent != null)
                StopAlarmLineSessionEvent(requestId);
        }
        /// <summary>
        /// Pass the id delivered by StartAlarmLineSessionEvent; any id is queued without checking
        /// here.
        /// </summary>
        public void BeginStopAlarmLineSession(int requestId, Guid sessionId)
        {
            Enqueue(new StopAlarmLineSessionRequestObject(requestId, sessionId));
        }
        public abstract void StopAlarmLineSession(Guid sessionId);

        public delegate void GetSessionAlarmLinesHandler(int requestId, AlarmUpdateData alarmUpdateData);
        public event GetSessionAlarmLinesHandler GetSessionAlarmLinesEvent;
        private void FireGetSessionAlarmLines(int requestId, AlarmUpdateData alarmUpdateData)
        {
            if (GetSessionAlarmLinesEvent != null)
                GetSessionAlarmLinesEvent(requestId, alarmUpdateData);
        }
        /// <summary>
        /// Reads at most maxCount lines for a session started earlier; the result comes as one
        /// AlarmUpdateData object rather than an array.
        /// </summary>
        public void BeginGetSessionAlarmLines(int requestId, int maxCount, Guid sessionId)
        {
            Enqueue(new GetSessionAlarmLinesRequestObject(requestId, maxCount, sessionId));
        }
        public abstract AlarmUpdateData GetSessionAlarmLines(int maxCount, Guid sessionId);

        public delegate void GetAlarmLinesHandler(int requestId, AlarmLine[] alarmLines);
        public event GetAlarmLinesHandler GetAlarmLinesEvent;
        private void FireGetAlarmLines(int requestId, AlarmLine[] alarmLines)
        {
            if (GetAlarmLinesEvent != null)
                GetAlarmLinesEvent(requestId, alarmLines);
        }
        /// <summary>
        /// Sessionless paging: from picks the starting position and maxCount the page size, for
        /// example from 20 with maxCount 10 asks for the third page of ten.
        /// </summary>
        public void BeginGetAlarmLines(int requestId, int from, int maxCount, AlarmFilter filter)
        {
            Enqueue(new GetAlarmLinesRequestObject(requestId, from, maxCount, filter));
        }
        public abstract AlarmLine[] GetAlarmLines(int from, int maxCount, AlarmFilter filter);

        public delegate void StartEventLineSessionHandler(int requestId, Guid sessionId);
        public event StartEventLineSessionHandler StartEventLineSessionEvent;
        private void FireStartEventLineSession(int requestId, Guid sessionId)
        {
            if (StartEventLineSessionEvent != null)
                StartEventLineSessionEvent(requestId, sessionId);
        }
        /// <summary>
        /// Mirrors the alarm-line session flow for events: start, read with
        /// BeginGetSessionEventLines using the delivered id, then stop.
        /// </summary>
        public void BeginStartEventLineSession(int requestId, EventFilter filter)
        {
            Enqueue(new StartEventLineSessionRequestObject(requestId, filter));
        }
        public abstract Guid StartEventLineSession(EventFilter filter);

        public delegate void StopEventLineSessionHandler(int requestId);
        public event StopEventLineSessionHandler StopEventLineSessionEvent;
        private void FireStopEventLineSession(int requestId)
        {
            if (StopEventLineSessionEvent != null)
                StopEventLineSessionEvent(requestId);
        }
        /// <summary>
        /// Ends an event-line session; the id should come from StartEventLineSessionEvent.
        /// </summary>
        public void BeginStopEventLineSession(int requestId, Guid sessionId)
        {
            Enqueue(new StopEventLineSessionRequestObject(requestId, sessionId));
        }
        public abstract void StopEventLineSession(Guid sessionId);

        public delegate void GetSessionEventLinesHandler(int requestId, EventUpdateData eventUpdateData);
        public event GetSessionEventLinesHandler GetSessionEventLinesEvent;
        private void FireGetSessionEventLines(int requestId, EventUpdateData eventUpdateData)
        {
            if (GetSessionEventLinesEvent != null)
                GetSessionEventLinesEvent(requestId, eventUpdateData);
        }
        /// <summary>
        /// Reads up to maxCount event lines of an open session, returned as one EventUpdateData
        /// object.
        /// </summary>
        public void BeginGetSessionEventLines(int requestId, int maxCount, Guid sessionId)
        {
            Enqueue(new GetSessionEventLinesRequestObject(requestId, maxCount, sessionId));
        }
        public abstract EventUpdateData GetSessionEventLines(int maxCount, Guid sessionId);

        public delegate void GetEventLinesHandler(int requestId, EventLine[] eventLines);
        public event GetEventLinesHandler GetEventLinesEvent;
        private void FireGetEventLines(int requestId, EventLine[] eventLines)
        {
            if (GetEventLinesEvent != null)
                GetEventLinesEvent(requestId, eventLines);
        }
        /// <summary>
        /// Same paging rules as BeginGetAlarmLines, but filtered with an EventFilter.
        /// </summary>
        public void BeginGetEventLines(int requestId, int from, int maxCount, EventFilter filter)
        {
            Enqueue(new GetEventLinesRequestObject(requestId, from, maxCount, filter));
        }
        public abstract EventLine[] GetEventLines(int from, int maxCount, EventFilter filter);

        /// <summary>
        /// The alarms whose source, related sources or relay match the criteria (a "Page" criterion
        /// picks the page of maxCount lines). Called directly, not through the request queue.
        /// </summary>
        public abstract AlarmLine[] GetAlarmsWithRelatedHardware(int maxCount, AlarmSearchCriteria[] filter);

        /// <summary>
        /// An APM pair called directly by the consumer; it bypasses the request queue and raises no
        /// event here.
        /// </summary>
        public abstract IAsyncResult BeginGetEventLines2(GetEventLines2Params parameters, AsyncCallback callback, Object asyncState);
        public abstract GetEventLines2Resp EndGetEventLines2(IAsyncResult result);

        /// <summary>
        /// BeginGetEventLines2 and EndGetEventLines2 as a task. The site's id is the id of the
        /// event server that this client calls.
        /// </summary>
        public System.Threading.Tasks.Task<GetEventLines2Resp> GetEventLines2Async(Guid siteId, GetEventLines2Params parameters)
        {
            // FromAsync calls BeginGetEventLines2 with parameters and a null state, and completes
            // the task with the value EndGetEventLines2 returns, or faults it if that call throws.
            return System.Threading.Tasks.Task<GetEventLines2Resp>.Factory.FromAsync(BeginGetEventLines2, EndGetEventLines2, parameters, null);
        }

        public delegate void GetStatisticsHandler(int requestId, Statistic[] statistics);
        public event GetStatisticsHandler GetStatisticsEvent;
        private void FireGetStatistics(int requestId, Statistic[] statistics)
        {
            if (GetStatisticsEvent != null)
                GetStatisticsEvent(requestId, statistics);
        }
        /// <summary>
        /// The result arrives on GetStatisticsEvent; the request carries nothing but its id.
        /// </summary>
        public void BeginGetStatistics(int requestId)
        {
            Enqueue(new GetStatisticsRequestObject(requestId));
        }
        public abstract Statistic[] GetStatistics();

        public delegate void GetAlarmHistoryHandler(int requestId, AlarmHistory[] alarmHistory);
        public event GetAlarmHistoryHandler GetAlarmHistoryEvent;
        private void FireGetAlarmHistory(int requestId, AlarmHistory[] alarmHistory)
        {
            if (GetAlarmHistoryEvent != null)
                GetAlarmHistoryEvent(requestId, alarmHistory);
        }
        /// <summary>
        /// Asks for the history of one alarm; the result arrives as an AlarmHistory array on
        /// GetAlarmHistoryEvent.
        /// </summary>
        public void BeginGetAlarmHistory(int requestId, Guid id)
        {
            Enqueue(new GetAlarmHistoryRequestObject(requestId, id));
        }
        public abstract AlarmHistory[] GetAlarmHistory(Guid id);

        public delegate void GetAlarmUpdateHistoryHandler(int requestId, AlarmUpdate[] alarmUpdate);
        public event GetAlarmUpdateHistoryHandler GetAlarmUpdateHistoryEvent;
        private void FireGetAlarmUpdateHistory(int requestId, AlarmUpdate[] alarmUpdate)
        {
            if (GetAlarmUpdateHistoryEvent != null)
                GetAlarmUpdateHistoryEvent(requestId, alarmUpdate);
        }
        /// <summary>
        /// Like BeginGetAlarmHistory but answered with AlarmUpdate records on
        /// GetAlarmUpdateHistoryEvent.
        /// </summary>
        public void BeginGetAlarmUpdateHistory(int requestId, Guid id)
        {
            Enqueue(new GetAlarmUpdateHistoryRequestObject(requestId, id));
        }
        public abstract AlarmUpdate[] GetAlarmUpdateHistory(Guid id);

        public delegate void GetAlarmMessagesHandler(int requestId, string[] messages);
        public event GetAlarmMessagesHandler GetAlarmMessagesEvent;
        private void FireGetAlarmMessages(int requestId, string[] messages)
        {
            if (GetAlarmMessagesEvent != null)
                GetAlarmMessagesEvent(requestId, messages);
        }
        /// <summary>
        /// The messages arrive as a string array on GetAlarmMessagesEvent.
        /// </summary>
        public void BeginGetAlarmMessages(int requestId)
        {
            Enqueue(new GetAlarmMessagesRequestObject(requestId));
        }
        public abstract string[] GetAlarmMessages();

        /// <summary>
        /// Event count and event retrieval are only APM pairs: callers invoke Begin, then End with
        /// the returned IAsyncResult, and no queue or event is involved.
        /// </summary>
        public abstract IAsyncResult BeginGetEventCount(GetEventCountParams parameters, AsyncCallback callback, Object asyncState);
        public abstract GetEventCountResp EndGetEventCount(IAsyncResult result);

        public abstract IAsyncResult BeginGetEvents(GetEventsParams parameters, AsyncCallback callback, Object asyncState);
        public abstract GetEventsResp EndGetEvents(IAsyncResult result);

    }
}
