using System.ServiceModel;
using System;
using VideoOS.Platform.Data;
using System.Collections.Generic;
using VideoOS.EventServer.Alarms.Domain;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Events.Domain;
using VideoOS.EventServer.Events.Domain.Communication;
using VideoOS.EventServer.Events.Domain.FetchSession;

namespace VideoOS.Event.Server.WebService.Alarm
{
    /// <summary>
    /// This interface is the primary external interface used for manipulating alarms

    /// This interface requires Windows Credentials!
    /// </summary>
    [ServiceContract(Name = "IAlarmCommand", Namespace = "http://videoos.net/2/CentralServerAlarmCommand", SessionMode = SessionMode.NotAllowed)]
    public interface IAlarmCommandCredentials
    {
        #region Alarm information

        /// <summary>
        /// Insert an alarm with all related information
        /// </summary>
        /// <param name="alarm">The alarm to be inserted</param>
        [OperationContract, FaultContract(typeof(AlarmServiceFault))]
        void Add(VideoOS.Platform.Data.Alarm alarm);

        /// <summary>
        /// Insert an event without alarm with all related information
        /// </summary>
        /// <param name="baseEvent">The event to be inserted</param>
        [OperationContract, FaultContract(typeof(AlarmServiceFault))]
        void AddEvent(BaseEvent baseEvent);

        /// <summary>
        /// Obsolete method. Use AddEvent instead
        /// </summary>
        /// <param name="alarm">The alarm to be inserted</param>
        [Obsolete("Do not use method. Use AddEvent instead")]
        [OperationContract, FaultContract(typeof(AlarmServiceFault))]
        void AddAsEvent(VideoOS.Platform.Data.Alarm alarm);

        /// <summary>
        /// Return a single alarm with all related information based on the alarm id.

        /// If the alarm doesn't exist an empty alarm with Guid.Empty (00000000-0000-0000-0000-000000000000) is returned.
        /// </summary>
        /// <param name="id">Id of the alarm</param>
        /// <returns>Alarm or empty alarm if no alarm was found.</returns>
        [OperationContract, FaultContract(typeof(AlarmServiceFault))]
        VideoOS.Platform.Data.Alarm Get(Guid id);

        /// <summary>
        /// Return a single event with all related information based on the event id.

        /// If the event doesn't exist an empty event with Guid.Empty (00000000-0000-0000-0000-000000000000) is returned.
        /// </summary>
        /// <param name="id">Id of the event</param>
        /// <returns>Event or empty event if no event was found.</returns>
        [OperationContract, FaultContract(typeof(AlarmServiceFault))]
        BaseEvent GetEvent(Guid id);

        /// <summary>
        ///  Obtains an event header based on the alarm/event id.

        /// If the event/alarm doesn't exist an empty event header with Guid.Empty (00000000-0000-0000-0000-000000000000) is returned.
        /// </summary>
        /// <param name="id">Id of the event or alarm</param>
        /// <returns>EventHeader or empty header if no event was found</returns>
        [OperationContract, FaultContract(typeof(AlarmServiceFault))]
        EventHeader GetHeader(Guid id);

        /// <summary>
        /// Obtain all snapshots associated with an alarm
        /// </summary>
        /// <param name="id">Id of the event or alarm that snapshots will be returned for</param>
        /// <returns> Returns SnapshotList or empty SnapshotList if no snapshots found </returns>
        [OperationContract, FaultContract(typeof(AlarmServiceFault))]
        SnapshotList GetSnapshots(Guid id);

        /// <summary>
        /// Add a snapshot to an alarm
        /// </summary>
        /// <param name="id">Id of the alarm that snapshot will be added for</param>
        /// <param name="snapshot"> Snapshot </param>
        [OperationContract, FaultContract(typeof(AlarmServiceFault))]
        void AttachSnapshot(Guid id, Snapshot snapshot);

        /// <summary>
        /// Update alarm with values. If the key doesn't exist the key value pair will be added to the alarm.
        /// </summary>
        /// <param name="id">The id of the alarm to be updated</param>
        /// <param name="updates">Key value pairs to be updated or added to the alarm</param>
        [OperationContract, FaultContract(typeof(AlarmServiceFault))]
        void UpdateAlarmValues(Guid id, KeyValuePair<string, string>[] updates);

        /// <summary>
        /// Update any existing alarm with the new information. (For setting an alarm to acknowledged 
        /// Acknowledge is a better option)
        /// </summary>
        /// <param name="id">Id of the alarm to update</param>
        /// <param name="text">New text for the alarm</param>
        /// <param name="state">New state for the alarm</param>
        /// <param name="priority">New priority of the alarm</param>
        /// <param name="time">The timestamp for the change. Used for determining the most recent change in a distrubuted system</param>
        /// <param name="assignedTo">Who is currently handling the alarm</param>
        [OperationContract, FaultContract(typeof(AlarmServiceFault))]
        void UpdateAlarm(Guid id, String text, int state, int priority, DateTime time, String assignedTo);

