/*
 * Drives multicast streaming for one server by keeping device entries per recorder, sending start,
 * continue and stop requests to recorders on background tasks, and applying their replies.
 * RegisterDevice and UnregisterDevice change the entries, and ProcessNewMulticastDevices and
 * ProcessDeletedMulticastDevices turn them into start and stop requests. Start replies come back
 * through SetDeviceInfo, which stores stream details and raises MulticastConfigEvent, or through
 * SetError, which arms a 5 s restart timer that retries. A 10 s keep-alive timer sends continue
 * requests for due sessions and drops empty entries, raising NoActiveRecordersEvent when none
 * remain. Timer threads, task threads and caller threads all meet on _lockObject.
 */
using System;
using System.Collections.Generic;
using VideoOS.Platform.Data;
using VideoOS.Platform.SDK.Config;
using VideoOS.Platform.SDK.Proxy.RecorderServices.Net;

namespace VideoOS.Platform.SDK.Multicast
{
    internal class MulticastManager
    {
        public delegate void MulticastConfigEventHandler(object sender, MulticastConfigEventArgs e);
        public delegate void ResultCallbackEventHandler(object sender, AsyncResultEventArgs args);
        internal delegate void NoActiveRecordersEventHandler(MulticastManager multicastManager);

        private ServerId _serverId;
        /// <summary>
        /// Entries keyed by the recorder's Guid; every read and write of this dictionary happens
        /// under _lockObject.
        /// </summary>
        private Dictionary<Guid, MulticastRecorder> _multicastRecorderCollection = new Dictionary<Guid, MulticastRecorder>();
        private System.Timers.Timer _multicastKeepAliveTimer = new System.Timers.Timer();
        /// <summary>
        /// Milliseconds; SetDeviceInfo also hands it to each device as KeepAliveTimerInterval so
        /// that sends are scheduled one tick early.
        /// </summary>
        private int _multicastKeepAliveTimerInterval = 10000;
        private System.Timers.Timer _multicastRestartTimer = new System.Timers.Timer();
        /// <summary>
        /// Milliseconds between attempts to restart devices that are starting or have failed.
        /// </summary>
        private int _multicastRestartTimerInterval = 5000;
        /// <summary>
        /// Sent with every start request, declaring privacy mask support at version 2.
        /// </summary>
        private ClientCapabilities _clientCapabilities = new ClientCapabilities()
        {
            PrivacyMask = true,
            PrivacyMaskVersion = 2
        };
        private object _lockObject = new object();

        /// <summary>
        /// Initialised with an empty delegate so that Invoke works when nothing has subscribed.
        /// </summary>
        public event MulticastConfigEventHandler MulticastConfigEvent = delegate { };

        internal MulticastManager(ServerId serverId)
        {
            _serverId = serverId;
        }

        internal ServerId ServerId
        {
            get { return _serverId; }
        }

        /// <summary>
        /// Raised from a keep-alive tick when the collection is empty; the controller's handler
        /// removes this manager and closes it.
        /// </summary>
        internal event NoActiveRecordersEventHandler NoActiveRecordersEvent;

        private void FireNoActiveRecordersEvent()
        {
            NoActiveRecordersEvent?.Invoke(this);
        }

        private void FireMulticastConfigEvent(IRecorder recorder, Guid deviceId, string ipAddress, int port, int ssrc, string privacyMask, int privacyMaskVersion, Guid existingSessionId)
        {
            MulticastConfigEvent.Invoke(this, new MulticastConfigEventArgs(recorder, deviceId, ipAddress, port, ssrc, privacyMask, privacyMaskVersion, existingSessionId));
        }

        private void MulticastKeepAliveTimerElapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            MulticastKeepAlive();
        }

