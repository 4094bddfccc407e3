using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using VideoOS.Platform.Login;
using VideoOS.Platform.SDK.Config;
using VideoOS.Platform.SDK.Proxy.Status2.Net;
using VideoOS.Platform.SDK.StatusClient.StatusEventArgs;
using VideoOS.Platform.SDK.Util;

namespace VideoOS.Platform.SDK.StatusClient
{
    using System.Collections.ObjectModel;

    ///<summary>
    /// Establishes a session with a VSRMP service. To observe events,
    /// supply a recording server Item, and subscribe for the events
    /// named with the prefix StateChanged. They will fire asyncronously
    /// on a background thread. You should be prepared to marshal the event
    /// on to the GUI thread if you intend to update UI controls.
    ///</summary>
    public class StatusSession : IDisposable
    {
        ///<summary>
        /// Fired when the event subscription to the recording server changes 
        /// state between connected and disconnected for whatever cause.
        ///</summary>
        public event EventHandler<ConnectionStateChangedEventArgs> ConnectionStateChanged;

        /// <summary>
        /// Fired when the configuration changed on the recording server.
        /// </summary>
        public event EventHandler<StatusApiEventArgs> ConfigurationChanged; 

        /// <summary>
        /// Fired when Event states change. Subscribe via the SetSubscribedEvents() method
        /// to decide which events are switched on.
        /// </summary>
        public event EventHandler<EventFiredEventArgs> EventFired;

        /// <summary>
        /// Fired when camera device states change. Subscribe via the 
        /// SetSubscribedDevicesForStateChanges() call to decide 
        /// which device are of interest.
        /// </summary>
        public event EventHandler<CameraStateChangedEventArgs> CameraStateChanged;

        /// <summary>
        /// Fired when input device states change. Subscribe via the 
        /// SetSubscribedDevicesForStateChanges() call to decide 
        /// which device are of interest.
        /// </summary>
        public event EventHandler<IODeviceStateChangedEventArgs> InputDeviceStateChanged;

        /// <summary>
        /// Fired when output device states change. Subscribe via the 
        /// SetSubscribedDevicesForStateChanges() call to decide 
        /// which device are of interest.
        /// </summary>
        public event EventHandler<IODeviceStateChangedEventArgs> OutputDeviceStateChanged;

        /// <summary>
        /// Fired when microphone states change. Subscribe via the 
        /// <see cref="SetSubscribedDevicesForStateChanges"/> call to decide 
        /// which device are of interest.
        /// </summary>
        public event EventHandler<MediaStreamDeviceStateChangedEventArgs> MicrophoneStateChanged;

        /// <summary>
        /// Fired when speaker states change. Subscribe via the 
        /// <see cref="SetSubscribedDevicesForStateChanges"/> call to decide 
        /// which device are of interest.
        /// </summary>
        public event EventHandler<MediaStreamDeviceStateChangedEventArgs> SpeakerStateChanged;

        /// <summary>
        /// Fired when metadata states change. Subscribe via the 
        /// <see cref="SetSubscribedDevicesForStateChanges"/> call to decide 
        /// which device are of interest.
        /// </summary>
        public event EventHandler<MediaStreamDeviceStateChangedEventArgs> MetadataStateChanged;

        /// <summary>
        /// Fired when hardware states change. Subscribe via the 
        /// <see cref="SetSubscribedHardwareForStateChanges"/> call to decide 
        /// which device are of interest.
        /// </summary>
        public event EventHandler<HardwareStateChangedEventArgs> HardwareStateChanged;

        /// <summary>
        /// This is read from any thread and written from the listener thread and from Dispose,
        /// which is why it is volatile.
        /// </summary>
        private volatile VideoOS.Platform.SDK.Config.ConnectStates _connectState = VideoOS.Platform.SDK.Config.ConnectStates.NotConnected;

        ///<summary>
        /// This is a readonly list of the mapping of Status event types to event messages given as .
        ///
        /// See also: EnvironmentManager.RegisterTransactionSource or EnvironmentManager.RegisterEventSource
        ///</summary>
        public ReadOnlyCollection<StatusEventMessages> GetAllStatusEventMessages()
        {
            var lst = new Collection<StatusEventMessages>();

            // The result is an empty collection when the configuration is not an SDKConfiguration
            // or no system info is known for the parent server.
            if (_recorderServer.GetParent().FQID.ServerId.UserContext.Configuration is VideoOS.Platform.SDK.Platform.SDKConfiguration sdkconfig)
            {
                var systemInfo = sdkconfig.GetSystemInfo(_recorderServer.GetParent().FQID.ServerId.Id);
                if (systemInfo != null)
                {
                    foreach (var sysEventType in systemInfo.ConfigurationInfo.SystemEventTypes)
                    {
                        lst.Add(new StatusEventMessages()
                        {
                            Id = sysEventType.EventTypeId,
                            StatusEventName = sysEventType.Name,
                            EventMessageName = EventMapper.StatusEventGuidToBaseEventMessageId(sysEventType.EventTypeId, sysEventType.Name)
                        });
                    }
                }
            }
            
            return new ReadOnlyCollection<StatusEventMessages>(lst);
        }

