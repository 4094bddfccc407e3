/*
 * Runs as a Smart Client background plug-in that polls each event server for alarm lines and
 * statistics, each server on its own background thread. It republishes the results as events,
 * sound notifications and desktop toast notifications. Init checks the licence and read access,
 * then starts the threads. Each thread does work only while at least one notifier is registered:
 * it refreshes that server's priority table every 30 seconds and fetches new alarms about every 3
 * seconds. The priority table is shared between threads under a ReaderWriterLock and decides sound
 * repetition and which alarms may raise toasts. Close sets the stop flag the threads poll and
 * tears down the notifiers, clients and message receiver.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Xml;
using VideoOS.EventServer.AlarmPlugin.Shared.Enums;
using VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmSettings;
using VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmView;
using VideoOS.EventServer.Communication;
using VideoOS.EventServer.Communication.AlarmClient;
using VideoOS.EventServer.Communication.Configuration;
using VideoOS.Platform;
using VideoOS.Platform.Background;
using VideoOS.Platform.Data;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.Proxy.Alarm;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.Notify
{
    /// <summary>
    /// Targets only the Smart Client environment, as TargetEnvironments returns a single-entry
    /// list; Id returns the same fixed GUID on every call.
    /// </summary>
    public class AlarmNotifyManager : BackgroundPlugin
    {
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
            get { return new List<EnvironmentType> {EnvironmentType.SmartClient}; }
        }

        /// <summary>
        /// Assigned in Init, so it is null until Init has run; Close checks for that.
        /// </summary>
        public ISoundNotify SoundNotify { get; private set; }

        /// <summary>
        /// Upper bound on alarm lines requested per poll, used by both the LocalId-filter path and
        /// the session path.
        /// </summary>
        private const int _lineCountToGet = 1000;
        /// <summary>
        /// Set by Close and checked by every server thread between 100 ms sleeps and between remote
        /// calls; volatile so the threads see the change without taking a lock.
        /// </summary>
        private volatile bool _stop;
        /// <summary>
        /// True while at least one notifier is registered; while false, server threads skip
        /// connecting and fetching but keep looping and sleeping.
        /// </summary>
        private volatile bool _active;
        private readonly List<Thread> _serverThreads = new List<Thread>();

        private readonly object _activeNotifiersLock = new object();
        /// <summary>
        /// Registered notifier objects; RegisterNotifier rejects duplicates, so a single Remove in
        /// UnRegisterNotifier fully drops a notifier.
        /// </summary>
        private readonly List<object> _activeNotifiers = new List<object>();

        private AlarmDRARIVELNotify _alarmDRARIVELNotify;
        private ConfigurationClientManager _configurationClientManager;

        public delegate void AlarmsReceivedHandler(object sender, AlarmsReceivedArgs args);
        public event AlarmsReceivedHandler AlarmsReceivedEvent;
        public delegate void StatisticsReceivedHandler(object sender, AlarmView.StatisticsReceivedArgs args);
        public event StatisticsReceivedHandler StatisticsReceivedEvent;

        // Controls whether client desktop notifications are displayed for new alarms.
        // A new alarm is only a candidate for further processing when its priority is mapped in the dictionary.
        private readonly Dictionary<Item, Dictionary<Guid, AlarmPriority>> _alarmPriorities = new Dictionary<Item, Dictionary<Guid, AlarmPriority>>();
        /// <summary>
        /// Every acquire passes a timeout of -1, which waits without limit for the lock.
        /// </summary>
        private readonly ReaderWriterLock _alarmPrioritiesLock = new ReaderWriterLock();

        /// <summary>
        /// Key passed to GetSmartClientProfileSetting when the desktop-notification setting is
        /// resolved.
        /// </summary>
        internal const int AlarmManagerEnableDesktopNotificationsSettingKey = 10000;
        private object _displayAlarmDesktopNotificationsLock = new object();
        /// <summary>
        /// Cached result of DisplayAlarmDesktopNotifications; null means not yet read or reset by
        /// OptionChangedReceived, so the next toast check reads configuration again.
        /// </summary>
        private bool? _displayAlarmDesktopNotifications;

        /// <summary>
        /// Token returned by RegisterReceiver, kept so Close can unregister the same receiver.
        /// </summary>
        private object _messageObject;
        private EventServerOfflineMessageManager _eventServerOfflineMessageManager;
        internal AlarmNotifyManager()
        {
            
        }
            
        
        /// <summary>
        /// Receiver registration, SoundNotify, the DRARIVEL notifier and the offline message
        /// manager are created whether or not the feature is available. Close uses the offline
        /// manager without a null check, so Init must run before Close.
        /// </summary>
        public override void Init()
        {
            _stop = false;
            // True only when the AlarmManager licence feature is enabled and global read access
            // exists; otherwise no clients or server threads are created.
            bool smartClient = EnvironmentManager.Instance.SystemLicense.IsFeatureEnabled(Feature.AlarmManager.ToString())
                     && AlarmPluginDefinition.HasReadAccessGlobal();

            _messageObject = EnvironmentManager.Instance.RegisterReceiver(OptionChangedReceived,
                new MessageIdFilter("AlarmSettingsPanelPlugin.PropertiesUpdated"));

            // SoundNotify resolves priority GUIDs through the shared priority table, via
            // GetValueFromAlarmPriority with Guid as the result type.
            SoundNotify = new SoundNotify
            {
                GetPriorityIdFromAlarm = GetValueFromAlarmPriority<Guid>
            };
            _alarmDRARIVELNotify = new AlarmDRARIVELNotify(this);
            _eventServerOfflineMessageManager = new EventServerOfflineMessageManager();


            if (smartClient)
            {
                _configurationClientManager = new ConfigurationClientManager();

                // Subscribing before SoundNotify.Init means any option change SoundNotify raises
                // during its Init already reaches RegisterSoundNotifier.
                SoundNotify.OnOptionChangedReceived += OnSoundNotifyOptionChangedReceived;
                
                SoundNotify.Init();
                _alarmDRARIVELNotify.Init();

                ServerReceiver serverReceiver = new ServerReceiver();
                // One thread is started per server item returned; each thread owns that server's
                // polling loop until _stop is set.
                foreach (Item serverItem in serverReceiver.ServersWithEventServer(3))
                {
                    // Background threads do not keep the process alive; each copies the caller's
                    // UI culture so text it produces matches the client's language.
                    Thread thread = new Thread(ServerThreadFunction)
                    {
                        CurrentUICulture = Thread.CurrentThread.CurrentUICulture, Name = "AlarmNotifyManager ServerThread: " + serverItem.FQID.ServerId.ServerHostname, IsBackground = true
                    };
                    // All threads share the same configuration client manager and offline message
                    // manager instances, passed in a tuple because the thread start method takes a
                    // single object.
                    thread.Start(new Tuple<Item, ConfigurationClientManager, EventServerOfflineMessageManager>(serverItem, _configurationClientManager, _eventServerOfflineMessageManager));
                    _serverThreads.Add(thread);
                }
            }
        }

        /// <summary>
        /// Setting _stop first lets server threads leave within about 100 ms of their next check;
        /// the thread list is only cleared, not waited on.
        /// </summary>
        public override void Close()
        {
            _stop = true;
            // Unregister sound notifier and SoundNotify events
            if (SoundNotify != null)
            {
                SoundNotify.Close();
                SoundNotify.OnOptionChangedReceived -= OnSoundNotifyOptionChangedReceived;
                // Dropping the sound notifier can clear _active, so threads stop fetching even
                // before they observe _stop.
                UnRegisterNotifier(SoundNotify);
            }

            // Close DRARIVEL notifier
            if (_alarmDRARIVELNotify != null)
            {
                _alarmDRARIVELNotify.Close();
            }

            // Close configuration client
            if (_configurationClientManager != null)
            {
                _configurationClientManager.Close();
            }

            // Unregister messages receiver
            if (_messageObject != null)
            {
                EnvironmentManager.Instance.UnRegisterReceiver(_messageObject);
            }

            _serverThreads.Clear();
            _eventServerOfflineMessageManager.Close();
        }

        /// <summary>
        /// Adding a notifier sets _active, so server threads start connecting and fetching on their
        /// next cycle.
        /// </summary>
        internal void RegisterNotifier(object notifier)
        {
            lock (_activeNotifiersLock)
            {
                if (!_activeNotifiers.Contains(notifier))
                {
                    _activeNotifiers.Add(notifier);
                    _active = true;
                }
            }
        }

        /// <summary>
        /// Removing an unknown notifier changes nothing; _active is cleared only when the list
        /// becomes empty. For example, with SoundNotify and one other notifier registered, removing
        /// SoundNotify keeps fetching alive.
        /// </summary>
        internal void UnRegisterNotifier(object notifier)
        {
            lock (_activeNotifiersLock)
            {
                _activeNotifiers.Remove(notifier);
                if (_activeNotifiers.Count == 0)
                {
                    _active = false;
                }
            }
        }

        /// <summary>
        /// MustNotify from SoundNotify's option change decides whether the sound notifier keeps the
        /// fetch loops active.
        /// </summary>
        private void OnSoundNotifyOptionChangedReceived(object sender, OptionChangedReceivedEventArgs e)
        {
            RegisterSoundNotifier(e.MustNotify);
        }

        private void RegisterSoundNotifier(bool mustNotify)
        {
            if (mustNotify)
            {
                RegisterNotifier(SoundNotify);                
            }
            else
            {                
                UnRegisterNotifier(SoundNotify);                
            }
        }

        /// <summary>
        /// Per-server polling loop. The outer loop rebuilds clients, version and fetch state
        /// whenever an exception escapes the inner loop, after a pause of about 3 s. The inner loop
        /// reconnects any client that is still null at the start of each active cycle.
        /// </summary>
        private void ServerThreadFunction(object parameterObject)
        {
            Tuple<Item, ConfigurationClientManager, EventServerOfflineMessageManager> parameters = parameterObject as Tuple<Item, ConfigurationClientManager, EventServerOfflineMessageManager>;
            if (parameters == null)
                return;
            Item serverItem = parameters.Item1;
            ConfigurationClientManager configurationClientManager = parameters.Item2;
            EventServerOfflineMessageManager eventServerOfflineMessageManager = parameters.Item3;
            // Starts with no conditions or orders; the session path sends it as is, while the old
            // path overwrites Conditions on every call.
            AlarmFilter filter = new AlarmFilter
            {
                Conditions = new List<Condition>().ToArray(),
                Orders = new List<OrderBy>().ToArray()
            };

            EventTypeManager eventTypeManager = new EventTypeManager();
            eventTypeManager.Init(serverItem.FQID.ServerId);

            // MinValue makes the first active cycle refresh priorities at once.
            DateTime updatePriorityTimestamp = DateTime.MinValue;

            while (!_stop)
            {
                try
                {
                    // Per-connection state, reset whenever the outer loop restarts. -1 lets the
                    // first LocalId filter (greater than -1) match any line; first suppresses
                    // publishing of the initial backlog; an empty session id forces a new session.
                    int lastAlarmLocalId = -1;
                    AlarmCommandClientManager fullClientAlarmManager = new AlarmCommandClientManager();
                    AlarmClient alarmClient = null;
                    ConfigurationClient configurationClient = null;
                    // Read once per outer-loop iteration; its major version picks the fetch path
                    // for every cycle until the next restart.
                    var serverVersion = ServerReceiver.GetEventServerVersion2(serverItem.FQID.ServerId);
                    bool first = true;
                    Guid alarmFetchSessionId = Guid.Empty;

                    while (!_stop)
                    {
                        if (_active)
                        {
                            if (alarmClient == null)
                            {
                                try
                                {
                                    alarmClient = fullClientAlarmManager.GetAlarmCommandClient(serverItem.FQID.ServerId);
                                }
                                catch (Exception ex)
                                {
                                    alarmClient = null;
                                    EnvironmentManager.Instance.Log("AlarmNotifyManager", true, "ServerThreadFunction", "Failed to get AlarmCommandClient: " + ex.Message, null);
                                    // The failure marks the server offline and leaves the client
                                    // null, so the next active cycle tries again.
                                    eventServerOfflineMessageManager.EventServerIsOffline(serverItem);
                                }
                            }
                            if (configurationClient == null)
                            {
                                try
                                {
                                    configurationClient = configurationClientManager.GetConfigurationClient(serverItem.FQID.ServerId);
                                }
                                catch (Exception ex)
                                {
                                    configurationClient = null;
                                    EnvironmentManager.Instance.Log("AlarmNotifyManager", true, "ServerThreadFunction", "Failed to get ConfigurationCommandClient: " + ex.Message, null);
                                    eventServerOfflineMessageManager.EventServerIsOffline(serverItem);
                                }
                            }

                            // Refreshes when at least 30 s have passed: with the last refresh at
                            // t=0, a cycle at t=29 skips it and a cycle at t=30 runs it.
                            if (DateTime.UtcNow.AddSeconds(-30) >= updatePriorityTimestamp)
                            {
                                UpdateAlarmPriorities(serverItem, configurationClient);
                                updatePriorityTimestamp = DateTime.UtcNow;
                            }

                            // Major version 3 or higher uses server-side fetch sessions; 2 or
                            // lower uses the LocalId filter path.
                            if (serverVersion.Major > 2)
                            {
                                FetchDataAndUpdate(ref first, ref lastAlarmLocalId, ref alarmFetchSessionId, alarmClient, filter, parameters, eventTypeManager, serverVersion);
                            }
                            else
                            {
                                FetchDataAndUpdateOld(ref first, ref lastAlarmLocalId, alarmClient, filter, parameters, eventTypeManager, serverVersion);
                            }
                        }

                        // Sleeps 30 × 100 ms, about 3 s between cycles, checking _stop every 100
                        // ms; on stop it drops this server's priority entry before returning.
                        for (int i = 0; i < 30; i++)
                        {
                            if (_stop)
                            {
                                RemoveServerAlarmPriority(serverItem);

                                return;
                            }
                            Thread.Sleep(100);
                        }
                    }
                }
                catch
                {
                    // Same 3 s pause after an exception, after which the outer loop reconnects
                    // with fresh state.
                    for (int i = 0; i < 30; i++)
                    {
                        if (_stop)
                        {
                            RemoveServerAlarmPriority(serverItem);
                            return;
                        }
                        Thread.Sleep(100);
                    }
                }
            }
            // Reached only when a while condition sees _stop; the exits inside the sleep loops
            // return before this line.
            eventTypeManager.Close();
        }

        /// <summary>
        /// Fetches up to 1000 lines with LocalId above the last one seen, plus statistics, and
        /// publishes them once the initial backlog has been consumed.
        /// </summary>
        private void FetchDataAndUpdateOld(ref bool first, ref int lastAlarmLocalId, AlarmClient client, AlarmFilter filter, Tuple<Item, ConfigurationClientManager, EventServerOfflineMessageManager> parameters, EventTypeManager eventTypeManager, Version serverVersion)
        {
            if (client != null)
            {
                List<Condition> conditions = new List<Condition>();
                // For example, with lastAlarmLocalId 57 the request asks only for lines with
                // LocalId greater than 57.
                Condition condition = new Condition {Target = Target.LocalId, Operator = Operator.GreaterThan, Value = lastAlarmLocalId};
                conditions.Add(condition);
                filter.Conditions = conditions.ToArray();
                AlarmLine[] lines;
                Statistic[] statistics;
                try
                {
                    lines = client.GetAlarmLines(0, _lineCountToGet, filter);
                    // Checking _stop between the two remote calls skips the statistics call once
                    // Close has been called.
                    if (_stop)
                        return;

                    statistics = client.GetStatistics();
                    
                    // Reaching here means both calls succeeded, so the server is reported online.
                    parameters.Item3.EventServerIsOnline(parameters.Item1);
                }
                catch (Exception ex)
                {
                    lines = null;
                    statistics = null;
                    EnvironmentManager.Instance.Log("NotifyManager", true, "ServerThreadFunction", "Failed to get Alarm lines or statistics: " + ex.Message, null);
                    parameters.Item3.EventServerIsOffline(parameters.Item1);
                }
                if (lines != null && lines.Length > 0)
                {
                    List<ObservableAlarm> observableAlarms = new List<ObservableAlarm>();
                    foreach (AlarmLine line in lines)
                    {
                        if (line.LocalId > lastAlarmLocalId)
                            lastAlarmLocalId = line.LocalId;
                        observableAlarms.Add(new ObservableAlarm(line, eventTypeManager, parameters.Item1, serverVersion));
                    }
                    // The first non-empty batch is the backlog present at connect time; it only
                    // seeds lastAlarmLocalId and clears first, without raising events.
                    if (!first)
                    {
                        OnAlarmsReceived(observableAlarms);
                    }
                    else
                    {
                        first = false;
                    }
                }
                // If the first poll returned lines, they already cleared first and this poll's
                // statistics are published; if it returned none, the statistics clear first and
                // are withheld.
                if (statistics != null)
                {
                    if (!first)
                    {
                        OnStatisticsReceived(parameters.Item1.FQID.ServerId, statistics);
                    }
                    else
                    {
                        first = false;
                    }
                }
            }
        }

        /// <summary>
        /// Uses a server-side fetch session that reports inserted and updated lines since the
        /// previous call; the session id persists across cycles through the ref parameter.
        /// </summary>
        private void FetchDataAndUpdate(ref bool first, ref int lastAlarmLocalId, ref Guid alarmFetchSessionId, AlarmClient client, AlarmFilter filter, Tuple<Item, ConfigurationClientManager, EventServerOfflineMessageManager> parameters, EventTypeManager eventTypeManager, Version serverVersion)
        {
            if (alarmFetchSessionId == Guid.Empty && client != null)
            {
                // This call is outside the try below, so a failure here propagates to the thread's
                // outer catch, which resets all connection state.
                alarmFetchSessionId = client.StartAlarmLineSession(filter);
            }

            if (client != null && alarmFetchSessionId != Guid.Empty)
            {
                AlarmUpdateData updateData = null;
                Statistic[] statistics;
                try
                {
                    updateData = client.GetSessionAlarmLines(_lineCountToGet, alarmFetchSessionId);
                    if (_stop)
                        return;

                    statistics = client.GetStatistics();

                    parameters.Item3.EventServerIsOnline(parameters.Item1);
                }
                catch (System.ServiceModel.FaultException<AlarmServiceFault> fault)
                {
                    // An unknown session clears the id so the next cycle opens a new session;
                    // other faults keep the session and do not mark the server offline.
                    if (fault.Detail.ErrorReason == AlarmFaultType.UnknownSession)
                        alarmFetchSessionId = Guid.Empty;
                    statistics = null;
                }
                catch (Exception ex)
                {
                    statistics = null;
                    EnvironmentManager.Instance.Log("NotifyManager", true, "ServerThreadFunction", "Failed to get Alarm lines or statistics: " + ex.Message, null);
                    parameters.Item3.EventServerIsOffline(parameters.Item1);
                }

                // Only lines above the last LocalId are published, checked in the order returned:
                // with last 60 and inserted 59, 61, 62, it publishes 61 and 62 and ends at 62.
                if (updateData?.Inserted?.Any() == true)
                {
                    List<ObservableAlarm> observableAlarms = new List<ObservableAlarm>();
                    foreach (AlarmLine line in updateData.Inserted)
                    {
                        if (line.LocalId > lastAlarmLocalId)
                        {
                            lastAlarmLocalId = line.LocalId;
                            observableAlarms.Add(new ObservableAlarm(line, eventTypeManager, parameters.Item1, serverVersion));
                        }
                    }

                    // Toasts are raised only on this session path, and never for the first batch,
                    // which only seeds state.
                    if (!first)
                    {
                        OnAlarmsReceived(observableAlarms);
                        FireToastNotifications(parameters.Item1, observableAlarms, statistics);
                    }
                    else
                    {
                        first = false;
                    }
                }

                // Updated lines are handled even during the first batch; they go only to
                // OnAlarmsUpdated and do not raise AlarmsReceivedEvent.
                if (updateData?.Updated?.Any() == true)
                {
                    // The projection is lazy, so the ObservableAlarm objects are built only when
                    // OnAlarmsUpdated enumerates them.
                    var updatedAlarms = updateData.Updated
                        .Select(line => new ObservableAlarm(line, eventTypeManager, parameters.Item1, serverVersion));

                    OnAlarmsUpdated(updatedAlarms);
                }

                if (statistics != null)
                {
                    if (!first)
                    {
                        OnStatisticsReceived(parameters.Item1.FQID.ServerId, statistics);
                    }
                    else
                    {
                        first = false;
                    }
                }
            }
        }
        
        /// <summary>
        /// Searches the priority tables of every server item whose ServerId equals the alarm's,
        /// requiring both number and name to match. Returns the projection of the first match, or
        /// default(T) (Guid.Empty, false) when none matches. The reader lock is held while the
        /// projection runs.
        /// </summary>
        private T GetValueFromAlarmPriority<T>(ObservableAlarm alarm, Func<AlarmPriority, T> expression)
        {
            _alarmPrioritiesLock.AcquireReaderLock(-1);
            try
            {
                foreach (AlarmPriority alarmPriority in _alarmPriorities
                    .Where(d => d.Key.FQID.ServerId.Equals(alarm.ServerId))
                    .SelectMany(d => d.Value)
                    .Select(d => d.Value))
                {
                    if (alarm.AlarmLine != null && alarmPriority.Number.Equals((int)alarm.AlarmLine.Priority) && alarmPriority.Name.Equals(alarm.AlarmLine.PriorityName))
                    {
                        return expression(alarmPriority);
                    }
                }
            }
            finally
            {
                _alarmPrioritiesLock.ReleaseReaderLock();
            }

            return default(T);
        }

        /// <summary>
        /// The sound decision is made before subscribers are called.
        /// </summary>
        private void OnAlarmsReceived(IEnumerable<ObservableAlarm> alarms)
        {
            PlaySoundNotification(alarms);

            AlarmsReceivedHandler eventHandler = AlarmsReceivedEvent;
            if (eventHandler != null)
                eventHandler(this, new AlarmsReceivedArgs(alarms));
        }

        /// <summary>
        /// When the alarm whose sound is playing shows up in an update with a different state than
        /// when its sound started, the sound stops and tracking is cleared.
        /// </summary>
        private void OnAlarmsUpdated(IEnumerable<ObservableAlarm> alarms)
        {
            if (_latestHighestPriorityAlarm != null 
                && alarms.Any(alarm => alarm.ID == _latestHighestPriorityAlarm.ID && alarm.State != _latestHighestPriorityAlarm?.State))
            {
                SoundNotify.Stop();
                ResetLatestHighPriorityAlarm();
            }
        }

        /// <summary>
        /// A lower Priority number is treated as more urgent (Min). Among the most urgent alarms
        /// the newest wins: for priorities 2, 1, 1 with the last one newer, it picks that last
        /// priority-1 alarm.
        /// </summary>
        private void PlaySoundNotification(IEnumerable<ObservableAlarm> alarms)
        {
            if (!alarms.Any())
                return;
            int highestPriority = alarms.Min(a => a.Priority);
            var highestPriorityAlarm = alarms
                .OrderByDescending(alarm => alarm.Time)
                .First(a => a.Priority.Equals(highestPriority));

            // With no sound playing, the chosen alarm is played regardless of what played before.
            if (!SoundNotify.IsSoundOngoing)
            {
                TryPlay(highestPriorityAlarm);
                return;
            }
            
            // With a sound playing, it is interrupted only when nothing is tracked or the new
            // alarm is strictly more urgent; an equal priority keeps the current sound.
            if (_latestHighestPriorityAlarm == null || highestPriorityAlarm.Priority < _latestHighestPriorityAlarm?.Priority)
            {
                SoundNotify.Stop();
                TryPlay(highestPriorityAlarm);
            }
        }

        /// <summary>
        /// The repeat flag comes from the priority table and is false when no priority matches; the
        /// alarm is tracked only if SoundNotify reports that it played.
        /// </summary>
        private void TryPlay(ObservableAlarm highestPriorityAlarm)
        {
            if (SoundNotify.TryPlay(highestPriorityAlarm, GetValueFromAlarmPriority(highestPriorityAlarm, p => p.IsRepeatedSound)))
            {
                _latestHighestPriorityAlarm = highestPriorityAlarm;
            }
        }

        private void OnStatisticsReceived(ServerId serverId, Statistic[] statistics)
        {    
            StatisticsReceivedHandler eventHandler = StatisticsReceivedEvent;
            if (eventHandler != null)
                eventHandler(this, new AlarmView.StatisticsReceivedArgs(serverId, statistics));
        }

        /// <summary>
        /// Removes by Item key; a missing key leaves the table unchanged.
        /// </summary>
        private void RemoveServerAlarmPriority(Item serverItem)
        {
            _alarmPrioritiesLock.AcquireWriterLock(-1);
            try
            {
                _alarmPriorities.Remove(serverItem);
            }
            finally
            {
                _alarmPrioritiesLock.ReleaseWriterLock();
            }
        }

        /// <summary>
        /// The remote call runs before the writer lock is taken, so other threads are not blocked
        /// during network I/O. Entries are then added or replaced by priority Id.
        /// </summary>
        private void UpdateAlarmPriorities(Item serverItem, ConfigurationClient configurationClient)
        {
            var priorities = configurationClient.GetAlarmDataSettings().Priorities;

            _alarmPrioritiesLock.AcquireWriterLock(-1);
            try
            {
                // The server's entry is created on its first refresh.
                if (!_alarmPriorities.TryGetValue(serverItem, out Dictionary<Guid, AlarmPriority> alarmPriority))
                {
                    alarmPriority = new Dictionary<Guid, AlarmPriority>();
                    _alarmPriorities.Add(serverItem, alarmPriority);
                }

                var alarmPriorityGuids = new List<Guid>(priorities.Select(x => x.Id));

                // Update the alarm priorities with the new ones if it already exist,
                // otherwise add it; the ones left over are removed below
                foreach (var priority in priorities)
                {
                    if (!alarmPriority.ContainsKey(priority.Id))
                    {
                        alarmPriority.Add(priority.Id, priority);
                    }
                    else
                    {
                        alarmPriority[priority.Id] = priority;
                    }

                    // Don't check this one later as we already have it
                    alarmPriorityGuids.Remove(priority.Id);
                }

                foreach (var removedPriorityGuid in alarmPriorityGuids)
                {
                    alarmPriority.Remove(removedPriorityGuid);
                }
            }
            finally
            {
                _alarmPrioritiesLock.ReleaseWriterLock();
            }
        }

        /// <summary>
        /// Combines the local alarm options XML with the Smart Client profile setting. A locked
        /// profile setting decides alone. When unlocked, following the server uses the profile
        /// value, except that "Unsupported" falls back to the local option; when not following, the
        /// local option decides.
        /// </summary>
        private static bool DisplayAlarmDesktopNotifications
        {
            get
            {
                bool smartClientProfilesIsLicensed = EnvironmentManager.Instance.SystemLicense.IsFeatureEnabled("SmartClientProfiles");

                bool enableClientDesktopNotifications = false;
                // Defaults to following the server only when the SmartClientProfiles feature is
                // licensed; the XML value, if present, overrides this.
                bool followServerTransfer = smartClientProfilesIsLicensed;

                // Missing nodes keep the defaults; Convert.ToBoolean throws FormatException on
                // text that is not a boolean.
                XmlNode xml = VideoOS.Platform.Configuration.Instance.GetOptionsConfiguration(AlarmSettingsPanelPlugin.AlarmOptionsDialogPluginId, true);
                if (xml != null)
                {
                    XmlNode node = xml.SelectSingleNode("//property[@name='DisplayDesktopNotifications']//@value");
                    if (node != null && node.InnerXml != null)
                        enableClientDesktopNotifications = Convert.ToBoolean(node.InnerXml);

                    node = xml.SelectSingleNode("//property[@name='DisplayDesktopNotificationsFollowServer']//@value");
                    if (node != null && node.InnerXml != null)
                        followServerTransfer = Convert.ToBoolean(node.InnerXml);
                }

                SmartClientProfileSetting smartClientProfileSetting = ClientControl.Instance.GetSmartClientProfileSetting(AlarmManagerEnableDesktopNotificationsSettingKey);
                // Case-insensitive: "true" or "TRUE" also enables notifications.
                if (smartClientProfileSetting.Locked)
                    return string.Compare("True", smartClientProfileSetting.Value, true) == 0;

                // For example, unlocked, following the server and with value "False", the result
                // is false even when the local option is true.
                if (!smartClientProfileSetting.Locked)
                    return (followServerTransfer) ? string.Compare("Unsupported", smartClientProfileSetting.Value, true) == 0 ? enableClientDesktopNotifications : string.Compare("True", smartClientProfileSetting.Value, true) == 0 : enableClientDesktopNotifications;

                return false;
            }
        }

        /// <summary>
        /// After the cached on/off gate, groups the alarms by priority number and keeps the groups
        /// whose priority in this server's table allows desktop notifications. A server with no
        /// table entry yields an empty list. The lookup here matches by number only.
        /// </summary>
        private IEnumerable<ObservableAlarm> AllowedToastAlarms(Item serverItem, IEnumerable<ObservableAlarm> alarms)
        {
            lock (_displayAlarmDesktopNotificationsLock)
            {
                // Evaluated lazily under the lock, so concurrent server threads read configuration
                // once per reset.
                if (_displayAlarmDesktopNotifications is null)
                {
                    _displayAlarmDesktopNotifications = DisplayAlarmDesktopNotifications;
                }

                if (_displayAlarmDesktopNotifications.Value == false)
                {
                    // The flag that controls the display of client desktop notifications
                    // is false: therefore no need to go any further.
                    return Enumerable.Empty<ObservableAlarm>();
                }
            }

            var displayNotificationsAlarms = new List<ObservableAlarm>();

            _alarmPrioritiesLock.AcquireWriterLock(-1);
            try
            {
                if (_alarmPriorities.TryGetValue(serverItem, out Dictionary<Guid, AlarmPriority> alarmPriorities))
                {
                    var groupedAlarms = alarms.GroupBy(x => x.Priority);
                    foreach (var groupedAlarm in groupedAlarms)
                    {
                        // For a group of priority-2 alarms, the first table entry with Number 2
                        // decides for the whole group.
                        var priority = alarmPriorities.Values.FirstOrDefault(x => x.Number == groupedAlarm.ElementAt(0).Priority);
                        if (priority != null && priority.AllowDesktopNotifications)
                        {
                            displayNotificationsAlarms.AddRange(groupedAlarm);
                        }
                    }
                }
                return displayNotificationsAlarms;
            }
            finally
            {
                _alarmPrioritiesLock.ReleaseReaderLock();
            }
        }

        public event EventHandler<ToastAlarmReceivedEventArgs> ToastAlarmReceivedEvent;

        /// <summary>
        /// Picks the newest allowed alarm, breaking ties by lower priority number, and raises one
        /// toast event carrying it.
        /// </summary>
        private void FireToastNotifications(Item serverItem, IEnumerable<ObservableAlarm> alarms, IEnumerable<Statistic> statistics)
        {
            var alarm = AllowedToastAlarms(serverItem, alarms)
                .OrderByDescending(x => x.Time).ThenBy(x => x.Priority)
                .FirstOrDefault();

            // No toast is raised when no alarm is allowed or when this poll's statistics call
            // failed and left them null.
            if (alarm != null && statistics != null)
            {
                // Sum of the new-alarm statistics with Number = 1.
                int count = statistics.Where(x => x.Type == StatisticType.State && x.Number == 1).Sum(x => x.Value);

                // Raised on the server's background thread, with the alarm, the new-alarm count
                // and the server item.
                ToastAlarmReceivedEvent?.Invoke(this, new ToastAlarmReceivedEventArgs
                {
                    ToastAlarm = alarm,
                    Count = count,
                    ServerItem = serverItem
                });
            }
        }

        /// <summary>
        /// Receives the "AlarmSettingsPanelPlugin.PropertiesUpdated" messages registered in Init;
        /// it returns null as the message result.
        /// </summary>
        private object OptionChangedReceived(Message message, FQID sender, FQID related)
        {
            // Reset flag controlling the display of client deskop notifications so it will be queried from configuration again.
            lock (_displayAlarmDesktopNotificationsLock)
            {
                _displayAlarmDesktopNotifications = default(bool?);
            }

            return null;
        }

        /// <summary>
        /// With no tracked alarm, the next PlaySoundNotification while a sound is ongoing
        /// interrupts it for any new alarm, since the null check passes.
        /// </summary>
        internal void ResetLatestHighPriorityAlarm()
        {
            _latestHighestPriorityAlarm = null;
        }
        /// <summary>
        /// Alarm whose sound last started; read by PlaySoundNotification and OnAlarmsUpdated from
        /// server threads without a lock.
        /// </summary>
        private ObservableAlarm _latestHighestPriorityAlarm;
    }
}
