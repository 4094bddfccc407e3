/*
 * Keeps a status session open to one corporate recording server and turns what it reports into
 * item states and rule-engine events. Connect stores the host configuration and queues, prepares a
 * WMI scope on the recorder's host and starts a dedicated thread running Run. Run opens the status
 * session and subscribes to configuration, device, event and hardware status, then polls in a loop
 * until an OutDisconnect message arrives on the session's own input queue or a call fails. Each
 * polled Status is passed through UpdateStatus to per-device handlers that set states on items
 * from ItemStatus and call TriggerEvent, while _initialStateTimes links initial snapshots to later
 * event statuses so the same state is not reported twice. Alongside, Run launches
 * RetrieveStatusDetailsThreadProc as a task that gathers CPU, memory, network and storage figures
 * into _serverSessionInfo.StatusDetails, and both sides replace that object under a lock on
 * _serverSessionInfo.
 */
extern alias Integration;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Services;
using System.Web.Services.Protocols;
using VideoOS.Common.CommandApi;
using Integration::VideoOS.Common.Integration.Definition.Event;
using VideoOS.Common.Management.CommandApi;
using Integration::VideoOS.Common.Proxy.Recorder.Status2;
using VideoOS.Common.Proxy.Server;
using VideoOS.Event.Server.Communication.Common;
using VideoOS.Event.Server.Communication.Corporate;
using VideoOS.Event.Server.Communication.Data;
using VideoOS.Event.Server.Event;
using VideoOS.Event.Server.Items;
using VideoOS.Event.Server.Map;
using VideoOS.Event.Server.Utils;
using Integration::VideoOS.Event.Server.Utils;
using VideoOS.EventServer.Communication.Data;
using VideoOS.EventServer.Utils;

namespace VideoOS.Event.Server.Communication.Corporate
{
    /// <summary>
    /// Manages a session for a corporate link to recorders (which is used for a Corporate system).
    /// </summary>
    public class StatusSessionRecorder : IStatusSession // Recorder
    {
        /// <summary>
        /// Passed as the timeout of every GetStatus call, so one pass of the polling loop in Run
        /// can block for up to this value before its 100 ms sleep.
        /// </summary>
        private const int GET_STATUS_CALL_TIMEOUT = 4000;
        /// <summary>
        /// Used twice: as the gap between InAlive messages in Run, and divided by 1000 to give the
        /// 120 handed to SetAliveInterval for this recorder's guid.
        /// </summary>
        private const int UPDATE_ALIVE_INTERVAL = 120 * 1000; // milliseconds
        /// <summary>
        /// How often Run re-reads the visual-element storage to create or drop StatusDetails as the
        /// recorder's visual element is added or removed.
        /// </summary>
        private const int VISUAL_ELEMENT_CHECK_INTERVAL = 10000; // 10 seconds

        /// <summary>
        /// Passed together with the maximum below to every new CorporateRecorderStatusDetails that
        /// Run creates.
        /// </summary>
        private const uint STATUS_DETAIL_CHECK_INTERVAL = 30 * 1000; // 30 seconds
        private const uint MAX_STATUS_DETAIL_CHECK_INTERVAL = 120 * 1000; // 120 seconds

        private Thread _thread;
        /// <summary>
        /// Created fresh by Connect and exposed through Queue; Run reads at most one message from
        /// it per loop pass and drops any message other than OutDisconnect.
        /// </summary>
        private XQueue _inQueue;
        /// <summary>
        /// The owner's queue; every message this session enqueues carries _inQueue as its first
        /// argument.
        /// </summary>
        private XQueue _outQueue;
        /// <summary>
        /// Its StatusDetails is replaced under a lock on this object, both by Run and by the
        /// retrieval task.
        /// </summary>
        private ServerSessionInfo _serverSessionInfo;
        /// <summary>
        /// Id of the recorder this session serves; used to find its RecorderInfo, its visual
        /// element and its alive interval, and to tell apart events whose source is the recorder
        /// itself.
        /// </summary>
        private Guid _guid;
        /// <summary>
        /// Taken from configHost.GuidParent; used when building the central status service and as
        /// the target of OutReloadConfig.
        /// </summary>
        private Guid _guidParent;
        private ConfigHost _configHost;
        /// <summary>
        /// Set true only after StartStatusSession succeeded and back to false when the loop is
        /// left; OutputTrigger, OutputActivate and OutputDeactivate refuse to act while it is
        /// false.
        /// </summary>
        private bool _connected = false;
        private CommandService _commandService;
        private StatusSessionServer _statusSessionServer;
        /// <summary>
        /// Subscribed event ids with names; replaced by reference from the status session server
        /// whenever its LastEventIDsUpdate moves later, and used by UpdateEventStatus to filter and
        /// convert event statuses.
        /// </summary>
        private Dictionary<Guid, string> _eventIds = new Dictionary<Guid, string>();
        /// <summary>
        /// Starts at MinValue so that the first loop pass in Run finds the server's timestamp newer
        /// and subscribes.
        /// </summary>
        private DateTime _lastEventIDsUpdate = DateTime.MinValue;
        private IVisualElementStorageDatabase _visualElementStorageDatabase;
        private RecorderStatusService2Central _recorderStatusServiceCentral;
        /// <summary>
        /// WMI scope on the recorder's host, created in Connect and used only by
        /// RetrieveStatusDetailsThreadProc.
        /// </summary>
        private System.Management.ManagementScope _managementScope;
        /// <summary>
        /// Maps a device or hardware id to state names and the time of the initial snapshot that
        /// set each state; filled by the Update handlers and read by UpdateEventStatus, all on the
        /// Run thread.
        /// </summary>
        private Dictionary<Guid, Dictionary<string, DateTime>> _initialStateTimes = new Dictionary<Guid, Dictionary<string, DateTime>>();

        /// <summary>
        /// Both are taken from the server instance when Run starts and are null before that.
        /// </summary>
        private IDuplicateEventCache _eventCache;
        private RuleEngine _ruleEngine;

        /// <summary>
        /// Initializes a new instance of the StatusSessionRecorder class.
        /// </summary>
        /// <param name="serverSessionInfo"></param>
        /// <param name="guid"></param>
        /// <param name="visualElementStorageDatabase"></param>
        public StatusSessionRecorder(ServerSessionInfo serverSessionInfo, Guid guid, IVisualElementStorageDatabase visualElementStorageDatabase)
        {
            // Only stores its arguments; nothing runs until Connect is called.
            _serverSessionInfo = serverSessionInfo;
            _guid = guid;
            _visualElementStorageDatabase = visualElementStorageDatabase;
        }