        ///<summary>
        /// Gets the state of the event connection to the supplied VSRMP server.
        ///
        /// You can use this value to hint to the system user
        /// about incomplete environment information.
        ///</summary>
        [Browsable(false)]
        public ConnectStates ConnectionState
        {
            get => _connectState;
            private set
            {
                // The event is raised only on a real change, on whichever thread sets the state.
                // That is usually the listener thread, or the caller of Dispose.
                if (value != _connectState)
                {
                    _connectState = value;
                    OnConnectionStateChanged(value);
                }
            }
        }


        private bool _disposed;
        private readonly Item _recorderServer;
        private readonly AsyncPoller _asyncPoller;
        private HashSet<Guid> _idsOfSubscribedDevices = new HashSet<Guid>();
        private HashSet<Guid> _idsOfSubscribedEvents = new HashSet<Guid>();
        private HashSet<Guid> _idsOfSubscribedHardware = new HashSet<Guid>();
        private readonly EventArgsMapper _eventArgsMapper = new EventArgsMapper();
        private readonly Collection<Guid> _deviceKinds = new BindingList<Guid>();

        ///<summary>
        /// A list of the device kinds to subscribe to. Add to list to support new or user defined kinds. Removal is not currently supported.
        ///</summary>
        public Collection<Guid> DeviceKinds => _deviceKinds;

        /// <summary>
        /// Create a new StatusSession against which to subscribe for device changes.
        /// <b>Note</b>, subscriptions
        /// must be managed by the consumers of this class, so that they do not leak.
        /// 
        /// The recorderServer must support the Status API.
        /// </summary>
        /// <param name="recorderServer">The endpoint against which to subscribe for events.
        /// The Item supplied must come from the current environment and point to a recording server.
        /// </param>
        public StatusSession(Item recorderServer)
        {
            if (recorderServer == null)
                throw new ArgumentNullException("recorderServer");

            // The check runs before any field is set. A rejected Item leaves no poller or login
            // settings behind.
            if (!ServerSupportsStatusApi(recorderServer.FQID.ServerId))
                throw new ArgumentException("The supplied Item does not point to a server with a Status API Service",
                                            "recorderServer");

            _recorderServer = recorderServer;
            _asyncPoller = new AsyncPoller(this);
        }

        ///<summary>
        /// Determines if the supplied ServerId supports the Status API. This currently equal to supporting the Status API
        ///</summary>
        public static bool ServerSupportsStatusApi(ServerId serverId)
        {
            // Only this exact, case-sensitive server type string is accepted.
            return serverId.ServerType == "XPCORS";
        }

        ///<summary>
        /// The recording server associated with this session.
        ///</summary>
        public Item RecorderServer => _recorderServer;

        ///<summary>
        /// Starts the session, must be called explicitly.
        ///
        /// This allows for subscriptions to be setup before they are created
        /// on the wire, which may avoid exceptions which tend to happen with
        /// dynamic subscription patterns.
        ///</summary>
        public void StartSession()
        {
            _asyncPoller.StartPolling();
        }

        /// <summary>
        /// Convenience method for finding ids of all the current devices of a particular kind,
        /// and then subscribing to their events.
        /// 
        /// Note that there is no guarantee that the supplied DeviceId will still be present
        /// when the callers receive events. So supporting adding and removal
        /// must be added by consumers of this class.
        /// </summary>
        public ISet<Guid> AddSubscriptionsToDevicesOfKind(Guid deviceKind)
        {
            var children = _recorderServer.GetChildren();
            // Only direct devices of this recording server count. Their ParentId must equal the
            // server's id, and folders are searched recursively.
            var foundDevices = new HashSet<Guid>(FindAllDevicesOfKind(children, deviceKind ).Select(item => item.FQID.ObjectId));

            // We might get update here before session established. So remember device kinds of interest.
            if (!_deviceKinds.Contains(deviceKind))
            {
                _deviceKinds.Add(deviceKind);
            }

            // The poller is only told about a change when something was found. An empty result
            // leaves the server subscription untouched.
            if (foundDevices.Any())
            {
                // The set is a union, so earlier subscriptions are kept. The return value holds
                // only the ids found by this call, not the whole subscribed set.
                _idsOfSubscribedDevices.UnionWith(foundDevices);
                _asyncPoller.SetSubscribedDevices(_idsOfSubscribedDevices);
            }

            return foundDevices;
        }

