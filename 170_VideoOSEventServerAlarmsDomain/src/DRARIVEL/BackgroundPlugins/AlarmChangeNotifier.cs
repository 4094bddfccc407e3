/*
 * Forwards alarm events to the platform message bus by posting a Message with a fixed identifier
 * and the given object as its Data, and defines small carrier types for alarm update details and
 * event arguments. Each notifier method wraps its post in a try/catch that logs the exception
 * through EnvironmentManager and does not rethrow, so a failed post never reaches the caller. The
 * notifier keeps no state between calls, and its methods can be called in any order.
 */
using System;
using System.Collections.Generic;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using VideoOS.Platform.Messaging;

namespace VideoOS.EventServer.Alarms.Domain.DRARIVEL.BackgroundPlugins
{
    public class AlarmChangeNotifier : IAlarmChangeNotifier
    {
        /// <summary>
        /// Posts the alarm as the payload of a new-alarm indication; only the alarm object is
        /// placed in the message.
        /// </summary>
        public void GeneralAlarmNotification(Alarm alarm, BaseEvent baseEvent)
        {
            try
            {
                EnvironmentManager.Instance.PostMessage(new Message("Server.NewAlarmIndication") { Data = alarm });
            }
            catch (Exception ex)
            {
                EnvironmentManager.Instance.Log(true, "GeneralAlarmNotification", ex.Message, ex);
            }
        }

        /// <summary>
        /// Posts the changed-alarm data under the same message identifier as the detailed overload
        /// below, so a receiver of that identifier may get either payload type and must check it.
        /// </summary>
        public void GeneralAlarmUpdateNotification(ChangedAlarmData changedAlarmData, AlarmUpdateData alarmUpdateData = null)
        {
            try
            {
                EnvironmentManager.Instance.PostMessage(new Message("Server.ChangedAlarmIndication"){ Data = changedAlarmData});
            }
            catch (Exception ex)
            {
                EnvironmentManager.Instance.Log(true, "GeneralAlarmUpdateNotification", ex.Message, ex);
            }
        }
        /// <summary>
        /// Detailed variant of the changed-alarm post; apart from the payload type it behaves the
        /// same as the overload above.
        /// </summary>
        public void GeneralAlarmUpdateNotification(ChangedAlarmDataDetailed changedAlarmData)
        {
            try
            {
                EnvironmentManager.Instance.PostMessage(new Message("Server.ChangedAlarmIndication") { Data = changedAlarmData });
            }
            catch (Exception ex)
            {
                EnvironmentManager.Instance.Log(true, "GeneralAlarmUpdateNotification", ex.Message, ex);
            }
        }

        /// <summary>
        /// Posts changes to alarm history under their own message identifier, separate from the
        /// changed-alarm indication.
        /// </summary>
        public void GeneralAlarmHistoryNotification(ChangedAlarmHistoriesData data)
        {
            try
            {
                EnvironmentManager.Instance.PostMessage(new Message("Server.ChangedAlarmHistoryIndication") { Data = data });
            }
            catch (Exception ex)
            {
                EnvironmentManager.Instance.Log(true, "GeneralAlarmHistoryNotification", ex.Message, ex);
            }
        }
    }

    /// <summary>
    /// Describes one state change applied to one or more alarms; all properties have private
    /// setters, so values are fixed once a constructor has run.
    /// </summary>
    public class AlarmUpdateData
    {
        public IEnumerable<Guid> AlarmIds { get; private set; }
        public bool StateChanged { get; private set; }
        public int State { get; private set; }
        public DateTime Timestamp { get; private set; }
        public string Operator { get; private set; }

        /// <summary>
        /// Single-alarm form: wraps the id in a one-element array and delegates to the sequence
        /// constructor.
        /// </summary>
        public AlarmUpdateData(Guid alarmId, bool stateChanged, int state, DateTime timestamp, string @operator) :
            this(new[] { alarmId }, stateChanged, state, timestamp, @operator)
        { }

        /// <summary>
        /// A change that no operator made (for example an automatic close).
        /// </summary>
        public AlarmUpdateData(Guid alarmId, bool stateChanged, int state, DateTime timestamp) :
            this(alarmId, stateChanged, state, timestamp, null)
        { }

        /// <summary>
        /// The id sequence is stored as passed rather than copied, so a caller that later changes
        /// that collection changes what AlarmIds yields.
        /// </summary>
        public AlarmUpdateData(IEnumerable<Guid> alarmIds, bool stateChanged, int state, DateTime timestamp, string @operator)
        {
            AlarmIds = alarmIds;
            StateChanged = stateChanged;
            State = state;
            Timestamp = timestamp;
            Operator = @operator;
        }
    }

    /// <summary>
    /// Event arguments carrying a newly created alarm together with the event that raised it.
    /// </summary>
    public class AlarmCreatedEventArgs : EventArgs
    {
        public Alarm Alarm { get; private set; }
        public BaseEvent BaseEvent { get; private set; }

        public AlarmCreatedEventArgs(Alarm alarm, BaseEvent baseEvent)
        {
            Alarm = alarm;
            BaseEvent = baseEvent;
        }
    }

    /// <summary>
    /// Event arguments carrying the update data for an alarm change.
    /// </summary>
    public class AlarmUpdatedEventArgs : EventArgs
    {
        public AlarmUpdateData Data { get; private set; }

        public AlarmUpdatedEventArgs(AlarmUpdateData data)
        {
            Data = data;
        }
    }
}
