/*
 * Runs in the Smart Client as a background plug-in that polls every event server for new alarms
 * and alarm statistics and raises events for them. Init starts one background thread per event
 * server, but only when the alarm feature is licensed and the user has read access on the current
 * site. While at least one notifier is registered, each thread caches its server's alarm
 * priorities and fetches, every three seconds, the alarm lines newer than the last timestamp seen,
 * plus statistics. It also reports connection loss and recovery to the shared offline message
 * manager, and GetPriorityIdFromAlarm maps an alarm to a cached priority id.
 */
using System;
using System.Threading;
using System.Collections.Generic;
using VideoOS.Event.PlatformPlugin.Client.AlarmView;
using VideoOS.Event.PlatformPlugin.Shared;
using VideoOS.Platform;
using VideoOS.Platform.Background;
using VideoOS.Platform.Proxy.Alarm;

namespace VideoOS.Event.PlatformPlugin.Client.Notify
{
    internal class AlarmNotifyManager : BackgroundPlugin
    {
        /// <summary>
        /// Maximum number of alarm lines requested from one server in a single poll.
        /// </summary>
        private const int _lineCountToGet = 1000;
        private List<Thread> _serverThreads = new List<Thread>();
        /// <summary>
        /// Set by Close and read by every server thread between steps and during each 100 ms wait;
        /// volatile so the threads see the change without locking.
        /// </summary>
        private volatile bool _stop;
        /// <summary>
        /// True while _activeNotifiers is non-empty; server threads skip fetching while it is false
        /// but keep looping.
        /// </summary>
        private volatile bool _active;
        private object _activeNotifiersLock = new object();
        private object _priorityLock = new object();
        /// <summary>
        /// Notifiers are kept only as objects to count them and reject duplicates; nothing is
        /// called on them here.
        /// </summary>
        private List<object> _activeNotifiers = new List<object>();
        private SoundNotify _soundNotify;
        private AlarmDRARIVELNotify _alarmDRARIVELNotify;
        private ConfigurationClientManager _configurationClientManager;
        /// <summary>
        /// Written by server threads, one entry per server that is replaced each time a thread
        /// restarts, and read by GetPriorityIdFromAlarm, always under _priorityLock.
        /// </summary>
        private Dictionary<ServerId, ConfigurationClient.AlarmPriority[]> _priorityDictionary = new Dictionary<ServerId, ConfigurationClient.AlarmPriority[]>();
        private EventServerOfflineMessageManager _eventServerOfflineMessageManager;

        public override Guid Id
        {
            get { return new Guid("D7E7FDFF-2873-4D1B-A11A-2B006412E02D"); }
        }

        public override string Name
        {
            get { return "Alarm notify background plug-in"; }
        }

        public override List<EnvironmentType> TargetEnvironments
        {
            get { return new List<EnvironmentType> { EnvironmentType.SmartClient }; }
        }

        internal AlarmNotifyManager()
        {
        }

        public override void Init()
        {
            _stop = false;
            _soundNotify = new SoundNotify(this);
            _alarmDRARIVELNotify = new AlarmDRARIVELNotify(this);
            _eventServerOfflineMessageManager = new EventServerOfflineMessageManager();
            // Without the licensed feature or read access no server threads start, so no alarm or
            // statistics events are raised, although the notify helpers are still constructed and
            // closed.
            if (EnvironmentManager.Instance.SystemLicense.IsFeatureEnabled("ManageAlarms") == true && AlarmPluginDefinition.HasReadAccess(EnvironmentManager.Instance.CurrentSite.ServerId))
            {
                _configurationClientManager = new ConfigurationClientManager();
                _soundNotify.Init();
                _alarmDRARIVELNotify.Init();
                ServerReceiver serverReceiver = new ServerReceiver();
                List<Item> eventServers = serverReceiver.ServersWithEventServer(3);
                foreach (Item eventServer in eventServers)
                {
                    Thread thread = new Thread(ServerThreadFunction);
                    // The new thread takes the caller's UI culture, so any text it builds from
                    // resources is in the client's language.
                    thread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
                    thread.Name = "AlarmNotifyManager ServerThread: " + eventServer.FQID.ServerId.ServerHostname;
                    // Background threads do not keep the process alive.
                    thread.IsBackground = true;
                    // One configuration client manager and one offline message manager are shared
                    // by all threads; the tuple bundles them because the thread start takes a
                    // single object.
                    thread.Start(new Tuple<Item, ConfigurationClientManager, EventServerOfflineMessageManager>(eventServer, _configurationClientManager, _eventServerOfflineMessageManager));
                    _serverThreads.Add(thread);
                }
            }
        }

