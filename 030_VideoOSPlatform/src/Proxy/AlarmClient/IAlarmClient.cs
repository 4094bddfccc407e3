/*
 * Declares the alarm and event operations of the token-based alarm service contract without its
 * leading token argument. Every one of that contract's 25 operations appears here with the same
 * remaining parameters. OpenClient, CloseClient and a WCF CommunicationState State are added for
 * managing the connection. Alarms and events are read one at a time by Guid, as paged line lists,
 * or through sessions.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using VideoOS.Platform.Data;
using VideoOS.Platform.Proxy.Alarm;
using VideoOS.Platform.Login;

namespace VideoOS.Platform.Proxy.AlarmClient
{
    public interface IAlarmClient
    {
        void Add(VideoOS.Platform.Data.Alarm alarm);

        [Obsolete("Do not use this method. Use AddEvent instead")]
        void AddAsEvent(VideoOS.Platform.Data.Alarm alarm);

        void AddEvent(VideoOS.Platform.Data.BaseEvent baseEvent);

        VideoOS.Platform.Data.Alarm Get(Guid id);

        VideoOS.Platform.Data.BaseEvent GetEvent(Guid id);

        VideoOS.Platform.Data.EventHeader GetHeader(Guid id);

        VideoOS.Platform.Data.SnapshotList GetSnapshots(Guid id);

        void AttachSnapshot(Guid id, Snapshot snapshot);

        void UpdateAlarm(Guid id, string text, int state, int priority, DateTime time, string assignedTo);

        void UpdateMultipleAlarms(Guid objectId, int oldState, int newState, DateTime time, string assignedTo);

        void Acknowledge(Guid id);

        void AcknowledgeMultipleAlarms(Guid objectId);

        /// <summary>
        /// GetAlarmLines and GetEventLines take the filter on every call, with from and maxCount
        /// setting the window. The session calls take it only at start.
        /// </summary>
        AlarmLine[] GetAlarmLines(int from, int maxCount, AlarmFilter filter);

        EventLine[] GetEventLines(int from, int maxCount, EventFilter filter);

        Statistic[] GetStatistics();

        AlarmHistory[] GetAlarmHistory(Guid id);

        AlarmUpdate[] GetAlarmUpdateHistory(Guid id);

        string[] GetAlarmMessages();

        void OpenClient();

        void CloseClient();

        CommunicationState State { get; }

        /// <summary>
        /// The Guid returned here is the sessionId that GetSessionAlarmLines and
        /// StopAlarmLineSession take. The event-line session calls follow the same start, read,
        /// stop order.
        /// </summary>
        Guid StartAlarmLineSession(AlarmFilter filter);

        AlarmUpdateData GetSessionAlarmLines(int maxCount, Guid sessionId);

        void StopAlarmLineSession(Guid sessionId);

        Guid StartEventLineSession(EventFilter filter);

        EventUpdateData GetSessionEventLines(int maxCount, Guid sessionId);

        void StopEventLineSession(Guid sessionId);

        void UpdateAlarmValues(Guid id, KeyValuePair<string, string>[] updates);
    }
}
