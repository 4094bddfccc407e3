/*
 * Periodically turns the cached alarm statistics into per-device counts of new and in-progress
 * alarms and pushes them to the item status and the server controller. A background thread does
 * the work while UserInc is above zero: setting it to 1 starts the thread, and setting it to 0
 * stops it. Each pass sleeps three seconds. A failing pass is logged once, and logging resumes
 * only after a later pass succeeds. DeviceAlarmState is the read-only record sent for each device.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using VideoOS.Event.Server.Communication;
using VideoOS.Event.Server.Items;
using VideoOS.Central.Util;
using VideoOS.Event.Server.WebService.Alarm;
using VideoOS.Event.Server.Utils;

namespace VideoOS.Event.Server.Alarm
{
    using Loggers = VideoOS.Event.Server.Utils.Loggers;
    public class DeviceAlarmStateManager
    {
        private Thread _workerThread;
        /// <summary>
        /// Volatile so the worker thread sees the stop request set by Close without taking a lock.
        /// </summary>
        private volatile bool _closeThread;
        /// <summary>
        /// Number of users; it is only changed through the setter below, under _userIncLock.
        /// </summary>
        private int _userInc;
        private readonly object _userIncLock = new object();
        private Server _server;
        private AlarmStatisticsCache _statisticsCache;

        public DeviceAlarmStateManager(Server server, AlarmStatisticsCache statisticsCache)
        {
            _server = server;
            _statisticsCache = statisticsCache;
        }

        public int UserInc
        {
            get
            {
                return _userInc;
            }

            set
            {
                lock (_userIncLock)
                {
                    // Negative values and unchanged values are ignored. Only a value of exactly 1
                    // with no running thread starts one, and 0 stops it; other changes only store
                    // the count.
                    if (_userInc != value && value >= 0)
                    {
                        _userInc = value;

                        if (_userInc == 0)
                        {
                            // Close blocks until the worker finishes its current pass and sleep,
                            // so this setter can take about three seconds while holding the lock.
                            Close();
                        }
                        else if (value == 1 && _workerThread == null)
                        {
                            _closeThread = false;
                            _workerThread = new Thread(WorkerThreadFunc, ThreadConstants.DefaultThreadStackSize)
                            {
                                Name = "DeviceStateManagement _workerThread"
                            };
                            _workerThread.Start();
                        }
                    }
                }
            }
        }

        public void Close()
        {
            if (_workerThread != null)
            {
                // The loop checks this flag once per pass; Join then waits for that pass and its
                // sleep to end before the thread reference is cleared.
                _closeThread = true;
                _workerThread.Join();
                _workerThread = null;
            }
        }

        public void WorkerThreadFunc()
        {
            try
            {
                // These are fetched once. If either throws, the outer catch logs it and the thread
                // ends for good.
                var itemStatus = _server.GetItemStatus();
                var serverController = _server.getServerController();
                bool errorReported = false;

                while (!_closeThread)
                {
                    try
                    {
                        var statistics = _statisticsCache.Statistics;

                        var deviceAlarmStates = new List<DeviceAlarmState>();
                        foreach (var deviceStatistics in statistics)
                        {
                            if (deviceStatistics.Value != null && deviceStatistics.Value.Statistics != null)
                            {
                                // Example: State statistics Number 1 = 3, Number 4 = 2 and Number
                                // 11 = 5 give New = 3 and InProgress = 2. Number 11 falls outside
                                // 2–10 and is not counted, and statistics of other types are
                                // ignored.
                                int newAlarms = deviceStatistics.Value.Statistics.Where(statistic => statistic.Number == 1 && statistic.Type == StatisticType.State).Sum(statistic => statistic.Value);
                                int inProgressAlarms = deviceStatistics.Value.Statistics.Where(statistic => statistic.Number > 1 && statistic.Number < 11 && statistic.Type == StatisticType.State).Sum(statistic => statistic.Value);
                                deviceAlarmStates.Add(new DeviceAlarmState(deviceStatistics.Key, newAlarms, inProgressAlarms));
                            }
                        }

                        itemStatus.SetItemAlarmStates(deviceAlarmStates);
                        serverController.SetAlarmStates(deviceAlarmStates);
                        // Reset after a good pass so that the next failure is logged again.
                        errorReported = false;
                    }
                    catch (Exception e)
                    {
                        if (!errorReported)
                        {
                            var message = e.Message;
                            // When there is an inner exception, its message replaces the outer
                            // message in the log text.
                            if (e.InnerException != null) message = e.InnerException.Message;
                            Loggers.Log.Error(nameof(DeviceAlarmStateManager), string.Format(CultureInfo.InvariantCulture, "Error reading device alarm state: {0}", message), e);
                            errorReported = true;
                        }
                    }

                    Thread.Sleep(3 * 1000); //Sleep 3s
                }
            }
            catch (Exception e)
            {
                var message = e.Message;
                if (e.InnerException != null) message = e.InnerException.Message;
                Loggers.Log.Error(nameof(DeviceAlarmStateManager), string.Format(CultureInfo.InvariantCulture, "Error in device alarm state manager main loop with message: {0}", message), e);
            }
        }
    }

    public class DeviceAlarmState
    {
        private int _newAlarms;
        private int _inProgress;
        private Guid _id;

        public DeviceAlarmState(Guid id, int newAlarms, int inProgress)
        {
            _newAlarms = newAlarms;
            _inProgress = inProgress;
            _id = id;
        }

        public int New
        {
            get
            {
                return _newAlarms;
            }
        }

        public int InProgress
        {
            get
            {
                return _inProgress;
            }
        }

        public Guid Id
        {
            get
            {
                return _id;
            }
        }
    }
}
