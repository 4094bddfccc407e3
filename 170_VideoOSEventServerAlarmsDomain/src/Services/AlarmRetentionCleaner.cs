/*
 * Runs a one-second tick loop that periodically marks old alarms for deletion and then removes
 * marked alarms in repeated Clean calls. Two countdowns drive it: every 180 ticks the retention
 * settings are read, alarms older than the configured days are marked, and clients are notified.
 * Separately, a variable interval decides how often Clean is called. Each Clean removes a batch
 * from the repository, decrements alarm statistics for the removed lines and forwards the lines to
 * the fetch-update controller. Start launches the thread and Close sets an exit flag and joins it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using Microsoft.Extensions.Logging;
using VideoOS.Central.Util;
using VideoOS.EventServer.Alarms.Domain.AlarmSettings;
using VideoOS.EventServer.Alarms.Domain.DRARIVEL.BackgroundPlugins;
using VideoOS.EventServer.Alarms.Domain.Repository;

namespace VideoOS.EventServer.Alarms.Domain.Services
{
    /// <summary>
    /// Clean up thread for removing old alarms or instances
    /// </summary>
    public sealed class AlarmRetentionCleaner
    {
        private readonly IAlarmLineFetchUpdateController _alarmLineFetchUpdateController;
        private readonly IAlarmChangeNotifier _alarmChangeNotifier;
        private readonly IAlarmConfigurationSettingsService _alarmRetentionSettingsProvider;
        private readonly IAlarmCleanUpRepository _alarmCleanUpRepository;
        private readonly IAlarmStatisticsRepository _alarmStatisticsRepository;
        private readonly ILogger _logger;

        private Thread _cleanUpThread;
        /// <summary>
        /// Set by Close and checked once per tick, so shutdown waits up to about one second plus
        /// any repository work in progress.
        /// </summary>
        private bool _exit;
        /// <summary>
        /// Batch size assumed per Clean call when working out how often to call Clean.
        /// </summary>
        private readonly int _deleteCount = 100;
        private readonly string _itemName = "Alarm";
        /// <summary>
        /// Number of one-second ticks between marking passes.
        /// </summary>
        private readonly int _setDeleteInterval = 180; /* 180 seconds */

        public AlarmRetentionCleaner(IAlarmLineFetchUpdateController alarmLineFetchUpdateController, IAlarmChangeNotifier alarmChangeNotifier,
            IAlarmConfigurationSettingsService alarmRetentionSettingsProvider, IAlarmCleanUpRepository alarmCleanUpRepository,
            IAlarmStatisticsRepository alarmStatisticsRepository, ILogger logger)
        {
            _alarmLineFetchUpdateController = alarmLineFetchUpdateController;
            _alarmChangeNotifier = alarmChangeNotifier;
            _alarmRetentionSettingsProvider = alarmRetentionSettingsProvider;
            _alarmCleanUpRepository = alarmCleanUpRepository;
            _alarmStatisticsRepository = alarmStatisticsRepository;
            _logger = logger;
        }

        /// <summary>
        /// The thread is not marked background, so it keeps the process running until Close stops
        /// it or it ends on an exception.
        /// </summary>
        public void Start()
        {
            _cleanUpThread = new Thread(CleanUpThreadFunction, ThreadConstants.DefaultThreadStackSize) { Name = string.Format(CultureInfo.InvariantCulture, "{0}CleanUp", _itemName) };
            _cleanUpThread.Start();
        }

        public void Close()
        {
            if (_cleanUpThread != null && _cleanUpThread.IsAlive)
            {
                _exit = true;
                _cleanUpThread.Join();
            }
        }

        /// <summary>
        /// Setting this shortens the next Clean interval to 10 ticks. It takes effect only after
        /// the countdown already running reaches zero.
        /// </summary>
        public bool TriggerClean { get; set; }

        private void CleanUpThreadFunction()
        {
            var itemsToClean = _deleteCount;
            // The first Clean runs after 60 ticks and the first marking pass after 180 ticks.
            var triggerInterval = 60;
            var setDelete = _setDeleteInterval;
            var deleteItemCount = 0;

            try
            {
                var counter = triggerInterval;
                var setDeleteCounter = setDelete;

                try
                {
                    // Seeds the count with alarms already marked in the repository, so a restart
                    // continues to clean them. If reading fails, the count starts at 0.
                    deleteItemCount = _alarmCleanUpRepository.GetToBeDeleted();
                }
                catch (Exception ex)
                {
                    _logger.LogError("Failed to read " + _itemName + "s to delete: " + ex.Message, ex);
                }

                while (!_exit)
                {
                    if (TriggerClean)
                    {
                        triggerInterval = 10;
                        TriggerClean = false;
                    }

                    // Cutoffs are now minus the configured days: with 30 days for closed alarms,
                    // closed alarms older than 30 days before this tick are marked.
                    if (--setDeleteCounter <= 0)
                    {
                        setDeleteCounter = setDelete;

                        var deleteSettings = _alarmRetentionSettingsProvider.GetAlarmSettings();
                        var deleteTimeOther = DateTime.UtcNow.AddDays(-deleteSettings.DaysToKeepAllOtherAlarms);
                        var deleteTimeClosed = DateTime.UtcNow.AddDays(-deleteSettings.DaysToKeepClosedAlarms);

                        try
                        {
                            deleteItemCount += SetToBeDeleted(deleteTimeOther, deleteTimeClosed);
                        }
                        catch (Exception ex)
                        {
                            _logger.LogError("Failed to mark " + _itemName + "s for deletion: " + ex.Message, ex);
                        }

                        // Example: 450 pending gives ceil(180 * 100 / 450) = 40 ticks between
                        // Clean calls, so about 450 / 100 calls fit into one 180 tick period.
                        // 20000 pending gives ceil(0.9) = 1. Setting counter to 0 makes Clean run
                        // in this same tick.
                        if (deleteItemCount > 0)
                        {
                            triggerInterval = (int)Math.Ceiling((double)setDelete * itemsToClean / deleteItemCount);
                            counter = 0;
                        }
                    }

                    // The counter is reloaded before Clean, so a new interval chosen below only
                    // applies after the current interval runs out.
                    if (--counter <= 0)
                    {
                        counter = triggerInterval;

                        var cleanLoops = 0;
                        try
                        {
                            cleanLoops = Clean();
                        }
                        catch (Exception ex)
                        {
                            _logger.LogError("Failed to cleanUp:" + ex.Message, ex);
                        }

                        // Clean returns the number of lines it handled, including lines without an
                        // AlarmLine.
                        deleteItemCount -= cleanLoops;

                        if (cleanLoops > 0)
                        {
                            _logger.LogDebug(cleanLoops.ToString(CultureInfo.InvariantCulture) + " " + _itemName
                                      + "s removed in database");
                        }
                        else
                        {
                            // Nothing was removed, so cleaning effectively stops after one more
                            // interval until a marking pass finds pending items and sets the
                            // counter to 0.
                            triggerInterval = int.MaxValue;
                        }
                    }
                    // One tick of both countdowns.
                    Thread.Sleep(1000);
                }
            }
            catch (ThreadAbortException)
            {
            }
            catch (Exception ex)
            {
                _logger.LogError("Exception in cleanUp:" + ex.Message, ex);
            }
            finally
            {
                // Runs however the loop ends, so Close finds no thread to join afterwards.
                _cleanUpThread = null;
            }
        }

        /// <summary>
        /// The change notification is sent even when the repository marked nothing, and it carries
        /// both cutoffs so receivers can drop alarms older than them.
        /// </summary>
        private int SetToBeDeleted(DateTime deleteTimeOther, DateTime deleteTimeClosed)
        {
            var count = _alarmCleanUpRepository.SetToBeDeleted(deleteTimeOther, deleteTimeClosed);
            _alarmChangeNotifier
                .GeneralAlarmUpdateNotification(new Platform.Messaging.ChangedAlarmData
                {
                    ChangeHint = "MultipleAlarmsDeleted",
                    AlarmsDeletedBefore = deleteTimeOther,
                    AlarmsDeletedBeforeClosed = deleteTimeClosed
                }, null);
            return count;
        }

        /// <summary>
        /// Lines with a null AlarmLine are still forwarded and counted, but produce no statistics
        /// update. Each line with an AlarmLine lowers the count for its source, state and rule by
        /// one.
        /// </summary>
        private int Clean()
        {
            var cleanUpLines = _alarmCleanUpRepository.CleanUp().ToList();
            var statisticLines = new List<AlarmStatisticUpdate>();
            foreach (var line in cleanUpLines)
            {
                if (line.AlarmLine != null)
                    statisticLines.Add(new AlarmStatisticUpdate(line.AlarmLine.SourceId, line.AlarmLine.State, -1, line.AlarmLine.RuleId));
            }
            // Statistics are updated before the lines are handed to the fetch-update controller.
            _alarmStatisticsRepository.UpdateStatistics(statisticLines);
            _alarmLineFetchUpdateController.NewUpdateAlarms(cleanUpLines);
            return cleanUpLines.Count;
        }
    }
}
