/*
 * Turns media database events into recorder reactions: UI-facing repair and archiving events, rule
 * engine triggers, system log entries and debug or warning lines. ProcessEvent is the single entry
 * point; it switches on the event type and, per case, builds a DatabaseEventInfo, resolves storage
 * and device names through the configuration lookup provider, and calls one of the Log_ helpers or
 * ForwardToRuleEngine. Storage names and paths come from GetDatabaseInfo, which SetBankMetadata
 * and GetDatabaseDisplayName both wrap. The three minimum-disk-space cases are throttled per bank
 * by DiskFullEventLimiter, whose timestamps are static and so shared by every instance of the
 * processor. All collaborators are read from the recorder environment passed to the constructor.
 */
using System;
using Microsoft.Extensions.Logging;
using System.Collections.Generic;

using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Definition;
using VideoOS.Common.Integration.Logging;
using VideoOS.Common.Integration.Properties;
using VideoOS.Database;
using VideoOS.Recorder.ObjectModel;

namespace VideoOS.Recorder
{
    /// <summary>Processes media database events.</summary>
    internal sealed class MediaDbEventProcessor
    {
        /// <summary>
        /// Per-event view of the table an event refers to. When the event carries an archive source
        /// table, that name is used instead of the event's own table name, and the track id is
        /// parsed from its leading characters.
        /// </summary>
        private class DatabaseEventInfo
        {
            /// <summary>
            /// True when the event names an archive source table; callers pass it on as the archive
            /// hint, so storage lookups try archive storage before recording storage.
            /// </summary>
            public bool IsArchiveHint { get; private set; }

            public string TableName { get; private set; }

            public Guid TrackId { get; private set; }

            /// <summary>
            /// Each case in ProcessEvent builds its own instance, so nothing here is cached between
            /// events.
            /// </summary>
            public DatabaseEventInfo(IEvent databaseEvent)
            {
                // A null or empty archive source table name means the event concerns the recording
                // table, so IsArchiveHint stays false and TableName is used.
                IsArchiveHint = !string.IsNullOrEmpty(databaseEvent.TableNameOfArchiveSource);
                string tableName = IsArchiveHint ? databaseEvent.TableNameOfArchiveSource : databaseEvent.TableName;
                // Only the first 36 characters are kept and parsed, so any text after them is
                // ignored for both TableName and TrackId; shorter names are kept whole.
                if (tableName.Length > 36)
                    tableName = tableName.Substring(0, 36);

                TableName = tableName;

                // When parsing fails, TrackId becomes Guid.Empty, and later device and display
                // name lookups are then made with Guid.Empty rather than skipped.
                if (StringExtensions.TryParse(tableName, out Guid trackId))
                    TrackId = trackId;
                else
                    TrackId = Guid.Empty;
            }
        }

        /// <summary>
        /// Rate-limits disk-full rule triggers per bank id. The three MinimumDiskSpaceReached cases
        /// share this one limiter, so a trigger of any of those kinds holds back the others for the
        /// same bank until the span has passed.
        /// </summary>
        private static class DiskFullEventLimiter
        {
            /// <summary>
            /// Time of the last allowed run for each bank id, in UTC. The field is static, so it
            /// persists for the life of the process and across all processor instances; entries are
            /// added but never removed.
            /// </summary>
            private static Dictionary<string, DateTime> _lastBankRun = new Dictionary<string, DateTime>();

            /// <summary>
            /// Returns true when a trigger may be sent for the bank now, and records that time as
            /// the bank's new last run.
            /// </summary>
            public static bool ShouldExecute(string bankId, IEventLimiterConfig eventLimiter)
            {
                DateTime currentTime = DateTime.UtcNow;

                // The first event seen for a bank always passes and starts its timer.
                if (_lastBankRun.ContainsKey(bankId))
                {
                    // The comparison is strict. With a span of 10 minutes and a first run at
                    // minute 0, calls at minutes 5 and 10 return false, and a call at minute 11
                    // returns true and resets the timer to minute 11.
                    if (currentTime > _lastBankRun[bankId] + eventLimiter.DiskFullEventSpan)
                    {
                        _lastBankRun[bankId] = currentTime;
                        return true;
                    }
                    // A suppressed call leaves the stored time unchanged, so the span counts from
                    // the last allowed run and not from the last attempt.
                    return false;
                }

                // Add rather than an indexer set; this line is only reached when the key is
                // absent.
                _lastBankRun.Add(bankId, currentTime);
                return true;
            }
        }

        /// <summary>Event called when database repair begins.</summary>
        public event EventHandler<RepairingDatabaseEventArgs> DatabaseRepairStart;

        /// <summary>Event called when database repair ends.</summary>
        public event EventHandler<RepairingDatabaseEventArgs> DatabaseRepairEnd;

        /// <summary>Event called when archiving status changes.</summary>
        public event EventHandler<EventArgs> ArchivingChanged;

        /// <summary>Initializes a new instance of the MediaDbEventProcessor class.</summary>
        public MediaDbEventProcessor(IRecorderEnvironment recorderEnvironment)
        {
            environment = recorderEnvironment;
        }

        /// <summary>Forwards a database event to the rules engine.</summary>
        private void ForwardToRuleEngine(IEvent databaseEvent, Guid eventID)
        {
            // Builds the event info only to learn whether this is an archive event, which decides
            // the storage lookup order inside SetBankMetadata.
            var dbEventInfo = new DatabaseEventInfo(databaseEvent);

            // The string returned is the resolved bank name, or the unknown-database resource when
            // it can't be resolved, despite the variable name; it is used only for the debug line
            // below.
            string bankId = SetBankMetadata(databaseEvent.BankId, dbEventInfo.IsArchiveHint,
                out Rules.Interfaces.EventMetaDataCollection eventMetaDataCollection);
            // Unlike the built-in triggers in ProcessEvent's repair and disk space cases, these
            // triggers carry bank name, path and id metadata so rules can tell which storage the
            // event came from.
            RuleEngine.AddTriggerEvent(new Rules.Interfaces.TriggerEvent(Recorderinfo.RecorderId, eventID, eventMetaDataCollection));

            Logger.LogDebug($"MediaDb event: {databaseEvent.EventType} on {bankId}.");
        }