        /// <summary>
        /// Acknowledges an alarm, making it no longer show up as a new alarm. This subscribers to the underlying alarm change feeds 
        /// will get a notification to update the alarm/events.)
        /// </summary>
        /// <param name="id">The id of the alarm that need to be acknowledged</param>
        [OperationContract, FaultContract(typeof(AlarmServiceFault))]
        void Acknowledge(Guid id);

        /// <summary>
        /// Update multiple alarms from the same source by defining a the new state. All alarms in the old state will be changed to the
        /// new state and updated in the database for the alarm data sent as parmeter to this function.
        /// </summary>
        /// <param name="objectId">The id of the alarm that need to be changed, alarms with the same source and old state of this alarm will also be changed</param>
        /// <param name="oldState">Old state for the alarm(s) before the change</param>
        /// <param name="newState">New state for the alarm(s)</param>
        /// <param name="time">The timestamp for the change. Used for determining the most recent change in a distributed system</param>
        /// <param name="assignedTo">Who is currently handling the alarm</param>
        [OperationContract, FaultContract(typeof(AlarmServiceFault))]
        void UpdateMultipleAlarms(Guid objectId, int oldState, int newState, DateTime time, String assignedTo);

        /// <summary>
        /// Acknowledge all alarms from the ssame
        /// </summary>
        /// <param name="objectId">The id of the alarm that need to be acknowledged, alarms with the same source and state new/in progress/on hold will also be acknowledged</param>
        [OperationContract, FaultContract(typeof(AlarmServiceFault))]
        void AcknowledgeMultipleAlarms(Guid objectId);

        #endregion

        #region Session oriented alarm/event filters - old but still used in IEXSI 1.0

        #region Alarm Line
        /// <summary>
        /// Start a session for fetching alarm lines matching the given filter
        /// </summary>
        /// <param name="filter">An alarm filter that defines what alarms should be returned</param>
        /// <returns>Id of the new session</returns>
        [OperationContract, FaultContract(typeof(AlarmServiceFault))]
        Guid StartAlarmLineSession(VideoOS.EventServer.Alarms.Domain.AlarmFilter filter);

        /// <summary>
        /// Stop an alarm line session
        /// </summary>
        /// <param name="sessionId">Id of the session to stop</param>
        [OperationContract, FaultContract(typeof(AlarmServiceFault))]
        void StopAlarmLineSession(Guid sessionId);

        /// <summary>
        /// Get alarm lines from an alarm line session
        /// </summary>
        /// <param name="maxCount">The max number of alarms that will be returned</param>
        /// <param name="sessionId">Id of the session</param>
        /// <returns>AlarmUpdateData</returns>
        [OperationContract, FaultContract(typeof(AlarmServiceFault))]
        VideoOS.EventServer.Alarms.Domain.AlarmUpdateData GetSessionAlarmLines(int maxCount, Guid sessionId);

        /// <summary>
        /// Return a number of alarms including the source camera and the total number of alarms. 
        /// The filter defines what alarms are found and the number limit the number of alarms that are returned.
        /// </summary>
        /// <param name="maxCount">The max number of alarms that will be returned</param>
        /// <param name="filter">An alarm filter that defines what alarms should be returned</param>
        /// <returns>AlarmLine[] containing alarm information including the source camera. If no alarm are found an empty
        /// list is returned.
        /// </returns>
        [OperationContract, FaultContract(typeof(AlarmServiceFault))]
        VideoOS.EventServer.Alarms.Domain.AlarmLine[] GetAlarmLines(int from, int maxCount, VideoOS.EventServer.Alarms.Domain.AlarmFilter filter);

        /// <summary>
        /// Get all alarms based on an alarm search criteria
        /// </summary>
        /// <param name="maxCount">The max number of alarms that will be returned</param>
        /// <param name="filter">An alarm filter that defines what alarms should be returned</param>
        /// <returns>AlarmUpdateData</returns>
        [OperationContract, FaultContract(typeof(AlarmServiceFault))]
        VideoOS.EventServer.Alarms.Domain.AlarmLine[] GetAlarmsWithRelatedHardware(int maxCount, VideoOS.EventServer.Alarms.Domain.AlarmSearchCriteria[] filter);



        #endregion
        #region Event Line
        /// <summary>
        /// Start a session for fetching event lines matching the given filter
        /// </summary>
        /// <param name="filter">An event filter that defines what events should be returned</param>
        /// <returns>Id of the new session</returns>
        [OperationContract, FaultContract(typeof(AlarmServiceFault))]
        Guid StartEventLineSession(VideoOS.EventServer.Events.Domain.Communication.EventFilter filter);

