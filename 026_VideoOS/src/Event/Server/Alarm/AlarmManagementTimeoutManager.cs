/*
 * Runs a background thread that looks, at most every 10 seconds, for alarms not handled within
 * their alarm definition's management timeout. For each definition with timeout events, it asks
 * the alarm database for overdue alarms. It then activates every configured event through the
 * matching image server client, passing the alarm's source, and records the alarm through
 * SetManagementTimeoutHandled. Start creates the thread, and Close stops it by setting _isClosing
 * and joining.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using VideoOS.Central.Util;
using System.Globalization;
using VideoOS.Event.Server.Utils.Loggers;

namespace VideoOS.Event.Server.Alarm
{
    using Log = VideoOS.Event.Server.Utils.Loggers.Log;
    /// <summary>
    /// Provides timeout functionality
    /// </summary>
    internal class AlarmManagementTimeoutManager
    {
        /// <summary>
        /// How often, in milliseconds, the timeout is checked
        /// </summary>
        private const int TIMEOUT_CHECK = 10 * 1000;
        private object _lock = new object();
        private ConfigAlarmManager _configAlarmManager;
        private Thread _timeoutThread;
        /// <summary>
        /// volatile so the loop reads the flag that Close sets from another thread instead of a
        /// cached value.
        /// </summary>
        private volatile bool _isClosing;

        public AlarmManagementTimeoutManager(ConfigAlarmManager configAlarmManager)
        {
            _configAlarmManager = configAlarmManager;
        }

        /// <summary>
        /// Starts the management timeout threads
        /// </summary>
        public void Start()
        {
            // Reset before the new thread starts, so an instance stopped by Close can be started
            // again.
            _isClosing = false;
            _timeoutThread = new Thread(TimeoutThread, ThreadConstants.DefaultThreadStackSize);
            _timeoutThread.Name = "AlarmManagementTimeoutManager timeout thread";
            // As a background thread it does not keep the process alive if Close is never called.
            _timeoutThread.IsBackground = true;
            _timeoutThread.Start();
        }

        /// <summary>
        /// Closes the management timeout threads
        /// </summary>
        public void Close()
        {
            // Does nothing if Start was never called or the thread has already ended. Otherwise
            // Join waits until the loop sees the flag, which can take up to about 100 ms plus any
            // check already in progress.
            if (_timeoutThread != null && _timeoutThread.IsAlive)
            {
                _isClosing = true;
                _timeoutThread.Join();
                _timeoutThread = null;
            }
        }

        /// <summary>
        /// This thread handles management timeouts. 
        /// This means if an alarm is not handled within the configured time span, an event is triggered, 
        /// e.g. can be used to send an SMS to the supervisor.
        /// </summary>
        public void TimeoutThread()
        {
            try
            {
                // MinValue makes the first pass run the check immediately.
                DateTime latestCheck = DateTime.MinValue;
                while (!_isClosing)
                {
                    // The loop wakes every 100 ms but checks only when 10 seconds have passed
                    // since latestCheck. UtcNow keeps the interval unaffected by local time zone
                    // or daylight saving changes.
                    if (latestCheck.AddMilliseconds(TIMEOUT_CHECK).CompareTo(DateTime.UtcNow) < 0)
                    {
                        // Not too often, every 10 second surfice....
                        latestCheck = DateTime.UtcNow;
                        lock (_lock)
                        {
                            var alarmDbManager = Server.Instance.GetAlarmDbManager();
                            foreach (var alarmDefinition in _configAlarmManager.GetAlarmAll())
                            {
                                // Definitions with no timeout events are not queried.
                                if (alarmDefinition.ManagementTimeoutEvents.Count > 0)
                                {
                                    List<Tuple<int,string>> result = null;
                                    try
                                    {
                                        // Convert.ToInt32 rounds TotalMinutes to the nearest whole
                                        // number, with ties to even: 2.5 minutes is passed as 2,
                                        // and 3.5 as 4. If the query fails, result stays null and
                                        // the definition is skipped for this pass.
                                        result = alarmDbManager.GetManageTimeoutAlarms(alarmDefinition.Id.ToString(),
                                            Convert.ToInt32(alarmDefinition.ManagementTimeoutTime.TotalMinutes),
                                            Constants.AlarmRuleType_AlarmDefinition.ToString());
                                    }
                                    catch (Exception ex)
                                    {
                                        Log.Error("AlarmManagementTimeout",string.Format(CultureInfo.InvariantCulture,"Exception in GetManageTimeoutAlarms: {0}", ex.Message),ex);
                                    }
                                    if (result != null && result.Count > 0)
                                    {
                                        // Item1 is the alarm number used in the log and when
                                        // marking the alarm handled; Item2 is parsed as the source
                                        // passed with each event.
                                        foreach (var tuple in result)
                                        {
                                            Log.Info("AlarmManagementTimeout", string.Format(CultureInfo.InvariantCulture, "Alarm {0} was not handled in time", tuple.Item1.ToString(CultureInfo.InvariantCulture)));
                                            foreach (var eventId in alarmDefinition.ManagementTimeoutEvents.Keys)
                                            {
                                                // Each event is tried separately, so one bad id or
                                                // failed activation does not stop the others.
                                                try
                                                {
                                                    var eventKeyId = new Guid(eventId);
                                                    // Each event id key maps to the id of its image
                                                    // server, stored as a string.
                                                    var imageServerId = new Guid((string)alarmDefinition.ManagementTimeoutEvents[eventId]);
                                                    // The parse result is ignored, so text that does not
                                                    // parse still leads to an activation, with source
                                                    // left at its default.
                                                    Guid.TryParse(tuple.Item2, out var source);
                                                    var imageServerClient = Server.Instance.getServerController().GetImageServerClient(imageServerId);
                                                    // If no client is returned for the image server, the
                                                    // event is skipped without logging.
                                                    imageServerClient?.ActivateEvent(eventKeyId, source);
                                                }
                                                catch (Exception ex)
                                                {
                                                    Log.Error("AlarmManagementTimeout", string.Format(CultureInfo.InvariantCulture, "Failed to trigger event '{0}': {1}", eventId, ex.Message), ex);
                                                }
                                            }

                                            try
                                            {
                                                // Runs after all events for the alarm have been
                                                // tried, whether or not they succeeded.
                                                alarmDbManager.SetManagementTimeoutHandled(tuple.Item1);
                                            }
                                            catch (Exception ex)
                                            {                                                
                                                Log.Error("AlarmManagementTimeout", string.Format(CultureInfo.InvariantCulture, "Exception in SetManageTimeoutAlarms: {0}", ex.Message), ex);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // The 100 ms sleep limits how long Close waits for the loop to see _isClosing.
                    Thread.Sleep(100);
                }
            }
            catch (Exception ex)
            {
                // An exception that escapes the inner handlers, for example from GetAlarmAll, is
                // logged here, and the thread then ends.
                Log.Error("AlarmManagementTimeoutManager", "Exception in AlarmManagementTimeout thread:" + ex.Message, ex);
            }
        }
    }
}