        /// <summary>Processes a media database event.</summary>
        public void ProcessEvent(IEvent databaseEvent)
        {
            // Cases fall into four groups: repair and cache rebuild, which raise the Repair events
            // for listeners; disk space and storage full, which raise rule triggers; archiving,
            // which logs and triggers; and an explicit list of types that are only logged at debug
            // level. Any other type reaches the default and is logged at information level.
            switch (databaseEvent.EventType)
            {
                // Order within this case: listeners hear of the start first, then the system log
                // entry is written, then the DatabaseRepair trigger is raised, and last the device
                // is flagged. The End and Failed cases never raise a trigger, so the single
                // DatabaseRepair trigger here is the only rule input for a repair cycle.
                case IEvent.Type.RepairTableBegin:
                    {
                        var dbeInfo = new DatabaseEventInfo(databaseEvent);
                        DatabaseRepairStart?.Invoke(this, new RepairingDatabaseEventArgs(Properties.Resources.StatusRepairingDatabaseInitiated));

                        Log_MediaDatabaseRepairTableStarted(databaseEvent.BankId, dbeInfo.IsArchiveHint, dbeInfo.TableName, dbeInfo.TrackId, BuiltInEventTypes.EventIDs.DatabaseRepair);
                        RuleEngine.AddTriggerEvent(new Rules.Interfaces.TriggerEvent(Recorderinfo.RecorderId, BuiltInEventTypes.EventIDs.DatabaseRepair));

                        // flag device as being repaired - only for recording devices - archive devices will get the flag on a call to GetDevice() coming from DatabaseRepair::tableRepairBegin()
                        SetDeviceRepairState(dbeInfo.TrackId, true);
                        break;
                    }
                // Success and failure both raise DatabaseRepairEnd and clear the device flag; they
                // differ only in the status text passed to listeners and in which Log_ helper
                // writes the entry.
                case IEvent.Type.RepairTableEnd:
                    {
                        var dbeInfo = new DatabaseEventInfo(databaseEvent);
                        DatabaseRepairEnd?.Invoke(this, new RepairingDatabaseEventArgs(Properties.Resources.StatusRepairingDatabaseSucceeded));

                        Log_MediaDatabaseRepairTableCompleted(databaseEvent.BankId, dbeInfo.IsArchiveHint, dbeInfo.TableName, dbeInfo.TrackId);
                        //there is no need to send the trigger again. The repair completed trigger will be sent by Client Rules Processor
                        //since the BuiltInEventTypes.EventIDs.DatabaseRepair Trigger has already been sent

                        // flag device as done repairing - only for recording devices - archive devices will get the flag on a call to GetDevice() coming from DatabaseRepair::tableRepairEnd()
                        SetDeviceRepairState(dbeInfo.TrackId, false);
                        break;
                    }
                // Same steps as RepairTableEnd, but with the failed status text and an error-level
                // log entry.
                case IEvent.Type.RepairTableFailed:
                    {
                        var dbeInfo = new DatabaseEventInfo(databaseEvent);
                        DatabaseRepairEnd?.Invoke(this, new RepairingDatabaseEventArgs(Properties.Resources.StatusRepairingDatabaseFailed));

                        Log_MediaDatabaseRepairTableError(databaseEvent.BankId, dbeInfo.IsArchiveHint, dbeInfo.TableName, dbeInfo.TrackId);
                        //there is no need to send the trigger again. The repair failed trigger will be sent by Client Rules Processor
                        //since the BuiltInEventTypes.EventIDs.DatabaseRepair Trigger has already been sent

                        // flag device as done repairing -  - only for recording devices - archive devices will get the flag on a call to GetDevice() coming from DatabaseRepair::tableRepairFail()
                        SetDeviceRepairState(dbeInfo.TrackId, false);
                        break;
                    }
                // Neither repair event is raised and the device repair flag is left as it is; the
                // table name appears in the engine log, while the system log entry uses the device
                // name.
                case IEvent.Type.RepairTableUnrepairable:
                    {
                        var dbeInfo = new DatabaseEventInfo(databaseEvent);
                        //There isn't much more we can do than to write to the log files.
                        Log_TableUnrepairableAway(databaseEvent.BankId, dbeInfo.IsArchiveHint, dbeInfo.TrackId);
                        Logger.LogError("MediaDb event: {0}; Description: " +
                            "Unable to repair media data. Table name: {1}", databaseEvent.EventType, dbeInfo.TableName);
                        break;
                    }
                // Cache rebuilds reuse the repair events with their own status texts, but write no
                // log entry, raise no trigger and change no device flag.
                case IEvent.Type.RebuildCacheBegin:
                    {
                        DatabaseRepairStart?.Invoke(this, new RepairingDatabaseEventArgs(Properties.Resources.StatusRebuildingCachStarted));
                        break;
                    }
                case IEvent.Type.RebuildCacheFailed:
                    {
                        DatabaseRepairEnd?.Invoke(this, new RepairingDatabaseEventArgs(Properties.Resources.StatusRebuildingCacheFailed));
                        break;
                    }
                case IEvent.Type.RebuildCacheEnd:
                    {
                        DatabaseRepairEnd?.Invoke(this, new RepairingDatabaseEventArgs(Properties.Resources.StatusRebuildingCacheSucceeded));
                        break;
                    }
                // The system log entry is written for every event, but the rule trigger and the
                // warning line are written only when the per-bank limiter allows them.
                case IEvent.Type.MinimumDiskSpaceReached:
                    {
                        var dbeInfo = new DatabaseEventInfo(databaseEvent);
                        Log_MediaDatabaseMinimumDiskSpaceReached(databaseEvent.BankId, dbeInfo.IsArchiveHint, BuiltInEventTypes.EventIDs.DatabaseDiskFull);

                        // The span is read from RecorderConfig on every call, so a changed
                        // DiskFullEventSpan takes effect on the next event.
                        if (DiskFullEventLimiter.ShouldExecute(databaseEvent.BankId, RecorderConfig.Instance.EventLimiter))
                        {
                            RuleEngine.AddTriggerEvent(new Rules.Interfaces.TriggerEvent(Recorderinfo.RecorderId, BuiltInEventTypes.EventIDs.DatabaseDiskFull));
                            Logger.LogWarning("MediaDb event: {0}; Description: " +
                                "The minimum requirement for free disk space in the storage has been exceeded", databaseEvent.EventType);
                        }
                        break;
                    }
                // Same pattern as MinimumDiskSpaceReached with the delete-before-retention-time
                // event id; it shares the same per-bank limiter state.
                case IEvent.Type.MinimumDiskSpaceReachedDeleteBeforeSetRetentionTime:
                    {
                        var dbeInfo = new DatabaseEventInfo(databaseEvent);
                        Log_MediaDatabaseMinimumDiskSpaceReached(databaseEvent.BankId, dbeInfo.IsArchiveHint, BuiltInEventTypes.EventIDs.DatabaseDeleteBeforeSetRetentionTime);
                        // A trigger of any of the three disk-space kinds for this bank within the
                        // span suppresses this one as well, since the limiter is keyed only by
                        // bank id.
                        if (DiskFullEventLimiter.ShouldExecute(databaseEvent.BankId, RecorderConfig.Instance.EventLimiter))
                        {
                            RuleEngine.AddTriggerEvent(new Rules.Interfaces.TriggerEvent(Recorderinfo.RecorderId, BuiltInEventTypes.EventIDs.DatabaseDeleteBeforeSetRetentionTime));
                            Logger.LogWarning("MediaDb event: {0}; Description: " +
                                "The minimum requirement for free disk space in the storage has been exceeded", databaseEvent.EventType);
                        }
                        break;
                    }
                case IEvent.Type.MinimumDiskSpaceReachedFullAutoArchive:
                    {
                        var dbeInfo = new DatabaseEventInfo(databaseEvent);
                        Log_MediaDatabaseMinimumDiskSpaceReached(databaseEvent.BankId, dbeInfo.IsArchiveHint, BuiltInEventTypes.EventIDs.DatabaseDiskFullAutoArchive);
                        if (DiskFullEventLimiter.ShouldExecute(databaseEvent.BankId, RecorderConfig.Instance.EventLimiter))
                        {
                            RuleEngine.AddTriggerEvent(new Rules.Interfaces.TriggerEvent(Recorderinfo.RecorderId, BuiltInEventTypes.EventIDs.DatabaseDiskFullAutoArchive));
                            Logger.LogWarning("MediaDb event: {0}; Description: " +
                                "The minimum requirement for free disk space in the storage has been exceeded", databaseEvent.EventType);
                        }
                        break;
                    }
                // Storage-full events are not throttled: every event raises a trigger carrying
                // bank metadata. This case reuses the DatabaseDeleteBeforeSetRetentionTime id that
                // the throttled minimum-disk-space case also raises.
                case IEvent.Type.StorageIsFullDeleteBeforeSetRetentionTime:
                    {
                        var dbeInfo = new DatabaseEventInfo(databaseEvent);
                        Rules.Interfaces.EventMetaDataCollection eventMetaDataCollection;
                        string bankId = SetBankMetadata(databaseEvent.BankId, dbeInfo.IsArchiveHint, out eventMetaDataCollection);
                        RuleEngine.AddTriggerEvent(new Rules.Interfaces.TriggerEvent(Recorderinfo.RecorderId, BuiltInEventTypes.EventIDs.DatabaseDeleteBeforeSetRetentionTime, eventMetaDataCollection));
                        Logger.LogDebug("MediaDb event: {0}; Description: The storage '{1}' is full. Data is archived if possible.", databaseEvent.EventType, bankId);
                        break;
                    }
                case IEvent.Type.StorageIsFullDeleteBeforeSetRetentionSize:
                    {
                        var dbeInfo = new DatabaseEventInfo(databaseEvent);
                        Rules.Interfaces.EventMetaDataCollection eventMetaDataCollection;
                        string bankId = SetBankMetadata(databaseEvent.BankId, dbeInfo.IsArchiveHint, out eventMetaDataCollection);
                        RuleEngine.AddTriggerEvent(new Rules.Interfaces.TriggerEvent(Recorderinfo.RecorderId, BuiltInEventTypes.EventIDs.DatabaseDeleteBeforeSetRetentionSize, eventMetaDataCollection));
                        Logger.LogDebug("MediaDb event: {0}; Description: The storage '{1}' is full. Data is archived if possible.", databaseEvent.EventType, bankId);
                        break;
                    }
                // Three storage-full types are mapped onto one DatabaseFullAutoArchive trigger, so
                // rules can't tell them apart by event id; only the debug line names the original
                // type.
                case IEvent.Type.StorageIsFullBegin:
                case IEvent.Type.StorageIsFullDeleteOldest:
                case IEvent.Type.StorageIsFullFullAutoArchive:
                    {
                        var dbeInfo = new DatabaseEventInfo(databaseEvent);
                        Rules.Interfaces.EventMetaDataCollection eventMetaDataCollection;
                        string bankId = SetBankMetadata(databaseEvent.BankId, dbeInfo.IsArchiveHint, out eventMetaDataCollection);
                        RuleEngine.AddTriggerEvent(new Rules.Interfaces.TriggerEvent(Recorderinfo.RecorderId, BuiltInEventTypes.EventIDs.DatabaseFullAutoArchive, eventMetaDataCollection));
                        Logger.LogDebug("MediaDb event: {0}; Description: The storage '{1}' is full. Data is archived if possible.", databaseEvent.EventType, bankId);
                        break;
                    }
                // The rule trigger is raised before ArchivingChanged, so handlers of
                // ArchivingChanged run after the trigger has been queued.
                case IEvent.Type.ArchiverBegin:
                    {
                        ForwardToRuleEngine(databaseEvent, BuiltInEventTypes.EventIDs.DatabaseArchivingSessionStarted);
                        // ArchivingChanged carries no details, so listeners must query archiving
                        // state themselves; it is raised for both begin and end.
                        ArchivingChanged?.Invoke(this, EventArgs.Empty);
                        break;
                    }
                case IEvent.Type.ArchiverEnd:
                    {
                        ForwardToRuleEngine(databaseEvent, BuiltInEventTypes.EventIDs.DatabaseArchivingSessionEnded);
                        ArchivingChanged?.Invoke(this, EventArgs.Empty);
                        break;
                    }
                // Repair session start and end only raise rule triggers with bank metadata; the
                // table-level repair cases above handle listeners and device flags.
                case IEvent.Type.StartRepair:
                    {
                        ForwardToRuleEngine(databaseEvent, BuiltInEventTypes.EventIDs.DatabaseRepairSessionStarted);
                        break;
                    }
                case IEvent.Type.EndRepair:
                    {
                        ForwardToRuleEngine(databaseEvent, BuiltInEventTypes.EventIDs.DatabaseRepairSessionEnded);
                        break;
                    }
                case IEvent.Type.TableSplitTookLong:
                    {
                        var dbeInfo = new DatabaseEventInfo(databaseEvent);
                        Log_MediaDatabaseTableSplitTookLong(databaseEvent.BankId, dbeInfo.TableName, dbeInfo.TrackId);
                        Logger.LogWarning("MediaDb event: {0}; Description: Creating a table split took an unusually long time.", databaseEvent.EventType);
                        break;
                    }
                // Raises ArchiveNotFinished with bank metadata and writes no log entry.
                case IEvent.Type.ArchiverStopped:
                    {
                        var dbeInfo = new DatabaseEventInfo(databaseEvent);
                        Rules.Interfaces.EventMetaDataCollection eventMetaDataCollection;
                        // Only the out metadata is used here; the returned bank name is discarded.
                        SetBankMetadata(databaseEvent.BankId, dbeInfo.IsArchiveHint, out eventMetaDataCollection);
                        RuleEngine.AddTriggerEvent(new Rules.Interfaces.TriggerEvent(Recorderinfo.RecorderId, BuiltInEventTypes.EventIDs.ArchiveNotFinished, eventMetaDataCollection));
                        break;
                    }
                // The whole body runs only when debug logging is enabled, which skips the
                // configuration lookups otherwise.
                case IEvent.Type.ArchiverDeviceBegin:
                    {
                        if (Logger.IsEnabled(Microsoft.Extensions.Logging.LogLevel.Debug))
                        {
                            // The bank id is a source bank, so the name shown is that of the
                            // archive storage it archives into, found through the target mapping.
                            string databaseName = GetDatabaseDisplayNameFromSourceBankId(databaseEvent.BankId);
                            // With no target archive storage the break leaves the switch case, so
                            // no line is logged.
                            if (string.IsNullOrEmpty(databaseName))
                                break;

                            var dbeInfo = new DatabaseEventInfo(databaseEvent);
                            string deviceName = GetTableDisplayName(dbeInfo.TrackId);
                            Logger.LogDebug("MediaDb event: {0}; Description: " +
                                "Archiving started. Device '{1}'. Archive name: '{2}'", databaseEvent.EventType, deviceName, databaseName);
                        }
                        break;
                    }
                case IEvent.Type.ArchiverDeviceEnd:
                    {
                        if (Logger.IsEnabled(Microsoft.Extensions.Logging.LogLevel.Debug))
                        {
                            string databaseName = GetDatabaseDisplayNameFromSourceBankId(databaseEvent.BankId);
                            if (string.IsNullOrEmpty(databaseName))
                                break;

                            var dbeInfo = new DatabaseEventInfo(databaseEvent);
                            string deviceName = GetTableDisplayName(dbeInfo.TrackId);
                            Logger.LogDebug("MediaDb event: {0}; Description: " +
                                "Archiving succeeded. Device '{1}'. Archive name: '{2}'", databaseEvent.EventType, deviceName, databaseName);
                        }
                        break;
                    }
                // Unlike the device begin and end cases this runs at every log level, but it still
                // logs nothing when the source bank has no target archive storage.
                case IEvent.Type.ArchiverError:
                    {
                        string databaseName = GetDatabaseDisplayNameFromSourceBankId(databaseEvent.BankId);
                        if (string.IsNullOrEmpty(databaseName))
                            break;

                        var dbeInfo = new DatabaseEventInfo(databaseEvent);
                        string deviceName = GetTableDisplayName(dbeInfo.TrackId);
                        Log_MediaDatabaseArchivingError(databaseName, dbeInfo.TableName, deviceName);
                        Logger.LogWarning("MediaDb event: {0}; Description: " +
                            "Archiving failed. Device '{1}'. Archive name: '{2}'", databaseEvent.EventType, deviceName, databaseName);
                        break;
                    }
                // Deleted-area events are logged at debug level only, naming the recording-side
                // storage because the lookup is made with a false archive hint.
                case IEvent.Type.DeleteAreaEnd:
                    {
                        if (Logger.IsEnabled(Microsoft.Extensions.Logging.LogLevel.Debug))
                        {
                            var dbeInfo = new DatabaseEventInfo(databaseEvent);
                            // The archive hint is fixed to false, so recording storage is tried
                            // before archive storage whatever the event says.
                            string databaseName = GetDatabaseDisplayName(databaseEvent.BankId, false);
                            string deviceName = GetTableDisplayName(dbeInfo.TrackId);

                            Logger.LogDebug("MediaDb event: {0}; Description: " +
                                "Data from storage deleted. Device: '{1}'. Storage name: '{2}'", databaseEvent.EventType, deviceName, databaseName);
                        }
                        break;
                    }
                // Runs at every log level; the storage name is resolved with recording storage
                // tried first.
                case IEvent.Type.DeleteError:
                    {
                        var dbeInfo = new DatabaseEventInfo(databaseEvent);
                        string databaseName = GetDatabaseDisplayName(databaseEvent.BankId, false);
                        string deviceName = GetTableDisplayName(dbeInfo.TrackId);
                        // Writes the MediaDatabaseDeleteError entries despite the helper's
                        // archiving name.
                        Log_EntryMediaDatabaseArchivingError(databaseName, dbeInfo.TableName, deviceName);
                        Logger.LogWarning("MediaDb event: {0}; Description: " +
                            "Could not delete data from the storage. Device: '{1}'. Storage name: '{2}'", databaseEvent.EventType, deviceName, databaseName);
                        break;
                    }
                // Only the bank directory is logged, as the event may have no usable bank id.
                case IEvent.Type.XmlFileMissing:
                    {
                        Logger.LogWarning("Database event: No config xml file file found for storage. " +
                            "Directory: {0}.", databaseEvent.BankDirectory);
                        break;
                    }

                // Table split progress is expected and deliberately produces no output; only
                // TableSplitTookLong is logged.
                case IEvent.Type.TableSplitBusy:
                case IEvent.Type.TableSplitDone:
                    {
                        break;
                    }

                // These types are known and intentionally ignored; listing them keeps them out of
                // the default branch and its information-level log line.
                case IEvent.Type.RecordTimer:
                case IEvent.Type.CbVideoDataArrived:
                case IEvent.Type.CbAudioDataArrived:
                case IEvent.Type.CbMetadataArrived:
                case IEvent.Type.DatabaseArchiveBackupStarted:
                case IEvent.Type.DatabaseArchiveBackupEnded:
                case IEvent.Type.LiveRecording:
                case IEvent.Type.LiveRecordingStopped:
                case IEvent.Type.DatabaseCacheFull:
                case IEvent.Type.RepairCacheCacheMissing:
                case IEvent.Type.DatabaseDBFull:
                case IEvent.Type.MovingMediaDestFull:
                    {
                        Logger.LogDebug("Ignored MediaDb event: {0}", databaseEvent.EventType);
                        break;
                    }

                // Any event type not listed above ends here; it is logged at information level and
                // otherwise ignored.
                default:
                    {
                        Logger.LogInformation("Unhandled MediaDb event: {0}", databaseEvent.EventType);
                        break;
                    }
            }
        }

