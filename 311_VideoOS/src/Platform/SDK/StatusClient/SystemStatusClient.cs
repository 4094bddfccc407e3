using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.Caching;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.SDK.Config;
using static VideoOS.Platform.SDK.Environment;
using VideoOS.Platform.SDK.Interface;
using VideoOS.Platform.SDK.Platform;
using VideoOS.Platform.SDK.StatusClient.StatusEventArgs;

namespace VideoOS.Platform.SDK.StatusClient
{
    /// <summary>
    /// SystemStatusClient that utilises StatusApi(SOAP-based) to communicate with the servers  
    /// </summary>
    public class SystemStatusClient
    {
        /// <summary>
        /// Set once in the constructor; every configuration lookup, system-info lookup and
        /// new-server resolution goes through this id.
        /// </summary>
        private readonly FQID _managementServerId;
        /// <summary>
        /// Registration handle for the configuration-change receiver. Null means not registered,
        /// which lets CreateAndStartSessions register only once and StopAndRemoveSessions
        /// unregister only once.
        /// </summary>
        private object _regObj1;

        /// <summary>
        /// Associate recordingserverFQIDs with status sessions.
        /// </summary>
        private readonly ConcurrentDictionary<FQID, StatusSession> _sessions = new ConcurrentDictionary<FQID, StatusSession>();

        /// <summary>
        /// Cache to avoid duplicate event (dependin on configuration of status endpoint one event can exist on same recording server)
        /// </summary>
        private readonly MemoryCache _dedupeCache = new MemoryCache("StatusApiDedupe");

        /// <summary>
        /// Events defined by a user; these are deduplicated in <see cref="StatusSessionOnEventFired"/> 
        /// </summary>
        private readonly HashSet<Guid> _userdefinedEvents = new HashSet<Guid>();

        /// <summary>
        /// Only the presence of a key in the dedupe cache matters, so one shared placeholder object
        /// serves every entry.
        /// </summary>
        private readonly object _dummyCacheValue = new object();
        /// <summary>
        /// Guards the sessions, the user defined events and the device kinds.
        /// LocalConfigChangedEvent reads _sessions and _deviceKinds without taking this lock.
        /// </summary>
        private readonly object _stateLock = new object();
        /// <summary>
        /// Device kinds the caller has asked for. They are replayed onto sessions that are added or
        /// changed after a configuration change.
        /// </summary>
        private Collection<Guid> _deviceKinds = new Collection<Guid>();

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="managementServerId">The management server id.</param>
        public SystemStatusClient(FQID managementServerId)
        {
            _managementServerId = managementServerId;
        }

        /// <summary>
        /// Occurs when state of StatusSessions has changed.
        /// </summary>
        public event EventHandler<StatusSessionChangesArgs> ConnectionStateChanged;

        /// <summary>
        /// Occurs when Configuration of the recording server has changed.
        /// </summary>
        public event EventHandler<StatusApiEventArgs> ConfigurationChanged;

        /// <summary>
        /// Occurs when an event with source on this recording server is generated.
        /// </summary>
        public event EventHandler<EventFiredEventArgs> EventFired;

        /// <summary>
        /// Occurs when camera state (motion, failure, recording..) have changed.
        /// </summary>
        public event EventHandler<CameraStateChangedEventArgs> CameraStateChanged;

        /// <summary>
        /// Occurs when input device state changes.
        /// </summary>
        public event EventHandler<IODeviceStateChangedEventArgs> InputDeviceStateChanged;

        /// <summary>
        /// Occurs when output device state changes.
        /// </summary>
        public event EventHandler<IODeviceStateChangedEventArgs> OutputDeviceStateChanged;

        /// <summary>
        /// Occurs when microphone state changes.
        /// </summary>
        public event EventHandler<MediaStreamDeviceStateChangedEventArgs> MicrophoneStateChanged;

        /// <summary>
        /// Occurs when speaker state changes.
        /// </summary>
        public event EventHandler<MediaStreamDeviceStateChangedEventArgs> SpeakerStateChanged;

