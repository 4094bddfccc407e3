/*
 * Action item that moves the alarms of one source object from one state to another and then
 * spreads the result. Execute checks the target state, has the update handler write the change,
 * applies the returned statistic deltas, pushes the changed lines to fetch sessions, audits each
 * line and then sends one bulk notification. All inputs are captured in the constructor, so each
 * run uses that fixed set of values.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using VideoOS.EventServer.Alarms.Domain.Repository;
using VideoOS.EventServer.Alarms.Domain.DRARIVEL.BackgroundPlugins;
using VideoOS.Platform.Messaging;
using VideoOS.Common.UserAuthentication;

namespace VideoOS.EventServer.Alarms.Domain
{
    public class UpdateMultipleAlarmActionItem : IAlarmActionItem
    {
        private readonly string _author;
        private readonly Guid _objectId;
        private readonly int _oldState;
        private readonly int _newState;
        private readonly string _closeReason;
        private readonly DateTime _time;
        private readonly string _assignedTo;
        /// <summary>
        /// These users are passed unchanged to the audit logger for each edited alarm.
        /// </summary>
        private readonly IUser[] _userIds;
        private readonly IAlarmSettingsRepository _alarmSettingsRepository;
        private readonly IAlarmStatisticsRepository _alarmStatisticsRepository;
        private readonly FetchSession.AlarmLineFetchUpdateController _alarmUpdateController;
        private readonly IAlarmUpdateHandler _alarmUpdateHandler;
        private readonly IAlarmAuditLogger _auditLogger;
        private readonly IAlarmChangeNotifier _alarmChangeNotifier;

        public UpdateMultipleAlarmActionItem(Guid objectId, int oldState, int newState, string closeReason, DateTime time, string assignedTo, string author, IUser[] userIds, IAlarmSettingsRepository alarmSettingsRepository, IAlarmStatisticsRepository alarmStatisticsRepository, FetchSession.AlarmLineFetchUpdateController alarmUpdateController, IAlarmUpdateHandler alarmUpdateHandler, IAlarmAuditLogger auditLogger, IAlarmChangeNotifier alarmChangeNotifier)
        {
            _author = author;
            _objectId = objectId;
            _oldState = oldState;
            _newState = newState;
            _closeReason = closeReason;
            _alarmSettingsRepository = alarmSettingsRepository;
            _alarmStatisticsRepository = alarmStatisticsRepository;
            _time = time;
            _assignedTo = assignedTo;
            _userIds = userIds;
            // Only the last four collaborators are null-checked. The repositories and strings are
            // stored as given.
            _alarmUpdateController = alarmUpdateController ?? throw new ArgumentNullException(nameof(alarmUpdateController));
            _alarmUpdateHandler = alarmUpdateHandler ?? throw new ArgumentNullException(nameof(alarmUpdateHandler));
            _auditLogger = auditLogger ?? throw new ArgumentNullException(nameof(auditLogger));
            _alarmChangeNotifier = alarmChangeNotifier ?? throw new ArgumentNullException(nameof(alarmChangeNotifier));
        }

        public void Execute()
        {
            // do nothing if states are the same
            if (_oldState == _newState)
                return;

            // do nothing if new state is unknown
            var newState = _alarmSettingsRepository.LookupState(_newState);
            if (newState == null)
                return;

            // The reason is matched by exact, case-sensitive code. An empty or unmatched code
            // gives null, which leaves ReasonCode and ReasonData out of the notification, but
            // _closeReason itself is still passed to Write.
            var reason = (!string.IsNullOrEmpty(_closeReason))
                ? _alarmSettingsRepository.GetReasons().FirstOrDefault(r => StringComparer.Ordinal.Equals(_closeReason, r.Code))
                : null;
            // Write returns both the changed alarm lines and the statistic deltas. The state name
            // it receives comes from the looked-up state, not from the caller.
            var (alarmUpdates, statisticsUpdates) = _alarmUpdateHandler.Write(_objectId, _oldState, _newState, newState.Name, _closeReason, _assignedTo, _author, _time);

            // update immediate effect
            _alarmStatisticsRepository.UpdateStatistics(statisticsUpdates);
            // Statistics are applied even when no alarm changed. Only the fetch push, the audit
            // and the notification are skipped when the result is empty.
            if (alarmUpdates.Count == 0)
                return;
            _alarmUpdateController.NewUpdateAlarms(alarmUpdates);

            // notifications and counters
            var updatedIds = new List<Guid>();
            foreach (var alarmUpdate in alarmUpdates)
            {
                var alarmLine = alarmUpdate.AlarmLine;
                // Each line is audited separately with the new state number, so a batch of n
                // alarms gives n audit entries.
                _auditLogger.LogEditAlarmState(_userIds, alarmLine.Id, alarmLine.LocalId, _newState);
                updatedIds.Add(alarmLine.Id);
            }

            // Example: a looked-up state with Number 4 gives StateInt "4", formatted with the
            // invariant culture, next to its Id and Name.
            var updates = new System.Collections.ObjectModel.Collection<KeyValuePair<string, string>>
            {
                new KeyValuePair<string, string>("State", newState.Id.ToString()),
                new KeyValuePair<string, string>("StateName", newState.Name),
                new KeyValuePair<string, string>("StateInt", newState.Number.ToString(CultureInfo.InvariantCulture))
            };
            if (reason != null)
            {
                updates.Add(new KeyValuePair<string, string>("ReasonCode", reason.Code));
                updates.Add(new KeyValuePair<string, string>("ReasonData", reason.Data));
            }

            // One notification covers the whole batch. The detailed change names the source rather
            // than each alarm, while the plugin payload carries the id of every updated line.
            _alarmChangeNotifier.GeneralAlarmUpdateNotification(
                new ChangedAlarmDataDetailed
                {
                    ChangeHint = "MassUpdateForSource",
                    SourceId = _objectId,
                    StateChanged = true,
                    State = _newState,
                    Timestamp = _time,
                    Operator = _author,
                    Updates = updates
                },
                new DRARIVEL.BackgroundPlugins.AlarmUpdateData(updatedIds, true, _newState, _time, _author));
        }
    }
}
