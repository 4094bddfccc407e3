/*
 * Keeps one service-channel command connection per server and turns what those connections report
 * into typed events, interactor callbacks and client error messages. Init connects every server in
 * the flattened master tree unless the application is offline, and it also follows child servers
 * that are added or removed later. Events use counters to manage server watches: the first
 * subscriber adds a watch and the last one to leave removes it. View, view group, view item, video
 * wall, preset, monitor, layout and monitor-view watches go only to the master connection, while
 * retrieval, recording, edge-job and hardware watches go to every connection. Incoming aggregated
 * data is split per change type and raised with this controller as sender. Message interactors
 * share one master watch per message type name, and messages they create are sent to the master
 * connection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Common.CommandApi;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Managers;
using VideoOS.RemoteClient.Data;
using VideoOS.RemoteClient.Data.EventArgs.ServiceChannel;
using VideoOS.RemoteClient.Data.ServiceChannelData;
using VideoOS.Shared.ServerAPI;
using System.Globalization;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Telemetry;

namespace VideoOS.RemoteClient.Application.Controllers
{
    /// <summary>
    /// Service Channel controller
    /// </summary>
    public class ServiceChannelController : IEdgeRetrievalServiceChannel
    {
        /// <summary>
        /// Service channel - views changed event handler
        /// </summary>
        internal delegate void ViewChangedEventHandler(object sender, List<ViewChangedData> e);

        /// <summary>
        /// Service channel - changed event args
        /// </summary>
        internal delegate void ViewGroupChangedEventHandler(object sender, List<ViewGroupChangedData> e);

        /// <summary>
        /// Service channel - view items changed event handler
        /// </summary>
        internal delegate void ViewItemChangedEventHandler(object sender, List<ViewItemChangedData> e);

        /// <summary>
        /// Service channel - changed event args
        /// </summary>
        internal delegate void VideoWallChangedEventHandler(object sender, VideoOS.RemoteClient.Data.EventArgs.ServiceChannel.VideoWallChangedEventArgs e);

        /// <summary>
        /// Service channel - changed event args
        /// </summary>
        internal delegate void VideoWallPresetChangedEventHandler(object sender, VideoOS.RemoteClient.Data.EventArgs.ServiceChannel.VideoWallPresetChangedEventArgs e);

        /// <summary>
        /// Service channel - changed event args
        /// </summary>
        internal delegate void VideoWallMonitorChangedEventHandler(object sender, VideoOS.RemoteClient.Data.EventArgs.ServiceChannel.VideoWallMonitorChangedEventArgs e);

        /// <summary>
        /// Service channel - changed event args
        /// </summary>
        internal delegate void ViewLayoutChangedEventHandler(object sender, VideoOS.RemoteClient.Data.EventArgs.ServiceChannel.ViewLayoutChangedEventArgs e);

        /// <summary>
        /// Service channel - changed event args
        /// </summary>
        internal delegate void ViewLayoutGroupChangedEventHandler(object sender, VideoOS.RemoteClient.Data.EventArgs.ServiceChannel.ViewLayoutGroupChangedEventArgs e);

        /// <summary>
        /// Service channel - changed event args
        /// </summary>
        internal delegate void MonitorViewChangedEventHandler(object sender, VideoOS.RemoteClient.Data.EventArgs.ServiceChannel.MonitorViewChangedEventArgs e);

        /// <summary>
        /// Service channel - changed event args
        /// </summary>
        internal delegate void RetrievalTaskChangedEventHandler(object sender, VideoOS.RemoteClient.Data.EventArgs.ServiceChannel.RetrievalTaskChangedEventArgs e);

        /// <summary>
        /// Service channel recordings changed event args
        /// </summary>
        internal delegate void RecordingsChangedEventHandler(object sender, VideoOS.RemoteClient.Data.EventArgs.ServiceChannel.MessageRecordingsChangedEventArgs e);

        /// <summary>
        /// Service channel manual recording state changed event args
        /// </summary>
        internal delegate void ManualRecordingStateChangedEventHandler(object sender, VideoOS.RemoteClient.Data.EventArgs.ServiceChannel.MessageManualRecordingStateChangedEventArgs e);

        /// <summary>
        /// Edge job updated event handler
        /// </summary>
        internal delegate void EdgeJobUpdatedEventHandler(object sender, VideoOS.RemoteClient.Data.EventArgs.ServiceChannel.MessageEdgeJobUpdatedEventArgs e);

        /// <summary>
        /// Recording server activated event args
        /// </summary>
        internal delegate void RecordingServerActivatedEventHandler(object sender, VideoOS.RemoteClient.Data.EventArgs.ServiceChannel.RecordingServerActivatedEventArgs e);

        #region Private Fields
        /// <summary>
        /// Maps a server Id to its command service. ConnectServer adds an entry only after Connect
        /// succeeds with non-null credentials and URL, and DisconnectServer removes it. Master-only
        /// watches and interactor messages go through the master's entry; per-server watches are
        /// applied to every entry.
        /// </summary>
        private Dictionary<Guid, ServiceChannelCommandService> _serviceChannelCommandServices;
        #endregion

        #region Private Fields

        private IControllerManager _controllerManager;
        /// <summary>
        /// Several interactors may share a MessageTypeName. The master watch for a type name stays
        /// in place while at least one interactor of that type remains in this list.
        /// </summary>
        private List<ServiceChannelInteraction> _serviceChannelInteractors = new List<ServiceChannelInteraction>();

        /// <summary>
        /// Fixed id for the connection status message, shared by all servers. The Running branch of
        /// the error handler removes what the Stopped and RunningError branches post under this id.
        /// </summary>
        private Guid _serviceChannelConnectionErrorId = new Guid("1F1BA76E-F5A4-4F47-B410-15176CFF5FC2");
        /// <summary>
        /// Id used by DisplayError for command failures. It is separate from the connection id,
        /// which the Running status branch removes.
        /// </summary>
        private Guid _serviceChannelCommandErrorId = new Guid("B4137BAF-0971-4523-9759-7D7FD8F88864");
        /// <summary>
        /// Logger with the "Client" category. The same instance is passed to every command service
        /// that ConnectServer creates.
        /// </summary>
        private ILogger _logger;

        /// <summary>
        /// Get the ServiceChannelCommandService for the master server
        /// </summary>
        private ServiceChannelCommandService MasterServiceChannelCommandService
        {
            // Yields null when the master has no entry, for example when Init ran offline, the
            // master has no configuration, its credentials or URL were null, or Connect threw.
            // Every caller uses ?., so watch and message calls are then skipped without error.
            get
            {
                // The master Id is read from ServerCommandController on every access rather than
                // cached, so the lookup always follows the current master info.
                Guid masterServerId = _controllerManager.ServerCommandController.MasterServerInfo.Id;

                if (_serviceChannelCommandServices.TryGetValue(masterServerId, out ServiceChannelCommandService masterServiceChannelCommandService))
                    return masterServiceChannelCommandService;

                return null;
            }
        }

        #endregion


        #region Internal Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="controllerManager">The controllermanager responsible for handling this controller</param>
        internal ServiceChannelController(IControllerManager controllerManager)
        {
            // The constructor only stores dependencies and creates the empty map. No server is
            // contacted until Init runs.
            _controllerManager = controllerManager;
            // Created once per controller and shared with every command service created later.
            _logger = VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.CreateLogger("Client");
            _serviceChannelCommandServices = new Dictionary<Guid, ServiceChannelCommandService>();
        }

        /// <summary>
        /// Call Init once, paired with a later Disconnect. A second call without Disconnect would
        /// attach the child-server handlers a second time.
        /// </summary>
        internal void Init(SystemInformation systemInformation)
        {
            // The controller is published on the system information before any connection is
            // attempted.
            systemInformation.ServiceChannelController = this;

            // When offline, the initial connect is skipped, but the child-server handlers below
            // are still attached. A child added later still goes through ConnectServer.
            if (!_controllerManager.ApplicationController.IsOffline)
            {
                // Only the values of the flattened map are used. ConnectServer itself skips any Id
                // that already has a command service.
                Dictionary<Guid, IServerInfo> servers = systemInformation.ServerConfiguration.MasterServerInfo.Flatten();
                foreach (IServerInfo serverInfo in servers.Values)
                    ConnectServer(serverInfo);
            }

            // Attached after the initial loop, so servers already present are connected by the
            // loop and later ones by these handlers.
            _controllerManager.ServerCommandController.ChildServerAdded += ServerCommandController_ChildServerAdded;
            _controllerManager.ServerCommandController.ChildServerRemoved += ServerCommandController_ChildServerRemoved;
        }

        /// <summary>
        /// Reverses Init. The child-server handlers are detached first, so after this point they
        /// cannot connect any server. Event counters and subscribed handlers are left unchanged.
        /// </summary>
        internal void Disconnect()
        {
            _controllerManager.ServerCommandController.ChildServerAdded -= ServerCommandController_ChildServerAdded;
            _controllerManager.ServerCommandController.ChildServerRemoved -= ServerCommandController_ChildServerRemoved;

            // The loop runs by index from the end because DisconnectServer removes the key, and
            // changing the dictionary inside a foreach over Keys would throw. With three entries
            // it visits i = 2, 1, 0, and Count drops by one after each pass.
            for (int i = _serviceChannelCommandServices.Count() - 1; i >= 0; --i)
            {
                // ElementAt walks the key collection from the start on every pass, so this step
                // costs time in proportion to the number of remaining entries.
                Guid serverId = _serviceChannelCommandServices.Keys.ElementAt(i);

                DisconnectServer(serverId);
            }
        }
        #endregion

        #region Public Add/Remove service channel interactor


        /// <summary>
        /// Add a service channel interactor that adds and retreives messages
        /// </summary>
        /// <param name="serviceChannelInteractor">The service channel interactor</param>
        public void AddServiceChannelInteractor(ServiceChannelInteraction serviceChannelInteractor)
        {
            // Adding the same instance twice does nothing, so this method never attaches
            // MessageCreated twice for one interactor.
            if (_serviceChannelInteractors.Contains(serviceChannelInteractor) == false)
            {
                // Every new interactor is wired for outgoing messages, whether or not its type is
                // already watched.
                serviceChannelInteractor.MessageCreated += listener_MessageCreated;

                // If another interactor already uses this type name, the master already holds the
                // watch, so the new one only joins the list.
                foreach (ServiceChannelInteraction existing in _serviceChannelInteractors)
                {
                    if (existing.MessageTypeName == serviceChannelInteractor.MessageTypeName)
                    {
                        // if there are multiple more than one, just add it
                        _serviceChannelInteractors.Add(serviceChannelInteractor);
                        // Returning here skips AddWatch, because the watch for this type already
                        // exists.
                        return;
                    }
                }

                // its the first one, add it
                _serviceChannelInteractors.Add(serviceChannelInteractor);

                // Only the first interactor of a type reaches this point. For example, adding A
                // and B of type "x" calls AddWatch("x") once. Removing A leaves the watch because
                // B remains, and removing B then calls RemoveWatch("x").
                try
                {
                    // When the master has no connection, no watch is placed. ConnectServer replays
                    // only the six per-server event watches, not interactor type watches.
                    MasterServiceChannelCommandService?.AddWatch(serviceChannelInteractor.MessageTypeName);
                }
                catch (Exception ex)
                {
                    // The interactor stays in the list and subscribed even when AddWatch throws. A
                    // CommandAPIServiceChannelException is shown as a client error.
                    HandleCommandExceptionIfNessesary(ex, true);
                }
            }
        }

        /// <summary>
        /// Sends the key/value data raised by an interactor to the master as a new message under
        /// that interactor's type name. A sender that is not a ServiceChannelInteraction is
        /// ignored.
        /// </summary>
        private void listener_MessageCreated(object sender, Dictionary<string, string> data)
        {
            if (sender is ServiceChannelInteraction serviceChannelInteraction)
            {
                try
                {
                    // With no master connection the message is not sent, and nothing is queued for
                    // later.
                    MasterServiceChannelCommandService?.CreateMessage(serviceChannelInteraction.MessageTypeName, data);
                }
                catch (Exception ex)
                {
                    HandleCommandExceptionIfNessesary(ex, true);
                }
            }
        }

        /// <summary>
        /// Remove a service channel interactor that adds and retreives messages
        /// </summary>
        /// <param name="serviceChannelInteractor">The service channel interactor</param>
        public void RemoveServiceChannelInteractor(ServiceChannelInteraction serviceChannelInteractor)
        {
            // Removing an instance that is not in the list does nothing, and no watch is touched.
            if (_serviceChannelInteractors.Contains(serviceChannelInteractor))
            {
                // The interactor is removed from the list before the scan below, so the scan sees
                // only the interactors that remain.
                _serviceChannelInteractors.Remove(serviceChannelInteractor);

                serviceChannelInteractor.MessageCreated -= listener_MessageCreated;

                // Any remaining interactor with the same type name still needs the watch, so the
                // method stops here.
                foreach (ServiceChannelInteraction existing in _serviceChannelInteractors)
                {
                    if (existing.MessageTypeName == serviceChannelInteractor.MessageTypeName)
                    {
                        return;
                    }
                }

                // no more opened, remove this
                try
                {
                    // The last interactor of this type has left, so the master watch for the type
                    // name is removed.
                    MasterServiceChannelCommandService?.RemoveWatch(serviceChannelInteractor.MessageTypeName);
                }
                catch (Exception ex)
                {
                    HandleCommandExceptionIfNessesary(ex, true);
                }
            }
        }

        #endregion


        #region Private Methods
        /// <summary>
        /// If possible, displays the exception errormessage
        /// </summary>
        /// <param name="e">The CommandAPIServiceChannelException exceptio to display the error from</param>
        /// <param name="handleExceptions">true to handle exceptions, false to rethrow them</param>
        protected void HandleCommandExceptionIfNessesary(Exception e, bool handleExceptions)
        {
            // When handleExceptions is false, the exception is rethrown. When it is true, only a
            // CommandAPIServiceChannelException produces a client message, and every other
            // exception type is swallowed with no message. All callers in this class pass true.
            if (handleExceptions)
            {
                string message = "";
                bool displayEMessage = false;
                if (e is CommandAPIServiceChannelException)
                {
                    // The text shown is the exception's Message, passed through string.Format with
                    // the current culture.
                    message = string.Format(CultureInfo.CurrentCulture, e.Message);
                    displayEMessage = true;
                }

                if (displayEMessage)
                {
                    DisplayError(message);
                }
            }
            else
                throw e;
        }

        /// <summary>
        /// Posts a normal-priority error under the command error id. Nothing is posted when the
        /// controller manager or its ClientMessageController is null.
        /// </summary>
        private void DisplayError(string message)
        {
            if (_controllerManager?.ClientMessageController != null)
            {
                _controllerManager.ClientMessageController.AddMessage(message, ClientMessagePriority.Normal, _serviceChannelCommandErrorId, MessageType.Error);
            }
        }

        /// <summary>
        /// Shared by every connected server. Each interactor receives the full list of received
        /// messages, and this method does no filtering by MessageTypeName.
        /// </summary>
        private void _serviceChannelCommandService_MessageRecieved(object sender, MessageRecievedListEventArgs e)
        {
            foreach (ServiceChannelInteraction serviceChannelInteractor in _serviceChannelInteractors)
            {
                serviceChannelInteractor.MessagesRecieved(e.RecievedMessages);
            }
        }

        /// <summary>
        /// Turns a server status into the single connection message. Running removes it, while
        /// Stopped and RunningError post the server's text under the same id. Any other status type
        /// is ignored. All servers report through this handler with the same id.
        /// </summary>
        private void _serviceChannelCommandService_ErrorRecievedEvent(object sender, ErrorRecievedEventArgs e)
        {
            if (e.RecievedMessage.Type == ServiceChannelErrorRecievedMessage.ErrorType.Running)
            {
                _controllerManager.ClientMessageController.RemoveMessage(_serviceChannelConnectionErrorId);
            }
            else if (e.RecievedMessage.Type == ServiceChannelErrorRecievedMessage.ErrorType.Stopped)
            {
                _controllerManager.ClientMessageController.AddMessage(e.RecievedMessage.Message, ClientMessagePriority.Normal, _serviceChannelConnectionErrorId, MessageType.Error);
            }
            else if (e.RecievedMessage.Type == ServiceChannelErrorRecievedMessage.ErrorType.RunningError)
            {
                _controllerManager.ClientMessageController.AddMessage(e.RecievedMessage.Message, ClientMessagePriority.Normal, _serviceChannelConnectionErrorId, MessageType.Error);
            }
        }

        /// <summary>
        /// Shared by every connected server. It splits one batch of aggregated changes into typed
        /// events, raised with this controller as sender. Each group is skipped when its event has
        /// no subscriber, so no event args are built for it.
        /// </summary>
        private void _serviceChannelCommandService_ServiceChannelEventRecieved(object sender, AllServiceChannelData e)
        {
            #region Fire sub events

            // Video wall, monitor, preset, layout, layout group and monitor-view changes raise one
            // event per item. An empty list simply produces no calls.
            if (_videoWallChanged != null)
                foreach (VideoWallChangedData videoWallChanged in e.VideoWallChanges)
                    _videoWallChanged(this, new VideoOS.RemoteClient.Data.EventArgs.ServiceChannel.VideoWallChangedEventArgs(videoWallChanged));

            if (_videoWallMonitorChanged != null)
                foreach (VideoWallMonitorChangedData videoWallMonitorChanged in e.VideoWallMonitorChanges)
                    _videoWallMonitorChanged(this, new VideoOS.RemoteClient.Data.EventArgs.ServiceChannel.VideoWallMonitorChangedEventArgs(videoWallMonitorChanged));

            if (_videoWallPresetChanged != null)
                foreach (VideoWallPresetChangedData videoWallPresetChanged in e.VideoWallPresetChanges)
                    _videoWallPresetChanged(this, new VideoOS.RemoteClient.Data.EventArgs.ServiceChannel.VideoWallPresetChangedEventArgs(videoWallPresetChanged));

            if (_viewLayoutChanged != null)
                foreach (ViewLayoutChangedData viewLayoutChanged in e.ViewLayoutChanges)
                    _viewLayoutChanged(this, new VideoOS.RemoteClient.Data.EventArgs.ServiceChannel.ViewLayoutChangedEventArgs(viewLayoutChanged));

            if (_viewLayoutGroupChanged != null)
                foreach (ViewLayoutGroupChangedData viewLayoutGroupChanged in e.ViewLayoutGroupChanges)
                    _viewLayoutGroupChanged(this, new VideoOS.RemoteClient.Data.EventArgs.ServiceChannel.ViewLayoutGroupChangedEventArgs(viewLayoutGroupChanged));

            if (_monitorViewChanged != null)
                foreach (MonitorViewChangedData monitorViewChanged in e.MonitorViewChanges)
                    _monitorViewChanged(this, new VideoOS.RemoteClient.Data.EventArgs.ServiceChannel.MonitorViewChangedEventArgs(monitorViewChanged));

            // View group, view and view item changes are passed as a whole list in a single call,
            // and only when the list is not empty. For example, five view changes give one
            // ViewChanged call carrying all five.
            if (_viewGroupChanged != null)
                if (e.ViewGroupChanges.Count > 0)
                    _viewGroupChanged(this, e.ViewGroupChanges);
            if (_viewChanged != null)
                if (e.ViewChanges.Count > 0)
                    _viewChanged(this, e.ViewChanges);
            if (_viewItemChanged != null)
                if (e.ViewItemsChanges.Count > 0)
                    _viewItemChanged(this, e.ViewItemsChanges);
            // From retrieval tasks down to hardware moves, each item again raises its own event,
            // guarded by a non-empty check.
            if (_retrievalTaskChanged != null)
                if (e.RetrievalTaskChanges.Count > 0)
                {
                    foreach (RetrievalTaskDataEventArgs taskData in e.RetrievalTaskChanges)
                    {
                        _retrievalTaskChanged(this, new VideoOS.RemoteClient.Data.EventArgs.ServiceChannel.RetrievalTaskChangedEventArgs(taskData));
                    }
                }

            if (_recordingsChanged != null)
                if (e.RecordingsChanges.Count > 0)
                {
                    foreach (RecordingsChangedData recordingsChanged in e.RecordingsChanges)
                    {
                        _recordingsChanged(this, new VideoOS.RemoteClient.Data.EventArgs.ServiceChannel.MessageRecordingsChangedEventArgs(recordingsChanged));
                    }
                }
                    
            if (_manualRecordingStateChanged != null)
                if (e.ManualRecordingStateChanged.Count > 0)
                {
                    foreach (ManualRecordingStateChangedData recordersChanged in e.ManualRecordingStateChanged)
                        _manualRecordingStateChanged(this, new VideoOS.RemoteClient.Data.EventArgs.ServiceChannel.MessageManualRecordingStateChangedEventArgs(recordersChanged));
                }

            if (_recordingServerActivated != null)
                if (e.RecordingServerActivated.Count > 0)
                {
                    foreach (RecordingServerActivatedData recordingServerActivated in e.RecordingServerActivated)
                    {
                        _recordingServerActivated(this, new VideoOS.RemoteClient.Data.EventArgs.ServiceChannel.RecordingServerActivatedEventArgs(recordingServerActivated));
                    }
                }

            if (_edgeJobUpdated != null)
                if (e.EdgeJobUpdated.Count > 0)
                {
                    foreach (EdgeJobUpdatedData edgeJobUpdated in e.EdgeJobUpdated)
                    {
                        _edgeJobUpdated(this, new VideoOS.RemoteClient.Data.EventArgs.ServiceChannel.MessageEdgeJobUpdatedEventArgs(edgeJobUpdated));
                    }
                }

            // HardwareMoved uses the generic EventHandler rather than one of the delegates
            // declared in this class.
            if (_hardwareMoved != null)
                if (e.HardwareMoved.Count > 0)
                {
                    foreach (HardwareMovedData hardwareMoved in e.HardwareMoved)
                        _hardwareMoved(this, new VideoOS.RemoteClient.Data.EventArgs.ServiceChannel.MessageHardwareMovedEventArgs(hardwareMoved));
                }

            #endregion
        }

        /// <summary>
        /// Creates, connects and registers a command service for one server. It is called by Init
        /// for each server in the tree and by the child-added handler. Any exception is caught and
        /// passed to HandleCommandExceptionIfNessesary, so this method does not throw to its
        /// callers.
        /// </summary>
        private void ConnectServer(IServerInfo serverInfo)
        {
            // A server that already has a command service is skipped, so repeated calls for the
            // same Id create no second connection.
            if (_serviceChannelCommandServices.ContainsKey(serverInfo.Id))
                return;

            // A server without configuration gets no entry. For the master, this makes
            // MasterServiceChannelCommandService null.
            if (serverInfo.HasConfiguration)
            {
                try
                {
                    // Credentials and the server URL are both looked up by server Id through the
                    // server command controller.
                    VideoOS.Shared.ServerAPI.Interface.IClientCredentials clientCredetials = _controllerManager.ServerCommandController.GetCredentials(serverInfo.Id);
                    Uri ipAddress = _controllerManager.ServerCommandController.GetServerUrl(serverInfo.Id);
                    // The version numbers default to 0. Only a Master server has them parsed, so
                    // child servers always connect with 0 and 0.
                    int serverProductMajorVersion = 0;
                    int serverProductMinorVersion = 0;
                    if (serverInfo.ServerType == ServerTypes.Master)
                    {
                        if (serverInfo.ServerProductInfo != null)
                        {
                            // Parsing a version string: "12" gives 12, while null, empty or "12.3"
                            // fail and leave 0. A missing ServerProductInfo also leaves both
                            // values at 0.
                            if (!int.TryParse(serverInfo.ServerProductInfo.MajorVersion, out serverProductMajorVersion))
                            {
                                serverProductMajorVersion = 0;
                            }
                            if (!int.TryParse(serverInfo.ServerProductInfo.MinorVersion, out serverProductMinorVersion))
                            {
                                serverProductMinorVersion = 0;
                            }
                        }
                    }

                    // If either the credentials or the URL is null, no service is created and no
                    // error message is posted.
                    if (clientCredetials != null && ipAddress != null)
                    {
                        ServiceChannelCommandService serviceChannelCommandService = new ServiceChannelCommandService(_logger);
									
                        ipAddress = new UriBuilder(ipAddress.Scheme, ipAddress.Host, ipAddress.Port).Uri;
                        // Connect runs before the handlers are attached and before the entry is
                        // stored. If it throws, nothing is registered for this Id, and a later
                        // call for the same server will try again.
                        serviceChannelCommandService.Connect(clientCredetials, ipAddress, 
                            _controllerManager.ServerCommandController.GetIdentityTokenCache(serverInfo.Id),
                            serverProductMajorVersion, serverProductMinorVersion);
                        // All command services share these three handlers, so events from every
                        // server arrive at the same dispatch methods.
                        serviceChannelCommandService.MessageRecieved += _serviceChannelCommandService_MessageRecieved;
                        serviceChannelCommandService.ServiceChannelEventRecieved += _serviceChannelCommandService_ServiceChannelEventRecieved;
                        serviceChannelCommandService.ErrorRecievedEvent += _serviceChannelCommandService_ErrorRecievedEvent;

                        // Per-server watches already active through counters above zero are added
                        // to this new service.
                        _serviceChannelCommandServices.Add(serverInfo.Id, serviceChannelCommandService);
                        // The entry is stored before the watches are replayed, so a failing
                        // AddWatch leaves the service registered and wired. Master-only watches
                        // and interactor type watches are not replayed here.
                        if (_retrievalTaskChangedEventRegistrations > 0)
                            serviceChannelCommandService.AddWatch(ServiceChannelCommandService.Watches.RetrievalTaskChanged);
                        if (_recordingsChangedEventRegistrations > 0)
                            serviceChannelCommandService.AddWatch(ServiceChannelCommandService.Watches.RecordingsChanged);
                        if (_recordingServerActivatedEventRegistrations > 0)
                            serviceChannelCommandService.AddWatch(ServiceChannelCommandService.Watches.RecordingServerActivated);
                        if (_edgeJobUpdatedEventRegistrations > 0)
                            serviceChannelCommandService.AddWatch(ServiceChannelCommandService.Watches.EdgeJobUpdated);
                        if (_manualRecordingStateChangedEventRegistrations > 0)
                            serviceChannelCommandService.AddWatch(ServiceChannelCommandService.Watches.ManualRecordingStateChanged);
                        if (_hardwareMovedEventRegistrations > 0)
                            serviceChannelCommandService.AddWatch(ServiceChannelCommandService.Watches.HardwareMoved);
                    }
                }
                catch (Exception e)
                {
                    // The failure is handled here; only a CommandAPIServiceChannelException
                    // appears as a client error.
                    HandleCommandExceptionIfNessesary(e, true);
                }
            }
        }

        /// <summary>
        /// An Id with no entry does nothing. The handlers are detached before Disconnect, so no
        /// further callbacks from this service reach the dispatch methods. Disconnect is not
        /// wrapped in a try block, so its exceptions reach the caller.
        /// </summary>
        private void DisconnectServer(Guid serverId)
        {
            if (_serviceChannelCommandServices.TryGetValue(serverId, out ServiceChannelCommandService serviceChannelCommandService))
            {
                serviceChannelCommandService.MessageRecieved -= _serviceChannelCommandService_MessageRecieved;
                serviceChannelCommandService.ServiceChannelEventRecieved -= _serviceChannelCommandService_ServiceChannelEventRecieved;
                serviceChannelCommandService.ErrorRecievedEvent -= _serviceChannelCommandService_ErrorRecievedEvent;

                serviceChannelCommandService.Disconnect();
                // The entry is removed only after Disconnect returns.
                _serviceChannelCommandServices.Remove(serverId);
            }
        }

        /// <summary>
        /// A removed child server has its connection torn down by Id.
        /// </summary>
        private void ServerCommandController_ChildServerRemoved(object sender, ServerIdEventArgs e)
        {
            DisconnectServer(e.ServerId);
        }

        /// <summary>
        /// A new child server is connected with the same rules as at Init, including replay of the
        /// active per-server watches.
        /// </summary>
        private void ServerCommandController_ChildServerAdded(object sender, ServerInfoEventArgs e)
        {
            ConnectServer(e.ServerInfo);
        }

        #endregion

        #region Internal Events
        /// <summary>
        /// Backing delegate for ViewChanged. The public accessors wrap it, so every subscription
        /// also updates its registration counter.
        /// </summary>
        private event ViewChangedEventHandler _viewChanged;

        /// <summary>
        /// Triggered when the views changes
        /// </summary>
        internal event ViewChangedEventHandler ViewChanged
        {
            // Counter pattern: a subscriber arriving at 0 adds the master watch, and each add
            // raises the counter. For example, two subscribers give one AddWatch and a count of 2.
            add
            {
                if (_viewChangedEventRegistrations == 0)
                {
                    try
                    {
                        MasterServiceChannelCommandService?.AddWatch(ServiceChannelCommandService.Watches.ViewChanged);
                    }
                    catch (Exception e)
                    {
                        HandleCommandExceptionIfNessesary(e, true);
                        // When AddWatch fails, the counter is lowered first, so the increment
                        // below leaves it at 0. The next subscriber then tries AddWatch again, and
                        // the handler is attached anyway.
                        _viewChangedEventRegistrations--;
                    }
                }
                _viewChangedEventRegistrations++;
                _viewChanged += value;
            }
            remove
            {
                // The handler is detached and the counter lowered without any check. Callers must
                // remove only handlers they added, because the counter drops either way.
                _viewChanged -= value;
                _viewChangedEventRegistrations--;

                // When the last subscriber leaves, the master watch is removed. With no master
                // connection the call is skipped.
                if (_viewChangedEventRegistrations == 0)
                {
                    try
                    {
                        MasterServiceChannelCommandService?.RemoveWatch(ServiceChannelCommandService.Watches.ViewChanged);
                    }
                    catch (Exception e)
                    {
                        HandleCommandExceptionIfNessesary(e, true);
                        // When RemoveWatch fails, the counter is restored to 1. A later add then
                        // skips AddWatch, and a later remove retries RemoveWatch.
                        _viewChangedEventRegistrations++;
                    }
                }
            }
        }

        /// <summary>
        /// Backing delegate for ViewGroupChanged. It receives a whole list per call, like
        /// ViewChanged.
        /// </summary>
        private event ViewGroupChangedEventHandler _viewGroupChanged;

        /// <summary>
        /// Triggered when the view groups change
        /// </summary>
        internal event ViewGroupChangedEventHandler ViewGroupChanged
        {
            add
            {
                // Same counter pattern as ViewChanged, applied to the view-group watch on the
                // master only.
                if (_viewGroupChangedEventRegistrations == 0)
                {
                    try
                    {
                        MasterServiceChannelCommandService?.AddWatch(ServiceChannelCommandService.Watches.ViewGroupChanged);
                    }
                    catch (Exception e)
                    {
                        HandleCommandExceptionIfNessesary(e, true);
                        // Leaves the counter at 0 after the increment below, so the next
                        // subscriber retries the watch.
                        _viewGroupChangedEventRegistrations--;
                    }
                }
                _viewGroupChangedEventRegistrations++;
                _viewGroupChanged += value;
            }
            remove
            {
                _viewGroupChanged -= value;
                _viewGroupChangedEventRegistrations--;

                if (_viewGroupChangedEventRegistrations == 0)
                {
                    try
                    {
                        MasterServiceChannelCommandService?.RemoveWatch(ServiceChannelCommandService.Watches.ViewGroupChanged);
                    }
                    catch (Exception e)
                    {
                        HandleCommandExceptionIfNessesary(e, true);
                        // Restores the counter to 1 so that a later remove retries the watch
                        // removal.
                        _viewGroupChangedEventRegistrations++;
                    }
                }
            }
        }


        /// <summary>
        /// Backing delegate for ViewItemChanged; a call receives all view item changes in one list.
        /// </summary>
        private event ViewItemChangedEventHandler _viewItemChanged;

        /// <summary>
        /// Triggered when the view items change
        /// </summary>
        internal event ViewItemChangedEventHandler ViewItemChanged
        {
            add
            {
                // The first subscriber adds the view-item watch on the master only, with the same
                // failure handling as ViewChanged.
                if (_viewItemChangedEventRegistrations == 0)
                {
                    try
                    {
                        MasterServiceChannelCommandService?.AddWatch(ServiceChannelCommandService.Watches.ViewItemChanged);
                    }
                    catch (Exception e)
                    {
                        HandleCommandExceptionIfNessesary(e, true);
                        _viewItemChangedEventRegistrations--;
                    }
                }
                _viewItemChangedEventRegistrations++;
                _viewItemChanged += value;
            }
            remove
            {
                _viewItemChanged -= value;
                _viewItemChangedEventRegistrations--;
                if (_viewItemChangedEventRegistrations == 0)
                {
                    try
                    {
                        MasterServiceChannelCommandService?.RemoveWatch(ServiceChannelCommandService.Watches.ViewItemChanged);
                    }
                    catch (Exception e)
                    {
                        HandleCommandExceptionIfNessesary(e, true);
                        _viewItemChangedEventRegistrations++;
                    }
                }
            }
        }

        /// <summary>
        /// Backing delegate for VideoWallChanged; it is raised once per wall change item.
        /// </summary>
        private event VideoWallChangedEventHandler _videoWallChanged;

        /// <summary>
        /// Triggered when a video wall changes
        /// </summary>
        internal event VideoWallChangedEventHandler VideoWallChanged
        {
            add
            {
                // The first subscriber adds the video wall watch on the master. Child servers
                // never receive this watch.
                if (_videoWallChangedEventRegistrations == 0)
                {
                    try
                    {
                        MasterServiceChannelCommandService?.AddWatch(ServiceChannelCommandService.Watches.VideoWallChanged);
                    }
                    catch (Exception e)
                    {
                        HandleCommandExceptionIfNessesary(e, true);
                        _videoWallChangedEventRegistrations--;
                    }
                }
                _videoWallChangedEventRegistrations++;
                _videoWallChanged += value;
            }
            remove
            {
                _videoWallChanged -= value;
                _videoWallChangedEventRegistrations--;
                if (_videoWallChangedEventRegistrations == 0)
                {
                    try
                    {
                        MasterServiceChannelCommandService?.RemoveWatch(ServiceChannelCommandService.Watches.VideoWallChanged);
                    }
                    catch (Exception e)
                    {
                        HandleCommandExceptionIfNessesary(e, true);
                        _videoWallChangedEventRegistrations++;
                    }
                }
            }
        }

        /// <summary>
        /// Backing delegate for VideoWallPresetChanged; it is raised once per preset change item.
        /// </summary>
        private event VideoWallPresetChangedEventHandler _videoWallPresetChanged;

        /// <summary>
        /// Triggered when a preset changes
        /// </summary>
        internal event VideoWallPresetChangedEventHandler VideoWallPresetChanged
        {
            add
            {
                // A master-only watch managed with the same counter. When the master has no
                // connection the counter still rises, but no watch is placed.
                if (_videoWallPresetChangedEventRegistrations == 0)
                {
                    try
                    {
                        MasterServiceChannelCommandService?.AddWatch(ServiceChannelCommandService.Watches.VideoWallPresetChanged);
                    }
                    catch (Exception e)
                    {
                        HandleCommandExceptionIfNessesary(e, true);
                        _videoWallPresetChangedEventRegistrations--;
                    }
                }
                _videoWallPresetChangedEventRegistrations++;
                _videoWallPresetChanged += value;
            }
            remove
            {
                _videoWallPresetChanged -= value;
                _videoWallPresetChangedEventRegistrations--;
                if (_videoWallPresetChangedEventRegistrations == 0)
                {
                    try
                    {
                        MasterServiceChannelCommandService?.RemoveWatch(ServiceChannelCommandService.Watches.VideoWallPresetChanged);
                    }
                    catch (Exception e)
                    {
                        HandleCommandExceptionIfNessesary(e, true);
                        _videoWallPresetChangedEventRegistrations++;
                    }
                }
            }
        }
    

        /// <summary>
        /// Backing delegate for VideoWallMonitorChanged; it is raised once per monitor change item.
        /// </summary>
        private event VideoWallMonitorChangedEventHandler _videoWallMonitorChanged;

        /// <summary>
        /// Triggered when a video wall monitor changes
        /// </summary>
        internal event VideoWallMonitorChangedEventHandler VideoWallMonitorChanged
        {
            add
            {
                // The first subscriber adds the monitor watch on the master; the last one to leave
                // removes it.
                if (_videoWallMonitorChangedEventRegistrations == 0)
                {
                    try
                    {
                        MasterServiceChannelCommandService?.AddWatch(ServiceChannelCommandService.Watches.VideoWallMonitorChanged);
                    }
                    catch (Exception e)
                    {
                        HandleCommandExceptionIfNessesary(e, true);
                        _videoWallMonitorChangedEventRegistrations--;
                    }
                }
                _videoWallMonitorChangedEventRegistrations++;
                _videoWallMonitorChanged += value;
            }
            remove
            {
                _videoWallMonitorChanged -= value;
                _videoWallMonitorChangedEventRegistrations--;
                if (_videoWallMonitorChangedEventRegistrations == 0)
                {
                    try
                    {
                        MasterServiceChannelCommandService?.RemoveWatch(ServiceChannelCommandService.Watches.VideoWallMonitorChanged);
                    }
                    catch (Exception e)
                    {
                        HandleCommandExceptionIfNessesary(e, true);
                        _videoWallMonitorChangedEventRegistrations++;
                    }
                }
            }
        }


        /// <summary>
        /// Backing delegate for ViewLayoutChanged; it is raised once per layout change item.
        /// </summary>
        private event ViewLayoutChangedEventHandler _viewLayoutChanged;

        /// <summary>
        /// Uses <see cref="ServiceChannelCommandService.Watches.ViewLayoutChanged"/>
        /// </summary>
        internal event ViewLayoutChangedEventHandler ViewLayoutChanged
        {
            add
            {
                // Master-only watch with the same add, remove and failure rules as ViewChanged.
                if (_viewLayoutChangedEventRegistrations == 0)
                {
                    try
                    {
                        MasterServiceChannelCommandService?.AddWatch(ServiceChannelCommandService.Watches.ViewLayoutChanged);
                    }
                    catch (Exception e)
                    {
                        HandleCommandExceptionIfNessesary(e, true);
                        _viewLayoutChangedEventRegistrations--;
                    }
                }
                _viewLayoutChangedEventRegistrations++;
                _viewLayoutChanged += value;
            }
            remove
            {
                _viewLayoutChanged -= value;
                _viewLayoutChangedEventRegistrations--;
                if (_viewLayoutChangedEventRegistrations == 0)
                {
                    try
                    {
                        MasterServiceChannelCommandService?.RemoveWatch(ServiceChannelCommandService.Watches.ViewLayoutChanged);
                    }
                    catch (Exception e)
                    {
                        HandleCommandExceptionIfNessesary(e, true);
                        _viewLayoutChangedEventRegistrations++;
                    }
                }
            }
        }


        /// <summary>
        /// Backing delegate for ViewLayoutGroupChanged; it is raised once per layout group change
        /// item.
        /// </summary>
        private event ViewLayoutGroupChangedEventHandler _viewLayoutGroupChanged;

        /// <summary>
        /// Uses <see cref="ServiceChannelCommandService.Watches.ViewLayoutGroupChanged"/>
        /// </summary>
        internal event ViewLayoutGroupChangedEventHandler ViewLayoutGroupChanged
        {
            add
            {
                // Master-only watch with the same counter rules; a failure leaves the handler
                // attached.
                if (_viewLayoutGroupChangedEventRegistrations == 0)
                {
                    try
                    {
                        MasterServiceChannelCommandService?.AddWatch(ServiceChannelCommandService.Watches.ViewLayoutGroupChanged);
                    }
                    catch (Exception e)
                    {
                        HandleCommandExceptionIfNessesary(e, true);
                        _viewLayoutGroupChangedEventRegistrations--;
                    }
                }
                _viewLayoutGroupChangedEventRegistrations++;
                _viewLayoutGroupChanged += value;
            }
            remove
            {
                _viewLayoutGroupChanged -= value;
                _viewLayoutGroupChangedEventRegistrations--;
                if (_viewLayoutGroupChangedEventRegistrations == 0)
                {
                    try
                    {
                        MasterServiceChannelCommandService?.RemoveWatch(ServiceChannelCommandService.Watches.ViewLayoutGroupChanged);
                    }
                    catch (Exception e)
                    {
                        HandleCommandExceptionIfNessesary(e, true);
                        _viewLayoutGroupChangedEventRegistrations++;
                    }
                }
            }
        }
    

        /// <summary>
        /// Backing delegate for MonitorViewChanged; it is raised once per monitor-view change item.
        /// </summary>
        private event MonitorViewChangedEventHandler _monitorViewChanged;

        /// <summary>
        /// Uses <see cref="ServiceChannelCommandService.Watches.MonitorViewChanged"/>
        /// </summary>
        internal event MonitorViewChangedEventHandler MonitorViewChanged
        {
            add
            {
                // The first subscriber adds the monitor-view watch on the master; the last remove
                // takes it away.
                if (_monitorViewChangedEventRegistrations == 0)
                {
                    try
                    {
                        MasterServiceChannelCommandService?.AddWatch(ServiceChannelCommandService.Watches.MonitorViewChanged);
                    }
                    catch (Exception e)
                    {
                        HandleCommandExceptionIfNessesary(e, true);
                        _monitorViewChangedEventRegistrations--;
                    }
                }
                _monitorViewChangedEventRegistrations++;
                _monitorViewChanged += value;
            }
            remove
            {
                _monitorViewChanged -= value;
                _monitorViewChangedEventRegistrations--;
                if (_monitorViewChangedEventRegistrations == 0)
                {
                    try
                    {
                        MasterServiceChannelCommandService?.RemoveWatch(ServiceChannelCommandService.Watches.MonitorViewChanged);
                    }
                    catch (Exception e)
                    {
                        HandleCommandExceptionIfNessesary(e, true);
                        _monitorViewChangedEventRegistrations++;
                    }
                }
            }
        }


        /// <summary>
        /// Backing delegate for the explicitly implemented RetrievalTaskChanged, which can only be
        /// reached through IEdgeRetrievalServiceChannel.
        /// </summary>
        private event RetrievalTaskChangedEventHandler _retrievalTaskChanged;

        /// <summary>
        /// Triggered when a retrieval task changes
        /// </summary>
        event RetrievalTaskChangedEventHandler IEdgeRetrievalServiceChannel.RetrievalTaskChanged
        {
            add
            {
                // Per-server variant of the counter pattern. On the first subscriber, every
                // connected command service receives the watch, not only the master.
                if (_retrievalTaskChangedEventRegistrations == 0)
                {
                    try
                    {
                        // Servers connected at this moment get the watch here; a child server
                        // connected later receives it through ConnectServer while subscribers
                        // exist.
                        foreach (ServiceChannelCommandService commandService in _serviceChannelCommandServices.Values)
                        {
                            commandService.AddWatch(ServiceChannelCommandService.Watches.RetrievalTaskChanged);
                        }
                    }
                    catch (Exception e)
                    {
                        HandleCommandExceptionIfNessesary(e, true);
                        // Any AddWatch failure in the loop is handled once, and the counter ends
                        // at 0 after the increment below.
                        _retrievalTaskChangedEventRegistrations--;
                    }
                }
                _retrievalTaskChangedEventRegistrations++;
                _retrievalTaskChanged += value;
            }
            remove
            {
                _retrievalTaskChanged -= value;
                _retrievalTaskChangedEventRegistrations--;
                // When the last subscriber leaves, the watch is removed from every connected
                // service. ConnectServer stops replaying it once the counter is 0.
                if (_retrievalTaskChangedEventRegistrations == 0)
                {
                    try
                    {
                        foreach (ServiceChannelCommandService commandService in _serviceChannelCommandServices.Values)
                        {
                            commandService.RemoveWatch(ServiceChannelCommandService.Watches.RetrievalTaskChanged);
                        }
                    }
                    catch (Exception e)
                    {
                        HandleCommandExceptionIfNessesary(e, true);
                        _retrievalTaskChangedEventRegistrations++;
                    }
                }
            }
        }
    
        /// <summary>
        /// Backing delegate for RecordingsChanged; it is raised once per recordings change item.
        /// </summary>
        private event RecordingsChangedEventHandler _recordingsChanged;

        /// <summary>
        /// Uses <see cref="ServiceChannelCommandService.Watches.RecordingsChanged"/>
        /// </summary>
        internal event RecordingsChangedEventHandler RecordingsChanged
        {
            add
            {
                // Per-server watch: applied to all current connections here, and to later ones by
                // ConnectServer while the counter is above zero.
                if (_recordingsChangedEventRegistrations == 0)
                {
                    try
                    {
                        foreach (ServiceChannelCommandService commandService in _serviceChannelCommandServices.Values)
                        {
                            commandService.AddWatch(ServiceChannelCommandService.Watches.RecordingsChanged);
                        }
                    }
                    catch (Exception e)
                    {
                        HandleCommandExceptionIfNessesary(e, true);
                        _recordingsChangedEventRegistrations--;
                    }
                }
                _recordingsChangedEventRegistrations++;
                _recordingsChanged += value;
            }
            remove
            {
                _recordingsChanged -= value;
                _recordingsChangedEventRegistrations--;
                // When the count reaches 0, the watch is removed from every current connection. A
                // failure restores the counter to 1.
                if (_recordingsChangedEventRegistrations == 0)
                {
                    try
                    {
                        foreach (ServiceChannelCommandService commandService in _serviceChannelCommandServices.Values)
                        {
                            commandService.RemoveWatch(ServiceChannelCommandService.Watches.RecordingsChanged);
                        }
                    }
                    catch (Exception e)
                    {
                        HandleCommandExceptionIfNessesary(e, true);
                        _recordingsChangedEventRegistrations++;
                    }
                }
            }
        }

        /// <summary>
        /// Backing delegate for RecordingServerActivated; it is raised once per activation item.
        /// </summary>
        private event RecordingServerActivatedEventHandler _recordingServerActivated;

        /// <summary>
        /// Uses <see cref="ServiceChannelCommandService.Watches.RecordingServerActivated"/>
        /// </summary>
        internal event RecordingServerActivatedEventHandler RecordingServerActivated
        {
            add
            {
                // Per-server watch applied to every connected service. Servers connected later get
                // it from ConnectServer.
                if (_recordingServerActivatedEventRegistrations == 0)
                {
                    try
                    {
                        foreach (ServiceChannelCommandService commandService in _serviceChannelCommandServices.Values)
                        {
                            commandService.AddWatch(ServiceChannelCommandService.Watches.RecordingServerActivated);
                        }
                    }
                    catch (Exception e)
                    {
                        HandleCommandExceptionIfNessesary(e, true);
                        _recordingServerActivatedEventRegistrations--;
                    }
                }
                _recordingServerActivatedEventRegistrations++;
                _recordingServerActivated += value;
            }
            remove
            {
                _recordingServerActivated -= value;
                _recordingServerActivatedEventRegistrations--;
                if (_recordingServerActivatedEventRegistrations == 0)
                {
                    try
                    {
                        foreach (ServiceChannelCommandService commandService in _serviceChannelCommandServices.Values)
                        {
                            commandService.RemoveWatch(ServiceChannelCommandService.Watches.RecordingServerActivated);
                        }
                    }
                    catch (Exception e)
                    {
                        HandleCommandExceptionIfNessesary(e, true);
                        _recordingServerActivatedEventRegistrations++;
                    }
                }
            }
        }
    
        /// <summary>
        /// Backing delegate for EdgeJobUpdated; it is raised once per edge job item.
        /// </summary>
        private event EdgeJobUpdatedEventHandler _edgeJobUpdated;

        /// <summary>
        /// Triggered when an edge job changes
        /// </summary>
        internal event EdgeJobUpdatedEventHandler EdgeJobUpdated
        {
            add
            {
                // Per-server watch with the same counter, rollback and replay rules as
                // RetrievalTaskChanged.
                if (_edgeJobUpdatedEventRegistrations == 0)
                {
                    try
                    {
                        foreach (ServiceChannelCommandService commandService in _serviceChannelCommandServices.Values)
                        {
                            commandService.AddWatch(ServiceChannelCommandService.Watches.EdgeJobUpdated);
                        }
                    }
                    catch (Exception e)
                    {
                        HandleCommandExceptionIfNessesary(e, true);
                        _edgeJobUpdatedEventRegistrations--;
                    }
                }
                _edgeJobUpdatedEventRegistrations++;
                _edgeJobUpdated += value;
            }
            remove
            {
                _edgeJobUpdated -= value;
                _edgeJobUpdatedEventRegistrations--;
                if (_edgeJobUpdatedEventRegistrations == 0)
                {
                    try
                    {
                        foreach (ServiceChannelCommandService commandService in _serviceChannelCommandServices.Values)
                        {
                            commandService.RemoveWatch(ServiceChannelCommandService.Watches.EdgeJobUpdated);
                        }
                    }
                    catch (Exception e)
                    {
                        HandleCommandExceptionIfNessesary(e, true);
                        _edgeJobUpdatedEventRegistrations++;
                    }
                }
            }
        }


        /// <summary>
        /// Backing delegate for ManualRecordingStateChanged; it is raised once per state change
        /// item.
        /// </summary>
        private event ManualRecordingStateChangedEventHandler _manualRecordingStateChanged;

        /// <summary>
        /// Uses <see cref="ServiceChannelCommandService.Watches.ManualRecordingStateChanged"/>
        /// </summary>
        internal event ManualRecordingStateChangedEventHandler ManualRecordingStateChanged
        {
            add
            {
                // Per-server watch. The first subscriber adds it to every current connection, and
                // ConnectServer replays it for new ones.
                if (_manualRecordingStateChangedEventRegistrations == 0)
                {
                    try
                    {
                        foreach (ServiceChannelCommandService commandService in _serviceChannelCommandServices.Values)
                        {
                            commandService.AddWatch(ServiceChannelCommandService.Watches.ManualRecordingStateChanged);
                        }
                    }
                    catch (Exception e)
                    {
                        HandleCommandExceptionIfNessesary(e, true);
                        _manualRecordingStateChangedEventRegistrations--;
                    }
                }
                _manualRecordingStateChangedEventRegistrations++;
                _manualRecordingStateChanged += value;
            }
            remove
            {
                _manualRecordingStateChanged -= value;
                _manualRecordingStateChangedEventRegistrations--;
                if (_manualRecordingStateChangedEventRegistrations == 0)
                {
                    try
                    {
                        foreach (ServiceChannelCommandService commandService in _serviceChannelCommandServices.Values)
                        {
                            commandService.RemoveWatch(ServiceChannelCommandService.Watches.ManualRecordingStateChanged);
                        }
                    }
                    catch (Exception e)
                    {
                        HandleCommandExceptionIfNessesary(e, true);
                        _manualRecordingStateChangedEventRegistrations++;
                    }
                }
            }
        }

        /// <summary>
        /// Backing delegate for HardwareMoved, using the generic handler type with
        /// MessageHardwareMovedEventArgs.
        /// </summary>
        private event EventHandler<MessageHardwareMovedEventArgs> _hardwareMoved;

        /// <summary>
        /// Uses <see cref="ServiceChannelCommandService.Watches.HardwareMoved"/>
        /// </summary>
        internal event EventHandler<MessageHardwareMovedEventArgs> HardwareMoved
        {
            add
            {
                // Per-server watch handled like the others; when no server is connected the loop
                // does nothing and only the counter rises.
                if (_hardwareMovedEventRegistrations == 0)
                {
                    try
                    {
                        foreach (ServiceChannelCommandService commandService in _serviceChannelCommandServices.Values)
                        {
                            commandService.AddWatch(ServiceChannelCommandService.Watches.HardwareMoved);
                        }
                    }
                    catch (Exception e)
                    {
                        HandleCommandExceptionIfNessesary(e, true);
                        _hardwareMovedEventRegistrations--;
                    }
                }
                _hardwareMovedEventRegistrations++;
                _hardwareMoved += value;
            }
            remove
            {
                _hardwareMoved -= value;
                _hardwareMovedEventRegistrations--;
                // The last subscriber removes the watch from every current connection. A failure
                // restores the counter to 1.
                if (_hardwareMovedEventRegistrations == 0)
                {
                    try
                    {
                        foreach (ServiceChannelCommandService commandService in _serviceChannelCommandServices.Values)
                        {
                            commandService.RemoveWatch(ServiceChannelCommandService.Watches.HardwareMoved);
                        }
                    }
                    catch (Exception e)
                    {
                        HandleCommandExceptionIfNessesary(e, true);
                        _hardwareMovedEventRegistrations++;
                    }
                }
            }
        }


        // We count the event registrations, to know when to add and remove the command service events
        private int _viewChangedEventRegistrations = 0;
        /// <summary>
        /// These counters are for master-only watches. ConnectServer does not read them, so a
        /// reconnected master does not get these watches back.
        /// </summary>
        private int _viewGroupChangedEventRegistrations = 0;
        private int _viewItemChangedEventRegistrations = 0;
        private int _videoWallChangedEventRegistrations = 0;
        private int _videoWallPresetChangedEventRegistrations = 0;
        private int _videoWallMonitorChangedEventRegistrations = 0;
        private int _viewLayoutChangedEventRegistrations = 0;
        private int _viewLayoutGroupChangedEventRegistrations = 0;
        private int _monitorViewChangedEventRegistrations = 0;
        /// <summary>
        /// The per-server counters from here down are read by ConnectServer, which adds the
        /// matching watch to each newly connected server while its count is above zero.
        /// </summary>
        private int _retrievalTaskChangedEventRegistrations = 0;
        private int _recordingsChangedEventRegistrations = 0;
        private int _recordingServerActivatedEventRegistrations = 0;
        private int _edgeJobUpdatedEventRegistrations = 0;
        private int _manualRecordingStateChangedEventRegistrations = 0;
        private int _hardwareMovedEventRegistrations = 0;

        #endregion
    }
}
