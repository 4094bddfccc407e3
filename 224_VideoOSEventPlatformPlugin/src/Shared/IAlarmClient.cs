using System;
using System.Collections.Generic;
using System.ServiceModel;
using VideoOS.Platform.Data;
using VideoOS.Platform.Proxy.Alarm;

namespace VideoOS.Event.PlatformPlugin.Shared
{
    /// <summary>
    /// Alarm client interface
    /// </summary>
    public interface IAlarmClient
    {
        /// <summary>
        /// Gets an Alarm object.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <returns></returns>
        Alarm Get(Guid id);

        /// <summary>
        /// Gets a BaseEvent object.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <returns></returns>
        BaseEvent GetEvent(Guid id);

        /// <summary>
        /// Applies each key/value pair in updates to the alarm with the given id. The pairs are
        /// passed as an array, so the same key may appear more than once; how repeated keys are
        /// resolved is left to the alarm server.
        /// </summary>
        void UpdateAlarmValues(Guid id, KeyValuePair<string, string>[] updates);

        /// <summary>
        /// Updates the alarm.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="text">The update text.</param>
        /// <param name="state">The state.</param>
        /// <param name="priority">The priority.</param>
        /// <param name="time">The time.</param>
        /// <param name="assignedTo">The user name of the assignee</param>
        void UpdateAlarm(Guid id, string text, int state, int priority, DateTime time, string assignedTo);

        /// <summary>
        /// Updates multiple list of alarms which are in the state asserted.
        /// </summary>
        /// <param name="objectId">The id of the object alarm raised for.</param>
        /// <param name="oldState">The state that should be changed.</param>
        /// <param name="newState">The new state.</param>
        /// <param name="time">The time.</param>
        /// <param name="assignedTo">The user name of the assignee</param>
        void UpdateMultipleAlarms(Guid objectId, int oldState, int newState, DateTime time, string assignedTo);

        /// <summary>
        /// Acknowledges the specified id.
        /// </summary>
        /// <param name="id">The id.</param>
        void Acknowledge(Guid id);

        /// <summary>
        /// Updates multiple list of alarms to acknowledge alarms with objectId which are in the state asserted.
        /// </summary>
        /// <param name="objectId">The id of the object alarm raised for.</param>
        void AcknowledgeMultipleAlarms(Guid objectId);

        /// <summary>
        /// Starts an alarm session with the specified filter.
        /// </summary>
        /// <param name="filter">The filter.</param>
        /// <returns>Session guid</returns>
        Guid StartAlarmLineSession(AlarmFilter filter);

        /// <summary>
        /// Stops the alarm line session.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        void StopAlarmLineSession(Guid sessionId);

        /// <summary>
        /// Gets the alarms belonging to a session.
        /// The array may be empty but not null.
        /// </summary>
        /// <param name="maxCount">Maximum number of alarms to get.</param>
        /// <param name="sessionId">The session id.</param>
        /// <returns>AlarmUpdateData object. To get the correct alarm count show by Ac, every returned alarm from array "alarmUpdated" will be counted, countUpdatedAlarms is used for counting how many alarms Ac have to grab from Event server.</returns>
        AlarmUpdateData GetSessionAlarmLines(int maxCount, Guid sessionId);

        /// <summary>
        /// Gets the alarm lines.
        /// </summary>
        /// <param name="from">From.</param>
        /// <param name="maxCount">The max count.</param>
        /// <param name="filter">The filter.</param>
        /// <returns></returns>
        AlarmLine[] GetAlarmLines(int from, int maxCount, AlarmFilter filter);

        /// <summary>
        /// Starts an Event session with the specified filter.
        /// </summary>
        /// <param name="filter">The filter.</param>
        /// <returns>Session guid</returns>
        Guid StartEventLineSession(EventFilter filter);

        /// <summary>
        /// Stops the Event line session.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        void StopEventLineSession(Guid sessionId);

        /// <summary>
        /// Gets the Events belonging to a session.
        /// The array may be empty but not null.
        /// </summary>
        /// <param name="maxCount">Maximum number of Events to get.</param>
        /// <param name="sessionId">The session id.</param>
        /// <returns>EventUpdateData object. To get the correct Event count show by Ac, every returned Event from array "eventUpdated" will be counted, countUpdatedAlarms is used for counting how many Event Ac have to grab from Event server.</returns>
        EventUpdateData GetSessionEventLines(int maxCount, Guid sessionId);

        /// <summary>
        /// Gets the Event lines.
        /// </summary>
        /// <param name="from">From.</param>
        /// <param name="maxCount">The max count.</param>
        /// <param name="filter">The filter.</param>
        /// <returns></returns>
        EventLine[] GetEventLines(int from, int maxCount, EventFilter filter);

        /// <summary>
        /// Gets the statistics.
        /// </summary>
        /// <returns></returns>
        Statistic[] GetStatistics();

        /// <summary>
        /// Gets the alarm history.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <returns></returns>
        AlarmHistory[] GetAlarmHistory(Guid id);

        /// <summary>
        /// Gets the alarm update history.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <returns></returns>
        AlarmUpdate[] GetAlarmUpdateHistory(Guid id);

        /// <summary>
        /// Gets all the alarm messages.
        /// </summary>
        /// <returns>String array with all the alarm messages</returns>
        string[] GetAlarmMessages();

        /// <summary>
        /// Opens a client.
        /// </summary>
        void OpenClient();

        /// <summary>
        /// Gets the state.
        /// </summary>
        /// <value>The state.</value>
        CommunicationState State { get; }
    }
}