        public override void Close()
        {
            // Threads check this flag every 100 ms while waiting between polls, so they end soon
            // after; the thread list below is cleared without waiting for them.
            _stop = true;

            if (_soundNotify != null)
                _soundNotify.Close();
            if (_alarmDRARIVELNotify != null)
                _alarmDRARIVELNotify.Close();

            if (_configurationClientManager != null)
                _configurationClientManager.Close();

            _serverThreads.Clear();
            _eventServerOfflineMessageManager.Close();
        }

        internal void RegisterNotifyer(object notifyer)
        {
            lock (_activeNotifiersLock)
            {
                // A notifier registered twice is stored once, so a single UnRegisterNotifyer
                // removes it.
                if (!_activeNotifiers.Contains(notifyer))
                {
                    _activeNotifiers.Add(notifyer);
                    _active = true;
                }
            }
        }

        internal void UnRegisterNotifyer(object notifyer)
        {
            lock (_activeNotifiersLock)
            {
                if (_activeNotifiers.Contains(notifyer))
                {
                    _activeNotifiers.Remove(notifyer);
                    // Polling stops only when the last registered notifier is removed;
                    // unregistering an unknown object changes nothing.
                    if (_activeNotifiers.Count == 0)
                        _active = false;
                }
            }
        }

        private void ServerThreadFunction(object parameterObject)
        {
            // A parameter of any other type makes the thread return at once without polling.
            Tuple<Item, ConfigurationClientManager, EventServerOfflineMessageManager> parameterObjectAsTuple = parameterObject as Tuple<Item, ConfigurationClientManager, EventServerOfflineMessageManager>;
            if (parameterObjectAsTuple != null)
            {
                while (!_stop)
                {
                    try
                    {
                        // The server's priority table is refreshed each time the outer loop
                        // starts, under the lock shared with GetPriorityIdFromAlarm; if the
                        // configuration call throws, the catch below waits three seconds and tries
                        // again.
                        lock (_priorityLock)
                        {
                            IConfigurationClient configurationClient = parameterObjectAsTuple.Item2.GetConfigurationClient(parameterObjectAsTuple.Item1.FQID.ServerId);
                            _priorityDictionary[parameterObjectAsTuple.Item1.FQID.ServerId] = configurationClient.GetAlarmDataSettings().Priorities;
                        }

                        // Starting from DateTime.MinValue means the first fetch returns whatever
                        // existing alarm lines the server gives, up to _lineCountToGet.
                        DateTime lastAlarmTimeStamp = DateTime.MinValue;

                        AlarmCommandClientManager alarmCommandClientManager = new AlarmCommandClientManager();
                        IAlarmClient alarmClient = null;

                        AlarmFilter alarmFilter = new AlarmFilter();
                        EventTypeManager eventTypeManager = new EventTypeManager();
                        eventTypeManager.Init(parameterObjectAsTuple.Item1.FQID.ServerId);

                        int? serverVersion = ServerReceiver.GetEventServerVersion(parameterObjectAsTuple.Item1.FQID.ServerId);
                        // Falls back to 1 when the event server version cannot be read.
                        int aServerVersion = 1;
                        if (serverVersion.HasValue)
                        {
                            aServerVersion = serverVersion.Value;
                        }

                        // Marks the first successful poll after a start or restart; see the checks
                        // further down.
                        bool first = true;
                        while (!_stop)
                        {
                            // With no notifiers registered the thread only sleeps, so an offline
                            // server is neither detected nor reported during that time.
                            if (_active)
                            {
                                // The client is created once per outer-loop pass and then reused;
                                // a failure here marks the server offline and is retried on the
                                // next three-second cycle.
                                if (alarmClient == null)
                                {
                                    try
                                    {
                                        alarmClient = alarmCommandClientManager.GetAlarmCommandClient(parameterObjectAsTuple.Item1.FQID.ServerId);
                                    }
                                    catch (Exception ex)
                                    {
                                        alarmClient = null;
                                        EnvironmentManager.Instance.Log("NotifyManager", true, "ServerThreadFunction", "Failed to get AlarmCommandClient: " + ex.Message);
                                        parameterObjectAsTuple.Item3.EventServerIsOffline(parameterObjectAsTuple.Item1);
                                    }
                                }



                                if (alarmClient != null)
                                {
                                    List<Condition> alarmConditions = new List<Condition>();
                                    Condition alarmCondition = new Condition();
                                    alarmCondition.Target = Target.Timestamp;
                                    alarmCondition.Operator = Operator.GreaterThan;
                                    // Only lines strictly newer than the newest timestamp seen are
                                    // requested: after lines stamped T1 and T2 with T1 < T2, the
                                    // next poll asks for Timestamp > T2, so a line already
                                    // received is not reported again.
                                    alarmCondition.Value = lastAlarmTimeStamp;
                                    alarmConditions.Add(alarmCondition);
                                    alarmFilter.Conditions = alarmConditions.ToArray();

                                    AlarmLine[] alarmLines;
                                    Statistic[] statistics;
                                    try
                                    {
                                        alarmLines = alarmClient.GetAlarmLines(0, _lineCountToGet, alarmFilter);
                                        // Leaves the inner loop right after a possibly slow call
                                        // if Close ran meanwhile; the outer loop then ends too.
                                        if (_stop)
                                            break;

                                        statistics = alarmClient.GetStatistics();
                                        // Reaching here means both calls succeeded, which clears
                                        // any offline entry for this server.
                                        parameterObjectAsTuple.Item3.EventServerIsOnline(parameterObjectAsTuple.Item1);
                                    }
                                    catch (Exception ex)
                                    {
                                        // Both results are dropped after a failure, so neither
                                        // event fires in this cycle.
                                        alarmLines = null;
                                        statistics = null;
                                        EnvironmentManager.Instance.Log("NotifyManager", true, "ServerThreadFunction", "Failed to get Alarm lines or statistics: " + ex.Message);
                                        parameterObjectAsTuple.Item3.EventServerIsOffline(parameterObjectAsTuple.Item1);
                                    }

                                    if (alarmLines != null && alarmLines.Length > 0)
                                    {
                                        List<ObservableAlarm> observableAlarms = new List<ObservableAlarm>();
                                        foreach (AlarmLine alarmLine in alarmLines)
                                        {
                                            if (alarmLine.Timestamp > lastAlarmTimeStamp)
                                                lastAlarmTimeStamp = alarmLine.Timestamp;
                                            observableAlarms.Add(new ObservableAlarm(alarmLine, eventTypeManager, parameterObjectAsTuple.Item1, aServerVersion));
                                        }
                                        // The first non-empty batch after a start only advances
                                        // lastAlarmTimeStamp and is not raised, so existing alarms
                                        // are not announced as new; later batches are raised.
                                        if (first == false)
                                            OnAlarmsReceived(observableAlarms.ToArray());
                                        else
                                            first = false;
                                    }
                                    if (statistics != null)
                                    {
                                        // If the first batch of lines already cleared first,
                                        // statistics from that same poll are raised; if no lines
                                        // came, the first statistics are skipped instead.
                                        if (first == false)
                                            OnStatisticsReceived(parameterObjectAsTuple.Item1.FQID.ServerId, statistics);
                                        else
                                            first = false;
                                    }
                                }
                            }

                            // Thirty sleeps of 100 ms give a poll about every three seconds while
                            // still checking _stop ten times a second.
                            for (int i = 0; i < 30; i++)
                            {
                                if (_stop)
                                    break;
                                Thread.Sleep(100);
                            }
                        }
                    }
                    catch
                    {
                        // Any other failure restarts the whole setup after the same three-second
                        // wait, which resets the timestamp and the first flag.
                        for (int i = 0; i < 30; i++)
                        {
                            if (_stop)
                                break;
                            Thread.Sleep(100);
                        }
                    }
                }
            }
        }