        /// <summary>Updates device with database repair state.</summary>
        private void SetDeviceRepairState(Guid trackId, bool isInRepair)
        {
            // flag device as being repaired - only for recording devices - archive devices will get the flag on a call to GetDevice()
            IDevice dev = DeviceProvider.GetDeviceByTrackId(trackId);
            // No device is found for an archive track or for Guid.Empty, in which case nothing is
            // flagged.
            if (dev != null)
                dev.SetDbRepairState(trackId, isInRepair);
        }

        /// <summary>
        /// Log that client rules Repair started and also that a device table repair is in 
        /// progress.  The failed or completed parity is noted by the existance of other log
        /// entries.
        /// </summary>
        private void Log_MediaDatabaseRepairTableStarted(string bankId, bool isArchiveHint, string tableName, Guid trackId, Guid triggerEventId)
        {
            // The entry is built when either the named or the Unknown variant is enabled; the
            // choice between them is made below from the device name.
            if (RecorderLogManager.IsLogEntryEnabled(LogEntryId.MediaDatabaseRepairTableStarted) ||
                RecorderLogManager.IsLogEntryEnabled(LogEntryId.MediaDatabaseRepairTableStartedUnknown))
            {
                // A missing event configuration falls back to EventConfigurationInfo.None, so its
                // display name can be read without a null check.
                EventConfigurationInfo configurationInfo = ConfigurationLookupProvider.QueryEventConfigurationInfo(triggerEventId) ?? EventConfigurationInfo.None;
                string databaseName = GetDatabaseDisplayName(bankId, isArchiveHint);
                string deviceName = GetTableDisplayName(trackId);

                LogEntrySystem logEntry;
                // When the device name equals the DeviceDisplayNameUnknown resource, the Unknown
                // variant is used and the raw table name takes the place of the device name in the
                // message arguments.
                if (deviceName.Equals(Properties.Resources.DeviceDisplayNameUnknown))
                {
                    logEntry = new LogEntrySystem(LogEntryId.MediaDatabaseRepairTableStartedUnknown, Recorderinfo.RecorderId, SourceType.System,
                        Recorderinfo.DisplayName, triggerEventId, configurationInfo.DisplayName, new string[]{tableName, databaseName});
                    environment.AuditAndSystemLogger.SystemLog(Microsoft.Extensions.Logging.LogLevel.Warning, LogEntryId.MediaDatabaseRepairTableStartedUnknown, Recorderinfo.RecorderId,
                        Recorderinfo.DisplayName, SourceType.System, triggerEventId, configurationInfo.DisplayName, () => LogDefinitions.MediaDatabaseRepairTableStartedUnknown, tableName, databaseName);
                }
                else
                {
                    logEntry = new LogEntrySystem(LogEntryId.MediaDatabaseRepairTableStarted, Recorderinfo.RecorderId, SourceType.System,
                        Recorderinfo.DisplayName, triggerEventId, configurationInfo.DisplayName, new string[]{deviceName, databaseName});
                    environment.AuditAndSystemLogger.SystemLog(Microsoft.Extensions.Logging.LogLevel.Warning, LogEntryId.MediaDatabaseRepairTableStarted, Recorderinfo.RecorderId,
                        Recorderinfo.DisplayName, SourceType.System, triggerEventId, configurationInfo.DisplayName, () => LogDefinitions.MediaDatabaseRepairTableStarted, deviceName, databaseName);
                }

                // Each branch writes to the audit and system logger at once, while the
                // LogEntrySystem built there is added to the recorder log manager only here, after
                // the branch.
                RecorderLogManager.Instance.AddLogEntry(logEntry);
            }
        }