        /// <summary>
        /// Occurs when metadata stream device states change.
        /// </summary>
        public event EventHandler<MediaStreamDeviceStateChangedEventArgs> MetadataStateChanged;

        /// <summary>
        /// Occurs when hardware state changes.
        /// </summary>
        public event EventHandler<HardwareStateChangedEventArgs> HardwareStateChanged;

        /// <summary>
        /// Creates a Status2 session for each recording server. Starts subscribe and wait thread. Load user defined events.
        /// Subscribe to LocalConfigurationChangedIndication.
        /// </summary>
        public void CreateAndStartSessions()
        {
            // Calling this again re-enumerates the children but does not register a second
            // receiver.
            if (_regObj1 == null)
            {
                _regObj1 =
                    EnvironmentManager.Instance.RegisterReceiver(LocalConfigChangedEvent,
                        new MessageIdFilter(MessageId.System.LocalConfigurationChangedIndication));
            }

            // The server and TriggerEvent items are direct children of the management server item,
            // so only one level is walked.
            List<Item> items = _managementServerId.ServerId.UserContext.Configuration.GetItem(_managementServerId).GetChildren();
            // A failure partway leaves some sessions already started. The catch tears them all
            // down before rethrowing, so the caller never holds a half-built set.
            try
            {
                lock (_stateLock)
                {
                    foreach (Item item in items)
                    {

                        // A server whose Status API is not supported gets no session, so none of
                        // its state changes are reported.
                        if (item.FQID.Kind == Kind.Server && StatusSession.ServerSupportsStatusApi(item.FQID.ServerId))
                        {
                            HandleRecordingServerItem(item);
                        }

                        if (item.FQID.Kind == Kind.TriggerEvent)
                        {
                            HandleUserDefinedEventsItem(item);
                        }
                    }
                }
            }
            catch (Exception)
            {
                // This also unregisters the configuration receiver and clears any user defined
                // events that were already loaded.
                StopAndRemoveSessions();
                throw;
            }
        }

        /// <summary>
        /// Stops all sessions and wipes all created sessions, user defined events and all device kinds
        /// </summary>
        public void StopAndRemoveSessions()
        {
            StopAndRemoveSessions(false);
        }

        /// <summary>
        /// Stops all sessions and wipes all created sessions, user defined events and all device kinds
        /// </summary>
        public void StopAndRemoveSessions(bool waitForsessionCompletetion)
        {
            // Unregister first so that a configuration change cannot recreate sessions while they
            // are being torn down.
            if (_regObj1 != null)
            {
                EnvironmentManager.Instance.UnRegisterReceiver(_regObj1);
            }
            _regObj1 = null;

            List<StatusSession> stoppedSessions;
            lock (_stateLock)
            {
                stoppedSessions = new List<StatusSession>(_sessions.Values);
                // Every session is disposed before any wait starts, so all of them shut down in
                // parallel instead of one at a time.
                foreach (StatusSession session in stoppedSessions)
                {
                    session.Dispose();
                }

                // After the clear, previously requested device kinds are forgotten and must be
                // added again after a restart.
                _sessions.Clear();
                _userdefinedEvents.Clear();
                _deviceKinds.Clear();
            }

            if (waitForsessionCompletetion)
            {
                foreach (StatusSession session in stoppedSessions)
                {
                    session.WaitForSessionCompletion();
                }
            }
        }

        /// <summary>
        /// Set the events to be subscribed to on all created sessions (that is the sessions that have been created prior to the call)
        /// </summary>
        /// <param name="eventGuids"></param>
        public void SetSubscribedEventsOnCreatedSessions(ISet<Guid> eventGuids)
        {
            // A set that is not null is passed to every existing session. Sessions created later
            // do not receive it.
            if (eventGuids == null)
            {
                throw new ArgumentNullException("eventGuids");
            }

            lock (_stateLock)
            {
                foreach (StatusSession session in _sessions.Values)
                {
                    session.SetSubscribedEvents(eventGuids);
                }
            }
        }