        ///<summary>
        /// Sets the device subscriptions that need to be watched.
        /// Any device ids outside this set will be ignored, so this call
        /// is effectively a filter to server->client communication.
        ///
        /// To modify the existing subscription set, instead consider calling
        /// <see cref="AddSubscriptionsToDevicesOfKind"/>
        ///</summary>
        public void SetSubscribedDevicesForStateChanges(ISet<Guid> deviceIds)
        {
            if (deviceIds == null)
                throw new ArgumentNullException("deviceIds");
            // An empty set is rejected, so this method cannot be used to clear every device
            // subscription.
            if (deviceIds.Count == 0)
                throw new ArgumentException("deviceIds cannot be the empty set", "deviceIds");

            // The caller's set is copied, so changing it later does not affect the subscription.
            _idsOfSubscribedDevices = new HashSet<Guid>(deviceIds);
            _asyncPoller.SetSubscribedDevices(_idsOfSubscribedDevices);
        }

        ///<summary>
        /// Sets the hardware subscriptions that need to be watched.
        /// Any hardware ids outside this set will be ignored, so this call
        /// is effectively a filter to server->client communication.
        ///
        /// To modify the existing subscription set, instead consider calling
        /// <see cref="AddSubscriptionsToDevicesOfKind"/>
        ///</summary>
        public void SetSubscribedHardwareForStateChanges(ISet<Guid> hardwareIds)
        {
            if (hardwareIds == null)
                throw new ArgumentNullException("hardwareIds");
            if (hardwareIds.Count == 0)
                throw new ArgumentException("hardwareIds cannot be the empty set", "hardwareIds");

            _idsOfSubscribedHardware = new HashSet<Guid>(hardwareIds);
            _asyncPoller.SetSubscribedHardware(_idsOfSubscribedHardware);
        }

        ///<summary>
        /// A method to determine if a particular device id is being subscribed to.
        /// 
        /// This is not threadsafe. Do not call this method from a callback in this session.
        /// 
        /// This method is suitable for checking and maintaining a list of
        /// devices to be supplied to the SetXXXDevicesForStateChanges of
        /// this class.
        ///</summary>
        public bool IsDeviceBeingSubscribed(Guid id)
        {
            // This reads the session's own set. ContainsDeviceId reads the set last handed to the
            // poller, which can differ while a subscription change is pending.
            return _idsOfSubscribedDevices.Contains(id);
        }

        ///<summary>
        /// Watch the event ids, typically gotten from <see cref="EventMapper.GetEventsFromKind(System.Guid)"/>
        /// but possibly custom ids might also be supplied.
        /// 
        /// Any events outside this set will be ignored, so this call
        /// is effectively a filter to server->client communication.
        ///</summary>
        public void SetSubscribedEvents(ISet<Guid> eventIds)
        {
            if (eventIds == null || eventIds.Count == 0)
                throw new ArgumentNullException("eventIds");

            if (eventIds.Count == 0)
                throw new ArgumentException("eventIds cannot be the empty set", "eventIds");

            _idsOfSubscribedEvents = new HashSet<Guid>(eventIds);
            _asyncPoller.SetSubscribedEvents(_idsOfSubscribedEvents);
        }

        ///<summary>
        /// Sets the configuration change subscription on and off.
        /// </summary>
        /// <param name="subscribe">When subscribe is true, you will see <see cref="ConfigurationChanged"/> events getting fired.</param>
        public void SetConfigurationChangesSubscription(bool subscribe)
        {
            _asyncPoller.SetConfigurationChangesSubscription(subscribe);
        }

        ///<summary>
        /// Recursivly finds all items that have the supplied kind.
        ///</summary>
        private IEnumerable<Item> FindAllDevicesOfKind(IEnumerable<Item> items, Guid deviceKind)
        {
            foreach (var item in items)
            {
                if (item.FQID.Kind == deviceKind && item.FQID.ParentId == _recorderServer.FQID.ServerId.Id &&
                    item.FQID.FolderType == FolderType.No)
                {
                    yield return item;
                }
                else
                {
                    // Only folders are descended into. A non-folder item of another kind is not
                    // searched for children.
                    if (item.FQID.FolderType != FolderType.No)
                    {
                        var deviceItems = FindAllDevicesOfKind(item.GetChildren(), deviceKind );
                        foreach (var i in deviceItems)
                        {
                            yield return i;
                        }
                    }
                }
            }
        }

        ///<summary>
        /// Use this method to check if a particular device Id is being listened to.
        ///
        /// You would typically use this in combination with the <see cref="SetSubscribedDevicesForStateChanges"/>
        /// method for changing the id collection.
        ///</summary>
        public bool ContainsDeviceId(Guid id)
        {
            return _asyncPoller.ContainsSubscribedDeviceId(id);
        }

        ///<summary>
        /// Call this during teardown of the application to make sure
        /// you have a chance to receive any critical events that we can
        /// throw your way from the background thread of the Status API handler.
        ///</summary>
        public void WaitForSessionCompletion() => _asyncPoller.WaitForSessionCompletion();