        private void MulticastRestartTimerElapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            MulticastRestart();
        }

        /// <summary>
        /// Both timers start here, because setting Enabled to true starts a System.Timers.Timer;
        /// the Start call after it changes nothing. The restart timer therefore also ticks once,
        /// and that first pass stops it if nothing is pending. Elapsed runs on thread-pool threads,
        /// which is why every handler takes _lockObject.
        /// </summary>
        internal void Init()
        {
            _multicastKeepAliveTimer.Interval = _multicastKeepAliveTimerInterval;
            _multicastKeepAliveTimer.Elapsed += new System.Timers.ElapsedEventHandler(MulticastKeepAliveTimerElapsed);
            _multicastKeepAliveTimer.Enabled = true;
            _multicastKeepAliveTimer.Start();

            _multicastRestartTimer.Interval = _multicastRestartTimerInterval;
            _multicastRestartTimer.Elapsed += new System.Timers.ElapsedEventHandler(MulticastRestartTimerElapsed);
            _multicastRestartTimer.Enabled = true;
        }

        /// <summary>
        /// Stops and disposes both timers, then drops them; the controller calls this after
        /// removing the manager.
        /// </summary>
        internal void Close()
        {
            if (_multicastKeepAliveTimer != null)
            {
                _multicastKeepAliveTimer.Stop();
                _multicastKeepAliveTimer.Dispose();

                _multicastKeepAliveTimer = null;
            }
            if (_multicastRestartTimer != null)
            {
                _multicastRestartTimer.Stop();
                _multicastRestartTimer.Dispose();

                _multicastRestartTimer = null;
            }
        }

        /// <summary>
        /// Creates the recorder entry on first use and passes on the stream details that entry
        /// returns; every out value is empty or zero for a null recorder. No request is sent to the
        /// recorder from this method.
        /// </summary>
        public void RegisterDevice(IRecorder recorder, Guid deviceId, out string ipAddress, out int port, out int ssrc, out string privacyMask, out int privacyMaskVersion)
        {
            lock (_lockObject)
            {
                MulticastLogger.LogDebug("MulticastManager.RegisterDevice", "Multicast - Register device: " + deviceId.ToString());

                ipAddress = string.Empty;
                port = 0;
                ssrc = 0;
                privacyMask = string.Empty;
                privacyMaskVersion = 0;

                if (recorder != null)
                {
                    if (!_multicastRecorderCollection.ContainsKey(recorder.Guid))
                        _multicastRecorderCollection[recorder.Guid] = new MulticastRecorder(recorder.Guid);
                    _multicastRecorderCollection[recorder.Guid].RegisterDevice(recorder, deviceId, out ipAddress, out port, out ssrc, out privacyMask, out privacyMaskVersion);
                }
            }
        }

        /// <summary>
        /// A null recorder or one without an entry is ignored.
        /// </summary>
        public void UnregisterDevice(IRecorder recorder, Guid deviceId)
        {
            lock (_lockObject)
            {
                MulticastLogger.LogDebug("MulticastManager.UnregisterDevice", "Multicast - Unregister device: " + deviceId.ToString());

                if (recorder != null)
                {
                    MulticastRecorder multicastRecorder;
                    if (_multicastRecorderCollection.TryGetValue(recorder.Guid, out multicastRecorder))
                    {
                        multicastRecorder.UnregisterDevice(deviceId);
                    }
                }
            }
        }

        /// <summary>
        /// Marks the device failed and starts the restart timer so the next tick retries it; a
        /// recorder without an entry changes nothing.
        /// </summary>
        private void SetError(IRecorder recorder, Guid deviceId)
        {
            lock (_lockObject)
            {
                if (recorder != null)
                {
                    MulticastRecorder multicastRecorder;
                    if (_multicastRecorderCollection.TryGetValue(recorder.Guid, out multicastRecorder))
                    {
                        multicastRecorder.SetDeviceInError(deviceId);
                        _multicastRestartTimer.Start();
                    }
                }
            }
        }

        /// <summary>
        /// Returns null for a null recorder or one without an entry.
        /// </summary>
        internal MulticastDevice GetDevice(IRecorder recorder, Guid deviceId)
        {
            lock (_lockObject)
            {
                if (recorder != null)
                {
                    MulticastRecorder multicastRecorder;
                    if (_multicastRecorderCollection.TryGetValue(recorder.Guid, out multicastRecorder))
                    {
                        return multicastRecorder.GetDevice(deviceId);
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Applies one start reply. A successful unencrypted reply is stored; if the entry reports
        /// the device in use, an older session is stopped and the event carries the new details. An
        /// encrypted or failed reply unregisters the device, runs stop processing for the recorder,
        /// and reports the device with an empty address. The event is raised only when the recorder
        /// has an entry.
        /// </summary>
        private void SetDeviceInfo(IRecorder recorder, Guid deviceId, Guid sessionId, string ipAddress, int port, int ssrc, string privacyMask, int privacyMaskVersion, TimeSpan keepAliveInterval, bool encrypted, bool success)
        {
            bool sendEvent = false;
            Guid eventDeviceId = Guid.Empty;
            Guid existingSessionId = Guid.Empty;
            int eventPort = 0;
            int eventSsrc = 0;
            int eventPrivacyMaskVersion = 0;
            string eventIpAddress = string.Empty;
            string eventPrivacyMask = string.Empty;

            lock (_lockObject)
            {
                if (recorder != null)
                {
                    if (_multicastRecorderCollection.ContainsKey(recorder.Guid))
                    {
                        if (!encrypted && success)
                        {
                            // 10000 ms gives a 10 s TimeSpan.
                            var keepAliveTimerInterval = new TimeSpan(0, 0, 0, 0, _multicastKeepAliveTimerInterval);
                            var result = _multicastRecorderCollection[recorder.Guid].SetDeviceInfo(deviceId, sessionId, ipAddress, port, ssrc, privacyMask, privacyMaskVersion, keepAliveInterval, encrypted, keepAliveTimerInterval);
                            // InUse comes from the recorder entry; only then do listeners get the
                            // stream details, and only then is an older session for the device
                            // stopped.
                            if (result.InUse)
                            {
                                MulticastConfig(recorder, deviceId, ipAddress, port, ssrc, privacyMask, privacyMaskVersion, result.ExistingSessionId);
                                eventDeviceId = deviceId;
                                eventIpAddress = ipAddress;
                                eventPort = port;
                                eventSsrc = ssrc;
                                eventPrivacyMask = privacyMask;
                                eventPrivacyMaskVersion = privacyMaskVersion;
                                existingSessionId = result.ExistingSessionId;
                            }
                            else
                            {
                                // The empty address makes MulticastConfig stop whatever
                                // ProcessStop returns for this recorder, and the event below then
                                // carries only empty values.
                                MulticastConfig(recorder, Guid.Empty, string.Empty, 0, 0, string.Empty, 0, Guid.Empty);
                            }
                        }
                        else
                        {
                            // Encrypted replies take the same path as failures: the registration
                            // is removed and the stop goes through MulticastConfig.
                            _multicastRecorderCollection[recorder.Guid].UnregisterDevice(deviceId);
                            MulticastConfig(recorder, deviceId, string.Empty, 0, 0, string.Empty, 0, Guid.Empty);
                            eventDeviceId = deviceId;
                        }

                        sendEvent = true;
                    }
                }
            }

            // Fired after the lock is released, so handlers run without _lockObject held.
            if (sendEvent)
            {
                FireMulticastConfigEvent(recorder, eventDeviceId, eventIpAddress, eventPort, eventSsrc, eventPrivacyMask, eventPrivacyMaskVersion, existingSessionId);
            }
        }

        /// <summary>
        /// Returns the first non-empty batch from one entry's StartDevices, or null when no entry
        /// returns any devices; ProcessNewMulticastDevices loops until it gets null.
        /// </summary>
        private MulticastDevice[] ProcessStart()
        {
            lock (_lockObject)
            {
                foreach (var multicastRecorder in _multicastRecorderCollection.Values)
                {
                    var multicastDevices = multicastRecorder.StartDevices();
                    if (multicastDevices.Length > 0)
                    {
                        MulticastLogger.LogDebug("MulticastManager.ProcessStart", "Multicast - Starting # devices: " + multicastDevices.Length.ToString());
                        return multicastDevices;
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Works like ProcessStart, but asks each entry for devices to stop and passes the recorder
        /// along to it.
        /// </summary>
        private MulticastDevice[] ProcessStop(IRecorder recorder)
        {
            lock (_lockObject)
            {
                foreach (var multicastRecorder in _multicastRecorderCollection.Values)
                {
                    var multicastDevices = multicastRecorder.StopDevices(recorder);
                    if (multicastDevices.Length > 0)
                    {
                        MulticastLogger.LogDebug("MulticastManager.ProcessStop", "Multicast - Stopping # devices: " + multicastDevices.Length.ToString());
                        return multicastDevices;
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Total device count over all entries, used only for the log line after stop processing.
        /// </summary>
        private int Counter()
        {
            int count = 0;
            lock (_lockObject)
            {
                foreach (var p in _multicastRecorderCollection.Values)
                {
                    count += p.Counter();
                }
            }
            return count;
        }

        /// <summary>
        /// Runs every 10 s from the keep-alive timer. Each entry returns its due device IDs with
        /// matching session IDs, and these go to the recorder as one continue request. An entry
        /// with nothing due that reports itself empty is removed.
        /// </summary>
        private void MulticastKeepAlive()
        {
            lock (_lockObject)
            {
                var removed = new List<MulticastRecorder>();

                foreach (var multicastRecorder in _multicastRecorderCollection.Values)
                {
                    Guid[] sessionIds;
                    var deviceIds = multicastRecorder.KeepAliveDevices(false, out sessionIds);
                    if (deviceIds != null && deviceIds.Length > 0)
                    {
                        MulticastLogger.LogDebug("MulticastManager.MulticastKeepAlive", "# devices: " + deviceIds.Length.ToString());
                        MulticastContinue(multicastRecorder.Recorder, deviceIds, sessionIds);
                    }
                    else if (multicastRecorder.IsEmpty)
                    {
                        removed.Add(multicastRecorder);
                    }
                }

                // Removed after the loop, because changing a Dictionary while enumerating its
                // Values throws InvalidOperationException.
                foreach (var multicastRecorder in removed)
                {
                    _multicastRecorderCollection.Remove(multicastRecorder.Guid);
                }

                // Also true when nothing was ever registered, so a manager that is still without
                // recorders is dropped at the first tick.
                if (_multicastRecorderCollection.Count == 0)
                {
                    // Raised while _lockObject is held; the controller's handler then takes its
                    // own lock and closes both timers.
                    FireNoActiveRecordersEvent();
                }
            }
        }

        /// <summary>
        /// Runs every 5 s while the restart timer is on. Entries with devices to restart go through
        /// ProcessNewMulticastDevices, whose nested lock on _lockObject does not block because
        /// Monitor locks are re-entrant on the same thread. The timer stops once no entry has
        /// restartable or pending devices, and SetError starts it again.
        /// </summary>
        private void MulticastRestart()
        {
            lock (_lockObject)
            {
                bool pendingDevices = false;
                foreach (var multicastRecorder in _multicastRecorderCollection.Values)
                {
                    if (multicastRecorder.HasDevicesToRestart())
                    {
                        MulticastLogger.LogDebug("MulticastManager.MulticastRestart", "Multicast - Has devices to start");
                        ProcessNewMulticastDevices(multicastRecorder.Recorder);
                        pendingDevices = true;
                    }
                    else if (multicastRecorder.HasPendingDevices())
                    {
                        pendingDevices = true;
                    }
                }

                if (!pendingDevices)
                {
                    _multicastRestartTimer.Stop();
                }
            }
        }

        /// <summary>
        /// Sends start requests batch by batch until ProcessStart finds nothing more. Each batch
        /// goes out on its own background task, so this method returns before any replies arrive.
        /// </summary>
        public void ProcessNewMulticastDevices(IRecorder recorder)
        {
            while (true)
            {
                var multicastDevices = ProcessStart();
                if (multicastDevices == null)
                    break;

                // Requests the given devices from the recorder whose entry ProcessStart picked
                // them from.
                var startRecorder = FindRecorderFromDeviceId(multicastDevices[0].DeviceID) ?? recorder;
                AsyncMulticastStart(multicastDevices, startRecorder);
            }
        }

        /// <summary>
        /// Sends one start request for the whole batch on a pool thread. Each reply is matched back
        /// to an entry by device ID and applied through SetDeviceInfo.
        /// </summary>
        private void AsyncMulticastStart(MulticastDevice[] multicastDevices, IRecorder recorder)
        {
            try
            {
                var deviceIds = new List<Guid>();
                foreach (var multicastDevice in multicastDevices)
                {
                    deviceIds.Add(multicastDevice.DeviceID);
                }

                var task = System.Threading.Tasks.Task.Run(
                    async () =>
                        {
                            var multicastInfos = await recorder.AsyncMulticastStart(deviceIds, _clientCapabilities);

                            // A null reply counts as failure for every device in the batch, so
                            // each one is marked in error and the restart timer is armed.
                            if (multicastInfos != null)
                            {
                                foreach (var multicastInfo in multicastInfos)
                                {
                                    MulticastLogger.LogDebug("MulticastManager.HandleCommandServiceAsyncResult", "AsyncMulticastStart response. Id: " + multicastInfo.DeviceId.ToString() + ", SessionId: " + multicastInfo.MulticastSessionId.ToString() + " Address: " + multicastInfo.IPAddress.ToString() + ", Port: " + multicastInfo.ClientPort.ToString());
                                    // The code treats the value as microseconds and multiplies by
                                    // 10 to get 100 ns ticks: 30,000,000 times 10 gives
                                    // 300,000,000 ticks, which is 30 s.
                                    var keepAliveInterval = new TimeSpan((long)multicastInfo.KeepAliveInterval.MicroSeconds * 10);

                                    // A reply for a device that is no longer in any entry is
                                    // logged and skipped.
                                    var recorderToUse = FindRecorderFromDeviceId(multicastInfo.DeviceId);
                                    if (recorderToUse == null)
                                    {
                                        MulticastLogger.LogError("MulticastManager", "Unable to locate multicast device at HandleCommandServiceAsyncResult");
                                        continue;
                                    }

                                    SetDeviceInfo(recorderToUse, multicastInfo.DeviceId, multicastInfo.MulticastSessionId, multicastInfo.IPAddress, multicastInfo.ClientPort, (int)multicastInfo.SSRC, multicastInfo.PrivacyMask, multicastInfo.PrivacyMaskVersion, keepAliveInterval, multicastInfo.Encrypted, multicastInfo.Success);
                                }
                            }
                            else if (deviceIds != null)
                            {
                                foreach (var deviceId in deviceIds)
                                {
                                    var recorderToUse = FindRecorderFromDeviceId(deviceId);
                                    if (recorderToUse == null)
                                    {
                                        MulticastLogger.LogError("MulticastManager", "Unable to locate multicast device at HandleCommandServiceAsyncResult");
                                        continue;
                                    }

                                    SetError(recorderToUse, deviceId);
                                }
                            }
                        }
                    );
                // Runs only when the task faults, for example when the recorder call throws. Every
                // device still found in an entry is then marked in error so that the restart timer
                // retries it.
                task.ContinueWith(t =>
                    {
                        MulticastLogger.LogError("AsyncMulticastStart", t.Exception.GetBaseException().Message);
                        foreach (var deviceId in deviceIds)
                        {
                            var recorderToUse = FindRecorderFromDeviceId(deviceId);
                            if (recorderToUse != null)
                                SetError(recorderToUse, deviceId);
                        }
                    }, System.Threading.Tasks.TaskContinuationOptions.OnlyOnFaulted);
            }
            catch (Exception e)
            {
                // Catches only failures while building or scheduling the task, not exceptions
                // thrown inside it.
                MulticastLogger.LogError("AsyncMulticastStart", e.Message);
            }
        }

        /// <summary>
        /// Stops the batches ProcessStop returns for this recorder until none are left, then logs
        /// how many devices remain.
        /// </summary>
        public void ProcessDeletedMulticastDevices(IRecorder recorder)
        {
            while (true)
            {
                var multicastDevices = ProcessStop(recorder);
                if (multicastDevices == null)
                    break;

                AsyncMulticastStop(recorder, multicastDevices);
            }
            MulticastLogger.LogDebug("MulticastManager", "Multicast - Number of devices left: " + Counter().ToString());
        }

        /// <summary>
        /// Sends a stop for the batch's session IDs on a background task and returns without
        /// waiting for the reply.
        /// </summary>
        private static void AsyncMulticastStop(IRecorder recorder, MulticastDevice[] multicastDevices)
        {
            try
            {
                var deviceIds = new List<Guid>();
                var sessionIds = new List<Guid>();
                foreach (var multicastDevice in multicastDevices)
                {
                    deviceIds.Add(multicastDevice.DeviceID);
                    sessionIds.Add(multicastDevice.SessionID);
                }

                var task = System.Threading.Tasks.Task.Run(
                    () => { return recorder.AsyncMulticastStop(sessionIds); }
                    );
            }
            catch (Exception e)
            {
                MulticastLogger.LogError("AsyncMulticastStop", e.Message);
            }
        }

        /// <summary>
        /// Only the session IDs go to the recorder; the device IDs serve just the logged count.
        /// </summary>
        private static void MulticastContinue(IRecorder recorder, Guid[] deviceIds, Guid[] sessionIds)
        {
            try
            {
                MulticastLogger.LogDebug("MulticastManagerFactory.MulticastContinue", "Multicast - AsyncMulticastContinue. No of devices: " + deviceIds.Length.ToString());
                AsyncMulticastContinue(recorder, deviceIds, sessionIds);
            }
            catch (Exception e)
            {
                MulticastLogger.LogError("MulticastManagerFactory.MulticastContinue", e.Message);
            }
        }

        /// <summary>
        /// An empty address triggers stop processing for the recorder, and a device with a
        /// non-empty existing session also has that older session stopped.
        /// </summary>
        private void MulticastConfig(IRecorder recorder, Guid deviceId, string ipAddress, int port, int ssrc, string privacyMask, int privacyMaskVersion, Guid existingSessionId)
        {
            try
            {
                if (ipAddress == string.Empty)
                {
                    ProcessDeletedMulticastDevices(recorder);
                }

                if (deviceId != Guid.Empty && existingSessionId != Guid.Empty)
                {
                    ProcessObsoleteMulticastDeviceSession(deviceId, existingSessionId);
                }
            }
            catch (Exception e)
            {
                MulticastLogger.LogError("MulticastConfig", e.Message);
            }
        }

        /// <summary>
        /// Sends the continue request on a background task and returns without waiting for it.
        /// </summary>
        private static void AsyncMulticastContinue(IRecorder recorder, Guid[] deviceIds, Guid[] sessionIds)
        {
            try
            {
                var task = System.Threading.Tasks.Task.Run(
                     () => { return recorder.AsyncMulticastContinue(sessionIds); }
                    );
            }
            catch (Exception e)
            {
                MulticastLogger.LogError("AsyncMulticastContinue", e.Message);
            }
        }

        #region Session logic

        /// <summary>
        /// Given a deviceId and a session that is to be stopped (if it still is active)
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="obsoleteSessionId"></param>
        private void ProcessObsoleteMulticastDeviceSession(Guid deviceId, Guid obsoleteSessionId)
        {
            try
            {
                var recorder = FindRecorderFromDeviceId(deviceId);
                if (recorder == null)
                {
                    MulticastLogger.LogError("ProcessObsoleteMulticastDeviceSession", "Unable to locate Recorder from DeviceId");
                    return;
                }

                // The stop is sent only while the device is still registered under that recorder.
                var multicastDevice = GetDevice(recorder, deviceId);
                if (multicastDevice != null)
                {
                    var task = System.Threading.Tasks.Task.Run(
                        () => { return recorder.AsyncMulticastStop(new List<Guid> { obsoleteSessionId }); }
                        );
                }
            }
            catch (Exception e)
            {
                MulticastLogger.LogError("MulticastManager", e.Message);
            }
        }

        /// <summary>
        /// Returns the IRecorder of the first entry holding the device, in the dictionary's
        /// enumeration order, or null if no entry holds it.
        /// </summary>
        private VideoOS.Platform.SDK.Config.IRecorder FindRecorderFromDeviceId(Guid deviceId)
        {
            // Reads the collection under _lockObject, which callers may already hold.
            lock (_lockObject)
            {
                foreach (var recorder in _multicastRecorderCollection.Values)
                {
                    if (recorder.GetDevice(deviceId) != null)
                        return recorder.Recorder;
                }
            }

            return null;
        }
        #endregion
    }

    /// <summary>
    /// Carries a recorder together with parallel arrays of device IDs and session IDs; the arrays
    /// are kept as given, not copied.
    /// </summary>
    internal class MulticastCommandEventArgs : EventArgs
    {
        public VideoOS.Platform.SDK.Config.IRecorder Recorder { get; set; }
        protected Guid[] _deviceIds;
        protected Guid[] _sessionIds;

        public MulticastCommandEventArgs(VideoOS.Platform.SDK.Config.IRecorder recorder, Guid[] deviceIds, Guid[] sessionIds)
        {
            _deviceIds = deviceIds;
            _sessionIds = sessionIds;
            Recorder = recorder;
        }

        public virtual Guid[] DeviceIds
        {
            get { return _deviceIds; }
            set { _deviceIds = value; }
        }

        public virtual Guid[] SessionIds
        {
            get { return _sessionIds; }
            set { _sessionIds = value; }
        }
    }

    /// <summary>
    /// Payload built by FireMulticastConfigEvent; an empty address with zero values means no stream
    /// details were applied for the device.
    /// </summary>
    internal class MulticastConfigEventArgs : EventArgs
    {
        public VideoOS.Platform.SDK.Config.IRecorder Recorder { get; set; }
        protected Guid _deviceId;
        protected string _ipAddress;
        protected int _port;
        protected int _ssrc;
        protected string _privacyMask;
        protected int _privacyMaskVersion;
        protected Guid _existingSessionId;

        public MulticastConfigEventArgs(VideoOS.Platform.SDK.Config.IRecorder recorder, Guid deviceId, string ipAddress, int port, int ssrc, string privacyMask, int privacyMaskVersion, Guid existingSessionId)
        {
            _deviceId = deviceId;
            _ipAddress = ipAddress;
            _port = port;
            _ssrc = ssrc;
            _privacyMask = privacyMask;
            _privacyMaskVersion = privacyMaskVersion;
            _existingSessionId = existingSessionId;
            Recorder = recorder;
        }

        public virtual Guid DeviceId
        {
            get { return _deviceId; }
            set { _deviceId = value; }
        }

        public virtual string IPAddress
        {
            get { return _ipAddress; }
            set { _ipAddress = value; }
        }

        public virtual int Port
        {
            get { return _port; }
            set { _port = value; }
        }

        public virtual int SSRC
        {
            get { return _ssrc; }
            set { _ssrc = value; }
        }

        public virtual string PrivacyMask
        {
            get { return _privacyMask; }
            set { _privacyMask = value; }
        }

        public virtual int PrivacyMaskVersion
        {
            get { return _privacyMaskVersion; }
            set { _privacyMaskVersion = value; }
        }

        public virtual Guid ExistingSessionId
        {
            get { return _existingSessionId; }
            set { _existingSessionId = value; }
        }
    }

    /// <summary>
    /// Bundles a result callback with caller data. The shorter constructors leave
    /// HandleCallbackException false, Index 0 and Id as Guid.Empty.
    /// </summary>
    internal class AsyncObjectState
    {
        private MulticastManager.ResultCallbackEventHandler _resultCallbackEventHandler;
        private object _callerTag;
        private bool _handleCallbackException;
        private ulong _index;
        private Guid _id = Guid.Empty;

        public AsyncObjectState(MulticastManager.ResultCallbackEventHandler resultCallbackEventHandler, object callerTag)
        {
            _resultCallbackEventHandler = resultCallbackEventHandler;
            _callerTag = callerTag;
        }

        public AsyncObjectState(MulticastManager.ResultCallbackEventHandler resultCallbackEventHandler, object callerTag, bool handleCallbackException)
        {
            _resultCallbackEventHandler = resultCallbackEventHandler;
            _callerTag = callerTag;
            _handleCallbackException = handleCallbackException;
        }

        public AsyncObjectState(MulticastManager.ResultCallbackEventHandler resultCallbackEventHandler, object callerTag, bool handleCallbackException, ulong index, Guid id)
        {
            _resultCallbackEventHandler = resultCallbackEventHandler;
            _callerTag = callerTag;
            _handleCallbackException = handleCallbackException;
            _index = index;
            _id = id;
        }

        public MulticastManager.ResultCallbackEventHandler ResultCallbackEventHandler
        {
            get { return _resultCallbackEventHandler; }
        }

        public object CallerTag
        {
            get { return _callerTag; }
        }

        public bool HandleCallbackException
        {
            get { return _handleCallbackException; }
        }

        public ulong Index
        {
            get { return _index; }
        }

        public Guid Id
        {
            get { return _id; }
        }
    }
}
