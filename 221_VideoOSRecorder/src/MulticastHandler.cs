/*
 * Multicasts one device's live media and status to UDP subscribers. The first MulticastStart call
 * reserves a multicast address, opens a UDP socket, starts a timeout timer and a background feed
 * thread, and adds a session; later calls only add sessions. Each call returns a per-session copy
 * of the connection info. The feed thread waits on stop, status and new-media events and splits
 * each frame or status blob into datagrams that each start with a 12-byte header. When it is idle,
 * the thread asks FullStatusAlgorithm whether to request the device state. MulticastContinue
 * refreshes a session. MulticastStop or the 80-second timeout timer removes a session, and losing
 * the last one runs HandleMulticastStop, which tears everything down.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Definition;
using VideoOS.Common.Integration.Media;
using VideoOS.Platform.Primitives;
using VideoOS.Recorder.ObjectModel;
using VideoOS.Recorder.WebServer;
using VideoOS.Vms.Utilities.Diagnostics;
using Device = VideoOS.Recorder.ObjectModel.Device;
using PrivacyMaskConfiguration = VideoOS.Common.Integration.Media.PrivacyMaskConfiguration;

namespace VideoOS.Recorder
{
    internal sealed class MulticastHandler : IMulticastHandler
    {
        /// <summary>
        /// One logger with the category "Multicast", shared by every handler instance.
        /// </summary>
        private static ILogger _logger = Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.CreateLogger("Multicast");

        /// <summary>
        /// Period in milliseconds of _checkTimeoutTimer, which scans for subscribers that have gone
        /// silent.
        /// </summary>
        private const long CHECK_TIMEOUT_INTERVAL = 10000L; // 10 sec interval timeout
        private const long CHECK_FULL_STATUS_INTEVAL = 250L;

        /// <summary>
        /// These three intervals and the count are passed to FullStatusAlgorithm in the
        /// constructor: keep-alive 2 s, low rate 20 s, high rate 1 s, and 10 high-rate requests
        /// before switching to low rate.
        /// </summary>
        private const long SEND_STATUS_INTERVAL_KEEPALIVE = 2000L;
        private const long SEND_STATUS_INTERVAL_LOWRATE = 20000L;
        private const long SEND_STATUS_INTERVAL_HIGHRATE = 1000L;
        private const int SEND_STATUS_HIGHRATE_COUNT = 10;

        /// <summary>
        /// Subtracted from the server MTU together with the 12-byte header to get the payload size
        /// of each datagram.
        /// </summary>
        private const int DATAGRAM_HEADER_SIZE = 28; // Bytes

        /// <summary>
        /// A session whose stored timestamp is more than 80 s behind the current time is removed by
        /// OnTimer_CheckTimeOut. Because the timer runs every 10 s, removal happens between 80 and
        /// 90 s after the last refresh.
        /// </summary>
        private static readonly TimeSpan _timeOutThreshold = TimeSpan.FromSeconds(80d);

        /// <summary>
        /// MulticastStart reports this to clients as ConnectionTimeOut, multiplied by 1000: 60 000
        /// ms × 1000 = 60 000 000.
        /// </summary>
        private static readonly TimeSpan _clientKeepAliveInterval = TimeSpan.FromMinutes(1d);

        private const int MAX_SEND_THREAD_LOOPS = 5;

        /// <summary>
        /// Guards _lastDataSentTimeStamp. All reads and writes go through the LastDataSentTimeStamp
        /// property.
        /// </summary>
        private object _lastDataSentTimeStampSync = new Object();
        private DateTime _lastDataSentTimeStamp = DateTime.MinValue;

        internal enum SendStatusMode
        {
            HighRate = 0,
            LowRate = 1,
        }

        /// <summary>
        /// Decides when the feed thread should ask the device for its state. In HighRate mode it
        /// requests once per high-rate interval until the count reaches the threshold, then
        /// switches to LowRate. In LowRate mode it requests when the low-rate interval has passed
        /// since the last full status, or when nothing has been sent for the keep-alive interval.
        /// With the default constants, a new subscriber gets about ten requests one second apart,
        /// then one every 20 s. A request also comes after any 2 s with no data sent.
        /// </summary>
        internal sealed class FullStatusAlgorithm
        {
            public SendStatusMode SendStatusMode { get; private set; }

            public int StatusHighRateCount { get; private set; }

            private TimeSpan lowRateStatusInterval;
            private TimeSpan highRateStatusInterval;
            private int sendStatusHighRateCount;
            private TimeSpan keepAliveStatusInterval;

            /// <summary>
            /// Starts in HighRate mode with a zero count, so the first evaluations use the fast
            /// interval.
            /// </summary>
            public FullStatusAlgorithm(TimeSpan lowRateStatusInterval, TimeSpan highRateStatusInterval, int sendStatusHighRateCount, TimeSpan keepAliveStatusInterval)
            {
                SendStatusMode = SendStatusMode.HighRate;
                StatusHighRateCount = 0;

                this.lowRateStatusInterval = lowRateStatusInterval;
                this.highRateStatusInterval = highRateStatusInterval;
                this.sendStatusHighRateCount = sendStatusHighRateCount;
                this.keepAliveStatusInterval = keepAliveStatusInterval;
            }

            /// <summary>
            /// MulticastStart calls this for every new subscriber, so each new client gets another
            /// burst of high-rate requests.
            /// </summary>
            public void ResetToHighRate()
            {
                SendStatusMode = SendStatusMode.HighRate;
                StatusHighRateCount = 0;
            }

            /// <summary>
            /// Returns true when a full status request is due. In HighRate mode it also advances
            /// the counter and may switch the mode. Callers pass UTC times, and lastFullStatusTime
            /// should be the time of the last request this method approved.
            /// </summary>
            public bool EvaluateFullStatusRequired(DateTime now, DateTime lastFullStatusTime, DateTime lastDataSent)
            {
                bool ret = false;

                switch (SendStatusMode)
                {
                    case SendStatusMode.HighRate:
                        // With lastFullStatusTime still DateTime.MinValue, the deadline lies far
                        // in the past, so the first call always returns true.
                        DateTime HRStatusWaitUntill = lastFullStatusTime.Add(highRateStatusInterval);
                        if (now >= HRStatusWaitUntill)
                        {
                            StatusHighRateCount++;
                            ret = true;
                        }
                        // The check runs after the increment, so the call that makes the tenth
                        // request returns true and switches to LowRate in the same step. The next
                        // evaluation then uses the low-rate rules.
                        if (StatusHighRateCount >= sendStatusHighRateCount)
                            SendStatusMode = SendStatusMode.LowRate;
                        break;

                    case SendStatusMode.LowRate:
                        // Example: last full status at 12:00:00, last datagram at 12:00:05, now
                        // 12:00:08. The 20 s deadline (12:00:20) has not passed, but the
                        // keep-alive deadline (12:00:07) has, so the method returns true.
                        DateTime KeepAliveWaitUntill = lastDataSent.Add(keepAliveStatusInterval);
                        DateTime FullStatusWaitUntill = lastFullStatusTime.Add(lowRateStatusInterval);
                        if (now >= FullStatusWaitUntill || now >= KeepAliveWaitUntill)
                        {
                            ret = true;
                        }
                        break;

                    default:
                        break;
                }
                return ret;
            }

        }

        /// <summary>
        /// Maps session id to a UTC time. For an active session this is when it was added or last
        /// refreshed. After MulticastStop it is set in the future so the timeout scan leaves the
        /// session alone during the linger period.
        /// </summary>
        private Dictionary<Guid, DateTime> _multicastSubscribers = new Dictionary<Guid, DateTime>();

        private Device _device;
        private DeviceTypeEnum _deviceType;

        /// <summary>
        /// The header is reused for every send, and its sequence state carries across frames and
        /// status messages. _datagram is the send buffer sized to the server MTU. _maxDataSize is
        /// the payload bytes per datagram.
        /// </summary>
        private MulticastHeader _dgHeader = new MulticastHeader();
        private byte[] _datagram = new byte[0];
        private ushort _maxDataSize = 1500;

        private Thread _liveFeedThread;

        private DateTime _lastFullStatusTime = DateTime.MinValue;

        private MulticastInfo _multicastInfo;
        private UdpClient _multicastServer;
        private IPEndPoint _receiverEndPoint;
        private TimeSpan _sessionLingerTime;

        private IMediaFeedHandler _mediaFeedHandler;

        /// <summary>
        /// _statusReady is set by OnDeviceStateChanged and reset by the feed thread before it reads
        /// the status. _stopEvent is set only by HandleMulticastStop to end the feed thread.
        /// </summary>
        private System.Threading.ManualResetEvent _statusReady = new System.Threading.ManualResetEvent(false);
        private System.Threading.ManualResetEvent _stopEvent = new System.Threading.ManualResetEvent(false);
        private Timer _checkTimeoutTimer;
        private readonly object _multicastSubscriptionLock = new object();
        private readonly object _statusLock = new object();
        private FullStatusAlgorithm _fullStatusAlgorithm;
        private volatile bool _started;
        /// <summary>
        /// These volatile fields are written by Configure and read by the feed thread without a
        /// lock.
        /// </summary>
        private volatile PrivacyMaskConfiguration _privacyMask;
        private volatile bool _isMediaRestrictedForSomeUsers;
        private LiveFeedStatus _status;
        /// <summary>
        /// Sequence number of the status last handed to SendStatus. GetStatusToSend uses it to skip
        /// a status that has not changed.
        /// </summary>
        private int _lastStatusSequenceNumber;
        /// <summary>
        /// Stays true until Configure reads the device row, so multicast can start before the first
        /// Configure call.
        /// </summary>
        private bool _multicastEnabled = true;

        private PerformanceCounterHelper _pcFPS;
        private PerformanceCounterHelper _pcPPS;
        private PerformanceCounterHelper _pcAvgSendFrame;
        private PerformanceCounterHelper _pcAvgSendFrameBase;

        /// <summary>
        /// Time stamp of the last sent data over UDP (video or status)
        /// </summary>
        private DateTime LastDataSentTimeStamp
        {
            get
            {
                lock (_lastDataSentTimeStampSync)
                {
                    return _lastDataSentTimeStamp;
                }
            }

            set
            {
                lock (_lastDataSentTimeStampSync)
                {
                    _lastDataSentTimeStamp = value;
                }
            }
        }

        /// <summary>
        /// Only device is checked for null. The status algorithm is built from the class constants
        /// and starts in HighRate mode.
        /// </summary>
        public MulticastHandler(Device device, IMediaFeedHandler mediaStreamHandler, TimeSpan sessionLingerTime)
        {
            _device = device ?? throw new ArgumentNullException("device");
            _deviceType = RegisteredDeviceType.GetDeviceTypeEnum(device.DeviceType);
            _privacyMask = PrivacyMaskConfiguration.EmptyMask; // no privacy mask yet
            _mediaFeedHandler = mediaStreamHandler;
            _sessionLingerTime = sessionLingerTime;
            _fullStatusAlgorithm = new FullStatusAlgorithm(TimeSpan.FromMilliseconds(SEND_STATUS_INTERVAL_LOWRATE), TimeSpan.FromMilliseconds(SEND_STATUS_INTERVAL_HIGHRATE), SEND_STATUS_HIGHRATE_COUNT, TimeSpan.FromMilliseconds(SEND_STATUS_INTERVAL_KEEPALIVE));
        }

        /// <summary>
        /// Applies new device settings under the subscription lock: the enabled flag, performance
        /// counter names, the live restriction and the privacy mask.
        /// </summary>
        internal void Configure(DeviceUpdateInfo deviceInfo)
        {
            lock (_multicastSubscriptionLock)
            {
                // Stop runs before _multicastEnabled is updated because Stop does nothing while
                // that flag is false. Setting the flag first would leave running sessions in place
                // when multicast is disabled.
                if (!deviceInfo.DeviceRow.MulticastEnabled)
                    Stop();

                _multicastEnabled = deviceInfo.DeviceRow.MulticastEnabled;
                // Stop disposes and nulls the counters, so each one is either created again here
                // or only renamed to the current device name.
                if (_pcFPS == null)
                    _pcFPS = MulticastPerformance.CreateFpsCounter(_device.Name, _device.Id);
                else
                    _pcFPS.UpdateInstanceName(_device.Name);

                if (_pcPPS == null)
                    _pcPPS = MulticastPerformance.CreatePackagePerSecondCounter(_device.Name, _device.Id);
                else
                    _pcPPS.UpdateInstanceName(_device.Name);

                if (_pcAvgSendFrame == null)
                    _pcAvgSendFrame = MulticastPerformance.CreateAverageSendFrame(_device.Name, _device.Id);
                else
                    _pcAvgSendFrame.UpdateInstanceName(_device.Name);

                if (_pcAvgSendFrameBase == null)
                    _pcAvgSendFrameBase = MulticastPerformance.CreateAverageSendFrameBase(_device.Name, _device.Id);
                else
                    _pcAvgSendFrameBase.UpdateInstanceName(_device.Name);

                // When live media is restricted for some users, the feed thread sends restricted
                // placeholder data instead of frames, and the mask below is forced empty.
                _isMediaRestrictedForSomeUsers = _device.RestrictedMediaHandler.IsLiveRestricted;

                // If the privacy mask has been changed, then we need to restart the multicast
                bool changed = false;
                if (_device.IsCamera)
                {
                    PrivacyMaskConfiguration newMask = _isMediaRestrictedForSomeUsers ? PrivacyMaskConfiguration.EmptyMask : _device.PrivacyMaskHandler.ActivePrivacyMask;
                    // A change means the mask switched between defined and undefined, or it stayed
                    // defined with different XML. Example: going from EmptyMask to another
                    // undefined mask is not a change.
                    changed = (_privacyMask.IsMaskDefined != newMask.IsMaskDefined)
                       || (newMask.IsMaskDefined && (_privacyMask.MaskXml != newMask.MaskXml)) ;
                    _privacyMask = newMask;
                }

                // The mask is copied into _multicastInfo only at start, so every session is
                // stopped. The next MulticastStart then carries the new mask.
                if (changed)
                    Stop();
            }
        }

        /// <summary>
        /// Does nothing unless multicast is both started and enabled. Otherwise it unregisters
        /// every session, clears the map, tears down the socket and thread, and disposes all four
        /// counters.
        /// </summary>
        public void Stop()
        {
            lock (_multicastSubscriptionLock)
            {
                if (_started && _multicastEnabled)
                {
                    foreach (Guid oneSession in _multicastSubscribers.Keys)
                    {
                        Recorder.Instance.LiveMulticastProcessor.UnregisterSession(oneSession);
                    }

                    _multicastSubscribers.Clear();

                    // HandleMulticastStop takes _multicastSubscriptionLock again. This works
                    // because C# lock (Monitor) is reentrant on the same thread.
                    HandleMulticastStop();

                    if (_pcFPS != null)
                    {
                        _pcFPS.RemoveInstanceAndDispose();
                        _pcFPS = null;
                    }

                    if (_pcPPS != null)
                    {
                        _pcPPS.RemoveInstanceAndDispose();
                        _pcPPS = null;
                    }

                    if (_pcAvgSendFrame != null)
                    {
                        _pcAvgSendFrame.RemoveInstanceAndDispose();
                        _pcAvgSendFrame = null;
                    }

                    if (_pcAvgSendFrameBase != null)
                    {
                        _pcAvgSendFrameBase.RemoveInstanceAndDispose();
                        _pcAvgSendFrameBase = null;
                    }
                }
            }
        }

        /// <summary>
        /// Returns null when the live multicast processor is disabled, when multicast is off for
        /// this device, when no address is free, or when startup fails. Otherwise it returns a copy
        /// of the shared info carrying a new session id.
        /// </summary>
        public MulticastInfo MulticastStart()
        {
            LogDebug("MulticastStart on device");

            MulticastInfo info = null;
            try
            {
                lock (_multicastSubscriptionLock)
                {
                    if (Recorder.Instance.LiveMulticastProcessor.Enabled && _multicastEnabled)
                    {

                        if (!_started)
                        {
                            // Only the first subscriber reserves an address. Later subscribers
                            // share the same group, socket and feed thread.
                            _multicastInfo =
                                Recorder.Instance.LiveMulticastProcessor.
                                GetMulticastConnectData(_device.Id);
                            if (_multicastInfo == null)
                            {
                                _device.LogError(
                                    "MulticastHandler.MulticastStart: no more multicast addresses available");

                                LogDebug("MulticastHandler: no more addresses!");

                                return info; // no more addresses left
                            }

                            _multicastInfo.ConnectionTimeOut =
                                ((long)_clientKeepAliveInterval.TotalMilliseconds) * 1000;
                            _multicastInfo.DeviceId = _device.Id;
                            _multicastInfo.Encrypted = false;
                            _multicastInfo.PrivacyMask = _privacyMask;

                            // Both events are reset so that a stop or status signal left over from
                            // a previous run does not end or wake the new thread at once.
                            _statusReady.Reset();
                            _stopEvent.Reset();


                            // The new status object is seeded with the device's full current state
                            // before any subscriber sees it.
                            _status = new LiveFeedStatus(DateTime.UtcNow);
                            _status.Start();
                            _status.SetFullStatus(_device.GetState());

                            // start multicast
                            InitializeMulticast();

                            // Created after InitializeMulticast succeeds. If that call throws, the
                            // catch below releases the reserved address and _started stays false.
                            _checkTimeoutTimer = new Timer(OnTimer_CheckTimeOut, null,
                                CHECK_TIMEOUT_INTERVAL,
                                CHECK_TIMEOUT_INTERVAL);

                            LogDebug("Multicast startup on device");

                            _device.LogInfo(
                                "MulticastHandler.MulticastStart: Starting multicast on {0}:{1}",
                                _multicastInfo.MulticastAddress.ToString(),
                                _multicastInfo.MulticastClientPort);

                            if (_pcFPS == null)
                                _pcFPS = MulticastPerformance.CreateFpsCounter(_device.Name, _device.Id);

                            if (_pcPPS == null)
                                _pcPPS = MulticastPerformance.CreatePackagePerSecondCounter(_device.Name, _device.Id);

                            if (_pcAvgSendFrame == null)
                                _pcAvgSendFrame = MulticastPerformance.CreateAverageSendFrame(_device.Name, _device.Id);

                            if (_pcAvgSendFrameBase == null)
                                _pcAvgSendFrameBase = MulticastPerformance.CreateAverageSendFrameBase(_device.Name, _device.Id);

                            // A background thread with the configured maximum stack size. _started
                            // is set only after every earlier step has succeeded.
                            _liveFeedThread =
                                new Thread(LiveFeedThreadFunction, RecorderConfig.Instance.Pipeline.LiveThreadMaxStackSize);
                            _liveFeedThread.Name = "MulticastHandler LiveFeedThread: " + _device.Name;
                            _liveFeedThread.IsBackground = true;
                            _liveFeedThread.Start();
                            _started = true;
                        }

                        // Every call, including the one that started the feed, adds its own
                        // session with the current time as its last refresh.
                        Guid sessionId = Guid.NewGuid();
                        _multicastSubscribers.Add(sessionId, DateTime.UtcNow);
                        Recorder.Instance.LiveMulticastProcessor.RegisterSession(sessionId, _device.Id);


                        // A copy is made so the per-session id and server port do not change the
                        // shared _multicastInfo.
                        MulticastInfo newInfo = new MulticastInfo(_multicastInfo);
                        newInfo.MulticastSessionId = sessionId;

                        // For passive mode this will be filled
                        if (_multicastServer.Client.LocalEndPoint is IPEndPoint localEndPoint)
                        {
                            // Observed localEndPoint.Address = 0.0.0.0
                            // Maybe MulticastInfo.MulticastServerAddress is set and thus used elsewhere. Only set MulticastServerPort here
                            newInfo.MulticastServerPort = localEndPoint.Port;
                        }

                        // Each new subscriber restarts the fast status burst, so it soon receives
                        // the device state.
                        _fullStatusAlgorithm.ResetToHighRate();
                        newInfo.Success = true;
                        info = newInfo;

                        LogDebug(">-----multicast start on device. subscribers: {0}", _multicastSubscribers.Count);
                        _device.LogInfo(
                            "MulticastHandler.MulticastStart: Adding subscriber #{0}({1}) on {2}:{3}",
                            _multicastSubscribers.Count, sessionId, _multicastInfo.MulticastAddress.ToString(),
                            _multicastInfo.MulticastClientPort);
                    }
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                // Returns the reserved address to the processor when startup fails after the
                // address was obtained.
                if (_multicastInfo != null)
                {
                    Recorder.Instance.LiveMulticastProcessor.ReleaseMulticastConnectData(_multicastInfo);
                }

                _device.LogException(e, "Unable to start multicast");
            }

            return info;
        }
        /// <summary>
        /// Runs only on the feed thread when a wait times out. If the algorithm approves, it asks
        /// the device to send its state and records the request time for later evaluations.
        /// </summary>
        private void SendDeviceStateIfRequired()
        {
            DateTime lastDataSent = LastDataSentTimeStamp;
            bool sendFullStatus = _fullStatusAlgorithm.EvaluateFullStatusRequired(DateTime.UtcNow, _lastFullStatusTime, lastDataSent);
            if (sendFullStatus)
            {
                LogDebug("Requesting full status");

                _device.SendDeviceState();
                _lastFullStatusTime = DateTime.UtcNow;
            }
        }

        /// <summary>
        /// Keep-alive from a client. It moves the session's timestamp to now. Unknown sessions, and
        /// calls made before start, are ignored.
        /// </summary>
        public void MulticastContinue(Guid sessionId)
        {
            LogDebug("MulticastContinue from session: {0}", sessionId);

            try
            {
                lock (_multicastSubscriptionLock)
                {
                    if (_started && _multicastSubscribers.ContainsKey(sessionId))
                    {
                        _multicastSubscribers[sessionId] = DateTime.UtcNow;
                    }
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                _device.LogException(e, "Unable to continue multicast for session={0}", sessionId);
            }
        }

        /// <summary>
        /// Does not remove the session at once. It pushes the session's timestamp to now + linger +
        /// 1 minute and schedules RemoveSession after the linger time. Example: with a 30 s linger,
        /// the timestamp is set 90 s ahead, so the 80 s timeout cannot fire before the scheduled
        /// removal at 30 s.
        /// </summary>
        public void MulticastStop(Guid sessionId)
        {
            LogDebug("MulticastStop from session: {0}", sessionId);

            try
            {
                lock (_multicastSubscriptionLock)
                {
                    if (!_started)
                        return;

                    if (_multicastSubscribers.ContainsKey(sessionId))
                    {
                        _multicastSubscribers[sessionId] = DateTime.UtcNow.Add(_sessionLingerTime).AddMinutes(1);
                    }

                    LogDebug(
                        "Schedule session removal in {0} seconds. Session: {1}",
                        _sessionLingerTime.TotalSeconds, sessionId);

                    // The removal is scheduled even for an unknown id. RemoveSession then finds
                    // nothing and returns. The continuation runs on another thread after the
                    // delay.
                    System.Threading.Tasks.Task.Delay(_sessionLingerTime).ContinueWith(_ => RemoveSession(sessionId),
                        System.Threading.Tasks.TaskContinuationOptions.LongRunning);
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                _device.LogException(e, "Unable to stop multicast for session={0}", sessionId);
            }
        }

        /// <summary>
        /// Removing an id that is already gone does nothing. Removing the last subscriber tears
        /// down the whole feed through HandleMulticastStop. It is called from the delayed task and
        /// from the timer, which already holds the lock.
        /// </summary>
        private void RemoveSession(Guid sessionId)
        {
            LogDebug(
                "Remove session. Session: {0}", sessionId);

            lock (_multicastSubscriptionLock)
            {
                if (_multicastSubscribers.ContainsKey(sessionId))
                {
                    _multicastSubscribers.Remove(sessionId);
                    Recorder.Instance.LiveMulticastProcessor.UnregisterSession(sessionId);

                    LogDebug("      subscribers: {0}", _multicastSubscribers.Count);
                    _device.LogInfo("MulticastStop: Removing suscriber {0} on {1}:{2}",
                        sessionId,
                        _multicastInfo.MulticastAddress.ToString(),
                        _multicastInfo.MulticastClientPort);

                    if (_multicastSubscribers.Count == 0)
                    {
                        _device.LogInfo("MulticastStop: No more subscribers, stopping multicast handler on {0}:{1} ",
                            _multicastInfo.MulticastAddress.ToString(), _multicastInfo.MulticastClientPort);

                        HandleMulticastStop();
                    }
                }
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread every 10 s.
        /// </summary>
        private void OnTimer_CheckTimeOut(object state)
        {
            List<Guid> subscribersToRemove = new List<Guid>();

            // If we get a timeout of a client we will check to whom the time out belongs
            // We will then remove that session and stop the output thread if no more session are alive
            lock (_multicastSubscriptionLock)
            {
                DateTime timeNow = DateTime.UtcNow;

                foreach (var session in _multicastSubscribers)
                {
                    // If timeout
                    if (timeNow - session.Value > _timeOutThreshold)
                    {
                        // Ids are collected first and removed after the loop, because removing
                        // entries from a Dictionary while enumerating it throws.
                        subscribersToRemove.Add(session.Key);

                        _device.LogInfo("MulticastHandler.CheckTimeOut: subscriber: {0} timed-out", session.Key);
                        LogDebug("MulticastHandler.CheckTimeOut, dead subscriber found: {0}", session.Key);
                    }
                }

                subscribersToRemove.ForEach(S => RemoveSession(S));
            }
        }

        /// <summary>
        /// Builds a fresh header, whose SSRC is copied into the info sent to clients. It picks a
        /// server address matching the group's address family when none is set, binds the UDP
        /// client to that server endpoint, sets the multicast TTL, and sizes the payload and buffer
        /// from the MTU. Example: an MTU of 1500 gives 1500 − 12 − 28 = 1460 payload bytes. Any
        /// failure is logged and rethrown wrapped in a plain Exception, except
        /// OutOfMemoryException.
        /// </summary>
        private void InitializeMulticast()
        {
            IPEndPoint endpoint = null;
            try
            {
                _dgHeader = new MulticastHeader();
                _multicastInfo.SSRC = _dgHeader.SSRC;

                if (_multicastInfo.MulticastServerAddress == null)
                {
                    // resolve server address
                    if (_multicastInfo.MulticastAddress.AddressFamily == AddressFamily.InterNetwork)
                    {
                        _multicastInfo.MulticastServerAddress = RecorderConfig.Instance.Main.IPv4Address;
                    }
                    else
                    {
                        _multicastInfo.MulticastServerAddress = RecorderConfig.Instance.Main.IPv6Address;
                    }
                }

                LogDebug(
                    "Starting multicast socket for device. Server address: (IP: {0}, Port: {1}); Multicast address: (IP: {2}, Port: {3})",
                    _multicastInfo.MulticastServerAddress, _multicastInfo.MulticastServerPort,
                    _multicastInfo.MulticastAddress,
                    _multicastInfo.MulticastClientPort);

                endpoint = new IPEndPoint(_multicastInfo.MulticastServerAddress, _multicastInfo.MulticastServerPort);

                _multicastServer = new UdpClient(endpoint);
                SocketOptionLevel level = SocketOptionLevel.IP;
                if (_multicastInfo.MulticastAddress.AddressFamily == AddressFamily.InterNetworkV6)
                    level = SocketOptionLevel.IPv6;
                // The TTL option is set at the IPv6 level for IPv6 groups and at the IP level
                // otherwise.
                _multicastServer.Client.SetSocketOption(level, SocketOptionName.MulticastTimeToLive, (int)_multicastInfo.TTL);

                _receiverEndPoint = new IPEndPoint(_multicastInfo.MulticastAddress, _multicastInfo.MulticastClientPort);

                _maxDataSize = (ushort)(_multicastInfo.ServerMTU - 12 - DATAGRAM_HEADER_SIZE);

                // The buffer is reallocated only when the MTU differs from its current length, so
                // restarts with the same MTU reuse it.
                if (_datagram.Length != _multicastInfo.ServerMTU)
                {
                    _datagram = new byte[_multicastInfo.ServerMTU];
                }
            }
            catch (SocketException se)
            {
                _device.LogException(se, @"Unable to create UdpClient or join multicast group. Group: {0}, Client port: {1}, Server end point: {2}, socket error code={3}",
                    _multicastInfo.MulticastAddress, _multicastInfo.MulticastClientPort,
                    endpoint, se.ErrorCode);

                throw new Exception("InitializeMulticast failed", se);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                _device.LogException(e, @"Unable to create UdpClient or join multicast group. Group: {0}, Client port: {1}, Server end point: {2}",
                    _multicastInfo.MulticastAddress, _multicastInfo.MulticastClientPort,
                    endpoint);

                throw new Exception("InitializeMulticast failed", e);
            }
        }

        /// <summary>
        /// Does nothing if not started. Otherwise it stops and disposes the timer, closes the
        /// socket, releases the address, signals the feed thread and waits for it to exit. Failures
        /// while closing the socket or releasing the address are logged so the thread is still
        /// stopped.
        /// </summary>
        private void HandleMulticastStop()
        {
            lock (_multicastSubscriptionLock)
            {
                LogDebug("HandleMulticastStop()");

                if (!_started)
                    return;

                LogDebug("HandleMulticastStop(): stopping");

                _checkTimeoutTimer.Change(-1, -1);

                _checkTimeoutTimer.Dispose();

                try
                {
                    // The socket is closed before the thread is joined. A send in progress then
                    // fails with ObjectDisposedException, which SendFrame and SendStatus swallow.
                    _multicastServer.Close();
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    _device.LogException(e, "Unable to drop multicast group:{0}:{1}",
                        _multicastInfo.MulticastAddress, _multicastInfo.MulticastClientPort);
                }

                try
                {
                    Recorder.Instance.LiveMulticastProcessor.
                        ReleaseMulticastConnectData(_multicastInfo);
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    _device.LogException(e, "Unable to release multicast group:{0}:{1}",
                        _multicastInfo.MulticastAddress, _multicastInfo.MulticastClientPort);
                }

                _device.LogInfo("MulticastHandler: No more subscribers, stopping multicast live feed thread");
                _stopEvent.Set();
                _liveFeedThread.Join();
                _liveFeedThread = null;
                _started = false;
            }
        }

        /// <inheritdoc />
        public void OnDeviceStateChanged(DeviceStateChangedEventArgs deviceStateChangedEventArgs)
        {
            // Events that arrive before start are dropped after the null check, because _status
            // does not exist yet.
            if (deviceStateChangedEventArgs == null)
                throw new ArgumentNullException("deviceStateChangedEventArgs");

            if (!_started)
                return;
            lock (_statusLock)
            {
                // A change event applies an incremental update. Any other event replaces the whole
                // status.
                if (deviceStateChangedEventArgs.StateChanged)
                {
                    _status.UpdateStatus(deviceStateChangedEventArgs.State);
                }
                else
                {
                    _status.SetFullStatus(deviceStateChangedEventArgs.State);
                }
            }

            // Set outside the status lock. It wakes the feed thread, which then sends the status
            // if its sequence number changed.
            _statusReady.Set();
            return;
        }

        /// <summary>
        /// The loop of the feed thread. WaitAny returns the lowest index among signaled handles, so
        /// a stop wins over a status update, and a status update wins over new media. A timeout,
        /// meaning no handle was signaled before the next 1 s deadline, triggers the full-status
        /// check.
        /// </summary>
        private void LiveFeedThreadFunction()
        {
            using (ManualResetEvent newMediaEvent = new ManualResetEvent(false))
            {
                WaitHandle[] stopOrStatusWaitHandles = new WaitHandle[]
                {
                    _stopEvent, _statusReady, newMediaEvent
                };

                var handler = _mediaFeedHandler;
                try
                {
                    // If the 1 s deadline has already passed, the wait uses this zero timeout and
                    // returns at once with any signaled handle, or with a timeout.
                    TimeSpan fullStatusPollPeriod = TimeSpan.Zero;
                    var periodicFullStatusInterval = TimeSpan.FromSeconds(1);
                    TimeSpan LiveFeedPushTimerPeriod;
                    DateTime lastSyncTimestamp = DateTime.MinValue;
                    int lastFrameIndex = -1;
                    bool doExit = false;

                    // The media handler signals newMediaEvent when new media is available. The
                    // last sync timestamp and frame index, starting at MinValue and -1, are passed
                    // back on each fetch.
                    handler.RegisterEvent(newMediaEvent, lastSyncTimestamp, lastFrameIndex);

                    DateTime nextPeriodicFullStatus = DateTime.UtcNow + periodicFullStatusInterval;

                    while (!doExit)
                    {
                        try
                        {
                            DateTime now = DateTime.UtcNow;
                            LiveFeedPushTimerPeriod = fullStatusPollPeriod;
                            // Example: next deadline 12:00:01.000, now 12:00:00.400, so the wait
                            // lasts at most 600 ms.
                            if (now < nextPeriodicFullStatus)
                            {
                                LiveFeedPushTimerPeriod = nextPeriodicFullStatus - now;
                            }

                            int index = WaitHandle.WaitAny(stopOrStatusWaitHandles, LiveFeedPushTimerPeriod, false);

                            switch (index)
                            {
                                case 2:
                                    // A null frame is skipped. Otherwise the frame is always
                                    // released in the finally, even if sending fails.
                                    var frame = handler.GetNextMedia(newMediaEvent, lastSyncTimestamp, lastFrameIndex);
                                    if (frame != null)
                                    {
                                        try
                                        {
                                            var start = VideoOS.Vms.Utilities.Diagnostics.PerformanceCounterCategoryBase.QueryPerformanceCounter();
                                            // For restricted devices, the frame's payload is
                                            // replaced by restricted data built from the device
                                            // type, timestamp and sequence number. The buffer is
                                            // disposed after sending.
                                            if (_isMediaRestrictedForSomeUsers)
                                            {
                                                using (ReadOnlySharedBuffer  restricted = RestrictedDataProvider.RestrictedData(_deviceType, frame.Timestamp, frame.SequenceNumber, true))
                                                {
                                                    SendFrame(restricted, frame.Timestamp);
                                                }
                                            }
                                            else
                                            {
                                                SendFrame(frame.FrameDataView, frame.Timestamp);
                                            }

                                            // These values are passed to the next GetNextMedia
                                            // call to continue after this frame.
                                            lastSyncTimestamp = frame.SyncTimestamp;
                                            lastFrameIndex = frame.FrameIndex;

                                            UpdatePerformanceCounters(start);
                                        }
                                        finally
                                        {
                                            handler.ReleaseFrame(ref frame);
                                        }                                        
                                    }
                                    break;

                                case 1:
                                    // Reset before reading the status, so a change that arrives
                                    // during the send sets the event again and is not lost.
                                    _statusReady.Reset();
                                    LiveFeedStatus feedStatus = GetStatusToSend();
                                    if (feedStatus != null)
                                    {
                                        LogDebug("Send Status");
                                        SendStatus(feedStatus);
                                    }
                                    break;

                                case WaitHandle.WaitTimeout:
                                    SendDeviceStateIfRequired();
                                    // The next deadline is counted from now only after a timeout.
                                    // Media and status wakeups keep the same deadline.
                                    nextPeriodicFullStatus = DateTime.UtcNow + periodicFullStatusInterval;
                                    break;

                                case 0:
                                    doExit = true;
                                    break;

                                default:
                                    break;
                            }
                        }
                        catch (Exception e)
                        {
                            // The exception is logged and rethrown, which ends the loop and the
                            // thread. The finally below still unregisters the event.
                            _logger.LogError("Exception in LiveFeedThread: {Exception}", e);
                            throw;
                        }
                    }
                }
                finally
                {
                    handler.UnregisterEvent(newMediaEvent);
                }
            }
        }

        /// <summary>
        /// Splits a frame into datagrams of at most _maxDataSize payload bytes, each preceded by 12
        /// header bytes, and sends them to the group. Example with 1460: a 3000-byte frame goes out
        /// as 1460, 1460 and 80 bytes, and the third is marked last. An empty frame sends one
        /// header-only datagram, because 0 + 0 equals the length.
        /// </summary>
        private void SendFrame(IReadOnlyBuffer byteData, DateTime timeStamp)
        {
            try
            {
                UInt64 pos = 0;
                _dgHeader.StartNewSequence();
                // The payload type tells receivers whether a privacy mask applies. The mask itself
                // travels in the MulticastInfo handed out at start.
                if (_privacyMask.IsMaskDefined)
                {
                    _dgHeader.PayloadType = MulticastHeader.PayloadTypes.ImageWithPrivacyMask;
                }
                else
                {
                    _dgHeader.PayloadType = MulticastHeader.PayloadTypes.Image;
                }

                // Only the low 32 bits of the tick count fit in the header timestamp.
                _dgHeader.Timestamp = (uint)(timeStamp.Ticks & 0xFFFFFFFF);

                // The loop ends only when a chunk reaching the end of the data sets LastDatagram.
                while (!_dgHeader.LastDatagram)
                {
                    ushort byteDataLen = (ushort)Math.Min(byteData.Length - pos, (UInt64)_maxDataSize);
                    if (pos + byteDataLen == byteData.Length)
                    {
                        _dgHeader.LastDatagram = true;
                    }

                    Buffer.BlockCopy(_dgHeader.GetBytes(), 0, _datagram, 0,
                        12);
                    byteData.CopyTo(pos, _datagram, 12, byteDataLen);

                    // Only header plus chunk bytes are sent, so stale bytes left in the buffer
                    // from longer datagrams are not transmitted.
                    _multicastServer.Send(_datagram, (int)(byteDataLen + 12),
                        _receiverEndPoint);

                    pos += (UInt64)byteDataLen;
                    _dgHeader.IncrementSequenceNumber();

                    if (_pcPPS != null)
                        _pcPPS.Increment();
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (ObjectDisposedException)
            {
                // The socket was closed by HandleMulticastStop, so the frame is dropped silently.
                ;
            }
            catch (Exception e)
            {
                _device.LogException(e,
                    "Unable to multicast frame");
            }
            // Updated after every attempt, failed or not. FullStatusAlgorithm reads this value for
            // its keep-alive deadline.
            LastDataSentTimeStamp = DateTime.UtcNow;
        }

        /// <summary>
        /// Copies the status under the lock, so the caller can send it without holding the lock.
        /// Returns null when the sequence number equals the one last taken, to avoid resending an
        /// unchanged status.
        /// </summary>
        private LiveFeedStatus GetStatusToSend()
        {
            LiveFeedStatus status = null;
            lock (_statusLock)
            {
                if (_status.SequenceNumber != _lastStatusSequenceNumber)
                {
                    status = new LiveFeedStatus(_status);
                    _lastStatusSequenceNumber = _status.SequenceNumber;
                }
            }

            return status;
        }

        /// <summary>
        /// Same chunking as SendFrame but over a byte array with int offsets. It uses the Status
        /// payload type and the status time as timestamp, and it does not touch the
        /// packets-per-second counter.
        /// </summary>
        private void SendStatus(LiveFeedStatus status)
        {
            try
            {
                int pos = 0;
                byte[] byteData = status.GetBytes();
                _dgHeader.StartNewSequence();
                _dgHeader.PayloadType = MulticastHeader.PayloadTypes.Status;

                _dgHeader.Timestamp = (uint)(status.Time.Ticks & 0xFFFFFFFF);

                while (!_dgHeader.LastDatagram)
                {
                    ushort byteDataLen = (ushort)(byteData.Length - pos > _maxDataSize
                        ? _maxDataSize
                        : byteData.Length - pos);

                    if (pos + byteDataLen == byteData.Length)
                    {
                        _dgHeader.LastDatagram = true;
                    }

                    Buffer.BlockCopy(_dgHeader.GetBytes(), 0, _datagram, 0,
                        12);
                    Buffer.BlockCopy(byteData, pos, _datagram, 12, byteDataLen);

                    _multicastServer.Send(_datagram, (int)(byteDataLen + 12),
                        _receiverEndPoint);

                    pos += byteDataLen;
                    _dgHeader.IncrementSequenceNumber();
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (ObjectDisposedException)
            {
                ;
            }
            catch (Exception e)
            {
                _device.LogException(e,
                    "Unable to multicast status");
            }

            LastDataSentTimeStamp = DateTime.UtcNow;
        }

        private void LogDebug(string format)
        {
            // The level is checked before logging, and the text is passed as a structured argument
            // next to the device id.
            if (_logger.IsEnabled(LogLevel.Debug))
                _logger.LogDebug("[{DeviceId}] {Format}", _device.Id, format);
        }

        private void LogDebug(string format, params object[] args)
        {
            if (_logger.IsEnabled(LogLevel.Debug))
            {
                // Formatting happens only when debug logging is on, and it uses the invariant
                // culture so the output does not depend on the machine's locale.
                string message = string.Format(System.Globalization.CultureInfo.InvariantCulture, format, args);
                _logger.LogDebug("[{DeviceId}] {Message}", _device.Id, message);
            }
        }

        /// <summary>
        /// Adds one to the frames-per-second counter. It then adds 1000 × the elapsed
        /// performance-counter ticks since start to the average counter and one to its base, which
        /// gives an average per frame.
        /// </summary>
        private void UpdatePerformanceCounters(long frameStartTimeTicks)
        {
            try
            {
                //update counters after send operation
                _pcFPS?.Increment();
                var now = VideoOS.Vms.Utilities.Diagnostics.PerformanceCounterCategoryBase.QueryPerformanceCounter();
                var value = 1000L * (now - frameStartTimeTicks);
                // Local copies are used because Stop can null these fields on another thread
                // between the null check and the use. Counter errors are logged and never stop the
                // feed.
                PerformanceCounterHelper avgSendFrame = this._pcAvgSendFrame;
                PerformanceCounterHelper avgSendFrameBase = this._pcAvgSendFrameBase;
                if ((avgSendFrame != null) && (avgSendFrameBase != null))
                {
                    avgSendFrame.IncrementBy(value);
                    avgSendFrameBase.Increment();
                }                    
            }
            catch (Exception exception)
            {
                _logger.LogError("Error occurred while incrementing multicast performance counters: {Exception}", exception);
            }                
        }
    }
}