        ///<summary>
        /// Invokes the destructor and attempts to free resources of the object.
        /// This may involve waiting for a background thread to exit
        ///</summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ///<summary>
        /// Performs dispose action
        ///</summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                // Shutdown only sets a flag and does not wait. The listener thread may still be
                // inside GetStatus and ends on its own. Call WaitForSessionCompletion to block
                // until it has stopped the remote session.
                _asyncPoller.Shutdown();

                // Only an explicit Dispose raises the final NotConnected change, and it does so on
                // the caller's thread. The finalizer path does not raise it.
                if (disposing)
                    ConnectionState = ConnectStates.NotConnected;
                
                // The handlers are cleared only after the NotConnected state change has been
                // raised. Reversing these two steps would mean subscribers never receive that last
                // notification.
                StopAllEvents();
                // After Dispose these sets are null, so IsDeviceBeingSubscribed and the Add/Set
                // subscription methods must not be called on a disposed session.
                _idsOfSubscribedDevices = null;
                _idsOfSubscribedEvents = null;

                // Note disposing has been done.
                _disposed = true;
            }
        }

        private void StopAllEvents()
        {
            CameraStateChanged = null;
            ConfigurationChanged = null;
            ConnectionStateChanged = null;
            EventFired = null;
            InputDeviceStateChanged = null;
            MicrophoneStateChanged = null;
            OutputDeviceStateChanged = null;
            SpeakerStateChanged = null;
            MetadataStateChanged = null;
            HardwareStateChanged = null;
        }

        ///<summary>
        /// Destructor for the StatusSession
        ///</summary>
        ~StatusSession()
        {
            Dispose(false);
        }

        private void OnConnectionStateChanged(ConnectStates state)
        {
            var handler = ConnectionStateChanged;
            if (handler != null)
            {
                handler.Invoke(this, new ConnectionStateChangedEventArgs(state));
            }

            EnvironmentManager.Instance.Log(false, GetType().FullName, ("Connection state changed to "+state.ToString() + ", for:" + (_recorderServer != null ? _recorderServer.Name : "")));
        }

        private void OnEventFired(EventStatus eventStatus)
        {
            var handler = EventFired;
            if (handler != null)
            {
                var args = EventArgsMapper.MapToEventFiredEventArgs(eventStatus);
                handler.Invoke(this, args);
            }
        }

        private void OnCameraStateChanged(CameraDeviceStatus cameraDeviceStatus)
        {
            var handler = CameraStateChanged;
            if (handler != null)
            {
                var args = EventArgsMapper.MapToCameraStateEventArgs(cameraDeviceStatus);
                handler.Invoke(this, args);
            }
        }

        private void OnInputDeviceStateChanged(InputDeviceStatus inputDeviceStatus)
        {
            var handler = InputDeviceStateChanged;
            if (handler != null)
            {
                var args = EventArgsMapper.MapToIODeviceStateChangedEventArgs(inputDeviceStatus);
                handler.Invoke(this, args);
            }
        }

        private void OnOutputDeviceStateChanged(OutputDeviceStatus outputStatus)
        {
            var handler = OutputDeviceStateChanged;
            if (handler != null)
            {
                var args = EventArgsMapper.MapToIODeviceStateChangedEventArgs(outputStatus);
                handler.Invoke(this, args);
            }
        }

        private void OnMicrophoneStateChanged(MediaStreamDeviceStatusBase microphoneStatus)
        {
            var handler = MicrophoneStateChanged;
            if (handler != null)
            {
                var args = EventArgsMapper.ToMediaStreamDeviceStateChangedEventArgs(microphoneStatus);
                handler.Invoke(this, args);
            }
        }

        private void OnSpeakerStateChanged(MediaStreamDeviceStatusBase speakerStatus)
        {
            var handler = SpeakerStateChanged;
            if (handler != null)
            {
                var args = EventArgsMapper.ToMediaStreamDeviceStateChangedEventArgs(speakerStatus);
                handler.Invoke(this, args);
            }
        }
        
        private void OnMetadataStateChanged(MediaStreamDeviceStatusBase metadataStatus)
        {
            var handler = MetadataStateChanged;
            if (handler != null)
            {
                var args = EventArgsMapper.ToMediaStreamDeviceStateChangedEventArgs(metadataStatus);
                handler.Invoke(this, args);
            }
        }
        
        private void OnHardwareStateChanged(HardwareStatus hardwareStatus)
        {
            var handler = HardwareStateChanged;
            if (handler != null)
            {
                var args = EventArgsMapper.ToHardwareStateChangedEventArgs(hardwareStatus);
                handler.Invoke(this, args);
            }
        }

        private void OnConfigurationChanged(ConfigurationChangedStatus configurationChangedStatus)
        {
            var handler = ConfigurationChanged;
            if (handler != null)
            {
                var args = EventArgsMapper.MapToStatusApiEventArgs(configurationChangedStatus);
                handler.Invoke(this, args);
            }
        }

        private LoginSettings GetLoginSettingsForServer()
        {
            return _recorderServer.FQID.ServerId.UserContext.GetLoginSettings(_recorderServer.FQID);
        }


        ///<summary>
        /// A thread-manager that maps the connectiveness and subscription to
        /// the status service of one Recording Server.
        ///</summary>
        private class AsyncPoller
        {
            private const int ServerTimeoutInMilliseconds = 5000;
            /// <summary>
            /// A zero interval means no failure has happened since the last success.
            /// WaitWithBackoff relies on this value.
            /// </summary>
            private static readonly TimeSpan InitialBackoffTimer = new TimeSpan(0);
            private readonly StatusSession _parent;
            private readonly Lazy<System.Threading.Thread> _listenerThread;
            private RecorderStatusService2 _soapClient;
            private Guid? _statusSessionId;
            private readonly LoginSettings _loginSettings;

            // Scalars are atomic and can be set and read on the background thread without locking
            // but must be marked volatile to prevent latency in value updating.
            private volatile HashSet<Guid> _idsOfNextDevicesToSubscribe;
            private volatile HashSet<Guid> _idsOfNextEventsToSubscribe;
            private volatile HashSet<Guid> _idsOfNextHardwareToSubscribe;
            private volatile bool _subscribeConfigurationChanges;
            private volatile bool _devicesSubscribedOnServer;
            private volatile bool _hardwareSubscribedOnServer;
            private volatile bool _eventsSubscribedOnServer;
            private volatile bool _configurationChangesSubscribedOnServer;
            private volatile bool _shuttingDown;
            private bool _isInvalidTokenLogged;

            // Thread exclusive
            private TimeSpan _backOffInterval = InitialBackoffTimer;
            private readonly TimeSpan _maxBackOffTime = TimeSpan.FromSeconds(30);

            public AsyncPoller(StatusSession parent)
            {
                _parent = parent;
                // The login settings are captured once. Every later call reads the token from this
                // same object.
                _loginSettings = _parent.GetLoginSettingsForServer();
                // ExecutionAndPublication guarantees a single thread object per poller. Because of
                // this, StartPolling can only be called once, since a second Start on the same
                // Thread throws ThreadStateException.
                _listenerThread = new Lazy<Thread>(() =>
                    {
                        var thread = new System.Threading.Thread(CommunicationThreadMainLoop);

                        // The usefulness of setting names on threads is questionable
                        // because the debugger tends to lose track information
                        // but we set it anyway.
                        thread.Name = string.Format("Status API listener thread for endpoint {0}", _parent._recorderServer.Name);
                        return thread;
                    }, LazyThreadSafetyMode.ExecutionAndPublication);
            }

            public void StartPolling() => _listenerThread.Value.Start();

            public void Shutdown()
            {
                _shuttingDown = true;
            }

            /// <summary>
            /// The input is copied and the volatile field is replaced with a new set rather than
            /// changed in place. The listener thread therefore reads either the whole old set or
            /// the whole new one.
            /// </summary>
            public void SetSubscribedDevices(IEnumerable<Guid> nextDevicesToSubscribes)
            {
                var hashset = new HashSet<Guid>(nextDevicesToSubscribes);

                _idsOfNextDevicesToSubscribe = hashset;
                SignalDeviceSubscriptionChanged();
            }

            public void SetSubscribedHardware(IEnumerable<Guid> nextHardwareToSubscribes)
            {
                var hashset = new HashSet<Guid>(nextHardwareToSubscribes);
                
                _idsOfNextHardwareToSubscribe = hashset;
                SignalHardwareSubscriptionChanged();
            }

            public bool ContainsSubscribedDeviceId(Guid id)
            {
                // _idsOfNextDevicesToSubscribe does not change within this call
                return _idsOfNextDevicesToSubscribe != null && _idsOfNextDevicesToSubscribe.Contains(id);
            }

            public void SetSubscribedEvents(IEnumerable<Guid> nextEventsToSubscribe)
            {
                var hashset = new HashSet<Guid>(nextEventsToSubscribe);

                _idsOfNextEventsToSubscribe = hashset;
                SignalEventSubscriptionChanged();
            }

            public void WaitForSessionCompletion()
            {
                // If polling was never started, no thread was created and this returns at once
                // instead of creating and joining an unstarted thread.
                if (_listenerThread.IsValueCreated)
                {
                    _listenerThread.Value.Join();
                }
            }

            public void SetConfigurationChangesSubscription(bool subscribe)
            {
                _subscribeConfigurationChanges = subscribe;
                SignalConfigurationChangesSubcriptionChanged();
            }

            /// <summary>
            /// Each pass runs the steps in a fixed order. It ensures a SOAP client, then a
            /// server-side status session, then pushes any changed subscriptions, then does one
            /// blocking poll. The later steps dereference _soapClient and _statusSessionId.Value,
            /// so they rely on the earlier ones having succeeded in the same pass. The loop ends
            /// only when _shuttingDown is seen at the top of a pass, so a poll already in progress
            /// finishes first.
            /// </summary>
            private void CommunicationThreadMainLoop()
            {
                while (!_shuttingDown)
                {
                    try
                    {
                        StartSoapSessionIfNotPresent();
                        StartSessionIfNotPresent();
                        RegisterSubscriptionsIfNotRegistered();
                        PollStatus();
                        // Only a fully successful pass resets the backoff. A failure in any step
                        // keeps the growing delay.
                        ResetBackOffTimer();
                        
                        // once we get to this point everything is going just fine.
                        _isInvalidTokenLogged = false;
                    }
                    catch (FaultException faultException)
                    {
                        // This fault code marks the connection as not connected and drops only the
                        // session id. The next pass starts a new status session on the existing
                        // SOAP client, which re-sends all subscriptions.
                        if (faultException.Code != null && faultException.Code.Name == "40000")
                        {
                            _parent.ConnectionState = ConnectStates.NotConnected;
                            ResetSession();

                            EnvironmentManager.Instance.Log(false, GetType().FullName, "status session lost - creating new status session");
                        }
                        else if (faultException.Code != null && faultException.Code.Name == "20001") // Invalid token, happens when we log out and use another user.
                        {
                            // Only the first invalid-token fault is logged until a pass succeeds.
                            // The session is kept, and the token is read from _loginSettings on
                            // each call, so a refreshed token is used on the next attempt.
                            if (!_isInvalidTokenLogged)
                            {
                                EnvironmentManager.Instance.Log(false, GetType().FullName, string.Format("Invalid token from server (Note: Only logged once). Server name: {0}", _parent._recorderServer.Name));
                                _isInvalidTokenLogged = true;
                            }

                            // Ask for a new token
                            _loginSettings.FireRequestNewToken();
                        }
                        else
                        {
                            // happens when I log back in after logoff. InternalServerError
                            if (faultException.Code != null && faultException.Code.Name == "Server")
                            {
                                // For the "Server" fault code the session id is dropped. The
                                // continue skips WaitWithBackoff, so the next pass retries
                                // immediately with no delay.
                                ResetSession();

                                EnvironmentManager.Instance.Log(false, GetType().FullName, "status session lost - creating new status session. Exception message: " + faultException.Message);
                                continue;
                            }
                            EnvironmentManager.Instance.ExceptionHandler(GetType().FullName, string.Format(System.Globalization.CultureInfo.InvariantCulture, "Error communicating with the status API at server {0}", _parent._recorderServer.Name), faultException);
                        }
                        WaitWithBackoff();
                    }
                    catch (Exception ex)
                    {
                        // Any other exception throws the SOAP client away but keeps
                        // _statusSessionId. The next pass builds a new client and keeps using the
                        // same server session without starting a new one. This includes exceptions
                        // thrown by subscriber handlers, because the handlers run inside this try
                        // block.
                        _parent.ConnectionState = ConnectStates.NotConnected;
                        ResetSoapSession();

                        EnvironmentManager.Instance.ExceptionHandler(GetType().FullName, string.Format(System.Globalization.CultureInfo.InvariantCulture, "Error communicating with the status API at server {0}", _parent._recorderServer.Name), ex);
                        WaitWithBackoff();
                    }
                }
                StopRemoteSession();
            }

            /// <summary>
            /// Creates a WCF binding and a SOAP client for use when communicating with the recording server
            /// </summary>
            private void StartSoapSessionIfNotPresent()
            {
                if (_soapClient == null)
                {
                    EnvironmentManager.Instance.Log(false, GetType().Name, "Creating StatusAPI SOAP for: " + _parent._recorderServer.FQID.ServerId.Uri);
                    var recorderCommandUri = GetRecorderCommandUri();
                    _soapClient =
                        new RecorderStatusService2(
                            ManagementServerWcfHelper.GetNonOAuthBinding(
                                recorderCommandUri.Scheme == System.Uri.UriSchemeHttps),
                            ManagementServerWcfHelper.GetEndpointAddress(recorderCommandUri));
                    ManagementServerWcfHelper.SetupCertificateValidation(_soapClient);
                    // The 15 second operation timeout leaves room above the 5000 ms value passed
                    // to GetStatus. A long poll that returns empty after that wait does not fault
                    // on the client.
                    _soapClient.InnerChannel.OperationTimeout = TimeSpan.FromSeconds(15);
                }
            }

            /// <summary>
            /// Gets a Uri that can be used to create a WCF binding and a proxy for the RecorderStatusService2 on the recording server
            /// </summary>
            private Uri GetRecorderCommandUri()
            {
                // The URI is built from the scheme, host and port of the ServerId with a fixed
                // service path. An https scheme selects the secure binding.
                var recordingServerId = _parent._recorderServer.FQID.ServerId;
                var builder = new UriBuilder(recordingServerId.ServerScheme, recordingServerId.ServerHostname, recordingServerId.Serverport,
                                             "RecorderStatusService/RecorderStatusService2.asmx");
                return builder.Uri;
            }

            private void ResetSoapSession()
            {
                if (_soapClient != null)
                {
                    if (_parent != null && _parent._recorderServer != null && _parent._recorderServer.FQID != null)
                    {
                        EnvironmentManager.Instance.Log(false, GetType().Name, "Disposing StatusAPI SOAP for: " + _parent._recorderServer.FQID.ServerId.Uri);
                    }
                    else
                    {
                        EnvironmentManager.Instance.Log(false, GetType().Name, "Disposing StatusAPI SOAP");
                    }
                    // Only the channel is disposed. Clearing the field makes the next pass create
                    // a fresh client and binding.
                    _soapClient.InnerChannel.Dispose();
                    _soapClient = null;
                }
            }

            private void SignalDeviceSubscriptionChanged()
            {
                _devicesSubscribedOnServer = false;
            }

            private void SignalHardwareSubscriptionChanged()
            {
                _hardwareSubscribedOnServer = false;
            }

            private void SignalEventSubscriptionChanged()
            {
                _eventsSubscribedOnServer = false;
            }

            private void SignalConfigurationChangesSubcriptionChanged()
            {
                _configurationChangesSubscribedOnServer = false;
            }

            private void ResetSession()
            {
                if (_parent != null && _parent._recorderServer != null && _parent._recorderServer.FQID != null)
                {
                    EnvironmentManager.Instance.Log(false, GetType().Name, "Resetting StatusAPI virtual session for: " + _parent._recorderServer.FQID.ServerId.Uri);
                }
                else
                {
                    EnvironmentManager.Instance.Log(false, GetType().Name, "Resetting StatusAPI virtual session");
                }
                _statusSessionId = null;
            }

            private void ResetBackOffTimer()
            {
                _backOffInterval = InitialBackoffTimer;
            }

            /// <summary>
            /// The zero interval marks "no failure since the last good poll". The first failure
            /// therefore only arms a one-second interval and retries at once. Later failures sleep
            /// and then double the interval, capped at thirty seconds: 0 (no sleep), 1, 2, 4, 8,
            /// 16, then 30 for every further failure.
            /// </summary>
            private void WaitWithBackoff()
            {
                if (_backOffInterval == InitialBackoffTimer)
                {
                    _backOffInterval = TimeSpan.FromSeconds(1);
                }
                else
                {
                    System.Threading.Thread.Sleep(_backOffInterval);

                    // Do exponential backoff until we reach max time
                    if (_backOffInterval != _maxBackOffTime)
                    {
                        // Doubling 16 s gives 32 s, which is clamped to the 30 s maximum. Once the
                        // interval equals the maximum it is left unchanged.
                        TimeSpan temp = _backOffInterval.Add(_backOffInterval);
                        _backOffInterval = (_maxBackOffTime < temp) ? _maxBackOffTime : temp;
                    }
                }
            }

            private static ArrayOfGuid CreateArrayOfGuid(IEnumerable<Guid> guids)
            {
                var arrOfGuid = new ArrayOfGuid();
                arrOfGuid.AddRange(guids);
                return arrOfGuid;
            }

            /// <summary>
            /// Each flag is cleared by the public setters and set here once the server call
            /// returns. A set that was never supplied (null) sends nothing but still counts as
            /// registered, until a later setter clears the flag again.
            /// </summary>
            private void RegisterSubscriptionsIfNotRegistered()
            {
                if (!_devicesSubscribedOnServer)
                {
                    var idsOfDevices = _idsOfNextDevicesToSubscribe;
                    if (idsOfDevices != null)
                        _soapClient.SubscribeDeviceStatus(_loginSettings.Token, _statusSessionId.Value, CreateArrayOfGuid(idsOfDevices));
                    _devicesSubscribedOnServer = ReferenceEquals(idsOfDevices, _idsOfNextDevicesToSubscribe);
                }

                if (!_hardwareSubscribedOnServer)
                {
                    var idsOfHardware = _idsOfNextHardwareToSubscribe;
                    if (idsOfHardware != null)
                        _soapClient.SubscribeHardwareStatus(_loginSettings.Token, _statusSessionId.Value, CreateArrayOfGuid(idsOfHardware));
                    _hardwareSubscribedOnServer = ReferenceEquals(idsOfHardware, _idsOfNextHardwareToSubscribe);
                }

                if (!_eventsSubscribedOnServer)
                {
                    var idsOfEvents = _idsOfNextEventsToSubscribe;
                    if (idsOfEvents != null)
                        _soapClient.SubscribeEventStatus(_loginSettings.Token, _statusSessionId.Value, CreateArrayOfGuid(idsOfEvents));
                    _eventsSubscribedOnServer = ReferenceEquals(idsOfEvents, _idsOfNextEventsToSubscribe);
                }

                // The configuration subscription is always sent once per session, even when its
                // value is false.
                if (!_configurationChangesSubscribedOnServer)
                {
                    // Try using new SubscribeConfigurationStatus
                    _soapClient.SubscribeConfigurationStatus(_loginSettings.Token, _statusSessionId.Value, _subscribeConfigurationChanges);

                    _configurationChangesSubscribedOnServer = true;
                }
            }

            /// <summary>
            /// A new server session starts with no subscriptions. Clearing all four flags makes
            /// RegisterSubscriptionsIfNotRegistered send every current set again. ConnectionState
            /// becomes Connected before those subscriptions are sent.
            /// </summary>
            private void StartSessionIfNotPresent()
            {
                if (!_statusSessionId.HasValue)
                {
                    _parent.ConnectionState = ConnectStates.TryingToLogOn;
                    // The endpoint is rebuilt from the ServerId each time a new session is
                    // started. A changed host or port therefore takes effect on the next session.
                    UpdateProxyHostToHandleFailover();
                    _statusSessionId = _soapClient.StartStatusSession(_loginSettings.Token);
                    _parent.ConnectionState = ConnectStates.Connected;
                    SignalDeviceSubscriptionChanged();
                    SignalHardwareSubscriptionChanged();
                    SignalEventSubscriptionChanged();
                    SignalConfigurationChangesSubcriptionChanged();

                    EnvironmentManager.Instance.Log(false, GetType().Name, "Creating StatusAPI virtual session for: " + _soapClient.Endpoint.Address.Uri);
                }
            }

            private void UpdateProxyHostToHandleFailover()
            {
                var recordingServerUri = GetRecorderCommandUri();

                // Reset the endpoint found by the proxy - ensures that failover works
                _soapClient.Endpoint.Address = ManagementServerWcfHelper.GetEndpointAddress(recordingServerUri);
            }

            private void PollStatus()
            {
                Status status = _soapClient.GetStatus(_loginSettings.Token, _statusSessionId.Value,
                                                      ServerTimeoutInMilliseconds);
                // GetStatus can block for up to the server timeout. Checking the flag afterwards
                // stops events from being raised to subscribers after Shutdown was requested while
                // the poll was in progress.
                if (_shuttingDown)
                {
                    return;
                }
                FireEventsFrom(status);
            }

            /// <summary>
            /// All handlers run synchronously on the listener thread, in this order: configuration,
            /// events, cameras, inputs, microphones, outputs, speakers, metadata, hardware. A slow
            /// handler delays the next poll.
            /// </summary>
            private void FireEventsFrom(Status status)
            {
                if (status.ConfigurationChangedStatus != null)
                {
                    _parent.OnConfigurationChanged(status.ConfigurationChangedStatus);
                }

                ApplyActionToElements(status.EventStatusArray, _parent.OnEventFired);
                ApplyActionToElements(status.CameraDeviceStatusArray, _parent.OnCameraStateChanged);
                ApplyActionToElements(status.InputDeviceStatusArray, _parent.OnInputDeviceStateChanged);
                ApplyActionToElements(status.MicrophoneDeviceStatusArray, _parent.OnMicrophoneStateChanged);
                ApplyActionToElements(status.OutputDeviceStatusArray, _parent.OnOutputDeviceStateChanged);
                ApplyActionToElements(status.SpeakerDeviceStatusArray, _parent.OnSpeakerStateChanged);
                ApplyActionToElements(status.MetadataDeviceStatusArray, _parent.OnMetadataStateChanged);
                ApplyActionToElements(status.HardwareStatusArray, _parent.OnHardwareStateChanged);
                
            }


            private static void ApplyActionToElements<T>(IEnumerable<T> elements, Action<T> action)
            {
                // A null array in the status response means nothing of that kind changed, and it
                // is skipped.
                if (elements != null)
                {
                    foreach (var element in elements)
                    {
                        action.Invoke(element);
                    }
                }
            }

            /// <summary>
            /// This runs on the listener thread after the loop ends. Stopping the remote session is
            /// best effort: a failure is logged and not thrown, so the thread still exits.
            /// </summary>
            private void StopRemoteSession()
            {
                if (_statusSessionId.HasValue)
                {
                    if (_soapClient != null)
                    {
                        try
                        {
                            _soapClient.StopStatusSession(_loginSettings.Token, _statusSessionId.Value);
                        }
                        catch (Exception ex)
                        {
                            // It doesn't matter that something goes wrong here - the server will clean up by itself in the end.
                            EnvironmentManager.Instance.ExceptionHandler(GetType().FullName, 
                                "Failed to stop remote session - server will have to clean up by itself", ex);
                        }
                    }
                }
            }
        }
    }
}
