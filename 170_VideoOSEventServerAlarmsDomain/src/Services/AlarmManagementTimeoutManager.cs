/*
 * Runs a background polling loop that finds alarms left unhandled past their alarm definition's
 * management timeout, fires that definition's configured events for each one, and then records the
 * timeout in the repository. Every 10 seconds the worker reads all alarm definitions from the
 * configuration manager. For each definition that has timeout events, it asks the timeout
 * repository for overdue alarms. For each alarm returned, it resolves an event activator per
 * configured event and calls SetAlarmTimeout. Start creates the worker thread and Close stops it
 * by setting a volatile flag and joining.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Microsoft.Extensions.Logging;
using VideoOS.Central.Util;
using VideoOS.EventServer.Alarms.Domain.Configuration;
using VideoOS.EventServer.Alarms.Domain.Repository;
using VideoOS.EventServer.Alarms.Domain.RuleEngine;

namespace VideoOS.EventServer.Alarms.Domain.Services
{
    /// <summary>
    /// Checks if alarm handling has been completed in time
    /// </summary>
    public class AlarmManagementTimeoutManager
    {
        private readonly IAlarmConfigurationManager _configAlarmManager;
        private readonly IEventActivatorClientProvider _eventActivatorClientProvider;
        private readonly IAlarmTimeoutRepository _alarmTimeoutRepository;
        private readonly ILogger _logger;

        /// <summary>
        /// Worker thread created by Start; Close sets it back to null after joining.
        /// </summary>
        private Thread _timeoutThread;

        /// <summary>
        /// Read by the worker on every 100 ms iteration, so a Close request is noticed without
        /// waiting for the full 10 second period.
        /// </summary>
        private volatile bool _isClosing = false;
        /// <summary>
        /// Minimum gap in milliseconds between two checking passes; the loop itself wakes every 100
        /// ms.
        /// </summary>
        private const int TIMEOUT_CHECK = 10000; // 10 seconds

        private readonly object _lock = new object();

        public AlarmManagementTimeoutManager(IAlarmConfigurationManager configAlarmManager, IEventActivatorClientProvider eventActivatorClientProvider, IAlarmTimeoutRepository alarmTimeoutRepository, ILogger logger)
        {
            _configAlarmManager = configAlarmManager;
            _eventActivatorClientProvider = eventActivatorClientProvider;
            _alarmTimeoutRepository = alarmTimeoutRepository;
            _logger = logger;
        }

        /// <summary>
        /// Clears the closing flag before starting, so calling Start again after Close gives a
        /// running loop. The thread is marked background, so it does not keep the process alive.
        /// </summary>
        public void Start()
        {
            _isClosing = false;
            _timeoutThread = new Thread(new ThreadStart(TimeoutThread), ThreadConstants.DefaultThreadStackSize);
            _timeoutThread.Name = "AlarmManagementTimeoutManager timeout thread";
            _timeoutThread.IsBackground = true;
            _timeoutThread.Start();
        }

        /// <summary>
        /// Only acts while the thread is alive. Join blocks until the current pass and its 100 ms
        /// sleep finish, so Close can take as long as a full pass over all definitions.
        /// </summary>
        public void Close()
        {
            if (_timeoutThread != null && _timeoutThread.IsAlive)
            {
                _isClosing = true;
                _timeoutThread.Join();
                _timeoutThread = null;
            }
        }

        private void TimeoutThread()
        {
            try
            {
                // MinValue makes the first comparison true, so the first pass runs as soon as the
                // thread starts.
                var lastWorkTime = DateTime.MinValue;

                // A pass runs when lastWorkTime plus 10 s is earlier than now. lastWorkTime is
                // reset at the start of a pass, so a pass lasting 4 s is followed by the next one
                // about 6 s later.
                while (!_isClosing)
                {
                    // check every TIMEOUT_CHECK ms
                    if (lastWorkTime.AddMilliseconds(TIMEOUT_CHECK).CompareTo(DateTime.UtcNow) < 0)
                    {
                        lastWorkTime = DateTime.UtcNow;

                        lock (_lock)
                        {
                            // Definitions without any ManagementTimeoutEvents are skipped and
                            // cause no repository query.
                            foreach (ConfigAlarmDetail configAlarmDetail in _configAlarmManager.GetAlarmAll())
                            {
                                if (configAlarmDetail.ManagementTimeoutEvents.Count > 0)
                                {
                                    List<Tuple<int, string>> triggeredAlarmIds = null;
                                    try
                                    {
                                        // The timeout is passed in whole minutes, and
                                        // Convert.ToInt32 rounds half to even: a 90 second timeout
                                        // (1.5 min) becomes 2, and 150 seconds (2.5 min) also
                                        // becomes 2.
                                        triggeredAlarmIds = _alarmTimeoutRepository
                                            .GetAlarmsTimeout(configAlarmDetail.Id.ToString(),
                                                Convert.ToInt32(configAlarmDetail.ManagementTimeoutTime.TotalMinutes),
                                                Constants.AlarmRuleType_AlarmDefinition.ToString()).ToList();
                                    }
                                    catch (Exception e)
                                    {
                                        _logger.LogError(string.Format(System.Globalization.CultureInfo.InvariantCulture, "AlarmManagementTimeout, Exception in GetManageTimeoutAlarms: {0}", e.Message), e);
                                    }

                                    // Stays null when the query threw, so a failing definition is
                                    // logged and the loop moves on to the next definition.
                                    if ((triggeredAlarmIds != null) && (triggeredAlarmIds.Count > 0))
                                    {
                                        foreach (var managementTimeoutAlarm in triggeredAlarmIds)
                                        {
                                            _logger.LogInformation(string.Format(System.Globalization.CultureInfo.InvariantCulture, "AlarmManagementTimeout, Alarm {0} was not handled in time", managementTimeoutAlarm.Item1.ToString(System.Globalization.CultureInfo.InvariantCulture)));

                                            // Each key is the event id and its value is the id of
                                            // that event's source, both parsed as Guid strings. A
                                            // malformed entry only skips that event, because of
                                            // the catch around it.
                                            foreach (string key in configAlarmDetail.ManagementTimeoutEvents.Keys)
                                            {
                                                try
                                                {
                                                    var triggerEventId = new Guid(key);
                                                    var triggerAlarmDefinitionEventSourceId = new Guid((String)configAlarmDetail.ManagementTimeoutEvents[key]);

                                                    // Item2 of the repository tuple is parsed as the
                                                    // source passed to ActivateEvent, and Item1 is the
                                                    // alarm id used for logging and SetAlarmTimeout.
                                                    var sourceGuid = Guid.Parse(managementTimeoutAlarm.Item2);

                                                    var eventActivator = _eventActivatorClientProvider.GetEventActivator(triggerAlarmDefinitionEventSourceId);
                                                    // When no activator is found for the source id, the
                                                    // event is skipped silently.
                                                    eventActivator?.ActivateEvent(triggerEventId, sourceGuid);
                                                }
                                                catch (Exception e)
                                                {
                                                    _logger.LogError(string.Format(System.Globalization.CultureInfo.InvariantCulture, "AlarmManagementTimeout, Failed to trigger event '{0}': {1}", key, e.Message), e);
                                                }
                                            }

                                            try
                                            {
                                                // Runs after all events were attempted, even if some
                                                // of them threw, so one failing event does not stop
                                                // the alarm from being recorded.
                                                _alarmTimeoutRepository.SetAlarmTimeout(managementTimeoutAlarm.Item1);
                                            }
                                            catch (Exception e)
                                            {
                                                _logger.LogError(string.Format(System.Globalization.CultureInfo.InvariantCulture, "AlarmManagementTimeout, Exception in SetManageTimeoutAlarms: {0}", e.Message), e);
                                            }
                                        }
                                    }
                                }
                            }
                        }

                    }
                    // Polling granularity: it bounds how late a pass starts and how long Close
                    // waits once a pass has ended.
                    Thread.Sleep(100);
                }
            }
            catch (Exception ex)
            {
                // Any exception escaping the inner handlers, such as one from GetAlarmAll, ends
                // the loop, and the thread stops until Start is called again.
                _logger.LogError("AlarmManagementTimeoutManager, Exception in AlarmManagementTimeout thread:" + ex.Message, ex);
            }
        }
    }
}
