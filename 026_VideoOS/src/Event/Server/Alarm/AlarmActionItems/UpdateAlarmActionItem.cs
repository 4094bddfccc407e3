/*
 * Work item that applies a set of key/value edits to one alarm through an AlarmUpdateHandler. It
 * audits each edit by key, updates statistics and fetch sessions, and notifies plugins of both the
 * alarm change and the edit history. Auditing, statistics and the change notification all require
 * the write to return an alarm line. The history notification is sent in every case, with one
 * entry per requested edit.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using VideoOS.Event.Server.DB.AlarmDbHandlers;
using VideoOS.Event.Server.DRARIVEL.PlugIn;
using VideoOS.Event.Server.DRARIVEL.PlugIn.Interfaces;
using VideoOS.Event.Server.UserValidation.Data;
using VideoOS.Event.Server.WebService.Configuration;
using VideoOS.Platform.Messaging;

namespace VideoOS.Event.Server.Alarm.AlarmActionItems
{
    public class UpdateAlarmActionItem : IAlarmActionItem
    {
        private readonly Guid _id;
        /// <summary>
        /// Pairs of field name and new value. Keys are matched exactly in the audit switch, so a
        /// key's spelling decides which audit entry, if any, is written.
        /// </summary>
        private readonly KeyValuePair<string, string>[] _updates;
        private readonly string _author;
        private readonly AlarmStatisticsCache _statisticsCache;
        private readonly AlarmDataSettingsManager _alarmDataSettingsManager;
        private readonly UserId[] _userIds;
        private readonly AlarmLineFetchUpdateController _alarmUpdateController;

        public UpdateAlarmActionItem(Guid id, KeyValuePair<string, string>[] updates, string author, UserId[] userIds, AlarmStatisticsCache statisticsCache, AlarmDataSettingsManager alarmDataSettingsManager, AlarmLineFetchUpdateController alarmUpdateController)
        {
            _id = id;
            _updates = updates;
            _author = author;
            _statisticsCache = statisticsCache;
            _alarmDataSettingsManager = alarmDataSettingsManager;
            _userIds = userIds;
            _alarmUpdateController = alarmUpdateController;
        }

        public void Execute()
        {
            // Taken once, so the write, the change notification and every history entry share the
            // same time.
            var timestamp = DateTime.UtcNow;
            var alarmUpdateHandler = new AlarmUpdateHandler(_alarmDataSettingsManager);
            var dbOperationResult = alarmUpdateHandler.Write(_id, _updates, _author, timestamp);
            if (dbOperationResult.Item1 != null && dbOperationResult.Item1.AlarmLine != null)
            {
                foreach (var update in _updates)
                {
                    var key = update.Key;
                    // Keys that match none of the cases below get no audit entry.
                    switch (key)
                    {
                        case "Category":
                            Guid catId;
                            // A category value that is not a GUID skips only its audit entry and
                            // moves on to the next edit, since the write has already happened.
                            if (!Guid.TryParse(update.Value, out catId))
                                continue;
                            var category = _alarmDataSettingsManager.LookupCategory(catId);
                            Server.Instance.AuditLogger().LogEditAlarmCategory(_userIds, _id, dbOperationResult.Item1.AlarmLine.LocalId, string.Format(CultureInfo.InvariantCulture, "{0}, {1}", category.Number, category.Name));
                            break;
                        case "Priority":
                        case "PriorityInt":
                        case "PriorityName":
                            // The three priority keys share one audit call.
                            Server.Instance.AuditLogger().LogEditAlarmPriority(_userIds, _id, dbOperationResult.Item1.AlarmLine.LocalId, 0);
                            break;
                        case "State":
                        case "StateInt":
                        case "StateName":
                            Server.Instance.AuditLogger().LogEditAlarmState(_userIds, _id, dbOperationResult.Item1.AlarmLine.LocalId, 0);
                            break;
                        case "Comment":
                            Server.Instance.AuditLogger().LogEditAlarmComment(_userIds, _id, dbOperationResult.Item1.AlarmLine.LocalId, update.Value);
                            break;
                        case "AssignedTo":
                            Server.Instance.AuditLogger().LogEditAlarmAssignedTo(_userIds, _id, dbOperationResult.Item1.AlarmLine.LocalId, update.Value);
                            break;
                    }
                }
                _statisticsCache.AlarmUpdate(dbOperationResult.Item2);
                _alarmUpdateController.NewUpdateAlarms(new List<FetchSession.UpdatedAlarmLine> { dbOperationResult.Item1 });
                // The change is judged from the statistic entries: it is true only when the first
                // entry's old state differs from the last entry's new state. An edit that does not
                // move the state therefore reports no changed objects.
                var changed = StateUpdateHelper.HasStateUpdate(dbOperationResult.Item2);
                var updatedState = dbOperationResult.Item1.AlarmLine.State;
                var changedObjects = new List<Guid>();
                if (changed)
                {
                    changedObjects.Add(_id);
                }
                var alarmUpdateData = new AlarmUpdateData(changedObjects, changed, updatedState, timestamp, _author);
                PluginManager.Instance.GeneralAlarmUpdateNotification(new ChangedAlarmData { ChangeHint = "SingleAlarm", AlarmId = _id }, alarmUpdateData);
            }
            // Built even when the write returned no line, so plugins still see every requested
            // edit. An empty edit list sends an empty history array.
            var updatedHistoryData = new List<ChangedAlarmHistoryData>();
            foreach (var update in _updates)
            {
                updatedHistoryData.Add(new ChangedAlarmHistoryData { AlarmId = _id, Author = _author, AlarmUpdateKey = update.Key, AlarmUpdateValue = update.Value, Time = timestamp });
            }
            PluginManager.Instance.GeneralAlarmHistoryNotification(new ChangedAlarmHistoriesData { Data = updatedHistoryData.ToArray() });
        }
    }
}