        /// <summary>
        /// Log that client rules Repair completed and also that a device table repair was
        /// completed successfully.
        /// </summary>
        private void Log_MediaDatabaseRepairTableCompleted(string bankId, bool isArchiveHint, string tableName, Guid trackId)
        {
            if (RecorderLogManager.IsLogEntryEnabled(LogEntryId.MediaDatabaseRepairTableCompleted) ||
                RecorderLogManager.IsLogEntryEnabled(LogEntryId.MediaDatabaseRepairTableCompletedUnknown))
            {
                // The trigger id is fixed to DatabaseRepair, matching the trigger raised when the
                // repair began, so start, completion and failure entries refer to the same event
                // configuration.
                Guid triggerEventId = BuiltInEventTypes.EventIDs.DatabaseRepair;
                EventConfigurationInfo configurationInfo = ConfigurationLookupProvider.QueryEventConfigurationInfo(triggerEventId) ?? EventConfigurationInfo.None;
                string databaseName = GetDatabaseDisplayName(bankId, isArchiveHint);
                string deviceName = GetTableDisplayName(trackId);

                LogEntrySystem logEntry;
                // Same Unknown-variant rule as in the start helper: the table name replaces the
                // device name, and the entry is written at information level.
                if (deviceName.Equals(Properties.Resources.DeviceDisplayNameUnknown))
                {
                    logEntry = new LogEntrySystem(LogEntryId.MediaDatabaseRepairTableCompletedUnknown, Recorderinfo.RecorderId, SourceType.System,
                        Recorderinfo.DisplayName, triggerEventId, configurationInfo.DisplayName, new string[]{tableName, databaseName});
                    environment.AuditAndSystemLogger.SystemLog(Microsoft.Extensions.Logging.LogLevel.Information, LogEntryId.MediaDatabaseRepairTableCompletedUnknown, Recorderinfo.RecorderId,
                        Recorderinfo.DisplayName, SourceType.System, triggerEventId, configurationInfo.DisplayName, () => LogDefinitions.MediaDatabaseRepairTableCompletedUnknown, tableName, databaseName);
                }
                else
                {
                    logEntry = new LogEntrySystem(LogEntryId.MediaDatabaseRepairTableCompleted, Recorderinfo.RecorderId, SourceType.System,
                        Recorderinfo.DisplayName, triggerEventId, configurationInfo.DisplayName, new string[]{deviceName, databaseName});
                    environment.AuditAndSystemLogger.SystemLog(Microsoft.Extensions.Logging.LogLevel.Information, LogEntryId.MediaDatabaseRepairTableCompleted, Recorderinfo.RecorderId,
                        Recorderinfo.DisplayName, SourceType.System, triggerEventId, configurationInfo.DisplayName, () => LogDefinitions.MediaDatabaseRepairTableCompleted, deviceName, databaseName);
                }

                RecorderLogManager.Instance.AddLogEntry(logEntry);
            }
        }

