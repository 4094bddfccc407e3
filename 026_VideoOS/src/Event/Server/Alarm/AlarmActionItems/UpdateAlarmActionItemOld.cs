/*
 * Work item that writes a text, state, priority and assignee update to one alarm. It then updates
 * statistics, pushes the line to fetch sessions, runs an optional audit callback and notifies
 * plugins. Unlike SystemUpdateAlarmActionItem, it decides whether the state changed from the
 * statistic entries rather than from whether a line came back.
 */
using System;
using System.Collections.Generic;
using VideoOS.Event.Server.Alarm.FetchSession;
using VideoOS.Event.Server.DB.AlarmDbHandlers;
using VideoOS.Event.Server.DRARIVEL.PlugIn;
using VideoOS.Event.Server.DRARIVEL.PlugIn.Interfaces;
using VideoOS.Platform.Messaging;

namespace VideoOS.Event.Server.Alarm.AlarmActionItems
{
    public class UpdateAlarmActionItemOld : IAlarmActionItem
    {
        private readonly Guid _id;
        private readonly string _text;
        private readonly string _author;
        private readonly int _state;
        private readonly string _stateName;
        private readonly int _priority;
        private readonly DateTime _time;
        private readonly string _assignedTo;
        private readonly AlarmStatisticsCache _statisticsCache;
        /// <summary>
        /// Optional callback that receives the alarm's local id after a write that returned a line.
        /// Null skips auditing.
        /// </summary>
        private readonly Action<int> _auditLogFunc;
        private readonly AlarmLineFetchUpdateController _alarmUpdateController;

        public UpdateAlarmActionItemOld(Guid id, string text, int state, string stateName, int priority, DateTime time, string author, string assignedTo, AlarmStatisticsCache statisticsCache, Action<int> auditLogFunc, AlarmLineFetchUpdateController alarmUpdateController)
        {
            _id = id;
            _text = text;
            _author = author;
            _statisticsCache = statisticsCache;
            _state = state;
            _stateName = stateName;
            _priority = priority;
            _time = time;
            _assignedTo = assignedTo;
            _auditLogFunc = auditLogFunc;
            _alarmUpdateController = alarmUpdateController;
        }

        public void Execute()
        {
            var dbOperationResult = AlarmUpdateHandler.Write(_id, _text, _state, _stateName, _priority, _time, _author, _assignedTo);
            // Statistics are fed whether or not the write returned a line.
            _statisticsCache.AlarmUpdate(dbOperationResult.Item2);
            if (dbOperationResult.Item1 != null && dbOperationResult.Item1.AlarmLine != null)
            {
                _alarmUpdateController.NewUpdateAlarms(new List<UpdatedAlarmLine> { dbOperationResult.Item1 });
                if (_auditLogFunc != null)
                {
                    _auditLogFunc(dbOperationResult.Item1.AlarmLine.LocalId);
                }
            }

            var changed = StateUpdateHelper.HasStateUpdate(dbOperationResult.Item2);
            // The stored line's state is reported only when the state changed and a line exists.
            // Otherwise the requested _state is sent, and the changed list stays empty when the
            // state did not change.
            var updatedState = changed && dbOperationResult.Item1 != null && dbOperationResult.Item1.AlarmLine != null ? dbOperationResult.Item1.AlarmLine.State : _state;
            var changedObjects = new List<Guid>();
            if (changed)
            {
                changedObjects.Add(_id);
            }
            // The notification carries the supplied _time, not the current clock.
            PluginManager.Instance.GeneralAlarmUpdateNotification(new ChangedAlarmData { ChangeHint = "SingleAlarm", AlarmId = _id }, new AlarmUpdateData(changedObjects, changed, updatedState, _time, _author));
        }
    }
}
