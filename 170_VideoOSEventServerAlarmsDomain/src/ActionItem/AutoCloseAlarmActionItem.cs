using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using Microsoft.Extensions.Logging;
using VideoOS.EventServer.Alarms.Domain.DRARIVEL.BackgroundPlugins;
using VideoOS.EventServer.Alarms.Domain.Repository;
using VideoOS.EventServer.Alarms.Domain.FetchSession;
using VideoOS.Platform.Messaging;

namespace VideoOS.EventServer.Alarms.Domain.ActionItem
{
    // The change notification, not the WCF update data of the enclosing namespace.
    using AlarmUpdateData = VideoOS.EventServer.Alarms.Domain.DRARIVEL.BackgroundPlugins.AlarmUpdateData;

    /// <summary>
    /// Action item to stop alarms. Contains the strategy to execute action.
    /// </summary>
    public class AutoCloseAlarmActionItem : IAlarmActionItem
    {
        private readonly Guid _objectId;
        private readonly Guid _alarmDefId;
        private readonly Guid _messageId;
        private readonly string _reason;
        private readonly IAlarmStatisticsRepository _alarmStatisticsRepository;
        private readonly AlarmLineFetchUpdateController _alarmUpdateController;
        private readonly IAlarmAutoCloseHandler _alarmAutoCloseHandler;
        private readonly IAlarmChangeNotifier _alarmChangeNotifier;
        private readonly ILogger _logger;

        /// <summary>
        /// Create a AutoCloseAlarmActionItem.
        /// </summary>
        /// <param name="objectId">Source id of the alarm.</param>
        /// <param name="alarmDefinitionId">Alarm definition id of the alarm.</param>
        /// <param name="messageId">Message id from the event that triggers the closing of the alarm.</param>
        /// <param name="reason">Reason of the closing.</param>
        /// <param name="alarmStatisticsRepository">AlarmStatisticsRepository that handles updating alarm statistics.</param>
        /// <param name="alarmUpdateController">AlarmUpdateController used for sending the alarm to clients.</param>
        /// <param name="alarmAutoCloseHandler">AlarmAutoCloseHandler that will close the alarm.</param>
        /// <param name="alarmChangeNotifier">AlarmChangeNotifier used to notify interested plugins that the alarms are updated.</param>
        /// <param name="logger">Logger.</param>
        public AutoCloseAlarmActionItem(Guid objectId, Guid alarmDefinitionId, Guid messageId, string reason, IAlarmStatisticsRepository alarmStatisticsRepository, AlarmLineFetchUpdateController alarmUpdateController, IAlarmAutoCloseHandler alarmAutoCloseHandler, IAlarmChangeNotifier alarmChangeNotifier, ILogger logger)
        {
            _objectId = objectId;
            _alarmDefId = alarmDefinitionId;
            _messageId = messageId;
            _reason = reason;
            _alarmStatisticsRepository = alarmStatisticsRepository;
            _alarmUpdateController = alarmUpdateController;
            _alarmAutoCloseHandler = alarmAutoCloseHandler;
            _alarmChangeNotifier = alarmChangeNotifier;
            _logger = logger;
        }

        /// <summary>
        /// Executes the action item strategy. This is normally done by a ActionQueueManager.
        /// </summary>
        public void Execute()
        {
            // One timestamp is used for the close and for both notifications, so they all agree.
            DateTime timestamp = DateTime.UtcNow;
            var autoCloseResult = _alarmAutoCloseHandler.AutoCloseAlarm(_objectId, _alarmDefId, _messageId, _reason, timestamp);
            // Item1 is the updated alarm and Item2 is its statistics delta. Only Item1 is checked
            // for null before use.
            var updatedAlarm = autoCloseResult.Item1;

            // A local function, run only after the null check below, so it reads
            // updatedAlarm.AlarmLine safely.
            Collection <KeyValuePair<string, string>> BuildUpdatesCollection()
            {
                var updateCollection = new Collection<KeyValuePair<string, string>>();
                // ReasonCode is added only when a reason was given; State and StateName are always
                // sent.
                if (_reason != null)
                {
                    updateCollection.Add(new KeyValuePair<string, string>("ReasonCode", _reason));
                }
                updateCollection.Add(new KeyValuePair<string, string>("State", updatedAlarm.AlarmLine.State.ToString(CultureInfo.InvariantCulture)));
                updateCollection.Add(new KeyValuePair<string, string>("StateName", updatedAlarm.AlarmLine.StateName));
                return updateCollection;
            }

            var statistics = new[] { autoCloseResult.Item2 };
            // When nothing was closed, no statistics, clients or plugins are notified.
            if (updatedAlarm?.AlarmLine == null)
            {
                _logger.LogDebug($"{nameof(AutoCloseAlarmActionItem)}, No alarms is auto closed with id = {_alarmDefId} and message id = {_messageId} and sourceId = {_objectId}");
                return;
            }
            _alarmStatisticsRepository.UpdateStatistics(statistics);
            _alarmUpdateController.NewUpdateAlarms(new[] { updatedAlarm });
            // Compares the old and new state of the single statistics entry, so closing an alarm
            // that was already closed reports no state change.
            var hasStateUpdate = StateUpdateHelper.HasStateUpdate(statistics);
            var state = updatedAlarm.AlarmLine.State;

            _alarmChangeNotifier.GeneralAlarmUpdateNotification(
                new ChangedAlarmDataDetailed
            {
                ChangeHint = "SingleAlarm",
                AlarmId = updatedAlarm.AlarmLine.Id,
                StateChanged = hasStateUpdate,
                State = state,
                Timestamp = timestamp,
                Operator = null,
                Updates = BuildUpdatesCollection(),
            }, new AlarmUpdateData(updatedAlarm.AlarmLine.Id, true, updatedAlarm.AlarmLine.State, timestamp));
        }
    }
}
