/*
 * Work item that moves every alarm of one source object from one state to another in a single
 * write. It then updates statistics, hands all returned lines to fetch sessions, audits each
 * changed alarm and sends plugins one mass-update notification for the source.
 */
using System;
using System.Collections.Generic;
using VideoOS.Event.Server.Alarm.FetchSession;
using VideoOS.Event.Server.DB.AlarmDbHandlers;
using VideoOS.Event.Server.DRARIVEL.PlugIn;
using VideoOS.Event.Server.DRARIVEL.PlugIn.Interfaces;
using VideoOS.Event.Server.UserValidation.Data;
using VideoOS.Platform.Messaging;

namespace VideoOS.Event.Server.Alarm.AlarmActionItems
{
    public class UpdateMultipleAlarmActionItem : IAlarmActionItem
    {
        private readonly Guid _objectId;
        private readonly int _oldState;
        private readonly int _newState;
        private readonly DateTime _time;
        private readonly string _assignedTo;
        private readonly UserId[] _userIds;
        private readonly AlarmStatisticsCache _statisticsCache;
        private readonly AlarmLineFetchUpdateController _alarmUpdateController;

        public UpdateMultipleAlarmActionItem(Guid objectId, int oldState, int newState, DateTime time, string assignedTo, UserId[] userIds, AlarmStatisticsCache statisticsCache, AlarmLineFetchUpdateController alarmUpdateController)
        {
            _objectId = objectId;
            _oldState = oldState;
            _newState = newState;
            _statisticsCache = statisticsCache;
            _time = time;
            _assignedTo = assignedTo;
            _userIds = userIds;
            _alarmUpdateController = alarmUpdateController;
        }

        public void Execute()
        {
            // Only the four state numbers below get a name; any other new state passes a null name
            // to the write.
            string stateName = null;
            switch (_newState)
            {
                case 1:
                    stateName = "New";
                    break;
                case 4:
                    stateName = "In progress";
                    break;
                case 9:
                    stateName = "On hold";
                    break;
                case 11:
                    stateName = "Closed";
                    break;
            }
            var dbOperationResult = AlarmUpdateHandler.Write(_objectId, _oldState, _newState, stateName, _time, _assignedTo);
            _statisticsCache.AlarmUpdate(dbOperationResult.Item2);
            var changedObjects = new List<Guid>();
            if (dbOperationResult.Item1 != null)
            {
                // The whole list is forwarded as returned, including entries without an alarm
                // line; those entries are skipped only in the audit loop below.
                _alarmUpdateController.NewUpdateAlarms(dbOperationResult.Item1);
                foreach (var res in dbOperationResult.Item1)
                {
                    var alarmLine = res.AlarmLine;
                    if (alarmLine != null)
                    {
                        // Each audit entry records the new state number, not its name.
                        Server.Instance.AuditLogger().LogEditAlarmState(_userIds, alarmLine.Id, alarmLine.LocalId, _newState);
                        changedObjects.Add(alarmLine.Id);
                    }
                }
            }

            // Sent even when no alarm changed, in which case changedObjects is empty. It is always
            // flagged as a state change to _newState, with no operator.
            PluginManager.Instance.GeneralAlarmUpdateNotification(new ChangedAlarmData { ChangeHint = "MassUpdateForSource", SourceId = _objectId }, new AlarmUpdateData(changedObjects, true, _newState, _time, null));
        }
    }
}
