/*
 * Runs a background loop that every three seconds turns keyed alarm statistics into per-device
 * counts of new and in-progress alarms, then pushes them to the item repository and the server
 * controller. UserInc works as a reference count: a change from 0 to 1 with no thread running
 * starts the worker, and a change to 0 stops and joins it. The worker and Close share the volatile
 * _closeThread flag, which ends the loop after its current sleep.
 */
using System;
using System.Collections.Generic;
using VideoOS.EventServer.Alarms.Domain.Repository;

using VideoOS.EventServer.Common;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Domain.Items;
using VideoOS.Central.Util;
using System.Linq;
using System.Threading;
using Microsoft.Extensions.Logging;

namespace VideoOS.EventServer.Alarms.Domain
{
    /// <summary>
    /// DeviceAlarmStateManager collects and calculates information
    /// </summary>
    public class DeviceAlarmStateManager
    {
        private Thread _workerThread = null;
        private readonly object _userIncLock = new object();

        private int _userInc = 0;
        /// <summary>
        /// Volatile so the worker thread sees a stop request from Close without relying on a cached
        /// value.
        /// </summary>
        private volatile bool _closeThread;

        private readonly IAlarmStatisticsRepository _alarmStatisticsRepository;
        private readonly IServersAlarmStatesUpdater _serverController;
        private readonly IItemRepository _itemRepository;
        private readonly ILogger _logger;

        public DeviceAlarmStateManager(IAlarmStatisticsRepository alarmStatisticsRepository, IServersAlarmStatesUpdater serverController, IItemRepository itemRepository,
            ILogger logger)
        {
            _alarmStatisticsRepository = alarmStatisticsRepository ?? throw new ArgumentNullException(nameof(alarmStatisticsRepository));
            _serverController = serverController ?? throw new ArgumentNullException(nameof(serverController));
            _itemRepository = itemRepository ?? throw new ArgumentNullException(nameof(itemRepository));
            _logger = logger;
        }

        public int UserInc
        {
            get
            {
                return _userInc;             
            }
            set
            {
                // Unchanged and negative values are ignored. For example, 0→1 starts the worker,
                // 1→2 only stores the count, and 2→0 calls Close while this lock is held.
                lock (_userIncLock)
                {
                    if (_userInc != value)
                    {
                        if (value >= 0)
                        {
                            _userInc = value;

                            if (_userInc == 0)
                            {
                                Close();
                            }
                            else if (value == 1 && _workerThread == null)
                            {
                                // The flag is reset before the thread starts, so a stop left over
                                // from an earlier Close does not end the new loop at once.
                                _closeThread = false;
                                _workerThread = new Thread(WorkerThreadFunc, ThreadConstants.DefaultThreadStackSize) { Name = $"DeviceStateManagement {nameof(_workerThread)}" };
                                _workerThread.Start();
                            }
                        }
                    }
                }
            }
        }

        public void Close()
        {
            if (_workerThread != null)
            {
                _closeThread = true;
                // Join blocks the caller until the worker finishes its current pass and its sleep,
                // which can take about three seconds.
                _workerThread.Join();
                _workerThread = null;
            }
        }

        public void WorkerThreadFunc()
        {
            // State number 1 counts as new, and numbers 2 through 10, strictly between the two
            // constants, count as manifest. Number 11 and higher are not counted.
            const int _newAlarmStateId = 1;
            const int _closedAlarmStateId = 11;

            try
            {
                var errorDescribed = false;
                while (!_closeThread)
                {
                    try
                    {
                        // Statistics are keyed by a tuple whose first item is used as the device
                        // id, so keys that share that item are summed into one device.
                        var stats = _alarmStatisticsRepository.Statistics;
                        var devicestates = new Dictionary<Guid, (int newcount, int manifestcount)>();

                        foreach (var stat in stats)
                        {
                            if (stat.Value?.Statistics != null)
                            {
                                var currentSatistics = stat.Value.Statistics.ToList();
                                // Example: State entries {1:2, 3:4, 11:5} give newcount 2 and
                                // manifestcount 4. Entries of any other type are skipped.
                                var newcount = currentSatistics.Where(s => s.Number == _newAlarmStateId && s.Type == StatisticType.State).Sum(s => s.Value);
                                var manifestcount = currentSatistics.Where(s => s.Number > _newAlarmStateId && s.Number < _closedAlarmStateId && s.Type == StatisticType.State).Sum(s => s.Value);

                                var deviceID = stat.Key.Item1;
                                // When an earlier key had the same device id, the counts add up,
                                // so (2,4) followed by (1,0) becomes (3,4).
                                if (devicestates.TryGetValue(deviceID, out (int, int) val))
                                    devicestates[deviceID] = (val.Item1 + newcount, val.Item2 + manifestcount);
                                else
                                    devicestates[deviceID] = (newcount, manifestcount);
                            }
                        }

                        // Each device with non-null statistics gets a state, even when both of its
                        // counts are zero.
                        var result = devicestates.Select(kv => new DeviceAlarmState(kv.Key, kv.Value.newcount, kv.Value.manifestcount)).ToList();

                        _itemRepository.SetItemAlarmStates(result);
                        _serverController.SetAlarmStates(result);

                        // Reset after a successful pass so the next failure is logged again. A run
                        // of consecutive failures is logged only once.
                        errorDescribed = false;
                    }
                    catch (Exception ex)
                    {
                        if (!errorDescribed)
                        {
                            var errorString = ex.Message;
                            // When there is an inner exception, its message replaces the outer one
                            // in the log text. The full exception still goes to the logger.
                            if (ex.InnerException != null)
                                errorString = ex.InnerException.Message;

                            _logger.LogError(ex, "Error reading device alarm state: {ErrorMessage}", errorString);
                            errorDescribed = true;
                        }
                    }

                    // The sleep is outside the inner try, so a failed pass still waits three
                    // seconds before it retries.
                    Thread.Sleep(3000);                    
                }
            }
            catch (Exception outerEx)
            {
                var errorString = outerEx.Message;
                if (outerEx.InnerException != null)
                    errorString = outerEx.InnerException.Message;

                // An exception that reaches this handler ends the loop, and the thread exits after
                // logging it.
                _logger.LogError(outerEx, "Error in device alarm state manager main loop with message: {ErrorMessage}", errorString);
            }
        }
    }
}