        public delegate void AlarmsReceivedHandler(object sender, AlarmsReceivedArgs args);

        public event AlarmsReceivedHandler AlarmsReceivedEvent;

        /// <summary>
        /// Handlers run on the server thread that polled, not on the UI thread.
        /// </summary>
        private void OnAlarmsReceived(ObservableAlarm[] alarms)
        {
            if (AlarmsReceivedEvent != null)
            {
                AlarmsReceivedEvent(this, new AlarmsReceivedArgs(alarms));
            }
        }

        public delegate void StatisticsReceivedHandler(object sender, StatisticsReceivedArgs args);

        public event StatisticsReceivedHandler StatisticsReceivedEvent;

        private void OnStatisticsReceived(ServerId serverId, Statistic[] statistics)
        {
            if (StatisticsReceivedEvent != null)
            {
                StatisticsReceivedEvent(this, new StatisticsReceivedArgs(serverId, statistics));
            }
        }

        /// <summary>
        /// Returns the id of the configured priority whose number and name both equal the alarm's;
        /// Guid.Empty when the server's priorities are not cached yet, the alarm has no line, or
        /// nothing matches.
        /// </summary>
        public Guid GetPriorityIdFromAlarm(ObservableAlarm alarm)
        {
            lock (_priorityLock)
            {
                if (_priorityDictionary.ContainsKey(alarm.ServerId))
                {
                    ConfigurationClient.AlarmPriority[] priorities = _priorityDictionary[alarm.ServerId];
                    foreach (ConfigurationClient.AlarmPriority priority in priorities)
                    {
                        if (alarm.AlarmLine != null)
                        {
                            if (priority.Number.Equals((int)alarm.AlarmLine.Priority) && priority.Name.Equals(alarm.AlarmLine.PriorityName))
                            {
                                return priority.Id;
                            }
                        }
                    }
                }
            }
            return Guid.Empty;
        }
    }
}