        /// <summary>
        /// Log that client rules Repair completed with failures and also that one or more
        /// device table repairs were not successful.
        /// </summary>
        private void Log_MediaDatabaseRepairTableError(string bankId, bool isArchiveHint, string tableName, Guid trackId)
        {
            // Same structure as the completed helper, but written at error level with the error
            // entry ids.
            if (RecorderLogManager.IsLogEntryEnabled(LogEntryId.MediaDatabaseRepairTableError) ||
                RecorderLogManager.IsLogEntryEnabled(LogEntryId.MediaDatabaseRepairTableErrorUnknown))
            {
                Guid triggerEventId = BuiltInEventTypes.EventIDs.DatabaseRepair;
                EventConfigurationInfo configurationInfo = ConfigurationLookupProvider.QueryEventConfigurationInfo(triggerEventId) ?? EventConfigurationInfo.None;
                string databaseName = GetDatabaseDisplayName(bankId, isArchiveHint);
                string deviceName = GetTableDisplayName(trackId);

                LogEntrySystem logEntry;
                if (deviceName.Equals(Properties.Resources.DeviceDisplayNameUnknown))
                {
                    logEntry = new LogEntrySystem(LogEntryId.MediaDatabaseRepairTableErrorUnknown, Recorderinfo.RecorderId, SourceType.System,
                        Recorderinfo.DisplayName, triggerEventId, configurationInfo.DisplayName, new string[]{tableName, databaseName});
                    environment.AuditAndSystemLogger.SystemLog(Microsoft.Extensions.Logging.LogLevel.Error, LogEntryId.MediaDatabaseRepairTableErrorUnknown, Recorderinfo.RecorderId,
                        Recorderinfo.DisplayName, SourceType.System, triggerEventId, configurationInfo.DisplayName, () => LogDefinitions.MediaDatabaseRepairTableErrorUnknown, tableName, databaseName);
                }
                else
                {
                    logEntry = new LogEntrySystem(LogEntryId.MediaDatabaseRepairTableError, Recorderinfo.RecorderId, SourceType.System,
                        Recorderinfo.DisplayName, triggerEventId, configurationInfo.DisplayName, new string[]{deviceName, databaseName});
                    environment.AuditAndSystemLogger.SystemLog(Microsoft.Extensions.Logging.LogLevel.Error, LogEntryId.MediaDatabaseRepairTableError, Recorderinfo.RecorderId,
                        Recorderinfo.DisplayName, SourceType.System, triggerEventId, configurationInfo.DisplayName, () => LogDefinitions.MediaDatabaseRepairTableError, deviceName, databaseName);
                }

                RecorderLogManager.Instance.AddLogEntry(logEntry);
            }
        }