        /// <summary>
        /// Stop an event line session
        /// </summary>
        /// <param name="sessionId">Id of the session to stop</param>
        [OperationContract, FaultContract(typeof(AlarmServiceFault))]
        void StopEventLineSession(Guid sessionId);

        /// <summary>
        /// Get event lines from an event line session
        /// </summary>
        /// <param name="maxCount">The max number of events that will be returned</param>
        /// <param name="sessionId">Id of the session</param>
        /// <returns>EventUpdateData</returns>
        [OperationContract, FaultContract(typeof(AlarmServiceFault))]
        VideoOS.EventServer.Events.Domain.FetchSession.EventUpdateData GetSessionEventLines(int maxCount, Guid sessionId);

        /// <summary>
        /// Return a number of events including the source camera and the total number of events. 

        /// The filter defines what events are found and the number limit the number of events that are returned.
        /// </summary>
        /// <param name="maxCount">The max number of events that will be returned</param>
        /// <param name="filter">An event filter that defines what events should be returned</param>
        /// <returns>EventLine[] containing event information including the source camera. If no events are found an empty 
        /// list is returned.
        /// </returns>
        [OperationContract, FaultContract(typeof(AlarmServiceFault))]
        VideoOS.EventServer.Events.Domain.EventLine[] GetEventLines(int from, int maxCount, VideoOS.EventServer.Events.Domain.Communication.EventFilter filter);
        #endregion
        #endregion

        #region Statistics

        /// <summary>
        /// Get the amount of alarms for the current management server
        /// </summary>
        /// <returns>stqtistics</returns>
        [OperationContract, FaultContract(typeof(AlarmServiceFault))]
        List<VideoOS.EventServer.Alarms.Domain.Statistic> GetStatistics();

        #endregion

        /// <summary>
        /// Obtain the changelog for an alarm
        /// </summary>
        /// <param name="id">Alarm id</param>
        /// <returns>alarmHistories</returns>
        [OperationContract, FaultContract(typeof(AlarmServiceFault))]
        VideoOS.EventServer.Alarms.Domain.AlarmHistory[] GetAlarmHistory(Guid id);

        /// <summary>
        /// Obtain the change logs for an alarm that has sequence numbers
        /// </summary>
        /// <param name="id">Alarm id</param>
        /// <returns>alarmUpdates</returns>
        [OperationContract, FaultContract(typeof(AlarmServiceFault))]
        VideoOS.EventServer.Alarms.Domain.Dto.AlarmUpdate[] GetAlarmUpdateHistory(Guid id);

        /// <summary>
        /// Obtain all alarmMessages for displaying in a list.
        /// </summary>
        /// <returns>alarmMessages</returns>
        [OperationContract, FaultContract(typeof(AlarmServiceFault))]
        List<string> GetAlarmMessages();

        /// <summary>
        /// Begin fetching event lines
        /// </summary>
        /// <param name="parameters">Parameters for the request</param>
        /// <param name="callback">Callback invoked on completion</param>
        /// <param name="asyncState">Caller state</param>
        [OperationContract(AsyncPattern = true), FaultContract(typeof(AlarmServiceFault))]
        IAsyncResult BeginGetEventLines2(GetEventLines2Params parameters, AsyncCallback callback, object asyncState);

        /// <summary>
        /// End fetching event lines
        /// </summary>
        GetEventLines2Resp EndGetEventLines2(IAsyncResult result);

        /// <summary>
        /// Begin fetching the number of events
        /// </summary>
        /// <param name="parameters">Parameters for the request</param>
        /// <param name="callback">Callback invoked on completion</param>
        /// <param name="asyncState">Caller state</param>
        [OperationContract(AsyncPattern = true), FaultContract(typeof(AlarmServiceFault))]
        IAsyncResult BeginGetEventCount(GetEventCountParams parameters, AsyncCallback callback, object asyncState);

        /// <summary>
        /// End fetching the number of events
        /// </summary>
        GetEventCountResp EndGetEventCount(IAsyncResult result);

        /// <summary>
        /// Begin fetching events
        /// </summary>
        /// <param name="parameters">Parameters for the request</param>
        /// <param name="callback">Callback invoked on completion</param>
        /// <param name="asyncState">Caller state</param>
        [OperationContract(AsyncPattern = true), FaultContract(typeof(AlarmServiceFault))]
        IAsyncResult BeginGetEvents(GetEventsParams parameters, AsyncCallback callback, object asyncState);

        /// <summary>
        /// End fetching events
        /// </summary>
        GetEventsResp EndGetEvents(IAsyncResult result);
    }
}