        /// <summary>
        /// Connects to specified corporate recorder/edge storage/remote client image server on the configHost
        /// </summary>
        /// <param name="configHost"></param>
        /// <param name="outQueue"></param>
        /// <param name="commandService"></param>
        /// <param name="statusSessionServer"></param>
        /// <returns></returns>
        public bool Connect(ConfigHost configHost, XQueue outQueue, CommandService commandService, StatusSessionServer statusSessionServer)
        {
            // These fields are set before the try, so they stay set even when Connect fails and
            // Queue then returns a valid but unused queue.
            _configHost = configHost;
            _outQueue = outQueue;
            _inQueue = new XQueue();
            _guidParent = configHost.GuidParent;
            _statusSessionServer = statusSessionServer;

            try
            {
                _commandService = commandService;

                // Built against the host's default URI; Run checks its Connected flag before
                // opening a session.
                _recorderStatusServiceCentral = new RecorderStatusService2Central(_commandService, _configHost.URIs.Default, _guidParent);

                // Options for the WMI connection used later by RetrieveStatusDetailsThreadProc;
                // impersonation is requested in every case.
                var connectionOptions = new System.Management.ConnectionOptions();
                connectionOptions.Impersonation = System.Management.ImpersonationLevel.Impersonate;
                // When Credentials is null, the configured user name is split on backslashes:
                // "CORP\svc" gives domain "CORP" and user "svc", a name without a backslash leaves
                // the domain empty so no Authority is set, and with three or more parts the third
                // becomes the user and the first the domain. When Credentials is set, no user name
                // or password is put on the options.
                if (_configHost.Credentials == null)
                {
                    string username;
                    string domain = "";
                    string[] userNameArray = _configHost.UserName.Split(new char[] { '\\' });
                    if (userNameArray.Length > 2)
                    {
                        username = userNameArray[2];
                        domain = userNameArray[0];
                    }
                    else if (userNameArray.Length > 1)
                    {
                        username = userNameArray[1];
                        domain = userNameArray[0];
                    }
                    else
                    {
                        username = userNameArray[0];
                    }
                    connectionOptions.Username = username;
                    connectionOptions.Password = _configHost.Password;
                    if (!string.IsNullOrEmpty(domain))
                    {
                        // WMI expects the domain in this NTLMDOMAIN form on the Authority
                        // property.
                        connectionOptions.Authority = string.Format(CultureInfo.InvariantCulture, "NTLMDOMAIN:{0}", domain);
                    }
                }

                // Points at the standard cimv2 namespace on the recorder's host; the scope is only
                // created here, and connecting happens when a query first uses it.
                _managementScope = new System.Management.ManagementScope(string.Format(CultureInfo.InvariantCulture, @"\\{0}\root\cimv2", _configHost.URIs.Default.Host), connectionOptions);

                // The thread name carries the host's authority, so threads of different recorder
                // sessions can be told apart.
                _thread = new Thread(Run, VideoOS.Central.Util.ThreadConstants.DefaultThreadStackSize);
                _thread.Name = string.Format(CultureInfo.InvariantCulture, "StatusSessionRecorder_{0}", configHost.URIs.Default.Authority);
                _thread.Start();
                // True means only that the thread was started; whether the recorder answers is
                // known later through Connected and the InConnected message.
                return true;
            }
            catch (Exception e)
            {
                // A failure while preparing the service, the WMI scope or the thread is logged and
                // reported as false rather than thrown.
                Utils.Loggers.Log.Info(this, string.Format(CultureInfo.InvariantCulture, "Connect to: {0} failed with message: {1}", _configHost.URIs.Default.Authority, ExceptionTools.GetInnerMessage(e)));
            }
            return false;
        }