        /// <summary>Logs when a table cannot be repaired.</summary>
        private void Log_TableUnrepairableAway(string bankId, bool isArchiveHint, Guid trackId)
        {
            // Only one entry id exists here, and no trigger event id is attached to the entry.
            if (RecorderLogManager.IsLogEntryEnabled(LogEntryId.TableUnrepairableAway))
            {
                string databaseName = GetDatabaseDisplayName(bankId, isArchiveHint);
                string deviceName = GetTableDisplayName(trackId);

                // The device name is used even when it is the unknown resource, since this entry
                // has no Unknown variant.
                LogEntrySystem logEntry =
                    new LogEntrySystem(LogEntryId.TableUnrepairableAway, Recorderinfo.RecorderId, SourceType.System,
                    Recorderinfo.DisplayName, new string[]{deviceName, databaseName});
                RecorderLogManager.Instance.AddLogEntry(logEntry);
                
                // Unlike the other helpers, the manager entry is added before the system log call.
                environment.AuditAndSystemLogger.SystemLog(Microsoft.Extensions.Logging.LogLevel.Error, LogEntryId.TableUnrepairableAway, Recorderinfo.RecorderId,
                        Recorderinfo.DisplayName, SourceType.System, () => LogDefinitions.TableUnrepairableAway, deviceName, databaseName);
            }
        }

        /// <summary>Logs when minimum defined storage free space is reached.</summary>
        private void Log_MediaDatabaseMinimumDiskSpaceReached(string bankId, bool isArchiveHint, Guid triggerEventId)
        {
            // Called for every minimum-disk-space event, before and whatever the limiter decides,
            // so these entries are never throttled.
            if (RecorderLogManager.IsLogEntryEnabled(LogEntryId.MediaDatabaseMinimumDiskSpaceReached))
            {
                EventConfigurationInfo configurationInfo = ConfigurationLookupProvider.QueryEventConfigurationInfo(triggerEventId) ?? EventConfigurationInfo.None;
                Rules.Interfaces.EventMetaDataCollection eventMetaDataCollection;
                // SetBankMetadata is used only for the bank name it returns; the metadata
                // collection is discarded.
                string databaseName = SetBankMetadata(bankId, isArchiveHint, out eventMetaDataCollection);
                LogEntrySystem logEntry = new LogEntrySystem(LogEntryId.MediaDatabaseMinimumDiskSpaceReached, Recorderinfo.RecorderId, SourceType.ArchiveStorage,
                    Recorderinfo.DisplayName, triggerEventId, configurationInfo.DisplayName, new string[]{databaseName});

                RecorderLogManager.Instance.AddLogEntry(logEntry);
                
                environment.AuditAndSystemLogger.SystemLog(Microsoft.Extensions.Logging.LogLevel.Error, LogEntryId.MediaDatabaseMinimumDiskSpaceReached, Recorderinfo.RecorderId,
                        Recorderinfo.DisplayName, SourceType.ArchiveStorage, triggerEventId, configurationInfo.DisplayName, () => LogDefinitions.MediaDatabaseMinimumDiskSpaceReached, databaseName);
            }
        }