        /// <summary>
        /// Adds to all devices of the device Kind to all created sessions
        /// </summary>
        /// <param name="deviceKind"></param>
        public void AddSubscriptionsToDevicesOfKindOnCreatedSessions(Guid deviceKind)
        {
            lock (_stateLock)
            {
                // A Collection is used, so this check keeps each kind listed only once. Otherwise
                // each duplicate would be replayed on every resubscribe.
                if (!_deviceKinds.Contains(deviceKind))
                {
                    _deviceKinds.Add(deviceKind);
                }

                foreach (StatusSession session in _sessions.Values)
                {
                    session.AddSubscriptionsToDevicesOfKind(deviceKind);
                }
            }
        }

        /// <summary>
        /// Subscribe to configuration changes on all created sessions
        /// </summary>
        /// <param name="subscribe"></param>
        public void SubscribeToConfigurationChanges(bool subscribe)
        {
            // Only existing sessions get this flag. Sessions created later by a configuration
            // change are not updated.
            lock (_stateLock)
            {
                foreach (StatusSession session in _sessions.Values)
                {
                    session.SetConfigurationChangesSubscription(subscribe);
                }
            }
        }

        /// <summary>
        /// Gets all known system event types.
        /// </summary>
        /// <returns>Read only collection of all known system event types.</returns>
        public ReadOnlyCollection<StatusEventMessages> GetAllStatusEventMessages()
        {
            Collection<StatusEventMessages> eventMessageses = new Collection<StatusEventMessages>();
            SDKConfiguration sdkConfiguration = _managementServerId.ServerId.UserContext.Configuration as SDKConfiguration;

            if (sdkConfiguration != null)
            {
                // Called only for its side effect of loading site info, which GetSystemInfo
                // depends on. The return value is discarded.
                sdkConfiguration.GetItem(_managementServerId); //make sure that client site info has been loaded.

                ISystemInfo systemInfo = sdkConfiguration.GetSystemInfo(_managementServerId.ServerId.Id);
                if (systemInfo != null)
                {
                    foreach (ISystemEventTypeInfo systemEventTypeInfo in systemInfo.ConfigurationInfo.SystemEventTypes)
                    {
                        eventMessageses.Add(new StatusEventMessages
                        {
                            Id = systemEventTypeInfo.EventTypeId,
                            StatusEventName = systemEventTypeInfo.Name,
                            EventMessageName = EventMapper.StatusEventGuidToBaseEventMessageId(systemEventTypeInfo.EventTypeId,systemEventTypeInfo.Name)
                        });
                    }
                }
            }
            // Returns an empty collection, not null, when the configuration is not an
            // SDKConfiguration or there is no system info.
            return new ReadOnlyCollection<StatusEventMessages>(eventMessageses);
        }

