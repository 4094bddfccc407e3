/*
 * Work item that auto-closes the alarm matching one source object, alarm definition and message,
 * then spreads the result. The statistics cache gets the state change, fetch sessions get the
 * updated line, and plugins get a single-alarm update notification.
 * AlarmAutoCloseHandler.AutoCloseAlarm returns a pair: the first item is the updated line and the
 * second is the statistics entry.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using VideoOS.Event.Server.Alarm.FetchSession;
using VideoOS.Event.Server.DB.AlarmDbHandlers;
using VideoOS.Event.Server.DRARIVEL.PlugIn;
using VideoOS.Event.Server.DRARIVEL.PlugIn.Interfaces;
using VideoOS.Event.Server.Utils.Loggers;
using VideoOS.Platform.Messaging;

namespace VideoOS.Event.Server.Alarm.AlarmActionItems
{
    using Log = VideoOS.Event.Server.Utils.Loggers.Log;
    public class AutoCloseAlarmActionItem : IAlarmActionItem
    {
        private readonly Guid _objectId;
        private readonly Guid _alarmDefId;
        private readonly Guid _messageId;
        private readonly AlarmStatisticsCache _statisticsCache;
        private readonly AlarmLineFetchUpdateController _alarmUpdateController;

        public AutoCloseAlarmActionItem(Guid objectId, Guid alarmDefinitionId, Guid messageId, AlarmStatisticsCache statisticsCache, AlarmLineFetchUpdateController alarmUpdateController)
        {
            _objectId = objectId;
            _alarmDefId = alarmDefinitionId;
            _messageId = messageId;
            _statisticsCache = statisticsCache;
            _alarmUpdateController = alarmUpdateController;
        }

        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "sourceId")]
        public void Execute()
        {
            // One timestamp is taken here and used both for the close and for the plugin
            // notification, so both carry the same time.
            var timestamp = DateTime.UtcNow;
            var autoAlarmResult = AlarmAutoCloseHandler.AutoCloseAlarm(_objectId, _alarmDefId, _messageId, timestamp);
            // When no matching alarm was closed, this is logged at debug level and nothing
            // downstream is notified, not even the statistics cache.
            if (autoAlarmResult.Item1 == null || autoAlarmResult.Item1.AlarmLine == null)
            {
                Log.Debug("CloseAlarmActionItem", "No alarms is auto closed with id = " + _alarmDefId + " and message id = " + _messageId + " and sourceId = " + _objectId);
                return;
            }
            _statisticsCache.AlarmUpdate(new List<AlarmStatisticUpdate> { autoAlarmResult.Item2 });

            if (autoAlarmResult.Item1 != null && autoAlarmResult.Item1.AlarmLine != null)
            {
                _alarmUpdateController.NewUpdateAlarms(new List<UpdatedAlarmLine> { autoAlarmResult.Item1 });

                var updated = autoAlarmResult.Item1.AlarmLine;
                // The notification flags the state as changed and carries the line's resulting
                // state, with no operator.
                PluginManager.Instance.GeneralAlarmUpdateNotification(new ChangedAlarmData { ChangeHint = "SingleAlarm", AlarmId = updated.Id }, new AlarmUpdateData(updated.Id, true, updated.State, timestamp, null));
            }
        }
    }
}