        /// <summary>Logs when creating a table split took an unusually long time.</summary>
        private void Log_MediaDatabaseTableSplitTookLong(string bankId, string tableName, Guid trackId)
        {
            // The storage name is resolved with a false archive hint, so recording storage is
            // tried first.
            if (RecorderLogManager.IsLogEntryEnabled(LogEntryId.MediaDatabaseTableSplitTookLong) ||
                RecorderLogManager.IsLogEntryEnabled(LogEntryId.MediaDatabaseTableSplitTookLongUnknown))
            {
                string databaseName = GetDatabaseDisplayName(bankId, false);
                string deviceName = GetTableDisplayName(trackId);

                LogEntrySystem logEntry;
                // Here the Unknown variant is chosen by comparing the device name with the
                // DatabaseDisplayNameUnknown resource, a different resource from the one the
                // repair helpers compare against.
                if (deviceName.Equals(Properties.Resources.DatabaseDisplayNameUnknown))
                {
                    logEntry = new LogEntrySystem(LogEntryId.MediaDatabaseTableSplitTookLongUnknown, Recorderinfo.RecorderId, SourceType.ArchiveStorage,
                        Recorderinfo.DisplayName, new string[]{tableName, databaseName});
                    environment.AuditAndSystemLogger.SystemLog(Microsoft.Extensions.Logging.LogLevel.Warning, LogEntryId.MediaDatabaseTableSplitTookLongUnknown, Recorderinfo.RecorderId,
                        Recorderinfo.DisplayName, SourceType.ArchiveStorage, () => LogDefinitions.MediaDatabaseTableSplitTookLongUnknown, tableName, databaseName);
                }
                else
                {
                    logEntry = new LogEntrySystem(LogEntryId.MediaDatabaseTableSplitTookLong, Recorderinfo.RecorderId, SourceType.ArchiveStorage,
                        Recorderinfo.DisplayName, new string[]{deviceName, databaseName});
                    environment.AuditAndSystemLogger.SystemLog(Microsoft.Extensions.Logging.LogLevel.Warning, LogEntryId.MediaDatabaseTableSplitTookLong, Recorderinfo.RecorderId,
                        Recorderinfo.DisplayName, SourceType.ArchiveStorage, () => LogDefinitions.MediaDatabaseTableSplitTookLong, deviceName, databaseName);
                }

                RecorderLogManager.Instance.AddLogEntry(logEntry);
            }
        }

        /// <summary>Logs media database archiving error.</summary>
        private void Log_MediaDatabaseArchivingError(string databaseName, string tableName, string deviceName)
        {
            // The caller has already resolved the database and device names, so this helper makes
            // no lookups of its own.
            if (RecorderLogManager.IsLogEntryEnabled(LogEntryId.MediaDatabaseArchivingError) ||
                RecorderLogManager.IsLogEntryEnabled(LogEntryId.MediaDatabaseArchivingErrorUnknown))
            {
                LogEntrySystem logEntry;
                // The Unknown variant passes database name then table name, while the named
                // variant passes device name then database name; the argument order differs
                // between the two entries.
                if (deviceName.Equals(Properties.Resources.DatabaseDisplayNameUnknown))
                {
                    logEntry = new LogEntrySystem(LogEntryId.MediaDatabaseArchivingErrorUnknown, Recorderinfo.RecorderId, SourceType.ArchiveStorage,
                        Recorderinfo.DisplayName, new string[]{databaseName, tableName});
                    environment.AuditAndSystemLogger.SystemLog(Microsoft.Extensions.Logging.LogLevel.Error, LogEntryId.MediaDatabaseArchivingErrorUnknown, Recorderinfo.RecorderId,
                        Recorderinfo.DisplayName, SourceType.ArchiveStorage, () => LogDefinitions.MediaDatabaseArchivingErrorUnknown, databaseName, tableName);
                }
                else
                {
                    logEntry = new LogEntrySystem(LogEntryId.MediaDatabaseArchivingError, Recorderinfo.RecorderId, SourceType.ArchiveStorage,
                        Recorderinfo.DisplayName, new string[]{deviceName, databaseName});
                    environment.AuditAndSystemLogger.SystemLog(Microsoft.Extensions.Logging.LogLevel.Error, LogEntryId.MediaDatabaseArchivingError, Recorderinfo.RecorderId,
                        Recorderinfo.DisplayName, SourceType.ArchiveStorage, () => LogDefinitions.MediaDatabaseArchivingError, deviceName, databaseName);
                }

                RecorderLogManager.Instance.AddLogEntry(logEntry);
            }
        }

        /// <summary>Logs media database entry archiving error.</summary>
        private void Log_EntryMediaDatabaseArchivingError(string databaseName, string tableName, string deviceName)
        {
            // Writes the delete-error entries; called from the DeleteError case.
            if (RecorderLogManager.IsLogEntryEnabled(LogEntryId.MediaDatabaseDeleteError) ||
                RecorderLogManager.IsLogEntryEnabled(LogEntryId.MediaDatabaseDeleteErrorUnknown))
            {
                LogEntrySystem logEntry;
                // Same variant choice and argument order as the archiving-error helper.
                if (deviceName.Equals(Properties.Resources.DatabaseDisplayNameUnknown))
                {
                    logEntry = new LogEntrySystem(LogEntryId.MediaDatabaseDeleteErrorUnknown, Recorderinfo.RecorderId, SourceType.ArchiveStorage,
                        Recorderinfo.DisplayName, new string[]{databaseName, tableName});
                    environment.AuditAndSystemLogger.SystemLog(Microsoft.Extensions.Logging.LogLevel.Error, LogEntryId.MediaDatabaseDeleteErrorUnknown, Recorderinfo.RecorderId,
                        Recorderinfo.DisplayName, SourceType.ArchiveStorage, () => LogDefinitions.MediaDatabaseDeleteErrorUnknown, databaseName, tableName);
                }
                else
                {
                    logEntry = new LogEntrySystem(LogEntryId.MediaDatabaseDeleteError, Recorderinfo.RecorderId, SourceType.ArchiveStorage,
                        Recorderinfo.DisplayName, new string[]{deviceName, databaseName});
                    environment.AuditAndSystemLogger.SystemLog(Microsoft.Extensions.Logging.LogLevel.Error, LogEntryId.MediaDatabaseDeleteError, Recorderinfo.RecorderId,
                        Recorderinfo.DisplayName, SourceType.ArchiveStorage, () => LogDefinitions.MediaDatabaseDeleteError, deviceName, databaseName);
                }

                RecorderLogManager.Instance.AddLogEntry(logEntry);
            }
        }