        /// <summary>
        /// Receiver for LocalConfigurationChangedIndication. Payloads that are not a List of FQID
        /// are ignored.
        /// </summary>
        private object LocalConfigChangedEvent(Message message, FQID dest, FQID sender)
        {
            List<FQID> list = message.Data as List<FQID>;
            if (list != null)
            {
                // Collects each affected session once, so every device kind is re-added per
                // session and not per changed item.
                var sessionsToResubscribe = new List<StatusSession>();
                foreach (FQID id in list)
                {
                    StatusSession session = GetStatusSessionServerId(id.ServerId);
                    if (session != null)
                    {
                        // Resubscribe when the changed item is of a subscribed kind, or already
                        // watched by some session, and this session does not yet hold its
                        // ObjectId. That means the item is new to this session.
                        if ((session.DeviceKinds.Contains(id.Kind) || CheckSubscribedElseWhere(id)) && !session.ContainsDeviceId(id.ObjectId) && !sessionsToResubscribe.Contains(session))
                        {
                            sessionsToResubscribe.Add(session);
                        }
                    }
                    else
                    {
                        // No session exists for this server id, so check whether the change
                        // brought in a recording server that is new and supported.
                        Item recorderServerItem = this._managementServerId.ServerId.UserContext.Configuration.GetItem(id.ServerId, id.ServerId.Id, Kind.Server);
                        if (recorderServerItem != null && StatusSession.ServerSupportsStatusApi(recorderServerItem.FQID.ServerId))
                        {
                            HandleRecordingServerItem(recorderServerItem);
                            // Looks up by FQID right after the add. If TryAdd failed because the
                            // key already existed, this returns the earlier session and not the
                            // one just created.
                            StatusSession newSession = _sessions[recorderServerItem.FQID];
                            sessionsToResubscribe.Add(newSession);
                        }
                    }
                }

                // New sessions start with no device subscriptions, so every recorded kind is
                // applied to them here.
                foreach (StatusSession sessionToReSubscribe in sessionsToResubscribe)
                {
                    foreach (Guid deviceKind in _deviceKinds)
                    {
                        sessionToReSubscribe.AddSubscriptionsToDevicesOfKind(deviceKind);                        
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Matches only on ServerId.Id, because the incoming FQIDs point at devices and not at the
        /// server item used as the key.
        /// </summary>
        private StatusSession GetStatusSessionServerId(ServerId serverId)
        {
            if (_sessions != null)
            {
                foreach (FQID objectId in _sessions.Keys)
                {
                    if (objectId.ServerId.Id == serverId.Id)
                    {
                        return _sessions[objectId];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// True when any session already tracks this object. Items that are subscribed individually
        /// are then still picked up after a change.
        /// </summary>
        private bool CheckSubscribedElseWhere(FQID fqid)
        {
            if (_sessions != null)
            {
                foreach (var session in _sessions.Values)
                {
                    if (session.ContainsDeviceId(fqid.ObjectId))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        private void HandleUserDefinedEventsItem(Item item)
        {
            foreach (Item subItem in item.GetChildren())
            {
                // The child ObjectIds are the event ids checked by EventCanHaveDuplicates.
                // Duplicates are collapsed by the HashSet.
                _userdefinedEvents.Add(subItem.FQID.ObjectId);
            }
        }

        /// <summary>
        /// The session is started only when TryAdd succeeds, so a duplicate FQID does not leave a
        /// running session that is not in _sessions.
        /// </summary>
        private void HandleRecordingServerItem(Item item)
        {
            StatusSession session = CreateStatusSession(item);
            
            if (!_sessions.TryAdd(item.FQID, session))
            {
                EnvironmentManager.Instance.Log(true, GetType().FullName, "Status API server with FQID " + item.FQID + " already registered");
                return;
            }
            session.StartSession();
        }

        /// <summary>
        /// All handlers are attached before StartSession is called, so no early notification is
        /// lost.
        /// </summary>
        private StatusSession CreateStatusSession(Item item)
        {
            StatusSession session = new StatusSession(item);
            session.EventFired += StatusSessionOnEventFired;
            session.ConnectionStateChanged += StatusSessionOnConnectionStateChanged;
            session.ConfigurationChanged += StatusSessionOnConfigurationChanged;
            session.CameraStateChanged += StatusSessionOnCameraStateChanged;
            session.InputDeviceStateChanged += StatusSessionOnInputDeviceStateChanged;
            session.MicrophoneStateChanged += StatusSessionOnMicrophoneStateChanged;
            session.OutputDeviceStateChanged += StatusSessionOnOutputDeviceStateChanged;
            session.SpeakerStateChanged += StatusSessionOnSpeakerStateChanged;
            session.MetadataStateChanged += StatusSessionOnMetadataStateChanged;
            session.HardwareStateChanged += StatusSessionOnHardwareStateChanged;
            return session;
        }

        private void StatusSessionOnHardwareStateChanged(object sender, HardwareStateChangedEventArgs eventArgs)
        {
            // Copying the delegate before the null check keeps an unsubscribe on another thread
            // from causing a null call.
            var hardwareStateChanged = HardwareStateChanged;
            if (hardwareStateChanged != null)
            {
                hardwareStateChanged(this, eventArgs);
            }
        }

        private void StatusSessionOnMetadataStateChanged(object sender, MediaStreamDeviceStateChangedEventArgs eventArgs)
        {
            var metadataStateChanged = MetadataStateChanged;
            if (metadataStateChanged != null)
            {
                metadataStateChanged(this, eventArgs);
            }
        }

        private void StatusSessionOnSpeakerStateChanged(object sender, MediaStreamDeviceStateChangedEventArgs eventArgs)
        {
            var speakerStateChanged = SpeakerStateChanged;
            if (speakerStateChanged != null)
            {
                speakerStateChanged(this, eventArgs);
            }
        }

        private void StatusSessionOnOutputDeviceStateChanged(object sender, IODeviceStateChangedEventArgs eventArgs)
        {
            var outputDeviceStateChanged = OutputDeviceStateChanged;
            if (outputDeviceStateChanged != null)
            {
                outputDeviceStateChanged(this, eventArgs);
            }
        }

        private void StatusSessionOnMicrophoneStateChanged(object sender, MediaStreamDeviceStateChangedEventArgs eventArgs)
        {
            var microphoneStateChanged = MicrophoneStateChanged;
            if (microphoneStateChanged != null)
            {
                microphoneStateChanged(this, eventArgs);
            }
        }

        private void StatusSessionOnInputDeviceStateChanged(object sender, IODeviceStateChangedEventArgs eventArgs)
        {
            var inputDeviceStateChanged = InputDeviceStateChanged;
            if (inputDeviceStateChanged != null)
            {
                inputDeviceStateChanged(this, eventArgs);
            }
        }

        private void StatusSessionOnCameraStateChanged(object sender, CameraStateChangedEventArgs eventArgs)
        {
            var cameraStateChanged = CameraStateChanged;
            if (cameraStateChanged != null)
            {
                cameraStateChanged(this, eventArgs);
            }
        }

        private void StatusSessionOnConnectionStateChanged(object sender, ConnectionStateChangedEventArgs eventArgs)
        {
            // Converts the session-level state into one that carries the recording server item.
            // The sender must be a StatusSession.
            var statusSessionChangesArgs = new StatusSessionChangesArgs((sender as StatusSession).RecorderServer, eventArgs.ConnectionState);
            var connectionStateChanged = ConnectionStateChanged;
            if (connectionStateChanged != null)
            {
                connectionStateChanged(this, statusSessionChangesArgs);
            }
        }

        /// <summary>
        /// Handles deduplicating of events sent by status session api
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        private void StatusSessionOnEventFired(object sender, EventFiredEventArgs eventArgs)
        {
            // Only user defined events are filtered, because they can arrive from more than one
            // session. Other events always pass through.
            if (EventCanHaveDuplicates(eventArgs))
            {
                string eventKey = eventArgs.GetUniqueKey();
                // AddOrGetExisting returns null only for the first caller within the one-minute
                // window. A later copy with the same key, meaning the same type, time, source and
                // event, is dropped.
                if (_dedupeCache.AddOrGetExisting(eventKey, _dummyCacheValue, DateTimeOffset.Now.AddMinutes(1)) != null)
                {
                    return;
                }
            }
            var eventFired = EventFired;
            if (eventFired != null)
            {
                eventFired(this, eventArgs);
            }
        }

        /// <summary>
        /// Every configuration change is deduplicated. Its key is only the type name plus the time,
        /// so two changes with the same timestamp collapse into one.
        /// </summary>
        private void StatusSessionOnConfigurationChanged(object sender, StatusApiEventArgs eventArgs)
        {
            string uniqueKey = eventArgs.GetUniqueKey();
            if (_dedupeCache.AddOrGetExisting(uniqueKey, _dummyCacheValue, DateTimeOffset.Now.AddMinutes(1)) != null)
            {
                return;
            }
            
            var configurationChanged = ConfigurationChanged;
            if (configurationChanged != null)
            {
                configurationChanged(this, eventArgs);
            }
        }

        private bool EventCanHaveDuplicates(EventFiredEventArgs eventArgs)
        {
            lock (_stateLock)
            {
                // The lock is needed because the set can be cleared or refilled while session
                // callbacks are running on other threads.
                return _userdefinedEvents.Contains(eventArgs.EventId);
            }
        }
    }
}
