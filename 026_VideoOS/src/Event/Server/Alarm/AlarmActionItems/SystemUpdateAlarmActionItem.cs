/*
 * Work item that writes a system-originated update of text, state, priority and assignee to one
 * alarm. It then updates statistics, forwards the changed line to fetch sessions and sends plugins
 * a single-alarm update notification. The notification goes out whether or not the write produced
 * a line.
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
    public class SystemUpdateAlarmActionItem : IAlarmActionItem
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
        private readonly AlarmLineFetchUpdateController _alarmUpdateController;

        public SystemUpdateAlarmActionItem(Guid id, string text, int state, string stateName, int priority, DateTime time, string author, string assignedTo, AlarmStatisticsCache statisticsCache, AlarmLineFetchUpdateController alarmUpdateController)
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
            _alarmUpdateController = alarmUpdateController;
        }

        public void Execute()
        {
            var dbOperationResult = AlarmUpdateHandler.Write(_id, _text, _state, _stateName, _priority, _time, _author, _assignedTo);
            // Statistics are fed even when no line came back, using whatever entries the write
            // returned.
            _statisticsCache.AlarmUpdate(dbOperationResult.Item2);
            if (dbOperationResult.Item1 != null)
            {
                _alarmUpdateController.NewUpdateAlarms(new List<UpdatedAlarmLine> { dbOperationResult.Item1 });
            }

            // Here "changed" means an alarm line came back, not that its state differs. In that
            // case the line's stored state is reported; otherwise the requested _state is sent
            // with an empty changed list.
            var changed = dbOperationResult.Item1 != null && dbOperationResult.Item1.AlarmLine != null;
            var updatedState = changed ? dbOperationResult.Item1.AlarmLine.State : _state;
            var changedObjects = new List<Guid>();
            if (changed)
            {
                changedObjects.Add(_id);
            }
            PluginManager.Instance.GeneralAlarmUpdateNotification(new ChangedAlarmData { ChangeHint = "SingleAlarm", AlarmId = _id }, new AlarmUpdateData(changedObjects, changed, updatedState, _time, _author));
        }
    }
}