        /// <summary>
        /// Sets the bank metadata based on the provided bank identifier and whether the bank is an archive.
        /// </summary>
        /// <param name="alternateBankId">The alternate bank identifier to use if the original bank identifier is not found.</param>
        /// <param name="isArchive">If set to <c>true</c>, the bank is an archive.</param>
        /// <param name="eventMetaDataCollection">Output parameter containing the bank metadata.</param>
        /// <returns>The name of the bank.</returns>
        private string SetBankMetadata(string alternateBankId, bool isArchive, out Rules.Interfaces.EventMetaDataCollection eventMetaDataCollection)
        {
            // A new collection is created on every call, so each trigger gets its own metadata and
            // callers never share an instance.
            eventMetaDataCollection = new Rules.Interfaces.EventMetaDataCollection();
            GetDatabaseInfo(alternateBankId, isArchive, out string bankName, out string bankPath);
            eventMetaDataCollection.SetMetadataAsString(KnownMetaDataNames.BankName, bankName);
            eventMetaDataCollection.SetMetadataAsString(KnownMetaDataNames.BankPath, bankPath);
            // The bank id is stored as received, even when it didn't parse as a Guid and the name
            // and path fell back to the unknown resources.
            eventMetaDataCollection.SetMetadataAsString(KnownMetaDataNames.BankId, alternateBankId);
            return bankName;
        }

        private string GetDatabaseDisplayNameFromSourceBankId(string sourceBankId)
        {
            // Maps the source bank to the archive storage it archives into; the source bank's own
            // name is never used.
            string targetBankId = ConfigurationLookupProvider.QueryTargetArchiveStorageIdFromSourceBankId(sourceBankId);
            // Returns null, not the unknown resource, when there is no target, so callers can tell
            // a missing target from an unknown storage and skip logging.
            if (targetBankId == null)
                return null;
            return GetDatabaseDisplayName(targetBankId, true);
        }

        /// <summary>
        /// Retrieves database information including bank name and path based on the provided bank identifier and archive status.
        /// </summary>
        /// <param name="bankId">The bank identifier.</param>
        /// <param name="isArchiveHint">If set to <c>true</c>, indicates that the bank is an archive.</param>
        /// <param name="name">Output parameter containing the name of the bank.</param>
        /// <param name="path">Output parameter containing the path of the bank.</param>
        private void GetDatabaseInfo(string bankId, bool isArchiveHint, out string name, out string path)
        {
            // A bank id that isn't a Guid skips both lookups and falls through to the unknown name
            // and path.
            if (Guid.TryParse(bankId, out Guid guidBankId))
            {
                // The hint only sets the lookup order: with it archive storage is tried first,
                // without it recording storage. Either kind can still resolve, so a wrong hint
                // costs one extra lookup rather than a wrong answer.
                if (isArchiveHint)
                {
                    ArchiveStorageConfigurationInfo archiveStorageInfo = ConfigurationLookupProvider.QueryArchiveStorageConfigurationInfo(guidBankId);
                    if (archiveStorageInfo != null)
                    {
                        name = archiveStorageInfo.Name;
                        path = archiveStorageInfo.Path;
                        return;
                    }

                    RecordingStorageConfigurationInfo recordingStorageInfo = ConfigurationLookupProvider.QueryRecordingStorageConfigurationInfo(guidBankId);
                    if (recordingStorageInfo != null)
                    {
                        name = recordingStorageInfo.Name;
                        path = recordingStorageInfo.Path;
                        return;
                    }
                }
                else
                {
                    // Recording storage first, then archive storage as a fallback.
                    RecordingStorageConfigurationInfo recordingStorageInfo = ConfigurationLookupProvider.QueryRecordingStorageConfigurationInfo(guidBankId);
                    if (recordingStorageInfo != null)
                    {
                        name = recordingStorageInfo.Name;
                        path = recordingStorageInfo.Path;
                        return;
                    }

                    ArchiveStorageConfigurationInfo archiveStorageInfo = ConfigurationLookupProvider.QueryArchiveStorageConfigurationInfo(guidBankId);
                    if (archiveStorageInfo != null)
                    {
                        name = archiveStorageInfo.Name;
                        path = archiveStorageInfo.Path;
                        return;
                    }
                }
            }

            // Reached for an unparseable id or when neither storage kind is configured for it;
            // both outputs are always set, so callers never get null here.
            name = Properties.Resources.DatabaseDisplayNameUnknown;
            path = Properties.Resources.DatabasePathUnknown;
        }

        /// <summary>
        /// Provides a display-friendly name for the recorder database based on its bank ID and whether it is an archive hint.
        /// </summary>
        /// <param name="bankId">The bank ID of the database.</param>
        /// <param name="isArchiveHint">True if this is an archive hint, false otherwise.</param>
        /// <returns>The display name for the recorder database.</returns>
        private string GetDatabaseDisplayName(string bankId, bool isArchiveHint)
        {
            // The path is resolved as well but discarded.
            GetDatabaseInfo(bankId, isArchiveHint, out string name, out string path);
            return name;
        }

        /// <summary>
        /// Converts track ID to a device identifier, useful for logging.
        /// </summary>
        /// <param name="trackId">The track ID.</param>
        /// <returns>A name or track ID as a string.</returns>
        private string GetTableDisplayName(Guid trackId)
        {
            // Defaults to the TableDisplayNameUnknown resource when no device configuration
            // matches the track id, including Guid.Empty.
            string name = Properties.Resources.TableDisplayNameUnknown;
            DeviceConfigurationInfo deviceInfo = ConfigurationLookupProvider.FindDeviceConfigurationInfo(trackId);
            if (deviceInfo != null)
                name = deviceInfo.Name;
            return name;
        }

        /// <summary>
        /// Set once in the constructor; every collaborator below is read through it.
        /// </summary>
        private IRecorderEnvironment environment;
        /// <summary>
        /// These are expression-bodied properties, so each access reads the environment's current
        /// value instead of a copy taken at construction.
        /// </summary>
        private Microsoft.Extensions.Logging.ILogger Logger => environment.EngineLogger;
        private IRecorderInfo Recorderinfo => environment.RecorderInfo;
        private IConfigurationLookupProvider ConfigurationLookupProvider => environment.ConfigurationLookupProvider;
        private IDeviceProvider DeviceProvider => environment.DeviceProvider;
        private Rules.Interfaces.IRuleEngine RuleEngine => environment.RuleEngine;
    }
}