        // the run
        private void Run()
        {
            // Body of the session thread. Every exit path, normal or by exception, reaches the
            // final finally, which enqueues InDisconnected so the owner learns that the session
            // ended.
            try
            {
                // Fetched here on the session thread; UpdateEventStatus and TriggerEvent depend on
                // them.
                _eventCache = Server.Instance.GetDuplicateEventCache();
                _ruleEngine = Server.Instance.GetRuleEngine();

                // When the central service is not connected, the whole block is skipped and only
                // the debug message near the end is logged before InDisconnected is sent.
                if (_recorderStatusServiceCentral.Connected)
                {
                    CorporateRecorderStatusDetails statusDetails;
                    DateTime statusDetailsSynchTime = DateTime.MinValue;
                    CancellationTokenSource taskCancellationTokenSource = null;

                    // Reads the visual-element storage under its read lock; details are tracked
                    // only while the storage holds an element keyed by this recorder's guid as a
                    // string.
                    _visualElementStorageDatabase.EnterReadLock();
                    try
                    {
                        if (_visualElementStorageDatabase.Elements.ContainsKey(_guid.ToString()))
                        {
                            // A new details object starts with error Unknown and a fresh update
                            // date, and is published under the same lock
                            // RetrieveStatusDetailsThreadProc takes before it publishes.
                            if (_serverSessionInfo.StatusDetails == null)
                            {
                                statusDetails = new CorporateRecorderStatusDetails(STATUS_DETAIL_CHECK_INTERVAL, MAX_STATUS_DETAIL_CHECK_INTERVAL);
                                statusDetails.StatusDetailError = StatusDetailErrorType.Unknown;
                                statusDetails.DateUpdated();
                                lock (_serverSessionInfo)
                                {
                                    _serverSessionInfo.StatusDetails = statusDetails;
                                }
                            }
                            else
                            {
                                statusDetails = _serverSessionInfo.StatusDetails as CorporateRecorderStatusDetails;
                            }

                            // statusDetailsSynchTime starts at MinValue, so existing details whose
                            // NextUpdate is due launch a retrieval right away; later a new
                            // retrieval needs a LastUpdate later than the one recorded at the
                            // previous launch, so at most one launch happens per LastUpdate value.
                            if (statusDetails != null && statusDetailsSynchTime.CompareTo(statusDetails.LastUpdate) < 0)
                            {
                                DateTime statusDetailsNextUpdate = statusDetails.NextUpdate;
                                if (statusDetailsNextUpdate.CompareTo(DateTime.UtcNow) <= 0)
                                {
                                    statusDetailsSynchTime = statusDetails.LastUpdate;

                                    // A new token source per launch; it is kept so the retrieval
                                    // can be cancelled when the visual element disappears.
                                    taskCancellationTokenSource = new CancellationTokenSource();
                                    Task.Factory.StartNew(() => RetrieveStatusDetailsThreadProc(taskCancellationTokenSource.Token), taskCancellationTokenSource.Token);
                                }
                            }
                        }
                        else
                        {
                            if (taskCancellationTokenSource != null)
                            {
                                taskCancellationTokenSource.Cancel();
                                taskCancellationTokenSource = null;
                            }
                            // Without a visual element the details are cleared, which also keeps a
                            // running retrieval from publishing its result.
                            lock (_serverSessionInfo)
                            {
                                _serverSessionInfo.StatusDetails = null;
                            }
                        }
                    }
                    finally
                    {
                        _visualElementStorageDatabase.ExitReadLock();
                    }

                    Guid statusSessionHandle = Guid.Empty;

                    // Starting at now puts the first periodic visual-element recheck one interval
                    // after setup.
                    DateTime visualElementSynchTime = DateTime.UtcNow;

                    // main loop
                    Loggers.Log.Debug(this, string.Format(CultureInfo.InvariantCulture, "Attempt to establish connection to corporate recording server: {0}", _configHost.URIs.Default.Authority));
                    // If this throws, the code below is skipped, StopStatusSession is not called
                    // and the exception goes to the catch blocks at the end of Run.
                    statusSessionHandle = _recorderStatusServiceCentral.StartStatusSession();
                    try
                    {
                        // Set before InConnected is enqueued, so Connected is already true when
                        // the owner handles that message.
                        _connected = true;

                        Loggers.Log.Debug(this, string.Format(CultureInfo.InvariantCulture, "Connection established to corporate recording server: {0}", _configHost.URIs.Default.Authority));
                        try
                        {
                            _outQueue.Enqueue(_inQueue, _guid, _configHost.Address, MessageType.InConnected, null, null);

                            // Configuration status is subscribed once here; device, event and
                            // hardware subscriptions are made inside the loop once event ids are
                            // known.
                            _recorderStatusServiceCentral.SubscribeConfigurationStatus(statusSessionHandle, true);

                            // Make sure we get Alive messages for this (end-point) recorder
                            ServerController serverController = Server.Instance.getServerController();
                            if (serverController != null)
                            {
                                // Converts the millisecond constant to seconds, 120000 / 1000
                                // giving 120; skipped when no server controller exists.
                                serverController.SetAliveInterval(_guid, UPDATE_ALIVE_INTERVAL / 1000);
                            }

                            // MinValue on both timestamps makes the statistics fetch and the
                            // InAlive message happen on the first loop pass.
                            DateTime lastGetVideoDeviceStatisticsTime = DateTime.MinValue;
                            DateTime lastUpdateAliveTime = DateTime.MinValue;
                            // Each pass handles one queued message, polls status, refreshes
                            // subscriptions when event ids changed, fetches camera statistics
                            // every 20 seconds, sends InAlive every 120 seconds, rechecks the
                            // visual element every 10 seconds, may launch a details retrieval and
                            // then sleeps 100 ms.
                            while (true)
                            {
                                // check input queue
                                if (_inQueue.Count() != 0)
                                {
                                    Msg msg = _inQueue.Dequeue();
                                    // Among queued messages only OutDisconnect ends the loop; the
                                    // break leads to the return below, whose finally blocks clear
                                    // _connected and stop the status session.
                                    if (msg.MessageId == MessageType.OutDisconnect)
                                    {
                                        break;
                                    }
                                }

                                // get status
                                Status status = null;
                                // A null result skips both the reload request and UpdateStatus for
                                // this pass.
                                status = _recorderStatusServiceCentral.GetStatus(statusSessionHandle, GET_STATUS_CALL_TIMEOUT);
                                if (status != null)
                                {
                                    // A reported configuration change asks the owner, addressed by
                                    // the parent guid, to reload configuration; the item states in
                                    // the same Status are still applied right after.
                                    if (status.ConfigurationChangedStatus != null)
                                    {
                                        _outQueue.Enqueue(_inQueue, _guidParent, "Recorder", MessageType.OutReloadConfig, null, null);
                                    }
                                    UpdateStatus(status);
                                }

                                // update EventIds and subscription to device ids
                                if (_statusSessionServer.LastEventIDsUpdate.CompareTo(_lastEventIDsUpdate) > 0)
                                {
                                    _lastEventIDsUpdate = _statusSessionServer.LastEventIDsUpdate;
                                    _eventIds = _statusSessionServer.EventIds;

                                    // Device ids come from this recorder's configuration plus its
                                    // disabled devices; an empty list skips the device
                                    // subscription.
                                    Guid[] recorderDeviceIds = GetAllRecorderDeviceIds();
                                    if (recorderDeviceIds.Length > 0)
                                    {
                                        _recorderStatusServiceCentral.SubscribeDeviceStatus(statusSessionHandle, recorderDeviceIds);
                                    }

                                    // update event status
                                    Guid[] eventIds = new Guid[_eventIds.Keys.Count];
                                    _eventIds.Keys.CopyTo(eventIds, 0);
                                    _recorderStatusServiceCentral.SubscribeEventStatus(statusSessionHandle, eventIds);

                                    // Hardware ids are subscribed only when the configuration
                                    // lists any.
                                    Guid[] recorderHardwareIds = GetAllRecorderHardwareIds().ToArray();
                                    if (recorderHardwareIds.Length > 0)
                                    {
                                        _recorderStatusServiceCentral.SubscribeHardwareStatus(statusSessionHandle, recorderHardwareIds);
                                    }
                                }

                                // get camera device statistics every 20 seconds
                                DateTime now = DateTime.UtcNow;
                                // Subtracting 20 seconds from now and comparing with the last
                                // fetch runs the fetch once at least 20 seconds have passed: a
                                // last fetch at 10:00:00 is skipped at 10:00:19 and repeated at
                                // 10:00:20.
                                if (now.Subtract(TimeSpan.FromSeconds(20)).CompareTo(lastGetVideoDeviceStatisticsTime) >= 0)
                                {
                                    // The timestamp is reset after the attempt even when there are
                                    // no cameras or no statistics, so the recorder is not asked
                                    // again within 20 seconds.
                                    Guid[] deviceIds = GetAllCameraDevicesIds();
                                    if (deviceIds.Length > 0)
                                    {
                                        VideoDeviceStatistics[] videoDevicestatistics = _recorderStatusServiceCentral.GetVideoDeviceStatistics(deviceIds);
                                        if (videoDevicestatistics.Length > 0)
                                        {
                                            // Statistics are applied only when the recorder
                                            // returned at least one entry.
                                            UpdateVideoDeviceStatistics(videoDevicestatistics);
                                        }
                                    }
                                    lastGetVideoDeviceStatisticsTime = DateTime.UtcNow;
                                }

                                // update is alive every 120 seconds
                                if (lastUpdateAliveTime.AddMilliseconds(UPDATE_ALIVE_INTERVAL).CompareTo(DateTime.UtcNow) < 0)
                                {
                                    lastUpdateAliveTime = DateTime.UtcNow;
                                    _outQueue.Enqueue(_inQueue, _guid, _configHost.Address, MessageType.InAlive, null, null); // This will update remote recorders keeping their known state container alive
                                }

                                // Make sure state objects are handled when visual elements are added/removed also for recorders
                                if (visualElementSynchTime.AddMilliseconds(VISUAL_ELEMENT_CHECK_INTERVAL).CompareTo(DateTime.UtcNow) < 0)
                                {
                                    visualElementSynchTime = DateTime.UtcNow;

                                    _visualElementStorageDatabase.EnterReadLock();
                                    try
                                    {
                                        if (_visualElementStorageDatabase.Elements.ContainsKey(_guid.ToString()))
                                        {
                                            // Here the null check and the assignment are done
                                            // together under one lock on _serverSessionInfo, the
                                            // object RetrieveStatusDetailsThreadProc locks before
                                            // publishing.
                                            lock (_serverSessionInfo)
                                            {
                                                if (_serverSessionInfo.StatusDetails == null)
                                                {
                                                    statusDetails = new CorporateRecorderStatusDetails(STATUS_DETAIL_CHECK_INTERVAL, MAX_STATUS_DETAIL_CHECK_INTERVAL);
                                                    statusDetails.StatusDetailError = StatusDetailErrorType.Unknown;
                                                    statusDetails.DateUpdated();
                                                    _serverSessionInfo.StatusDetails = statusDetails;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // Cancelling ends a running retrieval at its next
                                            // cancellation check, and clearing StatusDetails below
                                            // keeps any result it still produces from being
                                            // published.
                                            if (taskCancellationTokenSource != null)
                                            {
                                                taskCancellationTokenSource.Cancel();
                                                taskCancellationTokenSource = null;
                                            }
                                            lock (_serverSessionInfo)
                                            {
                                                _serverSessionInfo.StatusDetails = null;
                                            }
                                        }

                                    }
                                    finally
                                    {
                                        _visualElementStorageDatabase.ExitReadLock();
                                    }
                                }
                                // Re-read on every pass because RetrieveStatusDetailsThreadProc
                                // replaces the object when it finishes; the launch rule is the
                                // same as during setup.
                                statusDetails = _serverSessionInfo.StatusDetails as CorporateRecorderStatusDetails;
                                if (statusDetails != null && statusDetailsSynchTime.CompareTo(statusDetails.LastUpdate) < 0)
                                {
                                    DateTime statusDetailsNextUpdate = statusDetails.NextUpdate;
                                    if (statusDetailsNextUpdate.CompareTo(DateTime.UtcNow) <= 0)
                                    {
                                        statusDetailsSynchTime = statusDetails.LastUpdate;

                                        taskCancellationTokenSource = new CancellationTokenSource();
                                        Task.Factory.StartNew(() => RetrieveStatusDetailsThreadProc(taskCancellationTokenSource.Token), taskCancellationTokenSource.Token);
                                    }
                                }

                                // wait ...
                                Thread.Sleep(100);
                            }
                            // Reached only through the OutDisconnect break; returning here skips
                            // the not-connected log below.
                            return;
                        }
                        finally
                        {
                            // Runs on every way out of the loop, including exceptions from the
                            // status service calls.
                            _connected = false;
                        }
                    }
                    finally
                    {
                        try
                        {
                            // Errors while stopping the session are swallowed so they cannot
                            // replace the return or exception already leaving Run.
                            _recorderStatusServiceCentral.StopStatusSession(statusSessionHandle);
                        }
                        catch (Exception) { }
                    }
                }
                // Only reached when the central service was not connected at the start.
                Loggers.Log.Debug(this, string.Format(CultureInfo.InvariantCulture, "RecorderStatusService2Central not connected: {0}", _configHost.Address));
                return;
            }
            catch (CommunicationException ce)
            {
                // The handlers differ only in the text of the log message; none retries, so after
                // any failure the thread ends and the owner gets InDisconnected.
                Loggers.Log.Error(this, string.Format(CultureInfo.InvariantCulture, "Error communicating with: {0} with communication error message: {1}", _configHost.URIs.Default.Authority, ExceptionTools.GetInnerMessage(ce)), ce);
            }
            catch (CommandAPIException cae)
            {
                Loggers.Log.Error(this, string.Format(CultureInfo.InvariantCulture, "Error communicating with: {0} with command api error message: {1}", _configHost.URIs.Default.Authority, ExceptionTools.GetInnerMessage(cae)), cae);
            }
            catch (SoapException se)
            {
                Loggers.Log.Error(this, string.Format(CultureInfo.InvariantCulture, "Error communicating with: {0} with command api error message: {1}", _configHost.URIs.Default.Authority, ExceptionTools.GetInnerMessage(se)), se);
            }
            catch (Exception e)
            {
                Loggers.Log.Error(this, string.Format(CultureInfo.InvariantCulture, "Error communicating with: {0} with message: {1}", _configHost.URIs.Default.Authority, ExceptionTools.GetInnerMessage(e)), e);
            }
            finally
            {
                // disconnected
                _outQueue.Enqueue(_inQueue, _guid, _configHost.Address, MessageType.InDisconnected, null, null); // This will remove remote recorders
            }
        }

        /// <summary>
        /// Lists the ids to subscribe for device status: cameras, inputs, outputs, microphones and
        /// speakers from this recorder's configuration, then its disabled devices. Duplicates are
        /// not removed, and a recorder missing from the configuration yields only the disabled
        /// devices.
        /// </summary>
        private Guid[] GetAllRecorderDeviceIds()
        {
            List<Guid> ids = new List<Guid>();
            RecorderInfo info = FindConfig(_guid);
            if (info != null)
            {
                foreach (CameraInfo cameraInfo in info.Cameras)
                    ids.Add(cameraInfo.DeviceId);

                foreach (InputInfo inputInfo in info.Inputs)
                    ids.Add(inputInfo.DeviceId);

                foreach (OutputInfo outputInfo in info.Outputs)
                    ids.Add(outputInfo.DeviceId);

                foreach (MicrophoneInfo microphoneInfo in info.Microphones)
                    ids.Add(microphoneInfo.DeviceId);

                foreach (SpeakerInfo speakerInfo in info.Speakers)
                    ids.Add(speakerInfo.DeviceId);
            }

            var recorderDisabledDevicesIds = GetAllRecorderDisabledDevices();
            foreach (Guid deviceId in recorderDisabledDevicesIds)
            {
                ids.Add(deviceId);
            }

            return ids.ToArray();
        }

        /// <summary>
        /// Hardware ids from this recorder's configuration, or an empty collection when the
        /// recorder is not found; Run turns the result into an array.
        /// </summary>
        private ReadOnlyCollection<Guid> GetAllRecorderHardwareIds()
        {
            List<Guid> ids = new List<Guid>();
            RecorderInfo info = FindConfig(_guid);
            if (info != null)
            {
                ids = new List<HardwareInfo>(info.Hardware).ConvertAll<Guid>(x => x.HardwareId);
            }

            return ids.AsReadOnly();
        }

        /// <summary>
        /// Camera device ids only, in configuration order; an empty array when the recorder is not
        /// found, which makes Run skip the statistics call.
        /// </summary>
        private Guid[] GetAllCameraDevicesIds()
        {
            Guid[] ids = new Guid[] { };
            RecorderInfo info = FindConfig(_guid);
            if (info != null)
            {
                ids = new Guid[info.Cameras.Length];
                int i = 0;
                foreach (CameraInfo cameraInfo in info.Cameras)
                    ids[i++] = cameraInfo.DeviceId;
            }

            return ids;
        }

        /// <summary>
        /// Filters the server's disabled-device list to entries whose RecorderId is this session's
        /// guid; when that list is null an empty list is returned.
        /// </summary>
        private IEnumerable<Guid> GetAllRecorderDisabledDevices()
        {
            lock (_statusSessionServer.ConfigurationInfo)
            {
                var disabledDeviceInfo = _statusSessionServer.DisabledDeviceInfo;
                if (disabledDeviceInfo != null)
                {
                    return disabledDeviceInfo.Where(d => d.RecorderId == _guid).Select(g => g.DeviceId);
                }
            }
            return new List<Guid>();
        }
        /// <summary>
        /// Linear search of the server's recorders under the lock on its ConfigurationInfo,
        /// returning the first match or null.
        /// </summary>
        private RecorderInfo FindConfig(Guid id)
        {
            lock (_statusSessionServer.ConfigurationInfo)
            {
                foreach (RecorderInfo recorderInfo in _statusSessionServer.ConfigurationInfo.Recorders)
                {
                    if (recorderInfo.RecorderId == id)
                        return recorderInfo;
                }
            }
            return null;
        }

        // updates and detects changes to ItemStatus
        private void UpdateStatus(Status status)
        {
            // The arrays are handled in a fixed order, with events last, so initial times the
            // device handlers record from this Status are already in _initialStateTimes when
            // UpdateEventStatus compares against them.
            foreach (CameraDeviceStatus cameraDeviceStatus in status.CameraDeviceStatusArray)
                UpdateCameraStatus(cameraDeviceStatus);

            foreach (MicrophoneDeviceStatus microphoneDeviceStatus in status.MicrophoneDeviceStatusArray)
                UpdateMicrophoneStatus(microphoneDeviceStatus);

            foreach (SpeakerDeviceStatus speakerDeviceStatus in status.SpeakerDeviceStatusArray)
                UpdateSpeakerStatus(speakerDeviceStatus);

            foreach (InputDeviceStatus inputDeviceStatus in status.InputDeviceStatusArray)
                UpdateInputDeviceStatus(inputDeviceStatus);

            foreach (OutputDeviceStatus outputDeviceStatus in status.OutputDeviceStatusArray)
                UpdateOutputDeviceStatus(outputDeviceStatus);

            foreach (HardwareStatus hardwareStatus in status.HardwareStatusArray)
                UpdateHardwareStatus(hardwareStatus);

            foreach (EventStatus eventStatus in status.EventStatusArray)
            {
                UpdateEventStatus(eventStatus);
            }
        }

        /// <summary>
        /// Turns one event status into an item, a name and a message id with EventConverter and the
        /// subscribed _eventIds; an event whose converted name is null or whose id is not
        /// subscribed is dropped.
        /// </summary>
        private void UpdateEventStatus(EventStatus eventStatus)
        {
            Guid id = eventStatus.EventId;
            Guid sourceId = eventStatus.SourceId;
            Tuple<BaseItem, string, Guid> converted = EventConverter.Instance.ConvertEventStatusToBaseItem(eventStatus, _eventIds);
            BaseItem item = converted.Item1;
            string name = converted.Item2;
            Guid eventMessageId = converted.Item3;

            if (name != null && _eventIds.ContainsKey(id))
            {
                // An event whose source is this recorder itself becomes a server alarm for its
                // config host instead of a rule-engine event; if no config host is found, the
                // event is dropped, because the else-if below is not tried.
                if (sourceId == _guid)
                {
                    ConfigHost configHost = ServerConfigManager.Instance.GetConfigHost(sourceId);
                    if (configHost != null)
                    {
                        ServerController.CreateServerAlarm(name, eventMessageId, configHost);
                        return;
                    }
                }
                else if (item != null && !_eventCache.Contains(eventStatus))
                {
                    // All status feedback when established will be INITIAL state - make sure that we don't generate events about it ONLY from state transitions - if new is older than the latest INITIAL state change event...
                    bool triggerEvent = true;
                    Dictionary<string, DateTime> initialStateItemTimes;
                    string stateEvent = StateEventConverter.ConvertToState(name);
                    DateTime initialEventTime;
                    // The event is suppressed when its name maps to a state and the source has an
                    // initial-snapshot time for that state at or after the event's time. For
                    // example, with 10:00:05 stored under "Motion" and ConvertToState giving
                    // "Motion", events stamped 10:00:03 or 10:00:05 are dropped and one stamped
                    // 10:00:07 goes through.
                    if (stateEvent != null && _initialStateTimes.TryGetValue(sourceId, out initialStateItemTimes) && initialStateItemTimes.TryGetValue(stateEvent, out initialEventTime) && initialEventTime >= eventStatus.Time)
                    {
                        triggerEvent = false;
                    }

                    if (triggerEvent)
                    {
                        // The metadata is split into reference ids and other values, which travel
                        // with the event to the rule engine.
                        ParseMetadataResult res = EventConverter.Instance.ParseMetadata(name, eventStatus.EventMetadata);
                        TriggerEvent(item, name, eventMessageId, eventStatus.Time, res.ReferenceIds, res.OtherMetadata);
                        // An activated input is also reported as a generic "External Event" with
                        // the same item and time.
                        if (id == BuiltInEventTypes.EventIDs.InputActivated)
                            TriggerEvent(item, "External Event", EventMessageIds.ExternalEvent, eventStatus.Time);
                    }
                }
            }
        }

        /// <summary>
        /// Applies the five common device states to an item; the bool SetState returns is used as
        /// the change flag for ErrorNoConnection and Enabled.
        /// </summary>
        private void UpdateDeviceStatus(BaseItem item, DeviceStatusBase deviceStatus)
        {
            if (item != null)
            {
                item.SetState("Error", deviceStatus.Error);
                bool errorNoConnectionChange = item.SetState("ErrorNoConnection", deviceStatus.ErrorNoConnection);
                item.SetState("ErrorNotLicensed", deviceStatus.ErrorNotLicensed);
                bool enabledChange = item.SetState("Enabled", deviceStatus.Enabled);
                item.SetState("Started", deviceStatus.Started);

                // All status feedback when established will be INITIAL state - make sure that we don't generate events about it ONLY from state transitions
                if (!deviceStatus.IsChange)
                {
                    // For a status that is not a change, a changed ErrorNoConnection raises its
                    // event here and the snapshot time is stored in _initialStateTimes under the
                    // names collected in this list.
                    List<string> knownInitialStateNames = new List<string>();
                    if (errorNoConnectionChange)
                    {
                        string eventName = StateEventConverter.ConvertToEvent("ErrorNoConnection", deviceStatus.ErrorNoConnection, item);
                        TriggerEvent(item, eventName, EventMessageConverter.ConvertToMessageId(eventName), deviceStatus.Time);
                        knownInitialStateNames.Add("Motion");
                    }

                    // Refresh the time this initial data was handled at (in case service is restarted or status is lost)
                    Dictionary<string, DateTime> initialStateItemTimes;
                    // The device's existing dictionary is reused; a name already stored keeps its
                    // first time, so later snapshots do not move it.
                    if (!_initialStateTimes.TryGetValue(deviceStatus.DeviceId, out initialStateItemTimes))
                    {
                        initialStateItemTimes = new Dictionary<string, DateTime>();
                    }
                    foreach (string initialStatName in knownInitialStateNames)
                    {
                        if (!initialStateItemTimes.ContainsKey(initialStatName))
                        {
                            initialStateItemTimes.Add(initialStatName, deviceStatus.Time);
                        }
                    }
                    // A dictionary is stored only when it holds at least one name, so a device
                    // with nothing recorded adds no entry.
                    if (initialStateItemTimes.Any())
                        _initialStateTimes[deviceStatus.DeviceId] = initialStateItemTimes;
                }

                // Enabled changes raise an event for both snapshot and change statuses.
                if (enabledChange)
                {
                    string eventName = StateEventConverter.ConvertToEvent("Enabled", deviceStatus.Enabled, item);
                    TriggerEvent(item, eventName, EventMessageConverter.ConvertToMessageId(eventName), deviceStatus.Time);
                }

                // Connection marks follow any changed ErrorNoConnection, snapshot or change, after
                // the events above have been raised.
                if (errorNoConnectionChange)
                {
                    if (deviceStatus.ErrorNoConnection)
                        item.MarkConnectionLost();
                    else
                        item.MarkConnectionEstablished();
                }
            }
        }

        /// <summary>
        /// Adds the media-stream states on top of the common ones; these five states only update
        /// the item and raise no event here.
        /// </summary>
        private void UpdateMediaStreamDeviceStatus(BaseItem item, MediaStreamDeviceStatusBase mediaStreamDeviceStatus)
        {
            if (item != null)
            {
                UpdateDeviceStatus(item, mediaStreamDeviceStatus);
                item.SetState("Recording", mediaStreamDeviceStatus.Recording);
                item.SetState("DbMoveInProgress", mediaStreamDeviceStatus.DbMoveInProgress);
                item.SetState("DbRepairInProgress", mediaStreamDeviceStatus.DbRepairInProgress);
                item.SetState("ErrorOverflow", mediaStreamDeviceStatus.ErrorOverflow);
                item.SetState("ErrorWritingGop", mediaStreamDeviceStatus.ErrorWritingGop);
            }
        }

        /// <summary>
        /// A device id with no item in ItemStatus is ignored.
        /// </summary>
        private void UpdateCameraStatus(CameraDeviceStatus cameraDeviceStatus)
        {
            ItemStatus itemStatus = ItemStatus.getInstance();
            BaseItem item = itemStatus.Item(cameraDeviceStatus.DeviceId.ToString());

            if (item != null)
            {
                UpdateMediaStreamDeviceStatus(item, cameraDeviceStatus);
                // The Motion change flag is used only for snapshot statuses below; in a change
                // status a Motion change sets the state without raising an event here.
                bool motionChange = item.SetState("Motion", cameraDeviceStatus.Motion);

                // All status feedback when established will be INITIAL state - make sure that we don't generate events about it ONLY from state transitions
                if (!cameraDeviceStatus.IsChange)
                {
                    List<string> knownInitialStateNames = new List<string>();
                    if (motionChange)
                    {
                        string eventName = StateEventConverter.ConvertToEvent("Motion", cameraDeviceStatus.Motion, item);
                        TriggerEvent(item, eventName, EventMessageConverter.ConvertToMessageId(eventName), cameraDeviceStatus.Time);
                        knownInitialStateNames.Add("Motion");
                    }

                    // Refresh the time this initial data was handled at (in case service is restarted or status is lost)
                    Dictionary<string, DateTime> initialStateItemTimes;
                    // Same recording as in UpdateDeviceStatus; the "Motion" time stored here is
                    // what UpdateEventStatus compares with later event statuses from this device
                    // whose state name is "Motion".
                    if (!_initialStateTimes.TryGetValue(cameraDeviceStatus.DeviceId, out initialStateItemTimes))
                    {
                        initialStateItemTimes = new Dictionary<string, DateTime>();
                    }
                    foreach (string initialStatName in knownInitialStateNames)
                    {
                        if (!initialStateItemTimes.ContainsKey(initialStatName))
                        {
                            initialStateItemTimes.Add(initialStatName, cameraDeviceStatus.Time);
                        }
                    }
                    if (initialStateItemTimes.Any())
                        _initialStateTimes[cameraDeviceStatus.DeviceId] = initialStateItemTimes;
                }
            }
        }

        /// <summary>
        /// Microphones carry only the media-stream states.
        /// </summary>
        private void UpdateMicrophoneStatus(MicrophoneDeviceStatus microphoneDeviceStatus)
        {
            ItemStatus itemStatus = ItemStatus.getInstance();
            BaseItem item = itemStatus.Item(microphoneDeviceStatus.DeviceId.ToString());

            if (item != null)
            {
                UpdateMediaStreamDeviceStatus(item, microphoneDeviceStatus);
            }
        }

        /// <summary>
        /// Speakers carry only the media-stream states.
        /// </summary>
        private void UpdateSpeakerStatus(SpeakerDeviceStatus speakerDeviceStatus)
        {
            ItemStatus itemStatus = ItemStatus.getInstance();
            BaseItem item = itemStatus.Item(speakerDeviceStatus.DeviceId.ToString());

            if (item != null)
            {
                UpdateMediaStreamDeviceStatus(item, speakerDeviceStatus);
            }
        }

        /// <summary>
        /// IOState Active becomes true and Inactive false; any other value clears the state and
        /// leaves stateChange false, so no IO event is raised for it.
        /// </summary>
        private void UpdateIODeviceStatus(BaseItem item, IODeviceStatusBase ioDeviceStatus)
        {
            if (item != null)
            {
                UpdateDeviceStatus(item, ioDeviceStatus);

                DateTime statusTime = ioDeviceStatus.Time;
                bool stateChange = false;
                bool boolStateValue = false;
                if (ioDeviceStatus.State == IOState.Active)
                {
                    boolStateValue = true;
                    stateChange = item.SetState("IOState", true);
                }
                else if (ioDeviceStatus.State == IOState.Inactive)
                {
                    stateChange = item.SetState("IOState", false);
                }
                else // unknown
                {
                    item.ClearState("IOState");
                }

                // Snapshot handling as in UpdateCameraStatus, keyed by the IO device id and the
                // "IOState" name; boolStateValue gives the direction passed to ConvertToEvent.
                if (!ioDeviceStatus.IsChange)
                {
                    List<string> knownInitialStateNames = new List<string>();
                    if (stateChange)
                    {
                        string eventName = StateEventConverter.ConvertToEvent("IOState", boolStateValue, item);
                        TriggerEvent(item, eventName, EventMessageConverter.ConvertToMessageId(eventName), statusTime);
                        knownInitialStateNames.Add("IOState");
                    }

                    // Refresh the time this initial data was handled at (in case service is restarted or status is lost)
                    Dictionary<string, DateTime> initialStateItemTimes;
                    if (!_initialStateTimes.TryGetValue(ioDeviceStatus.DeviceId, out initialStateItemTimes))
                    {
                        initialStateItemTimes = new Dictionary<string, DateTime>();
                    }
                    foreach (string initialStatName in knownInitialStateNames)
                    {
                        if (!initialStateItemTimes.ContainsKey(initialStatName))
                        {
                            initialStateItemTimes.Add(initialStatName, statusTime);
                        }
                    }
                    if (initialStateItemTimes.Any())
                        _initialStateTimes[ioDeviceStatus.DeviceId] = initialStateItemTimes;
                }
            }
        }

        /// <summary>
        /// Inputs and outputs share the IO handling.
        /// </summary>
        private void UpdateInputDeviceStatus(InputDeviceStatus inputDeviceStatus)
        {
            ItemStatus itemStatus = ItemStatus.getInstance();
            BaseItem item = itemStatus.Item(inputDeviceStatus.DeviceId.ToString());

            if (item != null)
            {
                UpdateIODeviceStatus(item, inputDeviceStatus);
            }
        }

        private void UpdateOutputDeviceStatus(OutputDeviceStatus outputDeviceStatus)
        {
            ItemStatus itemStatus = ItemStatus.getInstance();
            BaseItem item = itemStatus.Item(outputDeviceStatus.DeviceId.ToString());

            if (item != null)
            {
                UpdateIODeviceStatus(item, outputDeviceStatus);
            }
        }

        /// <summary>
        /// Same steps as UpdateDeviceStatus, applied to a hardware status and keyed by HardwareId
        /// in both ItemStatus and _initialStateTimes.
        /// </summary>
        private void UpdateHardwareStatus(HardwareStatus hardwareStatus)
        {
            ItemStatus itemStatus = ItemStatus.getInstance();
            BaseItem item = itemStatus.Item(hardwareStatus.HardwareId.ToString());

            if (item != null)
            {
                DateTime statusTime = hardwareStatus.Time;
                item.SetState("Error", hardwareStatus.Error);
                bool errorNoConnectionChange = item.SetState("ErrorNoConnection", hardwareStatus.ErrorNoConnection);
                item.SetState("ErrorNotLicensed", hardwareStatus.ErrorNotLicensed);
                bool enabledChange = item.SetState("Enabled", hardwareStatus.Enabled);
                item.SetState("Started", hardwareStatus.Started);

                // All status feedback when established will be INITIAL state - make sure that we don't generate events about it ONLY from state transitions
                if (!hardwareStatus.IsChange)
                {
                    List<string> knownInitialStateNames = new List<string>();
                    if (errorNoConnectionChange)
                    {
                        string eventName = StateEventConverter.ConvertToEvent("ErrorNoConnection", hardwareStatus.ErrorNoConnection, item);
                        TriggerEvent(item, eventName, EventMessageConverter.ConvertToMessageId(eventName), hardwareStatus.Time);
                        knownInitialStateNames.Add("Motion");
                    }

                    // Refresh the time this initial data was handled at (in case service is restarted or status is lost)
                    Dictionary<string, DateTime> initialStateItemTimes;
                    if (!_initialStateTimes.TryGetValue(hardwareStatus.HardwareId, out initialStateItemTimes))
                    {
                        initialStateItemTimes = new Dictionary<string, DateTime>();
                    }
                    foreach (string initialStatName in knownInitialStateNames)
                    {
                        if (!initialStateItemTimes.ContainsKey(initialStatName))
                        {
                            initialStateItemTimes.Add(initialStatName, statusTime);
                        }
                    }
                    if (initialStateItemTimes.Any())
                        _initialStateTimes[hardwareStatus.HardwareId] = initialStateItemTimes;
                }

                if (enabledChange)
                {
                    string eventName = StateEventConverter.ConvertToEvent("Enabled", hardwareStatus.Enabled, item);
                    TriggerEvent(item, eventName, EventMessageConverter.ConvertToMessageId(eventName), hardwareStatus.Time);
                }

                if (errorNoConnectionChange)
                {
                    if (hardwareStatus.ErrorNoConnection)
                        item.MarkConnectionLost();
                    else
                        item.MarkConnectionEstablished();
                }
            }
        }

        /// <summary>
        /// Overload without metadata, used for state-change events.
        /// </summary>
        private void TriggerEvent(BaseItem item, string triggeringEvent, Guid triggeringEventId, DateTime eventTime)
        {
            TriggerEvent(item, triggeringEvent, triggeringEventId, eventTime, null, null);
        }

        /// <summary>
        /// A null item or a blank event name is ignored; the converted event may also be null, and
        /// then nothing reaches the rule engine.
        /// </summary>
        private void TriggerEvent(BaseItem item, string triggeringEvent, Guid triggeringEventId, DateTime eventTime, IEnumerable<Guid> referenceIds, Dictionary<string, string> otherMetadata)
        {
            if ((item != null) && !string.IsNullOrWhiteSpace(triggeringEvent))
            {
                VideoOS.Platform.Data.BaseEvent bf = EventConverter.Instance.ConvertBaseItemToBaseEvent(item, triggeringEvent, triggeringEventId, eventTime, referenceIds, otherMetadata);
                if (bf != null)
                {
                    _ruleEngine.ProcessEvent(bf, false, false);
                }
            }
        }

        /// <summary>
        /// Only the first video stream of each device updates the item's status details:
        /// resolution, achieved and requested frame rate, image size and format. Devices without
        /// streams or without an item are skipped.
        /// </summary>
        private void UpdateVideoDeviceStatistics(VideoDeviceStatistics[] videoDeviceStatistics)
        {
            foreach (VideoDeviceStatistics videoDeviceStatistic in videoDeviceStatistics)
            {
                ItemStatus itemStatus = ItemStatus.getInstance();
                string id = videoDeviceStatistic.DeviceId.ToString();
                BaseItem item = itemStatus.Item(id);
                if (item != null)
                {
                    if (videoDeviceStatistic.VideoStreamStatisticsArray.Length > 0)
                    {
                        VideoStreamStatistics videoStreamStatistic = videoDeviceStatistic.VideoStreamStatisticsArray[0];
                        item.UpdateStatusDetails(videoStreamStatistic.ImageResolution.Width, videoStreamStatistic.ImageResolution.Height, videoStreamStatistic.FPS, videoStreamStatistic.FPSRequested, videoStreamStatistic.ImageSizeInBytes, videoStreamStatistic.VideoFormat);
                    }
                }
            }
        }

        /// <summary>
        /// Runs as a task started by Run; it fills a copy of the current details from WMI queries
        /// on _managementScope and from the recorder's storage status, and publishes the copy only
        /// if StatusDetails is still set.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void RetrieveStatusDetailsThreadProc(CancellationToken cancellationToken)
        {
            try
            {
                // If Run has already cleared the details, the task does nothing.
                CorporateRecorderStatusDetails statusDetails = _serverSessionInfo.StatusDetails as CorporateRecorderStatusDetails;
                if (statusDetails != null)
                {
                    // Working on a copy leaves the published details unchanged until the pass is
                    // done; the error handlers below compare against whatever error type the copy
                    // starts with.
                    CorporateRecorderStatusDetails progressStatusDetails = new CorporateRecorderStatusDetails(statusDetails);

                    try
                    {
                        // One timestamp is shared by every detail gathered in this pass.
                        DateTime timestamp = DateTime.UtcNow;

                        // Processorinformation
                        System.Management.ObjectQuery cpuQuery = new System.Management.ObjectQuery("SELECT PercentProcessorTime FROM Win32_PerfFormattedData_PerfOS_Processor WHERE Name='_Total'");
                        // The query is limited to the '_Total' instance; if several rows came
                        // back, the last one's value would be kept.
                        using (var cpuSearcher = new System.Management.ManagementObjectSearcher(_managementScope, cpuQuery))
                        {
                            var processorSettings = new ProcessorStatusDetail { Timestamp = timestamp };

                            using (var cpuInfoCollection = cpuSearcher.Get())
                            {
                                foreach (var obj in cpuInfoCollection)
                                {
                                    try
                                    {
                                        // The value is unboxed straight to UInt64, so a value of
                                        // another boxed type throws InvalidCastException, which
                                        // lands in the general handler below.
                                        processorSettings.PercentProcessorTime = (UInt64)obj["PercentProcessorTime"];
                                    }
                                    finally
                                    {
                                        obj.Dispose();
                                    }
                                }
                                progressStatusDetails.AddProcessorStatusDetails(processorSettings);
                            }
                        }

                        // Cancellation checks sit between the query groups, so a cancelled
                        // retrieval stops at the next boundary and never publishes.
                        cancellationToken.ThrowIfCancellationRequested();

                        // Memoryinformation
                        System.Management.ObjectQuery vmQuery = new System.Management.ObjectQuery("SELECT TotalPhysicalMemory FROM Win32_ComputerSystem");
                        using (var vmSeacher = new System.Management.ManagementObjectSearcher(_managementScope, vmQuery))
                        {
                            var memorySettings = new MemoryStatusDetail { Timestamp = timestamp };

                            using (var vmInfoCollection = vmSeacher.Get())
                            {
                                foreach (var obj in vmInfoCollection)
                                {
                                    try
                                    {
                                        // Total memory comes from Win32_ComputerSystem, while
                                        // available, committed and limit come from the memory
                                        // performance class queried next; both fill the same
                                        // MemoryStatusDetail.
                                        memorySettings.TotalPhysicalMemory = (UInt64)obj["TotalPhysicalMemory"];
                                    }
                                    finally
                                    {
                                        obj.Dispose();
                                    }
                                }

                                vmQuery = new System.Management.ObjectQuery("SELECT AvailableBytes, CommittedBytes, CommitLimit FROM Win32_PerfFormattedData_PerfOS_Memory");
                                using (var vmSeacher2 = new System.Management.ManagementObjectSearcher(_managementScope, vmQuery))
                                {
                                    using (var vmInfoCollection2 = vmSeacher2.Get())
                                    {
                                        foreach (var obj in vmInfoCollection2)
                                        {
                                            try
                                            {
                                                memorySettings.AvailablePhysicalMemory = (UInt64)obj["AvailableBytes"];
                                                memorySettings.CommittedBytes = (UInt64)obj["CommittedBytes"];
                                                memorySettings.CommitLimit = (UInt64)obj["CommitLimit"];
                                            }
                                            finally
                                            {
                                                obj.Dispose();
                                            }
                                        }
                                    }
                                }

                                progressStatusDetails.MemoryStatusDetails = memorySettings;
                            }
                        }

                        cancellationToken.ThrowIfCancellationRequested();

                        // network adapter information
                        vmQuery = new System.Management.ObjectQuery("SELECT Name, BytesReceivedPersec, BytesSentPersec, CurrentBandwidth FROM Win32_PerfFormattedData_Tcpip_NetworkInterface WHERE Name != \"MS TCP Loopback interface\"");
                        // The loopback adapter is excluded by name; each remaining adapter yields
                        // one NetworkAdapterStatusDetail.
                        using (var vmSeacher = new System.Management.ManagementObjectSearcher(_managementScope, vmQuery))
                        {
                            var list = new List<INetworkAdapterStatusDetail>();
                            using (var vmInfoCollection = vmSeacher.Get())
using VideoOS.EventServer.Common.Domain;
                            {
                                foreach (var obj in vmInfoCollection)
                                {
                                    try
                                    {
                                        NetworkAdapterStatusDetail networkAdapterStatusDetail = new NetworkAdapterStatusDetail { Timestamp = timestamp, Name = (string)obj["Name"] };
                                        // Counters are first unboxed as UInt64; on
                                        // InvalidCastException the flag becomes false and the
                                        // values are read again as UInt32, and the remaining
                                        // adapters of this pass go straight to the UInt32 reads.
                                        if (progressStatusDetails.Typecast64Bit)
                                        {
                                            try
                                            {
                                                networkAdapterStatusDetail.BytesReceivedPerSec = (UInt64)obj["BytesReceivedPersec"];
                                                networkAdapterStatusDetail.BytesSentPerSec = (UInt64)obj["BytesSentPersec"];
                                                // CurrentBandwidth is given in bits per second, so
                                                // dividing by 8 gives bytes: 1,000,000,000 becomes
                                                // 125,000,000.
                                                networkAdapterStatusDetail.CurrentBandwithInBytes = (UInt64)obj["CurrentBandwidth"] / 8;
                                            }
                                            catch(InvalidCastException)
                                            {
                                                progressStatusDetails.Typecast64Bit = false;
                                            }
                                        }
                                        if (!progressStatusDetails.Typecast64Bit)
                                        {
                                            networkAdapterStatusDetail.BytesReceivedPerSec = (UInt32)obj["BytesReceivedPersec"];
                                            networkAdapterStatusDetail.BytesSentPerSec = (UInt32)obj["BytesSentPersec"];
                                            networkAdapterStatusDetail.CurrentBandwithInBytes = (UInt32)obj["CurrentBandwidth"] / 8;
                                        }

                                        list.Add(networkAdapterStatusDetail);
                                    }
                                    finally
                                    {
                                        obj.Dispose();
                                    }
                                }
                                progressStatusDetails.NetworkAdapterStatusDetails = list.ToArray();
                            }
                        }

                        cancellationToken.ThrowIfCancellationRequested();

                        // Drive information
                        // Recording destination information
                        var diskStatusDetails = new List<DiskStatusDetail>();
                        // Storage figures come from the recorder's status service rather than WMI:
                        // recording destinations first, then archive destinations, each tagged
                        // with its DiskType.
                        StorageStatus[] storageStatusArray = _recorderStatusServiceCentral.GetRecordingStorageStatus();
                        foreach (var storageStatus in storageStatusArray)
                        {
                            var diskStatusDetail = new DiskStatusDetail();
                            diskStatusDetail.Timestamp = timestamp;
                            diskStatusDetail.Available = storageStatus.Available;
                            diskStatusDetail.FreeSpace = storageStatus.FreeSpaceInBytes;
                            diskStatusDetail.UsedSpace = storageStatus.UsedSpaceInBytes;
                            diskStatusDetail.StorageID = storageStatus.StorageId;
                            diskStatusDetail.Name = storageStatus.Name;
                            diskStatusDetail.Path = storageStatus.Path;
                            diskStatusDetail.DiskType = DiskStatusDetailType.Recorder;

                            diskStatusDetails.Add(diskStatusDetail);
                        }

                        cancellationToken.ThrowIfCancellationRequested();

                        // Archive destination information
                        storageStatusArray = _recorderStatusServiceCentral.GetArchiveStorageStatus();
                        foreach (var storageStatus in storageStatusArray)
                        {
                            var diskStatusDetail = new DiskStatusDetail();
                            diskStatusDetail.Timestamp = timestamp;
                            diskStatusDetail.Available = storageStatus.Available;
                            diskStatusDetail.FreeSpace = storageStatus.FreeSpaceInBytes;
                            diskStatusDetail.UsedSpace = storageStatus.UsedSpaceInBytes;
                            diskStatusDetail.StorageID = storageStatus.StorageId;
                            diskStatusDetail.Name = storageStatus.Name;
                            diskStatusDetail.Path = storageStatus.Path;
                            diskStatusDetail.DiskType = DiskStatusDetailType.Archive;

                            diskStatusDetails.Add(diskStatusDetail);
                        }

                        progressStatusDetails.DiskStatusDetails = diskStatusDetails.ToArray();
                        // NoError is set only after every query finished; the cancellation check
                        // after it can still stop the pass before anything is published.
                        progressStatusDetails.StatusDetailError = StatusDetailErrorType.NoError;
                        cancellationToken.ThrowIfCancellationRequested();
                        
                    }
                    catch (System.Management.ManagementException me)
                    {
                        // Each handler logs and sets its error type only when the copy does not
                        // already hold that type, so if the copy starts as AccessDenied another
                        // management failure is not logged again.
                        if (progressStatusDetails.StatusDetailError != StatusDetailErrorType.AccessDenied)
                        {
                            Loggers.Log.Info("StatusSessionRecorder", string.Format(CultureInfo.InvariantCulture, "Unable to collect status details from remote machine: {0} with message: {1}", _configHost.URIs.Default.Host, me.Message));
                            progressStatusDetails.StatusDetailError = StatusDetailErrorType.AccessDenied;
                        }
                    }
                    catch (System.Runtime.InteropServices.COMException ce)
                    {
                        // COM and web failures are classed as ServerUnavailable, management and
                        // authorization failures as AccessDenied, and anything else as
                        // GeneralError.
                        if (progressStatusDetails.StatusDetailError != StatusDetailErrorType.ServerUnavailable)
                        {
                            Loggers.Log.Info("StatusSessionRecorder", string.Format(CultureInfo.InvariantCulture, "Unable to collect status details from remote machine: {0} with message: {1}", _configHost.URIs.Default.Host, ce.Message));
                            progressStatusDetails.StatusDetailError = StatusDetailErrorType.ServerUnavailable;
                        }
                    }
                    catch (UnauthorizedAccessException uae)
                    {
                        if (progressStatusDetails.StatusDetailError != StatusDetailErrorType.AccessDenied)
                        {
                            Loggers.Log.Info("StatusSessionRecorder", string.Format(CultureInfo.InvariantCulture, "Unable to collect status details from remote machine: {0} with message: {1}", _configHost.URIs.Default.Host, uae.Message));
                            progressStatusDetails.StatusDetailError = StatusDetailErrorType.AccessDenied;
                        }
                    }
                    catch (System.Net.WebException we)
                    {
                        if (progressStatusDetails.StatusDetailError != StatusDetailErrorType.ServerUnavailable)
                        {
                            Loggers.Log.Info("StatusSessionRecorder", string.Format(CultureInfo.InvariantCulture, "Unable to collect status details from remote machine: {0} with message: {1}", _configHost.URIs.Default.Host, we.Message));
                            progressStatusDetails.StatusDetailError = StatusDetailErrorType.ServerUnavailable;
                        }
                    }
                    catch (OperationCanceledException)
                    {
                        // Task is requested cancelled, just continue throwing...
                        throw;
                    }
                    catch (Exception e)
                    {
                        if (progressStatusDetails.StatusDetailError != StatusDetailErrorType.GeneralError)
                        {
                            Loggers.Log.Info("StatusSessionRecorder", string.Format(CultureInfo.InvariantCulture, "Unable to collect status details from remote machine: {0} with message: {1}", _configHost.URIs.Default.Host, e.Message));
                            progressStatusDetails.StatusDetailError = StatusDetailErrorType.GeneralError;
                        }
                    }

                    // After a failure, the data gathered before it stays in the copy and is
                    // published together with the error type.
                    progressStatusDetails.DateUpdated();
                    lock (_serverSessionInfo)
                    {
                        // The null check keeps a retrieval that finishes after Run cleared the
                        // details from bringing them back.
                        if (_serverSessionInfo.StatusDetails != null)
                            _serverSessionInfo.StatusDetails = progressStatusDetails;
                    }
                }
            }
            catch (OperationCanceledException)
            {
                // Task is requested cancelled, just continue throwing...
                throw;
            }
            catch (Exception e)
            {
                // Any other exception outside the collection block is logged and ends the task
                // without publishing.
                Loggers.Log.Error(this, string.Format(CultureInfo.InvariantCulture, "Error in RetrieveStatusDetailsThreadProc on remote machine: {0} with message: {1}", _configHost.URIs.Default.Host, e.Message), e);
            }
        }

        /// <summary>
        /// Not supported on a recorder session; only logs an error.
        /// </summary>
        /// <param name="eventId">The event Id</param>
        /// <param name="deviceId">This parameter is not used in this case.</param>
        public void ActivateEvent(Guid eventId, Guid deviceId)
        {
            Loggers.Log.Error(this, "ActivateEvent is not valid to execute on this class");
        }

        /// <summary>
        /// Not supported on a recorder session; only logs an error.
        /// </summary>
        /// <param name="eventId"></param>
        /// <param name="deviceIds"></param>
        public void ActivateEvent(Guid eventId, List<Guid> deviceIds)
        {
            Loggers.Log.Error(this, "ActivateEvent is not valid to execute on this class");
        }

        /// <summary>
        /// Triggers a user defined event on the recorder session connected to
        /// </summary>
        /// <param name="eventId">The event Id</param>
        public void OutputTrigger(Guid eventId)
        {
            // Accepted only while Run's loop is connected; the trigger goes to the command service
            // with a one-second TimeSpan.
            if (_connected)
            {
                _commandService.OutputTrigger(eventId, new TimeSpan(0, 0, 1));
            }
            else
            {
                Loggers.Log.Error(this, string.Format(CultureInfo.InvariantCulture, "Error triggering output, not connected to recorder: {0}", _configHost.Address));
            }
        }

        /// <summary>
        /// Activates the device connected to this link.
        /// Note: this method does not check for errors, i.e. if the device was not setup correctly it will not activate it.
        /// </summary>
        /// <param name="outputId">Id of device to activate</param>
        public void OutputActivate(Guid outputId)
        {
            // Sent to the command service only while connected; otherwise an error is logged and
            // nothing is kept for later.
            if (_connected)
            {
                _commandService.OutputActivate(outputId);
            }
            else
            {
                Loggers.Log.Error(this, string.Format(CultureInfo.InvariantCulture, "Error activating output, not connected to recorder: {0}", _configHost.Address));
            }
        }

        /// <summary>
        /// Deactivates the device connected to this link.
        /// Note: this method does not check for errors, i.e. if the device was not setup correctly it will not deactivate it.
        /// </summary>
        /// <param name="outputId">Id of device to deactivate</param>
        public void OutputDeactivate(Guid outputId)
        {
            // Same rule as OutputActivate: sent only while connected, otherwise only logged.
            if (_connected)
            {
                _commandService.OutputDeactivate(outputId);
            }
            else
            {
                Loggers.Log.Error(this, string.Format(CultureInfo.InvariantCulture, "Error deactivating output, not connected to recorder: {0}", _configHost.Address));
            }
        }

        /// <summary>
        ///  Returns true is an active session is available
        /// </summary>
        public bool Connected
        {
            // Reflects _connected, which Run sets after the session starts and clears when the
            // loop ends.
            get { return _connected; }
        }

        /// <summary>
        /// Returns the queue of received massages
        /// </summary>
        public XQueue Queue
        {
            // The queue Run reads for OutDisconnect; null until Connect has been called.
            get { return _inQueue; }
        }

        /// <summary>
        /// Returns the command service given to Connect, or null before Connect.
        /// </summary>
        public CommandService GetCommandService()
        {
            return _commandService;
        }
    }
}
