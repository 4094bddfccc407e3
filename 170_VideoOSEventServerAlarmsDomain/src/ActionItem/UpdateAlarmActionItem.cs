/*
 * Applies one operator's key/value edits to a single alarm, then passes the result on to auditing,
 * statistics, open fetch sessions and plugin listeners. The constructor only stores its inputs,
 * and Execute does all the work. Execute calls the update handler first, because every later step
 * needs the updated alarm line and the statistic changes it returns. Two local functions support
 * Execute: one writes an audit entry for each recognised key, and the other builds the ordered
 * change list sent with the update notification, turning state, priority and category ids into
 * names and numbers from the settings repository. One UTC timestamp is shared by the write and all
 * notifications.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using VideoOS.EventServer.Alarms.Domain.FetchSession;
using VideoOS.EventServer.Alarms.Domain.DRARIVEL.BackgroundPlugins;
using VideoOS.EventServer.Alarms.Domain.Repository;
using VideoOS.Platform.Messaging;
using VideoOS.EventServer.Common.Domain.FetchSession;
using VideoOS.Common.UserAuthentication;

namespace VideoOS.EventServer.Alarms.Domain.ActionItem
{
    // The change notification, not the WCF update data of the enclosing namespace.
    using AlarmUpdateData = VideoOS.EventServer.Alarms.Domain.DRARIVEL.BackgroundPlugins.AlarmUpdateData;

    /// <summary>
    /// Updates alarm
    /// </summary>
    public class UpdateAlarmActionItem : IAlarmActionItem
    {
        private readonly Guid _id;
        /// <summary>
        /// Raw key/value pairs as requested. Each pair becomes a history entry, but only recognised
        /// keys reach the audit log and the notification's change list.
        /// </summary>
        private readonly KeyValuePair<string, string>[] _requestedUpdates;
        private readonly string _author;
        private readonly IAlarmStatisticsRepository _alarmStatisticsRepository;
        private readonly IAlarmSettingsRepository _alarmSettingsRepository;
        /// <summary>
        /// Used only as the acting users for audit entries; _author is the string recorded as
        /// operator in notifications and as author in history.
        /// </summary>
        private readonly IUser[] _userIds;
        private readonly AlarmLineFetchUpdateController _alarmUpdateController;
        private readonly IAlarmAuditLogger _alarmAuditLogger;
        private readonly IAlarmChangeNotifier _alarmChangeNotifier;
        private readonly IAlarmUpdateHandler _alarmUpdateHandler;

        ///<inheritdoc/>
        public UpdateAlarmActionItem(Guid id, KeyValuePair<string, string>[] updates, string author, IUser[] userIds, IAlarmStatisticsRepository alarmStatisticsRepository, IAlarmSettingsRepository alarmSettingsRepository, AlarmLineFetchUpdateController alarmUpdateController, IAlarmAuditLogger alarmAuditLogger, IAlarmChangeNotifier alarmPluginManager, IAlarmUpdateHandler alarmUpdateHandler)
        {
            _id = id;
            _requestedUpdates = updates;
            _author = author;
            _alarmStatisticsRepository = alarmStatisticsRepository;
            _alarmSettingsRepository = alarmSettingsRepository;
            _userIds = userIds;
            _alarmUpdateController = alarmUpdateController;
            _alarmAuditLogger = alarmAuditLogger;
            _alarmChangeNotifier = alarmPluginManager;
            _alarmUpdateHandler = alarmUpdateHandler;
        }

        ///<inheritdoc/>
        public void Execute()
        {
            // Taken once, so the stored change, the update notification and every history entry
            // carry the same instant.
            var timestamp = DateTime.UtcNow;
            var (updatedAlarm, statisticUpdates) = _alarmUpdateHandler.Write(_id, _requestedUpdates, _author, timestamp);

            // A null result, or a result without an alarm line, ends the action silently: nothing
            // is audited, counted or notified.
            if (updatedAlarm?.AlarmLine == null)
            {
                return;
            }

            AuditUpdateRequest(updatedAlarm.AlarmLine);

            // Statistics are adjusted before open fetch sessions receive the updated line, and
            // both happen before any plugin is notified.
            _alarmStatisticsRepository.UpdateStatistics(statisticUpdates);

            _alarmUpdateController.NewUpdateAlarms(new List<UpdatedAlarmLine> { updatedAlarm });

            // The state flag comes from the statistic changes returned by the write, not from the
            // requested keys.
            var stateChanged = StateUpdateHelper.HasStateUpdate(statisticUpdates);
            var state = updatedAlarm.AlarmLine.State;

            // Only a state change puts the alarm id into the update data; otherwise that data
            // carries an empty id array.
            var alarmId = stateChanged
                ? new[] { _id }
                : Array.Empty<Guid>();

            _alarmChangeNotifier.GeneralAlarmUpdateNotification(new ChangedAlarmDataDetailed()
            {
                ChangeHint = "SingleAlarm",
                AlarmId = _id,
                StateChanged = stateChanged,
                State = state,
                Timestamp = timestamp,
                Operator = _author,
                Updates = BuildUpdatesCollection(_requestedUpdates)
            },
       new AlarmUpdateData(alarmId, stateChanged, state, timestamp, _author));

            // One history entry per requested pair, in request order. This includes repeated keys
            // and keys that the change list or the audit skip.
            var historyRequests = _requestedUpdates.Select(update => new ChangedAlarmHistoryData()
            {
                AlarmId = _id,
                Author = _author,
                AlarmUpdateKey = update.Key,
                AlarmUpdateValue = update.Value,
                Time = timestamp
            }).ToArray();

            _alarmChangeNotifier.GeneralAlarmHistoryNotification(new ChangedAlarmHistoriesData()
            {
                Data = historyRequests
            });

            return;

            // Audits each requested pair in order; keys outside the listed cases are passed over
            // without an entry.
            void AuditUpdateRequest(AlarmLine updatedLine)
            {
                foreach (var updateRequest in _requestedUpdates)
                {
                    switch (updateRequest.Key)
                    {
                        case "Category":
                            // A category value that is not a GUID, or that names no known
                            // category, is skipped without an audit entry rather than failing the
                            // action.
                            if (!Guid.TryParse(updateRequest.Value,
                                    out Guid categoryId))
                            {
                                continue;
                            }

                            var category =
                                _alarmSettingsRepository.LookupCategory(categoryId);
                            if (category == null)
                            {
                                continue;
                            }
                            // The logged text is the category number and name; for example, number
                            // 3 named Intrusion gives "3, Intrusion".
                            _alarmAuditLogger.LogEditAlarmCategory(_userIds, _id, updatedLine.LocalId,
                                string.Format(CultureInfo.InvariantCulture, "{0}, {1}",
                                    category.Number, category.Name));
                            continue;
                        // All three priority keys log the same kind of entry, so a request holding
                        // both Priority and PriorityName logs twice.
                        case "Priority":
                        case "PriorityInt":
                        case "PriorityName":
                            _alarmAuditLogger.LogEditAlarmPriority(_userIds, _id, updatedLine.LocalId, 0);
                            continue;
                        case "StateInt":
                        case "State":
                        case "StateName":
                            _alarmAuditLogger.LogEditAlarmState(_userIds, _id, updatedLine.LocalId, 0);
                            continue;
                        case "Comment":
                            _alarmAuditLogger.LogEditAlarmComment(_userIds, _id, updatedLine.LocalId,
                                updateRequest.Value);
                            continue;
                        case "AssignedTo":
                            _alarmAuditLogger.LogEditAlarmAssignedTo(_userIds, _id, updatedLine.LocalId,
                                updateRequest.Value);
                            continue;
                    }
                }
            }

            // Builds the change list in a fixed order, whatever the request order: state, priority
            // and category (each followed by its looked-up name and number), then AssignedTo,
            // ReasonCode, ReasonData and Comment.
            Collection<KeyValuePair<string, string>> BuildUpdatesCollection(
                IEnumerable<KeyValuePair<string, string>> sourceUpdates)
            {
                var updatesCollection = new Collection<KeyValuePair<string, string>>();

                (bool, KeyValuePair<string, string>) TryWrite(string key)
                {
                    // Ordinal, case-sensitive match on the first pair with this key, so later
                    // duplicates are ignored. When nothing matches, FirstOrDefault yields a
                    // default pair whose Key is null, and that null marks the key as absent.
                    var value = sourceUpdates.FirstOrDefault(u => StringComparer.Ordinal.Equals(u.Key, key));
                    if (value.Key == null)
                    {
                        return (false, value);
                    }

                    updatesCollection.Add(value);
                    return (true, value);
                }

                #region State & Priority & Category
                // For a request holding Comment and State, the list becomes State, StateName,
                // StateInt, Comment. Requested StateName or StateInt pairs are never copied
                // themselves.
                var (didUpdateState, writtenUpdate) = TryWrite("State");
                if (didUpdateState)
                {
                    // new Guid throws FormatException for a value that is not a GUID, unlike the
                    // TryParse used when auditing. An unknown state id adds only the raw State
                    // pair.
                    var updatedState = _alarmSettingsRepository.LookupState(new Guid(writtenUpdate.Value));
                    if (updatedState != null)
                    {
                        updatesCollection.Add(new KeyValuePair<string, string>("StateName", updatedState.Name));
                        updatesCollection.Add(new KeyValuePair<string, string>("StateInt", updatedState.Number.ToString(CultureInfo.InvariantCulture)));
                    }
                }

                (didUpdateState, writtenUpdate) = TryWrite("Priority");
                if (didUpdateState)
                {
                    var updatedPriority = _alarmSettingsRepository.LookupPriority(new Guid(writtenUpdate.Value));
                    if (updatedPriority != null)
                    {
                        updatesCollection.Add(new KeyValuePair<string, string>("PriorityName", updatedPriority.Name));
                        updatesCollection.Add(new KeyValuePair<string, string>("PriorityInt", updatedPriority.Number.ToString(CultureInfo.InvariantCulture)));
                    }
                }

                (didUpdateState, writtenUpdate) = TryWrite("Category");
                if (didUpdateState)
                {
                    var updatedCategory = _alarmSettingsRepository.LookupCategory(new Guid(writtenUpdate.Value));
                    if (updatedCategory != null)
                    {
                        updatesCollection.Add(new KeyValuePair<string, string>("CategoryName", updatedCategory.Name));
                        updatesCollection.Add(new KeyValuePair<string, string>("CategoryInt", updatedCategory.Number.ToString(CultureInfo.InvariantCulture)));
                    }
                }

                #endregion State & Priority & Category

                #region Miscellaneous

                TryWrite("AssignedTo");
                TryWrite("ReasonCode");
                TryWrite("ReasonData");
                TryWrite("Comment");

                #endregion Miscellaneous

                return updatesCollection;
            }
        }
    }
}
