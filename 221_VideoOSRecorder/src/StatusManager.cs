/*
 * Keeps per-consumer status sessions, each backed by a StatusHandler stored under a fresh Guid,
 * and feeds them device, hardware, trigger-event and configuration changes from the recorder.
 * Start hooks the rule engine, driver manager and configuration events. Each incoming event is
 * then passed, under the dictionary lock, to every open session, which the consumer reads back
 * through GetStatus. A cleanup timer, armed each time a session starts, stops sessions whose last
 * request is over two minutes old and goes idle once none remain. Whether any session subscribes
 * to events is tracked, and each flip is raised through EventSubscriptionChanged. Start must run
 * before sessions are opened, because it creates the timer.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Device;
using VideoOS.Common.Integration.Configuration;
using VideoOS.IO.Drivers;
using VideoOS.Platform.Database.Types;
using VideoOS.Platform.Datasets.Configuration;
using VideoOS.Recorder.Calendar;
using VideoOS.Recorder.Management;
using VideoOS.Recorder.ObjectModel;
using VideoOS.Recorder.Sender;
using VideoOS.Recorder.Services;
using VideoOS.Recorder.WebService.Shared.Query;
using VideoOS.Rules.Interfaces;
using System.Reactive.Linq;
using DeviceState = VideoOS.Recorder.ObjectModel.DeviceState;

namespace VideoOS.Recorder
{
    /// <summary>
    /// The currentHandlers dictionary doubles as the lock object for every read, write and event
    /// fan-out over the sessions.
    /// </summary>
    internal sealed class StatusManager : IStatusProvider, IEventLookup
    {
        public static readonly Microsoft.Extensions.Logging.ILogger Logger = VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.CreateLogger("StatusManager");

        private Recorder recorder;
        /// <summary>
        /// Volatile because the timer callback and event handlers read it on other threads without
        /// taking the lock; once Stop clears it they return early.
        /// </summary>
        private volatile bool isRunning;
        /// <summary>
        /// Created idle in Start; StartStatusSession arms it and the callback disarms it when the
        /// last session is gone.
        /// </summary>
        private Timer cleanupTimer;
        /// <summary>
        /// Keyed by session id; each entry lives from StartStatusSession until StopStatusSession,
        /// expiry in the cleanup callback, or Stop.
        /// </summary>
        private System.Collections.Generic.Dictionary<Guid, StatusHandler> currentHandlers;

        /// <summary>
        /// Expiry age for sessions: with a last request at 10:00:00 UTC and a callback at 10:02:30,
        /// the cutoff is 10:00:30, so that session is stopped.
        /// </summary>
        private const int EXPERATIONTIMEMINUTES = 2;
        private const int RUNCLEANMINUTES = 1;
        /// <summary>
        /// Last computed answer to whether any session subscribes to events; only a change in it
        /// raises EventSubscriptionChanged. It is read and written with the dictionary lock held.
        /// </summary>
        bool _eventSubscription;
        /// <summary>
        /// Disposables created in Start and disposed in Stop.
        /// </summary>
        List<IDisposable> _performanceStateHandlers = new List<IDisposable>();

        public event EventHandler<EventSubscriptionChangedEventArgs> EventSubscriptionChanged;

        public StatusManager(Recorder recorder)
        {
            this.recorder = recorder;
            currentHandlers = new Dictionary<Guid, StatusHandler>();
            _eventSubscription = false;
        }

        internal void Start()
        {
            Logger.LogInformation("StatusManager started");
            isRunning = true;

            // These direct handlers forward each event to every open session.
            recorder.RuleEngine.TriggerEventReceived += RuleEngine_TriggerEventReceived;
            recorder.Engine.DriverManager.DeviceStateChanged += DriverManager_DeviceStateChanged;
            recorder.Engine.DriverManager.HardwareStateChanged += DriverManager_HardwareStateChanged;

            recorder.ConfigurationChanged += recorder_ConfigurationChanged;


            // Both due time and period are infinite, so nothing fires until the first session
            // starts.
            cleanupTimer = new Timer(CleanupTimerCallback, null, Timeout.Infinite,
                Timeout.Infinite);
            // FromEventPattern attaches to the underlying event only when something subscribes to
            // the observable, and detaches when that subscription is disposed.
            var deviceStateChanged = Observable.FromEventPattern<DeviceStateChangedEventArgs>(
                h => recorder.Engine.DriverManager.DeviceStateChanged += h, 
                h => recorder.Engine.DriverManager.DeviceStateChanged -= h);
            var deviceRemoved = Observable.FromEventPattern<DeviceEventArgs>(
                h => recorder.Engine.DriverManager.DeviceRemoved += h,
                h => recorder.Engine.DriverManager.DeviceRemoved -= h);
            var triggerEventReceived = Observable.FromEventPattern<TriggerEventEventArgs>(
                h => recorder.RuleEngine.TriggerEventReceived += h,
                h => recorder.RuleEngine.TriggerEventReceived -= h);
            
            
            // Kept in the list so Stop can dispose both state managers.
            _performanceStateHandlers.Add(new CameraStateManager(deviceStateChanged, deviceRemoved));
            _performanceStateHandlers.Add(new StorageStateManager(recorder.ConfigurationDatasetHolder, recorder.MediaDbManager.MediaDb, triggerEventReceived));
        }

       
        internal void Stop()
        {
            // Cleared first so callbacks already in flight return without touching sessions.
            isRunning = false;

            recorder.RuleEngine.TriggerEventReceived -= RuleEngine_TriggerEventReceived;
            recorder.Engine.DriverManager.DeviceStateChanged -= DriverManager_DeviceStateChanged;
            recorder.Engine.DriverManager.HardwareStateChanged -= DriverManager_HardwareStateChanged;

            recorder.ConfigurationChanged -= recorder_ConfigurationChanged;

            // The null check lets a second Stop skip the timer.
            if (cleanupTimer != null)
            {
                cleanupTimer.Dispose();
                cleanupTimer = null;
            }

            int n;
            lock (currentHandlers)
            {
                // Count taken before Clear so the log line can report how many sessions were
                // dropped.
                n = currentHandlers.Count;
                foreach (StatusHandler handle in currentHandlers.Values)
                {
                    handle.Dispose();
                }
                currentHandlers.Clear();
            }

            foreach (var handler in _performanceStateHandlers)
            {
                handler.Dispose();
            }

            Logger.LogInformation("StatusManager stopped ({HandleCount} searches cancelled)", n);
        }

        public bool IsEventGlobal(Guid eventId)
        {
            var eventConfigurationInfo = recorder.ConfigurationDatasetHolder.QueryEventConfigurationInfo(eventId);
            // An unknown event id yields false rather than an exception.
            return eventConfigurationInfo != null && eventConfigurationInfo.OccursGlobally;
        }
        void OnEventNotificationChanged(bool newState)
        {
            EventSubscriptionChanged?.Invoke(this, new EventSubscriptionChangedEventArgs(newState));
        }

        /// <summary>
        /// Runs on a thread-pool thread on each timer tick.
        /// </summary>
        private void CleanupTimerCallback(object dummy)
        {
            try
            {
                if (!isRunning)
                {
                    return;
                }
                
                Dictionary<Guid, StatusHandler> tmpList;
                lock (currentHandlers)
                {
                    // A snapshot copy, because StopStatusSession takes the same lock and removes
                    // entries; removing while enumerating the live dictionary would throw.
                    tmpList = new System.Collections.Generic.Dictionary<Guid, StatusHandler>(currentHandlers);
                }

                if (tmpList.Count > 0)
                {
                    DateTime cleanupTime = DateTime.UtcNow - new TimeSpan(0, StatusManager.EXPERATIONTIMEMINUTES, 0);
                    foreach (StatusHandler handleToCheck in tmpList.Values)
                    {
                        if (handleToCheck.LastRequestTime < cleanupTime)
                        {
                            Logger.LogInformation("Status expired, SearchID = {SearchId}", handleToCheck.StatusHandleId);
                            StopStatusSession(handleToCheck.StatusHandleId);
                        }
                    }
                }
                
                // Rechecked under the lock: if sessions remain, the timer keeps ticking; if all
                // expired, it sleeps until StartStatusSession rearms it.
                lock (currentHandlers)
                {
                    if (currentHandlers.Count == 0)
                    {
                        cleanupTimer.Change(Timeout.Infinite, Timeout.Infinite);
                    }
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                Logger.LogError("CleanupTimerCallback error, ex: {Exception}", e);
            }
        }

        private void DriverManager_DeviceStateChanged(object sender, DeviceStateChangedEventArgs e)
        {
            if (!isRunning)
            {
                return;
            }
            // Holding the lock while calling every handler keeps sessions from being added or
            // removed mid-iteration.
            lock (currentHandlers)
            {
                foreach (StatusHandler handler in currentHandlers.Values)
                {
                    handler.AddDeviceState(e);
                }
            }
        }
        private void DriverManager_HardwareStateChanged(object sender, HardwareStateChangedEventArgs e)
        {
            if (!isRunning)
            {
                return;
            }
            lock (currentHandlers)
            {
                foreach (StatusHandler handler in currentHandlers.Values)
                {
                    handler.AddHardwareState(e);
                }
            }
        }

        private void RuleEngine_TriggerEventReceived(object sender, TriggerEventEventArgs e)
        {
            if (!isRunning)
            {
                return;
            }
            lock (currentHandlers)
            {
                foreach (StatusHandler handler in currentHandlers.Values)
                {
                    handler.AddEvent(e);
                }
            }
        }

        private void recorder_ConfigurationChanged(object sender, EventArgs e)
        {
            if (!isRunning)
            {
                return;
            }
            // One timestamp taken before the loop, so every session records the same time for a
            // single change.
            DateTime utcNow = DateTime.UtcNow;
            lock (currentHandlers)
            {
                foreach (StatusHandler handler in currentHandlers.Values)
                {
                    handler.AddConfigChanged(utcNow);
                }
            }
            
        }
        public Guid StartStatusSession(IStatusConsumer statusConsumer)
        {
            // Each session gets a new Guid that the consumer passes to all later calls.
            Guid statusId = Guid.NewGuid();
            Logger.LogInformation("StartStatusSession, StatusID = {StatusId}", statusId);

            StatusHandler statusHandler = new StatusHandler(statusId, recorder.Engine.DriverManager, statusConsumer, this);

            lock (currentHandlers)
            {
                currentHandlers.Add(statusId, statusHandler);

                // Due time 0 with a 60000 ms period runs a cleanup pass at once and then every
                // minute; every new session restarts that schedule.
                cleanupTimer.Change(0, 60000);
            }
            return statusId;
        }

        /// <summary>
        /// An unknown id is only logged, but the aggregate flag is still recomputed, so closing the
        /// only event-subscribing session raises EventSubscriptionChanged with false.
        /// </summary>
        public void StopStatusSession(Guid statusSessionId)
        {
            Logger.LogInformation("StopStatusSession, StatusID = {StatusId}", statusSessionId);

            lock (currentHandlers)
            {
                if (currentHandlers.TryGetValue(statusSessionId, out var statusHandler))
                {
                    currentHandlers.Remove(statusSessionId);
                    statusHandler.Dispose();
                }
                DetectEventSubscriptionStateChanged();
            }
        }

        /// <summary>
        /// Each handler recomputes its own subscription state first, so the aggregate check below
        /// sees fresh values.
        /// </summary>
        public void CalculateEventSubscriptionStateChanged()
        {
            lock (currentHandlers)
            {
                foreach (StatusHandler handler in currentHandlers.Values)
                {
                    handler.CalculateSubscriptionState();
                }
                DetectEventSubscriptionStateChanged();
            }
        }

        /// <summary>
        /// Callers must hold the dictionary lock. The loop ends true at the first subscribing
        /// handler, otherwise with false; with no sessions it stays false. For flags false, true,
        /// false it stops at the second and yields true.
        /// </summary>
        private void DetectEventSubscriptionStateChanged()
        {
            bool eventSubscription = false;
            foreach (StatusHandler handler in currentHandlers.Values)
            {
                eventSubscription = handler.SubscribedEvents;
                if (eventSubscription)
                    break;
            }
            if (eventSubscription != _eventSubscription)
            {
                _eventSubscription = eventSubscription;
                OnEventNotificationChanged(eventSubscription);
            }        
        }

        /// <summary>
        /// The lookup happens under the lock and the handler call outside it, after which the
        /// aggregate flag is recomputed under the lock. An unknown id throws StatusException.
        /// </summary>
        public void SubscribeEventStatus(Guid statusSessionId, Guid[] eventIds)
        {
            StatusHandler handler;
            lock (currentHandlers)
            {
                if (!currentHandlers.TryGetValue(statusSessionId, out handler))
                {
                    throw (new StatusException("No StatusHandler found with id: " + statusSessionId));
                }
            }
            // Logs the number of ids, 0 when the array is null.
            Logger.LogInformation("Subscribe events ({EventIds}), StatusID = {StatusId}", eventIds == null ? 0 : eventIds.Length, statusSessionId);

            handler.SubscribeEventStatus(eventIds);
            lock (currentHandlers)
            {
                DetectEventSubscriptionStateChanged();
            }
        }
        /// <summary>
        /// No aggregate recompute here, since only event subscriptions feed the
        /// EventSubscriptionChanged flag.
        /// </summary>
        public void SubscribeDeviceStatus(Guid statusSessionId, Guid[] deviceIds)
        {
            StatusHandler handler;
            lock (currentHandlers)
            {
                if (!currentHandlers.TryGetValue(statusSessionId, out handler))
                {
                    throw (new StatusException("No StatusHandler found with id: " + statusSessionId));
                }
            }
            Logger.LogInformation("Subscribe device status ({DeviceIds}), StatusID = {StatusId}", deviceIds == null ? 0 : deviceIds.Length, statusSessionId);
            handler.SubscribeDeviceStatus(deviceIds);
        }
        public void SubscribeHardwareStatus(Guid statusSessionId, Guid[] hardwareIds)
        {
            StatusHandler handler;
            lock (currentHandlers)
            {
                if (!currentHandlers.TryGetValue(statusSessionId, out handler))
                {
                    throw (new VideoOS.Common.Integration.StatusException("No StatusHandler found with id: " + statusSessionId));
                }
            }
            Logger.LogInformation("Subscribe hardware status ({Status}), StatusID = {StatusId}", statusSessionId, hardwareIds == null ? "0" : hardwareIds.Length.ToString(System.Globalization.CultureInfo.InvariantCulture));

            handler.SubscribeHardwareStatus(hardwareIds);
        }
        public void SubscribeConfigurationStatus(Guid statusSessionId, bool subscribe)
        {
            StatusHandler handler;
            lock (currentHandlers)
            {
                if (!currentHandlers.TryGetValue(statusSessionId, out handler))
                {
                    throw (new VideoOS.Common.Integration.StatusException("No StatusHandler found with id: " + statusSessionId));
                }
            }
            Logger.LogInformation("Subscribe configuration status ({Status}), StatusID = {SubScribe}", statusSessionId, subscribe);
            handler.SubscribeConfigurationStatus(subscribe);
        }

        /// <summary>
        /// The handler call runs outside the lock, so it does not hold currentHandlers while it
        /// works within timeoutMs.
        /// </summary>
        public Status GetStatus(Guid statusSessionId, int timeoutMs)
        {
            StatusHandler statusHandler;
            lock (currentHandlers)
            {
                if (!currentHandlers.TryGetValue(statusSessionId, out statusHandler))
                {
                    throw (new VideoOS.Common.Integration.StatusException("No StatusHandler found with id: " + statusSessionId));
                }
            }
            Logger.LogDebug("GetStatus, StatusID = {StatusId}", statusSessionId);
            return statusHandler.GetStatus(timeoutMs);
        }

        /// <summary>
        /// Needs no session: it builds a one-off Status from each device's present state, skipping
        /// ids the driver manager has no instance for.
        /// </summary>
        public Status GetCurrentDeviceStatus(Guid[] deviceIds)
        {
            Status status = new Status();
            foreach (Guid deviceId in deviceIds)
            {
                VideoOS.Recorder.ObjectModel.Device device = recorder.Engine.DriverManager.GetDeviceInstance(deviceId);
                if (device != null)
                {
                    DeviceState deviceState = device.GetState();
                    DeviceStatusBase deviceStatus = StatusHandler.CreateDeviceStatus(RegisteredDeviceType.GetDeviceTypeEnum(device.DeviceType), deviceState, deviceId, false);
                    status.AddStatus(deviceStatus);
                }
            }
            return status;
        }
        /// <summary>
        /// Same as GetCurrentDeviceStatus but for hardware; ids with no hardware found add nothing
        /// to the result.
        /// </summary>
        public Status GetCurrentHardwareStatus(Guid[] hardwareIds)
        {
            Status status = new Status();
            foreach (Guid device in hardwareIds)
            {
                IHardware vsDevice = recorder.Engine.DriverManager.GetHardware(device);
                if (vsDevice != null)
                {
                    HardwareState hardwareState = vsDevice.RetrieveState();
                    HardwareStatus hardwareStatus = StatusHandler.CreateHardwareStatus(hardwareState, device, false);
                    status.AddStatus(hardwareStatus);
                }
            }
            return status;
        }
    }
}
