/*
 * Applies an alarm update given as separate text, state, priority and assignment values, then
 * audits, counts and notifies in the same order as the key/value variant. Execute writes through
 * the update handler using the caller-supplied time and passes the alarm's local id to an optional
 * audit callback. It then updates statistics and fetch sessions and sends one update notification.
 * Its change list is built from the updated alarm line, not from the request, and no history
 * notification is sent.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using VideoOS.EventServer.Alarms.Domain.FetchSession;
using VideoOS.EventServer.Alarms.Domain.DRARIVEL.BackgroundPlugins;
using VideoOS.EventServer.Alarms.Domain.Repository;
using VideoOS.Platform.Messaging;

namespace VideoOS.EventServer.Alarms.Domain.ActionItem
{
    // The change notification, not the WCF update data of the enclosing namespace.
    using AlarmUpdateData = VideoOS.EventServer.Alarms.Domain.DRARIVEL.BackgroundPlugins.AlarmUpdateData;

    /// <summary>
    /// Updates alarm
    /// </summary>
    public class UpdateAlarmActionItemOld : IAlarmActionItem
    {
        private Guid _id;
        private string _text;
        private string _author;
        private int _state;
        private string _stateName;
        private int _priority;
        /// <summary>
        /// Caller-supplied time, used for both the write and the notification instead of the
        /// current clock.
        /// </summary>
        private DateTime _time;
        private string _assignedTo;
        private readonly IAlarmStatisticsRepository _alarmStatisticsRepository;
        private Action<int> _auditLogFunc;
        private AlarmLineFetchUpdateController _alarmUpdateController;
        private readonly IAlarmUpdateHandler _alarmUpdateHandler;
        private readonly IAlarmChangeNotifier _alarmChangeNotifier;

        ///<inheritdoc/>
        public UpdateAlarmActionItemOld(Guid id, string text, int state, string stateName, int priority, DateTime time, string assignedTo, string author, IAlarmStatisticsRepository alarmStatisticsRepository, Action<int> auditLogFunc, AlarmLineFetchUpdateController alarmUpdateController, IAlarmUpdateHandler alarmUpdateHandler, IAlarmChangeNotifier alarmChangeNotifier)
        {
            _id = id;
            _text = text;
            _author = author;
            _alarmStatisticsRepository = alarmStatisticsRepository;
            _state = state;
            _stateName = stateName;
            _priority = priority;
            _time = time;
            _assignedTo = assignedTo;
            _auditLogFunc = auditLogFunc;
            _alarmUpdateController = alarmUpdateController;
            _alarmUpdateHandler = alarmUpdateHandler;
            _alarmChangeNotifier = alarmChangeNotifier;
        }

        ///<inheritdoc/>
        public void Execute()
        {
            var (updatedAlarm, statisticUpdates) = _alarmUpdateHandler.Write(_id, _text, _state, _stateName, _priority, _assignedTo, _author, _time);

            // Nothing further happens when the write returns no alarm line: no audit, statistics
            // or notification.
            if (updatedAlarm?.AlarmLine == null)
            {
                return;
            }

            // The callback is optional; when it is null, no audit entry is written.
            _auditLogFunc?.Invoke(updatedAlarm.AlarmLine.LocalId);

            _alarmStatisticsRepository.UpdateStatistics(statisticUpdates);

            _alarmUpdateController.NewUpdateAlarms(new []{updatedAlarm});

            var stateChanged = StateUpdateHelper.HasStateUpdate(statisticUpdates);

            // Reads stateChanged and updatedAlarm from Execute. State entries appear only when the
            // statistics report a state change, and priority entries only when a positive priority
            // was requested. For example, a state change with priority 0 gives just StateName and
            // StateInt.
            Collection<KeyValuePair<string, string>> BuildUpdatesCollection()
            {
                var updatesCollection = new Collection<KeyValuePair<string, string>>();
                if (stateChanged)
                {
                    updatesCollection.Add(new KeyValuePair<string, string>("StateName",
                        updatedAlarm.AlarmLine.StateName));
                    updatesCollection.Add(new KeyValuePair<string, string>("StateInt",
                        updatedAlarm.AlarmLine.State.ToString(CultureInfo.InvariantCulture)));
                }

                if (_priority > 0)
                {
                    updatesCollection.Add(new KeyValuePair<string, string>("PriorityName",
                        updatedAlarm.AlarmLine.PriorityName));
                    updatesCollection.Add(new KeyValuePair<string, string>("PriorityInt",
                        updatedAlarm.AlarmLine.Priority.ToString(CultureInfo.InvariantCulture)));
                }

                return updatesCollection;
            }

            var updatedAlarmLineState = updatedAlarm.AlarmLine.State;

            // Uses the alarm line's own id here, while AlarmId in the detailed notification uses
            // the requested id.
            var changedAlarmId = stateChanged ? new[] { updatedAlarm.AlarmLine.Id } : Array.Empty<Guid>();

            _alarmChangeNotifier.GeneralAlarmUpdateNotification(new ChangedAlarmDataDetailed()
            {
                ChangeHint = "SingleAlarm",
                AlarmId = _id,
                StateChanged = stateChanged,
                State = updatedAlarmLineState,
                Timestamp = _time,
                Operator = _author,
                Updates = BuildUpdatesCollection()
            },
                new AlarmUpdateData(changedAlarmId, stateChanged, updatedAlarmLineState, _time, _author));
        }
    }
}
