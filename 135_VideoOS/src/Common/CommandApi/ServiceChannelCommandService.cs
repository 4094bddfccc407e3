/*
 * Connects the application to a server's service channel and turns the channel's callbacks into
 * this class's own events. Connect builds the client and sets its credentials and URLs from the
 * login mode, the server version and the configuration. It then subscribes five client callbacks,
 * starts message checking and launches one background thread. Each callback only queues its event
 * args and signals an AutoResetEvent; the thread drains the queue and raises
 * ServiceChannelEventRecieved, MessageRecieved or ErrorRecievedEvent. The watch methods and
 * CreateMessage act only after Connect has connected, and Disconnect clears the running flag that
 * both the callbacks and the thread obey.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ServiceModel;
using System.Threading;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Telemetry;
using VideoOS.RemoteClient.Data.EventArgs.ServiceChannel;
using VideoOS.RemoteClient.Data.ServiceChannelData;
using VideoOS.RemoteClient.ServiceChannel;
using VideoOS.RemoteClient.UI.Common.WPF.Properties.Annotations;
using VideoOS.Shared;
using VideoOS.Shared.ServerAPI.Interface;
using VideoOS.Shared.Properties;
using VideoOS.Utilities.Security;
using VideoOS.Utilities.Validation;
using VideoOS.WebService.Common;
using Action = VideoOS.RemoteClient.Data.ServiceChannelData.Action;
using MessageReceivedEventArgs = VideoOS.RemoteClient.ServiceChannel.MessageReceivedEventArgs;

namespace VideoOS.Common.CommandApi
{
    using ConfigChangeEnum = VideoOS.SCH.Clients.SmartClient.ConfigChangeEnum;
    /// <summary>
    /// The ServiceChannelCommandService uses the VideoOS.RemoteClient.ServiceChannel.SmartClientClient
    /// to retrieve messages and errors from the server. Events are issued from this service for each received message.
    /// </summary>
    public class ServiceChannelCommandService
    {
        /// <summary>
        /// Signatures for the three public events below; every raise in this class passes this
        /// service as the sender.
        /// </summary>
        public delegate void ServiceChannelEventHandler(object sender, AllServiceChannelData e);
        public delegate void MessageRecievedEventHandler(object sender, MessageRecievedListEventArgs e);
        public delegate void ErrorRecievedEventHandler(object sender, ErrorRecievedEventArgs e);

        /// <summary>
        /// All three events are raised from the background notification thread started by Connect,
        /// never from the caller's thread. They are raised one at a time, in the order their source
        /// items were queued.
        /// </summary>
        public event ServiceChannelEventHandler ServiceChannelEventRecieved;
        public event MessageRecievedEventHandler MessageRecieved;
        public event ErrorRecievedEventHandler ErrorRecievedEvent;

        /// <summary>
        /// Holds the raw event args from all five client callbacks, mixed in arrival order; the
        /// notification thread tells them apart by runtime type. The client's callbacks are the
        /// producers and the notification thread is the only consumer, so the synchronized wrapper
        /// guards Enqueue against Dequeue.
        /// </summary>
        private Queue _queue = Queue.Synchronized(new Queue());
        /// <summary>
        /// Starts unsignalled. Because it resets after releasing one wait, several Set calls before
        /// the thread wakes collapse into a single wake-up, which is why the thread drains the
        /// whole queue on each signal.
        /// </summary>
        private readonly AutoResetEvent _resetEvent = new AutoResetEvent(false);
        private ISmartClientClient _serviceChannelClient;

        /// <summary>
        /// Volatile because Connect and Disconnect write it on the caller's thread while the
        /// notification thread and the callbacks read it. It gates both the enqueuing and the drain
        /// loop.
        /// </summary>
        private volatile bool _running;
        /// <summary>
        /// Becomes true only when StartMessageCheck returns without throwing. The watch methods,
        /// CreateMessage, Disconnect's stop step and the state-change handling all test it.
        /// </summary>
        private bool _serviceChannelIsConnected;
        private readonly Microsoft.Extensions.Logging.ILogger _logger;

        /// <summary>
        /// The logger may be null; every use of it goes through the null-conditional operator.
        /// </summary>
        public ServiceChannelCommandService([CanBeNull] ILogger logger)
        {
            this._logger = logger;
        }

        public void Connect([NotNull] IClientCredentials credentials, [NotNull] Uri serverUri, [CanBeNull] VideoOS.IdentityServer.Common.Handlers.ITokenCache identityTokenCache, int majorServerVersion, int minorServerVersion)
        {
            // Only the two reference arguments are checked; the token cache may be null.
            credentials.NullCheck(nameof(credentials), nameof(Connect));
            serverUri.NullCheck(nameof(serverUri), nameof(Connect));
            try
            {
                // The client is created before any settings are applied, and every later step in
                // Connect configures this instance.
                _serviceChannelClient = new SmartClientClient(identityTokenCache, credentials.IsOAuth);

                string serviceChannelBaseUrl = null;
                // Both legacy Windows and legacy basic logins pass explicit credentials: IsWindows
                // is false only for a basic user, and the password is stored after EncryptString.
                // Current-user Windows login sets only IsWindows, and every other mode sets
                // neither.
                if ((credentials.ServerAuthentication == ServerAuthentication.LegacyWindows) || (credentials.ServerAuthentication == ServerAuthentication.LegacyBasic))
                {
                    _serviceChannelClient.GenericClient.IsWindows = (!credentials.IsBasicUser);
                    _serviceChannelClient.CommSettings.ConnectAsUserName = credentials.DomainAndUserName;
                    _serviceChannelClient.CommSettings.ConnectAsPassword = credentials.Password.EncryptString();
                }
                else if (credentials.ServerAuthentication == ServerAuthentication.LegacyWindowsCurrentUser)
                {
                    _serviceChannelClient.GenericClient.IsWindows = true;
                }

                // A base URL is built unless the server's major version is below 6 and the login
                // is legacy Windows. For example, major version 5 with LegacyWindows leaves it
                // null, while major version 5 with LegacyBasic, or major version 6 with any mode,
                // builds it.
                if ((majorServerVersion >= 6) || (credentials.ServerAuthentication != ServerAuthentication.LegacyWindows))
                {
                    // UriBuilder keeps the scheme, host and port of serverUri but replaces its
                    // path with ManagementServer, so any path the caller passed is dropped. The
                    // slash is appended after the absolute URI is formed.
                    UriBuilder ub = new UriBuilder(serverUri);
                    ub.Path = "ManagementServer";
                    serviceChannelBaseUrl = ub.Uri.AbsoluteUri + "/";
                }

                // The base URL is assigned even when it is null; a configured service-channel URI
                // below overrides it.
                _serviceChannelClient.CommSettings.MaxClockSkewInMinutes = ClientApplicationConfiguration.ServiceChannelMaxClockSkewInMinutes;
                _serviceChannelClient.CommSettings.ServiceChannelBaseUrl = serviceChannelBaseUrl;
                string serviceChannelURI = VideoOS.Shared.ClientApplicationConfiguration.ServiceChannelURI;
                // With no configured URI, the derived base URL also serves as the
                // service-registration URL. With one, the configured URI is used directly as the
                // base URL and registration is switched off.
                if (string.IsNullOrEmpty(serviceChannelURI))
                {
                    // Returning here skips subscribing the handlers, starting message checking and
                    // starting the thread. The service stays idle and _serviceChannelIsConnected
                    // keeps its earlier value.
                    if (majorServerVersion < 3) // service registration are not supported by the older versions
                    {
                        return;
                    }

                    // Registration is enabled only when a base URL was built. In the
                    // major-version-5 LegacyWindows case it stays off, and the condition that
                    // starts the channel below fails.
                    if (string.IsNullOrEmpty(serviceChannelBaseUrl) == false)
                    {
                        _serviceChannelClient.CommSettings.ServiceRegistrationBaseUrl = serviceChannelBaseUrl;
                        _serviceChannelClient.CommSettings.ServiceRegistrationEnabled = true;
                    }
                }
                else
                {
                    _serviceChannelClient.CommSettings.ServiceChannelBaseUrl = serviceChannelURI;
                    _serviceChannelClient.CommSettings.ServiceRegistrationEnabled = false;
                }

                // Continuing requires either a built base URL or a configured URI. The handlers
                // are attached before BeginSession, but each one drops events until _running
                // becomes true, so callbacks raised while StartMessageCheck runs are not queued.
                if (string.IsNullOrEmpty(serviceChannelBaseUrl) == false || string.IsNullOrEmpty(serviceChannelURI) == false)
                {
                    _serviceChannelClient.ClientError += _serviceChannelClient_ClientError;
                    _serviceChannelClient.MessageReceived += _serviceChannelClient_MessageReceived;
                    _serviceChannelClient.ServerError += _serviceChannelClient_ServerError;
                    _serviceChannelClient.GenericClient.MessageReceived += _client_MessageReceived;
                    _serviceChannelClient.MsgChkStateChanged += _serviceChannelClient_MsgChkStateChanged;

                    // If BeginSession hits EndpointNotFoundException, the connected flag stays
                    // false, yet the thread below still starts. Any other exception from it jumps
                    // to the catch while _running is still false, so that failure is not logged.
                    BeginSession();

                    // This must be set before the thread starts, because the thread's outer loop
                    // exits at once when it reads false.
                    _running = true;
                    Thread notifyThread = new Thread(AsyncEventNotification);
                    // The thread copies the caller's UI culture, so culture-dependent work on it
                    // follows the caller's UI language.
                    notifyThread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
                    notifyThread.Name = "Async ServiceChannel thread";
                    // As a background thread it does not keep the process alive if Disconnect is
                    // never called.
                    notifyThread.IsBackground = true;
                    notifyThread.Start();
                }
                else
                {
                    // No service registration or service_channel service
                    _serviceChannelIsConnected = false;
                }
            }
            catch (Exception ex)
            {
                // Every exception is swallowed and leaves the service unconnected. A log entry is
                // written only when the failure came after _running was set, that is, after the
                // thread had started.
                _serviceChannelIsConnected = false;
                if (_running)
                {
                    _logger?.LogError("ServiceChannelCommandService: Connect failed with exception. Error message: {ExceptionMessage}", ex.Message);
                }

                // Swallow exception
                return;
            }
        }

        public void Disconnect()
        {
            try
            {
                // Clearing this first makes the callbacks stop queuing. It also lets the
                // notification thread leave its loop within about one wait period, even when there
                // is no client.
                _running = false;
                if (_serviceChannelClient != null)
                {
                    // Handlers are detached whenever a client exists, even if BeginSession had
                    // failed and the service never counted as connected.
                    _serviceChannelClient.ClientError -= _serviceChannelClient_ClientError;
                    _serviceChannelClient.MessageReceived -= _serviceChannelClient_MessageReceived;
                    _serviceChannelClient.ServerError -= _serviceChannelClient_ServerError;
                    _serviceChannelClient.GenericClient.MessageReceived -= _client_MessageReceived;
                    _serviceChannelClient.MsgChkStateChanged -= _serviceChannelClient_MsgChkStateChanged;

                    // Message checking is force-stopped and the client reference dropped only when
                    // the session had started; otherwise the client object is kept.
                    if (_serviceChannelIsConnected)
                    {
                        _serviceChannelIsConnected = false;
                        _serviceChannelClient.ForceStopMessageCheck(true);
                        _serviceChannelClient = null;
                    }
                }

            }
            catch (Exception ex)
            {
                // _running was already cleared at the top, so an exception here is swallowed
                // without a log entry.
                if (_running)
                {
                    _logger?.LogError("ServiceChannelCommandService: Disconnect failed with exception. Error message: {ExceptionMessage}", ex.Message);
                }
                return;
            }
        }

        /// <summary>
        /// Watches a generic message by name in the generic client's own watcher list. The
        /// ContainsKey check keeps names from being added twice, and nothing happens while the
        /// service is not connected.
        /// </summary>
        public void AddWatch(string messageName)
        {
            try
            {
                if (_serviceChannelClient != null && _serviceChannelIsConnected)
                {
                    if (_serviceChannelClient.GenericClient.MessageWatchers.ContainsKey(messageName) == false)
                    {
                        _serviceChannelClient.GenericClient.MessageWatchers.Add(messageName);
                    }
                }
            }
            catch (Exception ex)
            {
                if (_running)
                {
                    _logger?.LogError("ServiceChannelCommandService: AddWatch failed with exception. Error message: {ExceptionMessage}", ex.Message);
                }

                // Any failure is logged only while running and is rethrown with just the resource
                // text; the original exception is not attached.
                throw new CommandAPIServiceChannelException(Resources.ServiceChannelError);
            }
        }

        /// <summary>
        /// Mirror of the string AddWatch: a name is removed only if present, so removing an
        /// unwatched name does nothing, and failures are wrapped the same way.
        /// </summary>
        public void RemoveWatch(string messageName)
        {
            try
            {
                if (_serviceChannelClient != null && _serviceChannelIsConnected)
                {
                    if (_serviceChannelClient.GenericClient.MessageWatchers.ContainsKey(messageName))
                    {
                        _serviceChannelClient.GenericClient.MessageWatchers.Remove(messageName);
                    }
                }
            }
            catch (Exception ex)
            {
                if (_running)
                {
                    _logger?.LogError("ServiceChannelCommandService: RemoveWatch failed with exception. Error message: {ExceptionMessage}", ex.Message);
                }

                throw new CommandAPIServiceChannelException(Resources.ServiceChannelError);
            }
        }

        /// <summary>
        /// Copies every pair of data into one generic message named messageName and sends it as a
        /// one-element batch through CreateMessages. When not connected it returns without sending;
        /// a null dictionary throws inside the try and surfaces as
        /// CommandAPIServiceChannelException.
        /// </summary>
        public void CreateMessage(string messageName, Dictionary<string, string> data)
        {
            try
            {
                if (_serviceChannelClient != null && _serviceChannelIsConnected)
                {
                    RemoteClient.ServiceChannel.GenericClient.Message msg = new VideoOS.RemoteClient.ServiceChannel.GenericClient.Message(messageName);
                    foreach (string key in data.Keys)
                    {
                        msg.Data.Add(key, data[key]);
                    }

                    List<RemoteClient.ServiceChannel.GenericClient.Message> msgs = new List<VideoOS.RemoteClient.ServiceChannel.GenericClient.Message>();
                    msgs.Add(msg);
                    _serviceChannelClient.GenericClient.CreateMessages(msgs);
                }
            }
            catch (Exception ex)
            {
                if (_running)
                {
                    _logger?.LogError("ServiceChannelCommandService: CreateMessage failed with exception. Error message: {ExceptionMessage}", ex.Message);
                }

                throw new CommandAPIServiceChannelException(Resources.ServiceChannelError);
            }
        }

        /// <summary>
        /// Names the typed watches used by the enum overloads of AddWatch and RemoveWatch; GetWatch
        /// has a case for each of the fifteen members.
        /// </summary>
        public enum Watches
        {
            VideoWallChanged,
            VideoWallPresetChanged,
            VideoWallMonitorChanged,
            ViewLayoutChanged,
            ViewLayoutGroupChanged,
            ViewChanged,
            ViewGroupChanged,
            ViewItemChanged,
            MonitorViewChanged,
            RetrievalTaskChanged,
            RecordingsChanged,
            RecordingServerActivated,
            EdgeJobUpdated,
            ManualRecordingStateChanged,
            HardwareMoved
        }

        /// <summary>
        /// Unlike the string overload, which uses GenericClient.MessageWatchers, this registers on
        /// the client's Watchers collection. The key is the message type name of the Watch object
        /// from GetWatch, and an existing key is not added twice.
        /// </summary>
        public void AddWatch(Watches watch)
        {
            try
            {
                if (_serviceChannelClient != null && _serviceChannelIsConnected)
                {
                    // A fresh Watch instance is built only to read its MessageTypeName.
                    Watch messageWatch = GetWatch(watch);

                    if (messageWatch != null)
                    {
                        if (_serviceChannelClient.Watchers.ContainsKey(messageWatch.MessageTypeName) == false)
                        {
                            _serviceChannelClient.Watchers.Add(messageWatch.MessageTypeName);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                if (_running)
                {
                    _logger?.LogError("ServiceChannelCommandService: AddWatch failed with exception. Error message: {ExceptionMessage}", ex.Message);
                }

                throw new CommandAPIServiceChannelException(Resources.ServiceChannelError);
            }
        }

        /// <summary>
        /// Every member of Watches has a case, so null comes back only for an integer cast that
        /// matches no member, and the callers then skip the add or remove. VideoWallMonitorChanged
        /// maps to WatchMonitorChanged, the one pairing whose names differ.
        /// </summary>
        private static Watch GetWatch(Watches watch)
        {
            Watch messageWatch = null;

            switch (watch)
            {
                case Watches.VideoWallChanged:
                    messageWatch = new WatchVideoWallChanged();
                    break;
                case Watches.VideoWallMonitorChanged:
                    messageWatch = new WatchMonitorChanged();
                    break;
                case Watches.VideoWallPresetChanged:
                    messageWatch = new WatchVideoWallPresetChanged();
                    break;
                case Watches.MonitorViewChanged:
                    messageWatch = new WatchMonitorViewChanged();
                    break;
                case Watches.ViewChanged:
                    messageWatch = new WatchViewChanged();
                    break;
                case Watches.ViewGroupChanged:
                    messageWatch = new WatchViewGroupChanged();
                    break;
                case Watches.ViewItemChanged:
                    messageWatch = new WatchViewItemChanged();
                    break;
                case Watches.ViewLayoutChanged:
                    messageWatch = new WatchViewLayoutChanged();
                    break;
                case Watches.ViewLayoutGroupChanged:
                    messageWatch = new WatchViewLayoutGroupChanged();
                    break;
                case Watches.RetrievalTaskChanged:
                    messageWatch = new WatchRetrievalTaskChanged();
                    break;
                case Watches.RecordingsChanged:
                    messageWatch = new WatchRecordingsChanged();
                    break;
                case Watches.RecordingServerActivated:
                    messageWatch = new WatchRecordingServerActivated();
                    break;
                case Watches.EdgeJobUpdated:
                    messageWatch = new WatchEdgeJobUpdated();
                    break;
                case Watches.ManualRecordingStateChanged:
                    messageWatch = new WatchManualRecordingStateChanged();
                    break;
                case Watches.HardwareMoved:
                    messageWatch = new WatchHardwareMoved();
                    break;
            }

            return messageWatch;
        }

        /// <summary>
        /// Looks up the same type name as AddWatch(Watches) and removes it only if present, so
        /// removing an unwatched or unmatched value does nothing.
        /// </summary>
        public void RemoveWatch(Watches watch)
        {
            try
            {
                if (_serviceChannelClient != null && _serviceChannelIsConnected)
                {
                    Watch messageWatch = GetWatch(watch);

                    if (messageWatch != null)
                    {
                        if (_serviceChannelClient.Watchers.ContainsKey(messageWatch.MessageTypeName))
                        {
                            _serviceChannelClient.Watchers.Remove(messageWatch.MessageTypeName);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                if (_running)
                {
                    _logger?.LogError("ServiceChannelCommandService: RemoveWatch failed with exception. Error message: {ExceptionMessage}", ex.Message);
                }

                throw new CommandAPIServiceChannelException(Resources.ServiceChannelError);
            }
        }

        /// <summary>
        /// Checks for subscribers before raising, so with no error listener nothing happens. In
        /// this class it is called only from the notification thread.
        /// </summary>
        private void FireErrorMessageRecived(ErrorRecievedEventArgs e)
        {
            if (ErrorRecievedEvent != null)
            {
                ErrorRecievedEvent(this, e);
            }
        }

        /// <summary>
        /// Starts the client's message checking and marks the service connected only if that call
        /// returns. EndpointNotFoundException, the WCF exception for an unreachable endpoint,
        /// leaves it unconnected without throwing; any other exception propagates to Connect's
        /// catch.
        /// </summary>
        private void BeginSession()
        {
            if (_serviceChannelClient != null)
            {
                try
                {
                    _serviceChannelClient.StartMessageCheck();
                    _serviceChannelIsConnected = true;
                }
                catch (EndpointNotFoundException)
                {
                    _serviceChannelIsConnected = false;
                }
            }
        }

        enum ServiceChannelState
        {
            Normal,
            Error,
        }


        /// <summary>
        /// Runs on the thread started by Connect. It waits at most one second for a signal, so a
        /// cleared _running is noticed even with no traffic. It then drains the queue, checking
        /// _running before each item so Disconnect can stop it mid-batch. Each item has its own
        /// try, so a throwing subscriber or conversion is logged and the next item is still
        /// handled.
        /// </summary>
        private void AsyncEventNotification()
        {
            try
            {                
                while (_running == true)
                {
                    if (_resetEvent.WaitOne(1000))
                    {
                        // Count and Dequeue are separate calls, which holds up because this thread
                        // is the only one that dequeues.
                        while (_queue.Count > 0)
                        {

                            if (!_running)
                            {
                                return;
                            }
                            object messageObj = _queue.Dequeue();
                            try
                            {
                                // Each item is dispatched by its runtime type; the args from the
                                // typed MessageReceived callback are checked first, then generic
                                // messages, server errors, client errors and state changes.
                                if (messageObj is MessageReceivedEventArgs)
                                {
                                    MessageReceivedEventArgs e = messageObj as MessageReceivedEventArgs;
                                    if (e != null)
                                    {
                                        // The conversion is skipped entirely when no one
                                        // subscribes. Otherwise one AllServiceChannelData collects
                                        // every message kind in this batch, and subscribers get
                                        // one event per queued batch, even when all its lists are
                                        // empty.
                                        if (ServiceChannelEventRecieved != null)
                                        {
                                            AllServiceChannelData allData = new AllServiceChannelData();

                                            foreach (MessageVideoWallChanged msg in e.VideoWallChangedMsgs)
                                            {
                                                // Any exception while reading a message's fields
                                                // abandons the whole batch, including the kinds
                                                // already converted, and goes to the logging catch
                                                // below.
                                                Guid iD = msg.Data.ConfigID.Value;
                                                // The change value is cast to ConfigChangeEnum and
                                                // mapped by ConvertAction, so a value matching no
                                                // case there becomes Action.Unknown.
                                                Action action = ConvertAction((ConfigChangeEnum)msg.Data.ConfigChange.Value);

                                                allData.VideoWallChanges.Add(new VideoWallChangedData(iD, action));
                                            }

                                            // Preset and monitor changes also carry the id of
                                            // their video wall alongside their own id.
                                            foreach (MessageVideoWallPresetChanged msg in e.VideoWallPresetChangedMsgs)
                                            {
                                                Guid iD = msg.Data.ConfigID.Value;
                                                Guid videoWallID = msg.Data.VideoWallID.Value;
                                                Action action = ConvertAction((ConfigChangeEnum)msg.Data.ConfigChange.Value);
                                                allData.VideoWallPresetChanges.Add(new VideoWallPresetChangedData(iD, videoWallID, action));
                                            }

                                            foreach (MessageMonitorChanged msg in e.MonitorChangedMsgs)
                                            {
                                                Guid iD = msg.Data.ConfigID.Value;
                                                Guid videoWallID = msg.Data.VideoWallID.Value;
                                                Action action = ConvertAction((ConfigChangeEnum)msg.Data.ConfigChange.Value);
                                                allData.VideoWallMonitorChanges.Add(new VideoWallMonitorChangedData(iD, videoWallID, action));
                                            }

                                            foreach (MessageMonitorViewChanged msg in e.MonitorViewChangedMsgs)
                                            {
                                                Guid iD = msg.Data.ConfigID.Value;
                                                Guid monitorID = msg.Data.VideoWallID.Value;
                                                Action action = ConvertAction((ConfigChangeEnum)msg.Data.ConfigChange.Value);
                                                allData.MonitorViewChanges.Add(new MonitorViewChangedData(iD, monitorID, action));
                                            }

                                            foreach (MessageViewLayoutChanged msg in e.ViewLayoutChangedMsgs)
                                            {
                                                Guid iD = msg.Data.ConfigID.Value;
                                                Action action = ConvertAction((ConfigChangeEnum)msg.Data.ConfigChange.Value);
                                                allData.ViewLayoutChanges.Add(new ViewLayoutChangedData(iD, action));
                                            }

                                            foreach (MessageViewLayoutGroupChanged msg in e.ViewLayoutGroupChangedMsgs)
                                            {
                                                Guid iD = msg.Data.ConfigID.Value;
                                                Action action = ConvertAction((ConfigChangeEnum)msg.Data.ConfigChange.Value);
                                                allData.ViewLayoutGroupChanges.Add(new ViewLayoutGroupChangedData(iD, action));
                                            }

                                            foreach (MessageViewGroupChanged msg in e.ViewGroupChangedMsgs)
                                            {
                                                // View groups carry their parent group, views their
                                                // view group and view items their view, each next to
                                                // the changed item's own id.
                                                Guid iD = msg.Data.ConfigID.Value;
                                                Guid parrentGroupID = msg.Data.ParentGroupID.Value;
                                                Action action = ConvertAction((ConfigChangeEnum)msg.Data.ConfigChange.Value);
                                                allData.ViewGroupChanges.Add(new ViewGroupChangedData(iD, parrentGroupID, action));
                                            }

                                            foreach (MessageViewChanged msg in e.ViewChangedMsgs)
                                            {
                                                Guid iD = msg.Data.ConfigID.Value;
                                                Guid viewGroupID = msg.Data.ViewGroupID.Value;
                                                Action action = ConvertAction((ConfigChangeEnum)msg.Data.ConfigChange.Value);
                                                allData.ViewChanges.Add(new ViewChangedData(iD, viewGroupID, action));
                                            }

                                            foreach (MessageViewItemChanged msg in e.ViewItemChangedMsgs)
                                            {
                                                Guid iD = msg.Data.ConfigID.Value;
                                                Guid viewID = msg.Data.ViewID.Value;
                                                Action action = ConvertAction((ConfigChangeEnum)msg.Data.ConfigChange.Value);
                                                allData.ViewItemsChanges.Add(new ViewItemChangedData(iD, viewID, action));
                                            }
                                            foreach (MessageRetrievalTaskChanged msg in e.RetrievalTaskChangedMsg)
                                            {
                                                Action action = ConvertAction((ConfigChangeEnum)msg.Data.ConfigChange.Value);
                                                allData.RetrievalTaskChanges.Add(new RetrievalTaskDataEventArgs(msg.Data.TaskId.Value, action));
                                            }
                                            // Recordings, edge-job, manual-recording and
                                            // hardware-move entries carry no change action, so
                                            // ConvertAction is not used for them; recordings and
                                            // edge jobs carry a device id with a start and end
                                            // time instead.
                                            foreach (MessageRecordingsChanged msg in e.RecordingsChangedMsg)
                                            {
                                                allData.RecordingsChanges.Add(new RecordingsChangedData(msg.Data.DeviceId.Value, msg.Data.StartTime.Value, msg.Data.EndTime.Value));
                                            }
                                            foreach (MessageRecordingServerActivated msg in e.RecordingServerActivatedMsgs)
                                            {
                                                Guid iD = msg.Data.ConfigId.Value;
                                                Action action = ConvertAction((ConfigChangeEnum)msg.Data.ConfigChange.Value);
                                                allData.RecordingServerActivated.Add(new RecordingServerActivatedData(iD, action));
                                            }
                                            foreach (MessageEdgeJobUpdated msg in e.EdgeJobUpdatedMsgs)
                                            {
                                                Guid iD = msg.Data.DeviceId.Value;
                                                allData.EdgeJobUpdated.Add(new EdgeJobUpdatedData(iD, msg.Data.StartTime.Value, msg.Data.EndTime.Value));
                                            }
                                            foreach (MessageManualRecordingStateChanged msg in e.ManualRecordingStateChangedMsgs)
                                            {
                                                Guid iD = msg.Data.DeviceId.Value;
                                                // Any state other than Active maps to Inactive.
                                                var manualRecordingState = msg.Data.ManualRecordingState.Value == RemoteClient.ServiceChannel.ManualRecordingState.Active ? RemoteClient.Data.ServiceChannelData.ManualRecordingState.Active : RemoteClient.Data.ServiceChannelData.ManualRecordingState.Inactive;
                                                allData.ManualRecordingStateChanged.Add(new ManualRecordingStateChangedData(iD, manualRecordingState));
                                            }

                                            foreach(MessageHardwareMoved msg in e.HardwareMovedMsgs)
                                            {
                                                Guid iD = msg.Data.HardwareId.Value;
                                                Guid sourceRecordingServerId = msg.Data.SourceRecordingServerId.Value;
                                                Guid destinationRecordingServerId = msg.Data.DestinationRecordingServerId.Value;
                                                allData.HardwareMoved.Add(new HardwareMovedData(iD, sourceRecordingServerId, destinationRecordingServerId));
                                            }

                                            // Raised synchronously, so the next queued item waits
                                            // until every subscriber has returned.
                                            ServiceChannelEventRecieved(this, allData);
                                        }
                                    }
                                }
                                else if (messageObj is RemoteClient.ServiceChannel.GenericClient.MessageReceivedEventArgs)
                                {
                                    // Generic messages become ServiceChannelRecievedMessage
                                    // objects carrying the type name, the creation time and every
                                    // data pair. The batch is raised as one MessageRecieved event,
                                    // again only when someone subscribes.
                                    RemoteClient.ServiceChannel.GenericClient.MessageReceivedEventArgs args = messageObj as RemoteClient.ServiceChannel.GenericClient.MessageReceivedEventArgs;
                                    if (args != null)
                                    {
                                        if (MessageRecieved != null)
                                        {
                                            List<ServiceChannelRecievedMessage> messages = new List<ServiceChannelRecievedMessage>();
                                            foreach (RemoteClient.ServiceChannel.GenericClient.Message msg in args.MessagesReceived)
                                            {
                                                ServiceChannelRecievedMessage message = new ServiceChannelRecievedMessage(msg.MessageTypeName, msg.Created);
                                                // The data is walked with an explicit enumerator,
                                                // and each entry's Key and Value are added to the
                                                // outgoing message's Data.
                                                IEnumerator<RemoteClient.ServiceChannel.GenericClient.MessageData> valueEnumerator = msg.Data.GetEnumerator();
                                                while (valueEnumerator.MoveNext())
                                                {
                                                    message.Data.Add(valueEnumerator.Current.Key, valueEnumerator.Current.Value);
                                                }

                                                messages.Add(message);
                                            }

                                            MessageRecievedListEventArgs allMessageArgs = new MessageRecievedListEventArgs(messages);
                                            MessageRecieved(this, allMessageArgs);
                                        }
                                    }
                                }
                                else if (messageObj is RemoteClient.ServiceChannel.GenericClient.ServerErrorEventArgs)
                                {
                                    // A server error only produces a debug log while running;
                                    // subscribers are not told and its details are not read.
                                    RemoteClient.ServiceChannel.GenericClient.ServerErrorEventArgs errorArgs = messageObj as RemoteClient.ServiceChannel.GenericClient.ServerErrorEventArgs;

                                    if (_running)
                                    {
                                        _logger?.LogDebug("ServiceChannelClient: Server error occured.");
                                    }
                                }
                                else if (messageObj is RemoteClient.ServiceChannel.GenericClient.ClientErrorEventArgs)
                                {
                                    RemoteClient.ServiceChannel.GenericClient.ClientErrorEventArgs errorArgs = messageObj as RemoteClient.ServiceChannel.GenericClient.ClientErrorEventArgs;
                                    // A missing service registration is treated as final.
                                    // Disconnect detaches the callbacks and clears _running, and
                                    // subscribers get a Running-type error event. After this item
                                    // the drain loop sees _running false and the thread ends.
                                    if (errorArgs.ClientException is RemoteClient.ServiceChannel.GenericClient.NoRegisteredServiceUrlsFoundException)
                                    {
                                        Disconnect();
                                        FireErrorMessageRecived(new ErrorRecievedEventArgs(new ServiceChannelErrorRecievedMessage(Resources.ServiceChannelError, ServiceChannelErrorRecievedMessage.ErrorType.Running)));
                                        if (_running)
                                        {
                                            _logger?.LogDebug("ServiceChannelClient: No registration found. ServiceChannel is disabled");
                                        }
                                    }
                                    else if (_running)
                                    {
                                        _logger?.LogError("ServiceChannelClient: Client error occured. Message: {ExceptionMessage}", errorArgs.ClientException.Message);
                                    }
                                }
                                else if (messageObj is RemoteClient.ServiceChannel.GenericClient.MsgChkStateChangedEventArgs)
                                {
                                    // State changes are ignored while the service is not
                                    // connected, for example after BeginSession failed or after
                                    // Disconnect.
                                    if (_serviceChannelIsConnected)
                                    {
                                        RemoteClient.ServiceChannel.GenericClient.MsgChkStateChangedEventArgs stateArgs = messageObj as RemoteClient.ServiceChannel.GenericClient.MsgChkStateChangedEventArgs;

                                        if (_running)
                                        {
                                            _logger?.LogDebug("ServiceChannel is switching state. OldState: {OldState}, NewState: {NewState}", stateArgs.OldState, stateArgs.NewState);
                                        }

                                        ErrorRecievedEventArgs errorArgs = null;

                                        // Only these three new states produce an error event;
                                        // every other state change is only logged. The Running
                                        // state is reported as Running.
                                        if (stateArgs.NewState == RemoteClient.ServiceChannel.GenericClient.MsgChkStateEnum.RunningError)
                                        {
                                            errorArgs = new ErrorRecievedEventArgs(new ServiceChannelErrorRecievedMessage(Resources.ServiceChannelError,
                                            ServiceChannelErrorRecievedMessage.ErrorType.RunningError));
                                        }
                                        else if (stateArgs.NewState == RemoteClient.ServiceChannel.GenericClient.MsgChkStateEnum.Stopped)
                                        {
                                            errorArgs = new ErrorRecievedEventArgs(new ServiceChannelErrorRecievedMessage(Resources.ServiceChannelError,
                                            ServiceChannelErrorRecievedMessage.ErrorType.Stopped));
                                        }
                                        else if (stateArgs.NewState == RemoteClient.ServiceChannel.GenericClient.MsgChkStateEnum.Running)
                                        {
                                            errorArgs = new ErrorRecievedEventArgs(new ServiceChannelErrorRecievedMessage(Resources.ServiceChannelError,
                                            ServiceChannelErrorRecievedMessage.ErrorType.Running));
                                        }

                                        if (errorArgs != null)
                                        {
                                            FireErrorMessageRecived(errorArgs);
                                        }
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                // The text is built by hand to include the message, source, type
                                // and stack trace of the exception, then the message, source and
                                // stack trace of each inner exception, each inner one preceded by
                                // an arrow.
                                string exceptionMessage = "ServiceChannelCommandService: An error occured in AsyncEventNotification.";

                                exceptionMessage += Environment.NewLine + "Message: " + ex.Message;
                                exceptionMessage += Environment.NewLine + "Source: " + ex.Source;
                                exceptionMessage += Environment.NewLine + "ExceptionType: " + ex.GetType().FullName;
                                exceptionMessage += Environment.NewLine + "Source: " + ex.StackTrace;
                                for (Exception innerException = ex.InnerException; innerException != null; innerException = innerException.InnerException)
                                {
                                    exceptionMessage += " --->";
                                    exceptionMessage += Environment.NewLine + "Message: " + innerException.Message;
                                    exceptionMessage += Environment.NewLine + "Source: " + innerException.Source;
                                    exceptionMessage += Environment.NewLine + "Source: " + innerException.StackTrace;
                                }

                                // This logger comes from the process-wide telemetry factory under
                                // the Client category, so it does not depend on the injected
                                // _logger or on _running.
                                var logger = VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.CreateLogger("Client");
                                logger?.LogError(ex, "{LogMessage}", exceptionMessage);
                            }
                        }
                    }
                }
            }
            finally
            {
                // The wait handle is disposed whenever the loop ends, whether _running was cleared
                // or an exception escaped the per-item handling, which ties its lifetime to this
                // thread.
                _resetEvent.Dispose();
            }
        }

        /// <summary>
        /// This and the four handlers below run on the client's threads and do only the cheap part:
        /// they queue the args and wake the notification thread. While _running is false they drop
        /// the event, which covers the time before the thread starts and after Disconnect.
        /// </summary>
        private void _serviceChannelClient_MessageReceived(object sender, MessageReceivedEventArgs e)
        {
            if (_running)
            {
                _queue.Enqueue(e);
                _resetEvent.Set(); // Makes event notification start.
            }
        }

        private void _client_MessageReceived(object sender, RemoteClient.ServiceChannel.GenericClient.MessageReceivedEventArgs e)
        {
            if (_running)
            {
                _queue.Enqueue(e);
                _resetEvent.Set(); // Makes event notification start.
            }
        }

        /// <summary>
        /// Any change kind other than Added, Deleted or Updated maps to Unknown.
        /// </summary>
        private static Action ConvertAction(ConfigChangeEnum action)
        {
            switch (action)
            {
                case ConfigChangeEnum.Added:
                    return Action.Added;
                case ConfigChangeEnum.Deleted:
                    return Action.Deleted;
                case ConfigChangeEnum.Updated:
                    return Action.Updated;
                default:
                    return Action.Unknown;
            }
        }

        private void _serviceChannelClient_ServerError(object sender, RemoteClient.ServiceChannel.GenericClient.ServerErrorEventArgs e)
        {
            if (_running)
            {
                _queue.Enqueue(e);
                _resetEvent.Set(); // Makes event notification start.
            }
        }

        private void _serviceChannelClient_ClientError(object sender, RemoteClient.ServiceChannel.GenericClient.ClientErrorEventArgs e)
        {
            if (_running)
            {
                _queue.Enqueue(e);
                _resetEvent.Set(); // Makes event notification start.
            }
        }

        /// <summary>
        /// State changes go through the same queue as messages and errors, so they are handled in
        /// the order they arrived among them.
        /// </summary>
        private void _serviceChannelClient_MsgChkStateChanged(object sender, RemoteClient.ServiceChannel.GenericClient.MsgChkStateChangedEventArgs e)
        {
            if (_running)
            {
                _queue.Enqueue(e);
                _resetEvent.Set(); // Makes event notification start.
            }
        }
    }
}
