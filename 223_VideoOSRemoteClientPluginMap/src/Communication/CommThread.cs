/*
 * Runs every map request for one server on a dedicated foreground thread, one at a time. Callers
 * enqueue request objects through the Begin methods. ServerRequest polls the queue, picks the
 * matching CommServerCalls method by the request's runtime type, and raises the matching event
 * with the caller's request ID. Failures are logged and raised through CommunicationFailureEvent.
 * After ShutDown, only update requests are still sent, from the normal queue first and then the
 * shutdown queue, without events. Two static dictionaries, shared by every instance, make reads
 * and writes of the same map wait for each other while one of those updates is in flight.
 */
using System;
using System.Threading;
using System.ServiceModel;
using System.ServiceModel.Security;
using VideoOS.RemoteClient.Plugin.Map.Communication.CommObjects;
using VideoOS.EventServer.Communication.Map.Client;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Telemetry;
using VideoOS.RemoteClient.Plugin.Map.Communication.Converters;
using System.Collections.Concurrent;
using MapCommandCredentials = VideoOS.EventServer.Communication.Map.Client;

namespace VideoOS.RemoteClient.Plugin.Map.Communication
{
    /// <summary>
    /// Handles communication with the Event Server
    /// </summary>
    internal class CommThread
    {
        /// <summary>
        /// Every warning and error this class reports goes to this logger, including failures hit
        /// while draining the queues at shutdown.
        /// </summary>
        private readonly ILogger _logger = Telemetry.ProcessLoggerFactoryInstance
            .CreateLogger(Constants.LogClientLogName);

        /// <summary>
        /// Shared by every CommThread in the process. It maps a map element ID to the event that
        /// gates that map while one of its updates is in flight. Entries are added only by the
        /// shutdown drain loops in ServerRequest. RemoveMapWaitingForSaveAndSetEvent removes an
        /// entry and disposes its event once no user of the map remains.
        /// </summary>
        private static ConcurrentDictionary<string, AutoResetEvent> _mapsSaving = new ConcurrentDictionary<string, AutoResetEvent>();
        /// <summary>
        /// Number of users per map ID: the thread holding the map plus every thread waiting on its
        /// event. It is kept in step with _mapsSaving. Every write to it happens under
        /// _countingWaitingMapsLock, so the compare value given to TryUpdate matches the stored
        /// count and concurrent threads cannot make it drift.
        /// </summary>
        private static ConcurrentDictionary<string, int> _mapsWaitingForEvent = new ConcurrentDictionary<string, int>();
        /// <summary>
        /// Guards every change to _mapsWaitingForEvent together with the matching add or remove in
        /// _mapsSaving. It is static because both dictionaries are shared across instances.
        /// </summary>
        private static object _countingWaitingMapsLock = new object();
        /// <summary>
        /// Longest wait in milliseconds (30 seconds) for another thread to release a map. After the
        /// timeout the waiting request is sent anyway and still releases its turn afterwards.
        /// </summary>
        private const int _mapSaveDelay = 30000;

        /// <summary>
        /// Holds the server connection. Init opens it, Close ends it, and the worker thread sends
        /// every queued request through it.
        /// </summary>
        private CommServerCalls _serverCalls;
        /// <summary>
        /// Pending requests from callers. The synchronized wrapper lets any thread call Enqueue.
        /// Only the worker thread dequeues or clears it, so checking Count before Dequeue cannot
        /// race with another thread removing the same item.
        /// </summary>
        private System.Collections.Queue _requests = System.Collections.Queue.Synchronized(new System.Collections.Queue());
        /// <summary>
        /// Updates flagged as shutdown updates. They stay here untouched while the thread runs.
        /// They are sent only after ShutDown, and only once _requests has been drained.
        /// </summary>
        private System.Collections.Queue _shutdownRequest = System.Collections.Queue.Synchronized(new System.Collections.Queue());
        /// <summary>
        /// Stays null when the constructor's Init call fails, because the thread is then never
        /// created.
        /// </summary>
        private Thread _cmdThread = null;

        /// <summary>
        /// Static, so request IDs are unique across all CommThread instances in the process, not
        /// just within one.
        /// </summary>
        private static int _requestNumber = 0;

        private IControllerManager _controllerManager;
        private Guid _serverId;
        /// <summary>
        /// Loop flag for ServerRequest, cleared by ShutDown or by a failed Init in the constructor.
        /// HandleException also reads it to decide whether generic errors are still reported.
        /// </summary>
        private bool _running = true;
        /// <summary>
        /// Filled through the ref argument of each Init call, including the re-initialization in
        /// CloseReopenRetry, and exposed as UnathorizedUser.
        /// </summary>
        private bool _unathorizedUser = false;
        /// <summary>
        /// These defaults apply only until the constructor copies the versions that _serverCalls
        /// reports.
        /// </summary>
        private int _evsMajorVersion = 1;
        private int _evsMinorVersion = 0;
        private FaultTypeConverter _faultConverter = new FaultTypeConverter();
        /// <summary>
        /// Volatile because other threads set it through IsServiceChannelUpdatesAllowed while the
        /// worker reads it. While it is false, visual element change results are still fetched from
        /// the server but not raised.
        /// </summary>
        private volatile bool _isServiceChannelUpdatesAllowed = true;

        #region delegates

        #region event delegates

        internal delegate void ActivatePlugInActionsHandler(int requestID);
        internal delegate void CommunicationFailureHandler(CommThread sender, FaultType faultType, string typeOfCall, RequestObject reqObj);
        internal delegate void CreateObjectHandler(VisualElement newVe, int requestID);
        internal delegate void CreateObjectsHandler(VisualElement[] newVe, int requestID);
        internal delegate void DeleteObjectAndAllSubObjectsHandler(int requestID);
        internal delegate void DeleteObjectHandler(int requestID);
        internal delegate void DeleteObjectsHandler(int requestID);
        internal delegate void GetAllObjectIDsOnVisualElementHandler(TypeID[] result, string id, int requestID);
        internal delegate void GetAllObjectsOfTypeHandler(TypeForTree[] typesFound, int requestID);
        internal delegate void GetAllObjectsOnVisualElementHandler(VisualElement[] response, int requestID);
        internal delegate void GetIconDataHandler(byte[] iconData, Guid itemType, Guid iconID, int requestID);
        internal delegate void GetObjectHandler(VisualElement visualElement, int requestID);
        internal delegate void GetObjectsWithinGPSAreaHandler(VisualElement[] objectsFound, int requestID);
        internal delegate void GetPlugInItemChangesExtendedHandler(MapPlugInItems changedItems, int requestId);
        internal delegate void GetPlugInItemChangesHandler(MapPlugInItems changedItems, int requestID);
        internal delegate void GetPlugInItemsExtendedHandler(MapPlugInItems items, int requestId);
        internal delegate void GetPlugInItemsHandler(MapPlugInItems plugInItems, int requestID);
        internal delegate void GetPlugInsHandler(MapPlugIn[] plugIns, int requestID);
        internal delegate void GetPluginsExtendedHandler(MapPlugIn[] plugins, int requestId);
        internal delegate void GetTypeChangedHandler(CommThread sender, TypeChanged typeChanged, int requestID);
        internal delegate void GetVisualElementChangesHandler(VisualElementChange[] visualElementChanges, int requestID);
        internal delegate void UpdateNameHandler(int requestID, DateTime updatedTimeStamp);
        internal delegate void UpdateObjectHandler(int requestID, DateTime updatedTimeStamp);
        internal delegate void UpdateObjectsHandler(int requestID, DateTime[] updatedTimeStamp);

        #endregion

        #endregion

        /// <summary>
        /// Initialize a new instance of the CommThread class, which sends commands to the DRARIVEL Server.
        /// </summary>
        /// <param name="threadname">Thread name.</param>
        /// <param name="serverId">Server id and provider id.</param>
        /// <exception cref="FaultException{MapServiceFault}"></exception>
        internal CommThread(string threadname, Guid serverId, IControllerManager controllerManager, ref bool noServerInfo)
        {
            _serverId = serverId;
            _controllerManager = controllerManager;

            _serverCalls = new CommServerCalls();
            // Opens the connection before any thread exists. noServerInfo and _unathorizedUser are
            // passed by reference, so the caller and this instance both see the values Init leaves
            // in them.
            bool initOK = _serverCalls.Init(_controllerManager, _serverId, ref noServerInfo, false, ref _unathorizedUser);

            // Copied whether or not Init succeeded, so the version properties hold whatever
            // _serverCalls reports even for an instance whose thread never starts.
            _evsMajorVersion = _serverCalls.EVSMajorVersion;
            _evsMinorVersion = _serverCalls.EVSMinorVersion;

            if (initOK)
            {
                // Server calls run on this dedicated thread, so the Begin methods return at once
                // and callers never wait on the network.
                _cmdThread = new Thread(new ThreadStart(ServerRequest));
                _cmdThread.Name = threadname;
                // Resources looked up on the worker thread follow the language the client has
                // selected.
                _cmdThread.CurrentUICulture = VideoOS.RemoteClient.Application.Common.LanguageControl.SelectedLanguage;
                _cmdThread.IsBackground = false; // process all requests before shutting down
                _cmdThread.Start();
            }
            else
            {
                // No thread is started. Running reports false and queued requests are never
                // processed. ThreadId must not be read, because _cmdThread is null.
                _running = false;
            }
        }

        #region event declarations
        /// <summary>
        /// Every event in this region is raised from ServerRequest on the worker thread, carrying
        /// the caller's request ID. A slow handler therefore delays the next request. An exception
        /// thrown by a handler is caught by the loop and reported as a communication failure for
        /// that request.
        /// </summary>
        internal event ActivatePlugInActionsHandler ActivatePlugInActionsEvent;
        /// <summary>
        /// Each raiser checks for subscribers first. A request whose event has no subscriber still
        /// runs on the server, and its result is simply dropped.
        /// </summary>
        void FireActivatePlugInActionsEvent(int requestID)
        {
            if (ActivatePlugInActionsEvent != null)
            {
                this.ActivatePlugInActionsEvent(requestID);
            }
        }
        internal event CommunicationFailureHandler CommunicationFailureEvent;
        /// <summary>
        /// The sender parameter is not forwarded: the handler always receives this instance as
        /// sender.
        /// </summary>
        void FireCommunicationsFailureEvent(CommThread sender, FaultType faultType, string typeOfCall, RequestObject reqObj)
        {
            if (CommunicationFailureEvent != null)
                CommunicationFailureEvent(this, faultType, typeOfCall, reqObj);
        }

        internal event CreateObjectHandler CreateObjectEvent;
        void FireCreateObjectEvent(VisualElement ve, int requestID)
        {
            if (this.CreateObjectEvent != null)
            {
                this.CreateObjectEvent(ve, requestID);
            }
        }

        internal event CreateObjectsHandler CreateObjectsEvent;
        void FireCreateObjectsEvent(VisualElement[] ve, int requestID)
        {
            if (this.CreateObjectsEvent != null)
            {
                this.CreateObjectsEvent(ve, requestID);
            }
        }
        internal event DeleteObjectHandler DeleteObjectEvent;
        void FireDeleteObjectEvent(int requestID)
        {
            if (this.DeleteObjectEvent != null)
            {
                this.DeleteObjectEvent(requestID);
            }
        }

        internal event DeleteObjectAndAllSubObjectsHandler DeleteObjectAndAllSubObjectsEvent;
        void FireDeleteObjectAndAllSubObjectsEvent(int requestID)
        {
            if (this.DeleteObjectAndAllSubObjectsEvent != null)
            {
                this.DeleteObjectAndAllSubObjectsEvent(requestID);
            }
        }

        internal event DeleteObjectsHandler DeleteObjectsEvent;
        void FireDeleteObjectsEvent(int requestID)
        {
            if (this.DeleteObjectsEvent != null)
            {
                this.DeleteObjectsEvent(requestID);
            }
        }
        internal event GetAllObjectIDsOnVisualElementHandler GetAllObjectIDsOnVisualElementEvent;
        void FireGetAllObjectIDsOnVisualElementEvent(TypeID[] result, string id, int requestID)
        {
            if (this.GetAllObjectIDsOnVisualElementEvent != null)
            {
                this.GetAllObjectIDsOnVisualElementEvent(result, id, requestID);
            }
        }

        internal event GetAllObjectsOfTypeHandler GetAllObjectsOfTypeEvent;

        void FireGetAllObjectsOfTypeEvent(TypeForTree[] typesFound, int requestID)
        {
            if (this.GetAllObjectsOfTypeEvent != null)
            {
                this.GetAllObjectsOfTypeEvent(typesFound, requestID);
            }
        }
        internal event GetAllObjectsOnVisualElementHandler GetAllObjectsOnVisualElementEvent;

        void FireGetAllObjectsOnVisualElementEvent(VisualElement[] response, int requestID)
        {
            if (this.GetAllObjectsOnVisualElementEvent != null)
            {
                this.GetAllObjectsOnVisualElementEvent(response, requestID);
            }
        }
        internal event GetTypeChangedHandler GetTypeChangedEvent;
        /// <summary>
        /// Passes this instance as sender, so a handler subscribed to several threads can tell
        /// which server produced the type change.
        /// </summary>
        void FireGetTypeChangedEvent(TypeChanged typeChanged, int requestID)
        {
            if (this.GetTypeChangedEvent != null)
            {
                this.GetTypeChangedEvent(this, typeChanged, requestID);
            }
        }
        internal event GetVisualElementChangesHandler GetVisualElementChangesEvent;

        void FireGetVisualElementChangesEvent(VisualElementChange[] visualElementChanges, int requestID)
        {
            // While IsServiceChannelUpdatesAllowed is false the result is discarded rather than
            // kept for later, even though the server call has already been made.
            if (_isServiceChannelUpdatesAllowed && GetVisualElementChangesEvent != null)
            {
                GetVisualElementChangesEvent(visualElementChanges, requestID);
            }
        }
        internal event GetPlugInsHandler GetPlugInsEvent;
        void FireGetPlugInsEvent(MapPlugIn[] plugIns, int requestID)
        {
            if (GetPlugInsEvent != null)
            {
                GetPlugInsEvent(plugIns, requestID);
            }
        }
        internal event GetPlugInItemsHandler GetPlugInItemsEvent;
        void FireGetPlugInItemsEvent(MapPlugInItems plugInItems, int requestID)
        {
            if (GetPlugInItemsEvent != null)
            {
                GetPlugInItemsEvent(plugInItems, requestID);
            }
        }
        internal event UpdateNameHandler UpdateNameEvent;
        void FireUpdateNameEvent(int requestID, DateTime updatedTimeStamp)
        {
            if (this.UpdateNameEvent != null)
            {
                this.UpdateNameEvent(requestID, updatedTimeStamp);
            }
        }
        internal event UpdateObjectHandler UpdateObjectEvent;
        void FireUpdateObjectEvent(int requestID, DateTime updatedTimeStamp)
        {
            if (this.UpdateObjectEvent != null)
            {
                this.UpdateObjectEvent(requestID, updatedTimeStamp);
            }
        }

        internal event UpdateObjectsHandler UpdateObjectsEvent;
        void FireUpdateObjectsEvent(int requestID, DateTime[] updatedTimeStamp)
        {
            if (this.UpdateObjectsEvent != null)
            {
                this.UpdateObjectsEvent(requestID, updatedTimeStamp);
            }
        }
        internal event GetObjectHandler GetObjectEvent;
        void FireGetObjectEvent(VisualElement visualElement, int requestID)
        {
            if (this.GetObjectEvent != null)
            {
                this.GetObjectEvent(visualElement, requestID);
            }
        }
        internal event GetObjectsWithinGPSAreaHandler GetObjectsWithinGPSAreaEvent;
        void FireGetObjectsWithinGPSAreaEvent(VisualElement[] objectsFound, int requestID)
        {
            if (this.GetObjectsWithinGPSAreaEvent != null)
            {
                this.GetObjectsWithinGPSAreaEvent(objectsFound, requestID);
            }
        }

        internal event GetIconDataHandler GetIconDataEvent;
        void FireGetIconDataEvent(byte[] iconData, Guid itemType, Guid iconID, int requestID)
        {
            if (GetIconDataEvent != null)
            {
                GetIconDataEvent(iconData, itemType, iconID, requestID);
            }
        }

        internal event GetPlugInItemChangesHandler GetPlugInItemChangesEvent;
        void FireGetPlugInItemChangesEvent(MapPlugInItems changedItems, int requestID)
        {
            if (GetPlugInItemChangesEvent != null)
            {
                GetPlugInItemChangesEvent(changedItems, requestID);
            }
        }

        internal event GetPlugInItemChangesExtendedHandler GetPlugInItemChangesExtendedEvent;
        void FireGetPlugInItemChangesExtendedEvent(MapPlugInItems changedItems, int requestId)
        {
            if (GetPlugInItemChangesExtendedEvent != null)
            {
                GetPlugInItemChangesExtendedEvent(changedItems, requestId);
            }
        }

        internal event GetPlugInItemsExtendedHandler GetPlugInItemsExtendedEvent;
        void FireGetPlugInItemsExtendedEvent(MapPlugInItems items, int requestId)
        {
            if (GetPlugInItemsExtendedEvent != null)
            {
                GetPlugInItemsExtendedEvent(items, requestId);
            }
        }

        internal event GetPluginsExtendedHandler GetPluginsExtendedEvent;
        void FireGetPluginsExtendedEvent(MapPlugIn[] plugins, int requestId)
        {
            if (GetPluginsExtendedEvent != null)
            {
                GetPluginsExtendedEvent(plugins, requestId);
            }
        }

        #endregion

        #region Public Properties

        internal ServiceType CurrentServiceType
        {
            // Read straight from the connection object, so it reflects the latest Init, including
            // a re-initialization after a security failure.
            get { return _serverCalls.CurrentServiceType; }
        }

        internal int RequestNumber
        {
            // Each read allocates a new ID rather than returning the current one.
            // Interlocked.Increment keeps it atomic across threads: the first read in the process
            // returns 1, the next 2, and after int.MaxValue it wraps to int.MinValue.
            get { return Interlocked.Increment(ref _requestNumber); }
        }

        internal Guid ServerID
        {
            get { return _serverId; }
        }

        internal int ThreadId
        {
            // Throws when the constructor did not start the thread, because _cmdThread is then
            // null.
            get { return _cmdThread.ManagedThreadId; }
        }

        internal bool IsServiceChannelUpdatesAllowed
        {
            get { return _isServiceChannelUpdatesAllowed; }
            set { _isServiceChannelUpdatesAllowed = value; }
        }

        internal bool Running
        {
            // True from construction until ShutDown or a failed Init. It turns false before the
            // shutdown drain of queued updates, which is still running at that point.
            get { return _running; }
        }

        internal bool UnathorizedUser
        {
            get { return _unathorizedUser; }
        }

        internal int EvsMajorVersion
        {
            get { return _evsMajorVersion; }
        }

        internal int EvsMinorVersion
        {
            get { return _evsMinorVersion; }
        }

        #endregion Public Properties

        /// <summary>
        /// Add CreateObject to queue
        /// </summary>
        /// <param name="requestID">The id of the request to Create a new object</param>
        /// <param name="visualElement">Holds the new object to be created</param>
        internal void BeginCreateObject(int requestID, VisualElement visualElement)
        {
            // Begin methods only enqueue and return. The result arrives later through the matching
            // event with the same request ID, in queue order. The exception is a request re-queued
            // after a security failure, which moves to the back.
            _requests.Enqueue(new CreateObject(visualElement, requestID));
        }

        internal void BeginCreateObjects(int requestID, VisualElement[] visualElements)
        {
            _requests.Enqueue(new CreateObjects(visualElements, requestID));
        }

        internal void BeginUpdateObject(int requestId, VisualElement visualElement, bool isShutdownUpdate)
        {
            // Shutdown updates skip the normal queue and are held until ShutDown. No
            // UpdateObjectEvent is raised for them, because the drain loops never raise events.
            if (isShutdownUpdate)
            {
                _shutdownRequest.Enqueue(new UpdateObject(visualElement, false, requestId));
            }
            else
            {
                _requests.Enqueue(new UpdateObject(visualElement, false, requestId));
            }
        }

        /// <summary>
        /// Routes a batch the same way BeginUpdateObject routes a single element.
        /// </summary>
        internal void BeginUpdateObjects(int requestID, VisualElement[] visualElements, bool isShutdownUpdate)
        {
            if (isShutdownUpdate)
            {
                _shutdownRequest.Enqueue(new UpdateObjects(visualElements, false, requestID));
            }
            else
            {
                _requests.Enqueue(new UpdateObjects(visualElements, false, requestID));
            }
        }

        internal void BeginUpdateName(int requestId, String id, String visualOwnerId, String name, DateTime timeStamp)
        {
            _requests.Enqueue(new UpdateNameObject(id, visualOwnerId, name, timeStamp, false, requestId));
        }

        internal void BeginGetObject(int requestId, string id, string type, string visualOwnerId, string oldMapId, Guid oldServerId)
        {
            _requests.Enqueue(new GetObject(id, type, visualOwnerId, requestId, oldMapId, oldServerId));
        }

        internal void BeginGetAllObjectsOfType(int requestId, Guid type, Guid relationType, string elementId, int maxLevels, bool includeRoot)
        {
            _requests.Enqueue(new GetAllObjectsOfType(type, relationType, elementId, maxLevels, includeRoot, requestId));
        }

        internal void BeginGetAllObjectsOnVisualElement(int requestId, string id)
        {
            _requests.Enqueue(new OnVisualElementObject(id, requestId));
        }

        internal void BeginGetAllObjectIDsOnVisualElement(int requestId, string id)
        {
            _requests.Enqueue(new GetAllObjectIDsOnVisualElement(id, requestId));
        }

        /// <summary>
        /// The worker sends one request at a time, so a change query that takes long on the server
        /// delays every request queued behind it.
        /// </summary>
        internal void BeginGetTypeChanged(int requestID, Guid[] types, DateTime timestamp, int timeout)
        {
            _requests.Enqueue(new GetTypeChanged(types, timestamp, timeout, requestID));
        }

        internal void BeginGetVisualElementChanges(int requestID, bool includeSubElementChanges, bool ignoreCleanup,
            string ID, DateTime timestamp, int timeout, Guid serverID)
        {
            // A request for another server is dropped silently: nothing is queued and no event
            // fires, so the caller never gets a reply for that request ID.
            if (_serverId == serverID)
            {
                _requests.Enqueue(new GetVisualElementChanges(includeSubElementChanges, ignoreCleanup,
                                                              ID, timestamp, timeout, requestID));
            }
        }

        internal void BeginGetObjectsWithinGPSArea(int requestID, Bounds area)
        {
            _requests.Enqueue(new GetObjectsWithinGPSArea(area, requestID));
        }

        internal void BeginDeleteObject(int requestID, VisualElement elementToDelete)
        {
            _requests.Enqueue(new DeleteObject(elementToDelete, requestID));
        }

        internal void BeginDeleteObjects(int requestID, VisualElement[] elementsToDelete)
        {
            _requests.Enqueue(new DeleteObjects(elementsToDelete, requestID));
        }

        internal void BeginDeleteObjectAndChildObjects(int requestID, string ID, string visualOwnerID, bool recursive)
        {
            _requests.Enqueue(new DeleteObjectAndChildObjects(ID, visualOwnerID, recursive, requestID));
        }

        internal void BeginGetPlugIns(int requestID)
        {
            _requests.Enqueue(new GetPlugIns(requestID));
        }

        internal void BeginGetPlugInItems(int requestID)
        {
            _requests.Enqueue(new GetPlugInItems(requestID));
        }

        internal void BeginGetIconData(int requestID, Guid itemType, Guid iconID)
        {
            _requests.Enqueue(new GetIconData(requestID, itemType, iconID));
        }

        internal void BeginGetPlugInItemChanges(int requestID, DateTime since, int timeout)
        {
            _requests.Enqueue(new GetPlugInItemChanges(requestID, since, timeout));
        }

        internal void BeginActivatePlugInAction(int requestID, Guid typeID, string itemID, string actionID)
        {
            _requests.Enqueue(new ActivatePlugInAction(requestID, typeID, itemID, actionID));
        }

        internal void BeginGetPluginItemChangesExtended(int requestId, DateTime since, int timeout, Guid[] kinds, String language)
        {
            _requests.Enqueue(new GetPlugInItemChangesExtended(requestId, since, timeout, kinds, language));
        }
        internal void BeginGetPluginItemsExtended(int requestId, Guid[] kinds, String language)
        {
            _requests.Enqueue(new GetPlugInItemsExtended(requestId, kinds, language));
        }

        internal void BeginGetPluginsExtended(int requestId, Guid[] kinds, String language)
        {
            _requests.Enqueue(new GetPlugInsExtended(requestId, kinds, language));
        }

        /// <summary>
        /// ShutDown thread that communicate with the  DRARIVEL Server 
        /// </summary>
        public void ShutDown()
        {
            // Only clears the loop flag and returns at once. ServerRequest finishes its current
            // request or sleep, drains the queued updates, then closes the connection.
            _running = false;
        }

        /// <summary>
        /// Async thread handling server request/send communications
        /// </summary>
        private void ServerRequest()
        {
            // Declared outside the try so the catch handlers know which request failed. It is
            // reset to null every iteration, so a failure before a dequeue is not blamed on the
            // previous request.
            RequestObject reqObj = null;
            // Allows one reconnect per run of security failures. CloseReopenRetry clears it after
            // trying, and any iteration that ends without an exception sets it again. Example: two
            // security errors in a row with no success between them; the first reconnects and
            // re-queues, the second is only reported.
            bool reopen = true;
            // Hands the shared cache this connection's CommunicationReady method before the loop
            // sends anything. The cached plug-in item branches below rely on this instead of
            // calling CommunicationReady themselves.
            CommThreadCache.EnsureInstance(_serverCalls.CommunicationReady);
            while (_running)
            {
                reqObj = null;
                try
                {
                    // The queue offers nothing to wait on, so the loop polls it. An empty queue
                    // leads to the short sleep below, after which _running is checked again.
                    if (_requests.Count > 0)
                    {
                        // An item that is not a RequestObject becomes null here and is logged in
                        // the else branch further down.
                        reqObj = _requests.Dequeue() as RequestObject;

                        if (reqObj != null)
                        {
                            if (reqObj is CreateObject)
                            {
                                CreateObject createObj = reqObj as CreateObject;
                                
                                // Each branch calls CommunicationReady right before its server
                                // call, inside the same try. Anything it throws goes to the catch
                                // handlers along with this request.
                                _serverCalls.CommunicationReady();
                                VisualElement veCreated = _serverCalls.CreateObject(createObj);
                                // The element's DisplayXML is cleared only after the server call
                                // and the event have both succeeded. If either throws, the catch
                                // handlers run and the data stays set.
                                FireCreateObjectEvent(veCreated, createObj.RequestID);
                                createObj.VisualElem.DisplayXML = null; // if binary data was saved, it has been saved and will be read again if needed
                                
                                createObj = null;
                            }
                            else if (reqObj is CreateObjects)
                            {
                                CreateObjects createObj = reqObj as CreateObjects;
                               
                                _serverCalls.CommunicationReady();
                                VisualElement[] vesCreated = _serverCalls.CreateObjects(createObj);
                                FireCreateObjectsEvent(vesCreated, createObj.RequestID);
                                foreach (VisualElement ve in createObj.VisualElem)
                                {
                                    ve.DisplayXML = null; // if binary data was saved, it has been saved and will be read again if needed
                                }
                                createObj = null;
                            }
                            else if (reqObj is UpdateObject)
                            {
                                // Map updates respect the shared map gate. If another thread has
                                // registered an in-flight update of this map, this update counts
                                // itself in, waits up to _mapSaveDelay for that thread's Set,
                                // sends, then releases its turn. Non-map elements, and maps with
                                // no entry, are sent at once.
                                UpdateObject updateObj = reqObj as UpdateObject;

                                AutoResetEvent resetEventMapSaving = null;
                                string elementID = updateObj.VisualElem.ID.ID;
                                string elementType = updateObj.VisualElem.ID.Type.ToString();
                                bool needResetEvent = false;

                                

                                if (elementType.Equals(Constants.objectTypeMap))
                                {
                                    // An entry exists only while a drain loop, possibly on another
                                    // CommThread, is updating this map or others are queued behind
                                    // it.
                                    if (_mapsSaving.TryGetValue(elementID, out resetEventMapSaving))
                                    {
                                        lock (_countingWaitingMapsLock)
                                        {
                                            int numberWaiting;
                                            // The count is increased only if it is still present.
                                            // The compare value passed to TryUpdate holds because
                                            // every change to the count takes this lock.
                                            if (_mapsWaitingForEvent.TryGetValue(elementID, out numberWaiting))
                                            {
                                                int numberWaitingPlus1 = numberWaiting + 1;
                                                _mapsWaitingForEvent.TryUpdate(elementID, numberWaitingPlus1, numberWaiting);
                                            }
                                        }
                                        
                                        // Returns when the holder calls Set or after 30 seconds.
                                        // Either way the update is then sent, and needResetEvent
                                        // makes it release its turn afterwards so the next waiter
                                        // can go ahead.
                                        resetEventMapSaving.WaitOne(_mapSaveDelay);
                                        needResetEvent = true;
                                    }
                                }
                                _serverCalls.CommunicationReady();
                                DateTime updatedTimeStamp = _serverCalls.UpdateObject(updateObj);
                                if (needResetEvent)
                                {
                                    // The turn is released before the event is raised, so other
                                    // threads waiting on this map are not held up by event
                                    // handlers.
                                    RemoveMapWaitingForSaveAndSetEvent(elementID, resetEventMapSaving);
                                }
                                FireUpdateObjectEvent(updateObj.RequestID, updatedTimeStamp);
                            }
                            else if (reqObj is UpdateObjects)
                            {
                                UpdateObjects updateObj = reqObj as UpdateObjects;

                                _serverCalls.CommunicationReady();
                                DateTime[] updatedTimeStamp = _serverCalls.UpdateObjects(updateObj);

                                FireUpdateObjectsEvent(updateObj.RequestID, updatedTimeStamp);
                            }
                            else if (reqObj is UpdateNameObject)
                            {
                                UpdateNameObject updateName = reqObj as UpdateNameObject;

                                _serverCalls.CommunicationReady();
                                DateTime updatedTimeStamp = _serverCalls.UpdateName(updateName);

                                FireUpdateNameEvent(updateName.RequestID, updatedTimeStamp);
                            }
                            else if (reqObj is GetObject)
                            {
                                // Map reads use the same gate as map updates. A read of a map with
                                // an update in flight waits for it, up to 30 seconds, instead of
                                // racing it, and releases its turn after reading.
                                GetObject getObj = reqObj as GetObject;

                                string elementID = getObj.ID;
                                bool needResetEvent = false;
                                AutoResetEvent resetEventMapSaving = null;

                                if (getObj.Type.Equals(Constants.objectTypeMap))
                                {
                                    if (_mapsSaving.TryGetValue(elementID, out resetEventMapSaving))
                                    {
                                        lock (_countingWaitingMapsLock)
                                        {
                                            int numberWaiting;
                                            if (_mapsWaitingForEvent.TryGetValue(elementID, out numberWaiting))
                                            {
                                                int numberWaitingPlus1 = numberWaiting + 1;
                                                _mapsWaitingForEvent.TryUpdate(elementID, numberWaitingPlus1, numberWaiting);
                                            }
                                        }

                                        resetEventMapSaving.WaitOne(_mapSaveDelay);
                                        needResetEvent = true;
                                    }
                                }

                                _serverCalls.CommunicationReady();
                                VisualElement veRead = _serverCalls.GetObject(getObj);

                                if (needResetEvent)
                                {
                                    RemoveMapWaitingForSaveAndSetEvent(elementID, resetEventMapSaving);
                                }

                                FireGetObjectEvent(veRead, getObj.RequestID);
                            }
                            else if (reqObj is GetAllObjectsOfType)
                            {
                                GetAllObjectsOfType getAllOfType = reqObj as GetAllObjectsOfType;

                                _serverCalls.CommunicationReady();
                                TypeForTree[] typesFound = _serverCalls.GetAllObjectsOfType(getAllOfType);

                                FireGetAllObjectsOfTypeEvent(typesFound, getAllOfType.RequestID);
                            }
                            else if (reqObj is OnVisualElementObject)
                            {
                                OnVisualElementObject getOnElement = reqObj as OnVisualElementObject;

                                _serverCalls.CommunicationReady();
                                VisualElement[] response = _serverCalls.GetAllObjectsOnVisualElement(getOnElement);

                                FireGetAllObjectsOnVisualElementEvent(response, getOnElement.RequestID);
                            }
                            else if (reqObj is GetAllObjectIDsOnVisualElement)
                            {
                                GetAllObjectIDsOnVisualElement getOnElement = reqObj as GetAllObjectIDsOnVisualElement;

                                _serverCalls.CommunicationReady();
                                TypeID[] response = _serverCalls.GetAllObjectIdsOnVisualElement(getOnElement);

                                FireGetAllObjectIDsOnVisualElementEvent(response, getOnElement.ID, getOnElement.RequestID);
                            }
                            else if (reqObj is GetObjectsWithinGPSArea)
                            {
                                GetObjectsWithinGPSArea getObjWithin = reqObj as GetObjectsWithinGPSArea;

                                _serverCalls.CommunicationReady();
                                VisualElement[] response = _serverCalls.GetObjectsWithinGPSArea(getObjWithin);

                                FireGetObjectsWithinGPSAreaEvent(response, getObjWithin.RequestID);
                            }
                            else if (reqObj is DeleteObject)
                            {
                                DeleteObject deleteObj = reqObj as DeleteObject;

                                _serverCalls.CommunicationReady();
                                _serverCalls.DeleteObject(deleteObj);

                                FireDeleteObjectEvent(deleteObj.RequestID);
                                 // As in the create branches, the element's display data is
                                 // dropped only after the server delete and the event have both
                                 // succeeded.
                                 deleteObj.ElementToDelete.DisplayXML = null;
                                deleteObj = null;
                            }
                            else if (reqObj is DeleteObjects)
                            {
                                DeleteObjects deleteObj = reqObj as DeleteObjects;

                                _serverCalls.CommunicationReady();
                                _serverCalls.DeleteObjects(deleteObj);

                                FireDeleteObjectsEvent(deleteObj.RequestID);
                                // The loop is guarded because the batch can be null, in which case
                                // only the server call and the event happen.
                                if (null != deleteObj.ElementsToDelete)
                                {
                                    foreach (VisualElement e in deleteObj.ElementsToDelete)
                                    {
                                        e.DisplayXML = null;
                                    }
                                }
                                deleteObj = null;
                            }
                            else if (reqObj is DeleteObjectAndChildObjects)
                            {
                                DeleteObjectAndChildObjects deleteObj = reqObj as DeleteObjectAndChildObjects;

                                _serverCalls.CommunicationReady();
                                _serverCalls.DeleteObjectAndChildObjects(deleteObj);

                                FireDeleteObjectAndAllSubObjectsEvent(deleteObj.RequestID);
                            }
                            else if (reqObj is GetTypeChanged)
                            {
                                GetTypeChanged getChanged = reqObj as GetTypeChanged;

                                _serverCalls.CommunicationReady();
                                TypeChanged typeChanged = _serverCalls.GetTypeChanged(getChanged);

                                FireGetTypeChangedEvent(typeChanged, getChanged.RequestID);
                            }
                            else if (reqObj is GetVisualElementChanges)
                            {
                                GetVisualElementChanges getVeChanges = reqObj as GetVisualElementChanges;

                                _serverCalls.CommunicationReady();
                                VisualElementChange[] response = _serverCalls.GetVisualElementChanges(getVeChanges);

                                FireGetVisualElementChangesEvent(response, getVeChanges.RequestID);
                            }
                            else if (reqObj is GetPlugIns)
                            {
                                GetPlugIns getReq = reqObj as GetPlugIns;

                                _serverCalls.CommunicationReady();
                                MapPlugIn[] plugIns = _serverCalls.GetPlugins(getReq);

                                FireGetPlugInsEvent(plugIns, getReq.RequestID);
                            }
                            else if (reqObj is GetPlugInItems)
                            {
                                // Plug-in item lists go through the shared CommThreadCache. It
                                // receives a comparer for this request type, the server method and
                                // the raiser, and the connection readiness check it was given
                                // through EnsureInstance.
                                CommThreadCache.Instance.Call(
                                    reqObj as GetPlugInItems,
                                    new GetPlugInItemsEqualityComparer(),
                                    _serverCalls.GetPluginItems,
                                    FireGetPlugInItemsEvent);
                            }
                            else if (reqObj is GetIconData)
                            {
                                GetIconData getReq = reqObj as GetIconData;

                                _serverCalls.CommunicationReady();
                                byte[] iconData = _serverCalls.GetIconData(getReq);
                                
                                FireGetIconDataEvent(iconData, getReq.ItemType, getReq.IconID, getReq.RequestID);
                            }
                            else if (reqObj is GetPlugInItemChanges)
                            {
                                GetPlugInItemChanges getReq = reqObj as GetPlugInItemChanges;

                                _serverCalls.CommunicationReady();
                                MapPlugInItems changedItems = _serverCalls.GetPluginItemChanges(getReq);
                                
                                FireGetPlugInItemChangesEvent(changedItems, getReq.RequestID);
                            }
                            else if (reqObj is ActivatePlugInAction)
                            {
                                ActivatePlugInAction getReq = reqObj as ActivatePlugInAction;

                                _serverCalls.CommunicationReady();
                                _serverCalls.ActivatePlugInAction(getReq);

                                FireActivatePlugInActionsEvent(getReq.RequestID);
                            }
                            else if (reqObj is GetPlugInItemChangesExtended)
                            {
                                GetPlugInItemChangesExtended getReq =reqObj as GetPlugInItemChangesExtended;

                                _serverCalls.CommunicationReady();

                                MapPlugInItems changedItems = _serverCalls.GetPluginItemChangesExtended(getReq);

                                FireGetPlugInItemChangesExtendedEvent(changedItems, getReq.RequestID);
                            }
                            else if (reqObj is GetPlugInItemsExtended)
                            {
                                // Same cached route as the GetPlugInItems branch, using the
                                // extended request's own comparer and raiser.
                                CommThreadCache.Instance.Call(
                                    reqObj as GetPlugInItemsExtended,
                                    new GetPlugInItemsExtendedEqualityComparer(),
                                    _serverCalls.GetPluginItemsExtended,
                                    FireGetPlugInItemsExtendedEvent);
                            }
                            else if (reqObj is GetPlugInsExtended)
                            {
                                GetPlugInsExtended getReq = reqObj as GetPlugInsExtended;

                                _serverCalls.CommunicationReady();

                                MapPlugIn[] plugins = _serverCalls.GetPluginsExtended(getReq);

                                FireGetPluginsExtendedEvent(plugins, getReq.RequestID);
                            }
                            else
                            {
                                // A RequestObject subtype that has no branch here is logged and
                                // dropped. Neither a result event nor a failure event is raised
                                // for it.
                                _logger.LogWarning("MAP: An unknown type of object was on the server Queue.");
                            }
                        }
                        else
                        {
                            // Reached when the dequeued item was not a RequestObject at all.
                            _logger.LogWarning("MAP: An unknown type of object was on the server Queue.");
                        }
                    }
                    else
                    {
                        // An empty queue sleeps 10 ms so the loop does not spin. This also bounds
                        // how long an idle thread takes to notice ShutDown.
                        Thread.Sleep(10);
                    }
                    // Any iteration that ends without an exception, whether it sent a request or
                    // only slept, re-arms the single reconnect attempt.
                    reopen = true;
                }
                catch (MessageSecurityException secExc)
                {
                    // A security failure gets one reconnect. The request is then re-queued at the
                    // back of _requests, so it runs after any requests queued in the meantime.
                    CloseReopenRetry(reqObj, secExc, _requests, ref reopen);
                }
                catch (FaultException<MapServiceFault> faultExc)
                {
                    // Service faults clear every pending request inside HandleFaultException.
                    // Endpoint and other exceptions are reported without touching the queue.
                    HandleException(faultExc, reqObj);
                }
                catch (System.ServiceModel.EndpointNotFoundException endExc)
                {
                    HandleException(endExc, reqObj);
                }
                catch (Exception e)
                {
                    // Also catches exceptions thrown by event handlers and fault types not caught
                    // above. HandleException still recognizes the alias-qualified fault type by
                    // its runtime type.
                    HandleException(e, reqObj);
                }
            }

            // From here on _running is false. The remaining requests are drained without raising
            // any events.
            reqObj = null;

            // run though requests in case some persistent data was set during shut down
            while (_requests.Count > 0)
            {
                try
                {
                    // Only updates are sent in this drain. Every other queued request type is
                    // dequeued and dropped, so its caller never gets a reply.
                    reqObj = _requests.Dequeue() as RequestObject;
                    if (reqObj != null)
                    {
                        if (reqObj is UpdateObject)
                        {
                            UpdateObject updateObj = reqObj as UpdateObject;

                            string elementID = updateObj.VisualElem.ID.ID;
                            string elementType = updateObj.VisualElem.ID.Type.ToString();
                            // Created already signaled. If this thread becomes the map's first
                            // holder, its own WaitOne below passes at once and resets the event,
                            // which then blocks later arrivals until this thread releases.
                            AutoResetEvent resetEventMapSaving = new AutoResetEvent(true);
                            bool needResetEvent = false;

                            if (elementType.Equals(Constants.objectTypeMap))
                            {
                                lock (_countingWaitingMapsLock)
                                {
                                    // Registers this thread as the map's holder with count 1. If
                                    // another thread already holds the map, its event is fetched
                                    // instead and the count raised. Example: the holder has count
                                    // 1, this update arrives, the count becomes 2, and this thread
                                    // waits for the holder's Set.
                                    if (_mapsSaving.TryAdd(elementID, resetEventMapSaving))
                                    {
                                        _mapsWaitingForEvent.TryAdd(elementID, 1);
                                    }
                                    else
                                    {
                                        int numberWaiting;
                                        if (_mapsSaving.TryGetValue(elementID, out resetEventMapSaving) &&
                                            _mapsWaitingForEvent.TryGetValue(elementID, out numberWaiting))
                                        {
                                            int numberWaitingPlus1 = numberWaiting + 1;
                                            _mapsWaitingForEvent.TryUpdate(elementID, numberWaitingPlus1, numberWaiting);
                                        }
                                    }
                                }

                                if (resetEventMapSaving != null)
                                {
                                    // The first holder passes immediately on its own signaled
                                    // event. A later arrival blocks until the holder's Set or the
                                    // 30-second timeout.
                                    resetEventMapSaving.WaitOne(_mapSaveDelay);
                                    needResetEvent = true;
                                }
                            }
                            _serverCalls.CommunicationReady();
                            _serverCalls.UpdateObject(updateObj);
                            // Releases this thread's turn. The last user removes and disposes the
                            // entry; otherwise one waiter is woken.
                            if (needResetEvent)
                            {
                                RemoveMapWaitingForSaveAndSetEvent(elementID, resetEventMapSaving);
                            }
                        }
                        else if (reqObj is UpdateObjects)
                        {
                            // Batched updates are sent without going through the map gate.
                            UpdateObjects updateObj = reqObj as UpdateObjects;

                            _serverCalls.CommunicationReady();
                            _serverCalls.UpdateObjects(updateObj);
                        }
                    }
                    reopen = true;
                }
                catch (MessageSecurityException secExc)
                {
                    // In both drain loops a reconnect re-queues the request on _shutdownRequest,
                    // even when it came from _requests, so it is retried in the final loop.
                    CloseReopenRetry(reqObj, secExc, _shutdownRequest, ref reopen);
                    // A re-queued map update must give up its gate turn now, because the retry
                    // will register it again. When it was not re-queued, HandleException has
                    // already released it.
                    if (_shutdownRequest.Contains(reqObj))
                    {
                        ReconnectRemoveMapSavingResetEvent(reqObj);
                    }
                }
                catch (FaultException<MapCommandCredentials.MapServiceFault> faultExc)
                {
                    // These drain loops catch the alias-qualified fault type. HandleException
                    // converts its detail with _faultConverter before reporting it.
                    HandleException(faultExc, reqObj);
                }
                catch (EndpointNotFoundException endExc)
                {
                    HandleException(endExc, reqObj);
                }
                catch (Exception e)
                {
                    HandleException(e, reqObj);
                }
            }

            // Shutdown updates go last, after every normally queued update, including any that a
            // reconnect in the previous loop re-queued here. The map gate and retry handling are
            // the same as in the previous loop.
            while (_shutdownRequest.Count > 0)
            {
                try
                {
                    reqObj = _shutdownRequest.Dequeue() as RequestObject;
                    if (reqObj != null)
                    {
                        if (reqObj is UpdateObject)
                        {
                            UpdateObject updateObj = reqObj as UpdateObject;

                            string elementID = updateObj.VisualElem.ID.ID;
                            string elementType = updateObj.VisualElem.ID.Type.ToString();
                            AutoResetEvent resetEventMapSaving = new AutoResetEvent(true);
                            bool needResetEvent = false;

                            if (elementType.Equals(Constants.objectTypeMap))
                            {
                                lock (_countingWaitingMapsLock)
                                {
                                    if (_mapsSaving.TryAdd(elementID, resetEventMapSaving))
                                    {
                                        _mapsWaitingForEvent.TryAdd(elementID, 1);
                                    }
                                    else
                                    {
                                        int numberWaiting;
                                        if (_mapsSaving.TryGetValue(elementID, out resetEventMapSaving) &&
                                            _mapsWaitingForEvent.TryGetValue(elementID, out numberWaiting))
                                        {
                                            int numberWaitingPlus1 = numberWaiting + 1;
                                            _mapsWaitingForEvent.TryUpdate(elementID, numberWaitingPlus1, numberWaiting);
                                        }
                                    }
                                }

                                if (resetEventMapSaving != null)
                                {
                                    resetEventMapSaving.WaitOne(_mapSaveDelay);
                                    needResetEvent = true;
                                }
                            }
                            _serverCalls.CommunicationReady();
                            _serverCalls.UpdateObject(updateObj);
                            if (needResetEvent)
                            {
                                RemoveMapWaitingForSaveAndSetEvent(elementID, resetEventMapSaving);
                            }
                        }
                        else if (reqObj is UpdateObjects)
                        {
                            UpdateObjects updateObj = reqObj as UpdateObjects;

                            _serverCalls.CommunicationReady();
                            _serverCalls.UpdateObjects(updateObj);
                        }
                    }
                    reopen = true;
                }
                catch (MessageSecurityException secExc)
                {
                    CloseReopenRetry(reqObj, secExc, _shutdownRequest, ref reopen);
                    if (_shutdownRequest.Contains(reqObj))
                    {
                        ReconnectRemoveMapSavingResetEvent(reqObj);
                    }
                }
                catch (FaultException<MapCommandCredentials.MapServiceFault> faultExc)
                {
                    HandleException(faultExc, reqObj);
                }
                catch (EndpointNotFoundException endExc)
                {
                    HandleException(endExc, reqObj);
                }
                catch (Exception e)
                {
                    HandleException(e, reqObj);
                }
            }
            // The connection is closed only after both queues are empty. The thread then ends, and
            // because it is a foreground thread the process cannot exit before this point.
            _serverCalls.Close();
        }

        /// <summary>
        /// Gives up a re-queued map update's turn in the shared gate as if the update had finished,
        /// so waiting threads are not held until its retry. Any error here goes to HandleException
        /// with the same request.
        /// </summary>
        private void ReconnectRemoveMapSavingResetEvent(RequestObject remainingObj)
        {
            try
            {
                UpdateObject updateObj = remainingObj as UpdateObject;
                // Checks each link of the chain before dereferencing it, because the request can
                // be of any type.
                if (updateObj != null && updateObj.VisualElem != null && updateObj.VisualElem.ID != null && _mapsSaving != null)
                {
                    string elementID = updateObj.VisualElem.ID.ID;
                    string elementType = updateObj.VisualElem.ID.Type.ToString();

                    AutoResetEvent resetEventMapSaving;
                    if (elementType.Equals(Constants.objectTypeMap) && !String.IsNullOrEmpty(elementID) &&
                        _mapsSaving.TryGetValue(elementID, out resetEventMapSaving))
                    {
                        RemoveMapWaitingForSaveAndSetEvent(elementID, resetEventMapSaving);
                    }
                }
            }
            catch (System.Exception e)
            {
                HandleException(e, remainingObj);
            }
        }
        /// <summary>
        /// Recovers from a security failure by closing and re-initializing the connection once. On
        /// success the request goes to the back of queueToReadd and no failure is reported. If Init
        /// fails, or reopen was already cleared by an earlier attempt, the failure goes through
        /// HandleException.
        /// </summary>
        private void CloseReopenRetry(RequestObject reqObj, MessageSecurityException mse, System.Collections.Queue queueToReadd, ref bool reopen)
        {
            if (reopen) // try to re-open to recover
            {
                _serverCalls.Close();
                // noServerInfo is a local here, so whatever Init writes to it is discarded.
                // _unathorizedUser is still updated by reference.
                bool noServerInfo = true;
                bool initOK = _serverCalls.Init(_controllerManager, _serverId, ref noServerInfo, false, ref _unathorizedUser);

                if (initOK)
                {
                    queueToReadd.Enqueue(reqObj);
                }
                else
                {
                    HandleException(mse, reqObj);
                }
                // Cleared even when Init failed, so later security errors are reported instead of
                // retried until an iteration succeeds again.
                reopen = false;
            }
            else
            {
                HandleException(mse, reqObj);
            }
        }
        /// <summary>
        /// Central error path. It first releases a failed map update's gate turn, so waiting
        /// threads do not sit out the full timeout, then reports by exception kind. Generic errors
        /// are reported only while _running, so during the shutdown drain they are dropped
        /// silently.
        /// </summary>
        private void HandleException(Exception e, RequestObject reqObj)
        {
            if (e != null)
            {
                // The release covers UpdateObject requests on maps, and happens only if the map
                // still has an entry in _mapsSaving.
                if (reqObj is UpdateObject)
                {
                    AutoResetEvent resetEventMapSaving;
                    UpdateObject updateObj = (UpdateObject)reqObj;
                    string elementID = updateObj.VisualElem.ID.ID;
                    string elementType = updateObj.VisualElem.ID.Type.ToString();

                    if (elementType.Equals(Constants.objectTypeMap) &&
                            _mapsSaving.TryGetValue(elementID, out resetEventMapSaving))
                    {
                        RemoveMapWaitingForSaveAndSetEvent(elementID, resetEventMapSaving);
                    }
                }

                // The unqualified fault's detail is reported as it is; the alias-qualified fault's
                // detail is converted first. Both paths end in HandleFaultException, which clears
                // all pending requests.
                if (e is FaultException<MapServiceFault>)
                {
                    FaultException<MapServiceFault> fault = (FaultException<MapServiceFault>)e;
                    HandleFaultException(reqObj, fault.Detail);
                }
                else if (e is FaultException<MapCommandCredentials.MapServiceFault>)
                {
                    FaultException<MapCommandCredentials.MapServiceFault> fault = (FaultException<MapCommandCredentials.MapServiceFault>)e;
                    HandleFaultException(reqObj, _faultConverter.ConvertToNewFault(fault.Detail));
                }
                else if (e is EndpointNotFoundException)
                {
                    // Endpoint failures leave the queue intact and are reported even during the
                    // drain. typeOfCommand stays empty when the request kind is unclassified or no
                    // request was being handled.
                    string typeOfCall = WhatTypeOfServerCallWasIt(reqObj);
                    string typeOfCommand = "";

                    if (!String.IsNullOrEmpty(typeOfCall) && reqObj != null)
                    {
                        typeOfCommand = String.Format(System.Globalization.CultureInfo.InvariantCulture, "One or more objects could not be {0} - {1}", typeOfCall, reqObj.ToString());
                    }

                    _logger.LogError("MAP: The connection to the Event Server server is not available. {ErrorDescription} This was the error message: {ExceptionMessage}"
                        , typeOfCommand, e.Message);
                    FireCommunicationsFailureEvent(this, FaultType.EndpointNotFound, typeOfCall, reqObj);
                }
                else if (_running)
                {
                    // Any other exception is reported as FaultType.Unknown, and only while the
                    // thread is still running.
                    string typeOfCall = WhatTypeOfServerCallWasIt(reqObj);
                    _logger.LogError("MAP: A communication error occured with the following message: {ExceptionMessage}"
                        , e.Message);
                    FireCommunicationsFailureEvent(this, FaultType.Unknown, typeOfCall, reqObj);
                }
            }
        }

        /// <summary>
        /// Reports a service fault. It first drops every pending request in _requests without
        /// events, so those callers get no reply. The fault's ErrorReason becomes the reported
        /// fault type, or Unknown when there is no detail or no description.
        /// </summary>
        private void HandleFaultException(RequestObject reqObj, MapServiceFault detail)
        {
            // Clear any pending requests
            _requests.Clear();
            string typeOfCall = WhatTypeOfServerCallWasIt(reqObj);
            if (detail != null && detail.ErrorDescription != null)
            {
                // typeOfCall is null for request kinds WhatTypeOfServerCallWasIt does not
                // classify, and reqObj is null when the failure came before any dequeue. Both
                // cases use the shorter message.
                if (typeOfCall != null && reqObj != null)
                {
                    _logger.LogError("MAP: One or more objects could not be {TypeOfCall} - {ReqObj} Server communication failed with the following description: {ErrorDescription}"
                        , typeOfCall, reqObj, detail.ErrorDescription);
                }
                else
                {
                    _logger.LogError("MAP: Server communication failed with the following description: {ErrorDescription}"
                        , detail.ErrorDescription);
                }
                FireCommunicationsFailureEvent(this, detail.ErrorReason, typeOfCall, reqObj);
            }
            else
            {
                _logger.LogError("MAP: Server communication failed.");
                FireCommunicationsFailureEvent(this, FaultType.Unknown, typeOfCall, reqObj);
            }
        }

        /// <summary>
        /// Maps the request kind to one of four operation words used in log text and failure
        /// events. Type and element change queries, plug-in item changes, plug-in actions and every
        /// extended request match no branch and get null, as does a null request.
        /// </summary>
        private string WhatTypeOfServerCallWasIt(RequestObject reqObj)
        {
            string typeOfCall = null;
            if (reqObj is CreateObject || reqObj is CreateObjects)
            {
                typeOfCall = Constants.ServerOperationCreated;
            }
            else if (reqObj is UpdateObject || reqObj is UpdateObjects || reqObj is UpdateNameObject)
            {
                typeOfCall = Constants.ServerOperationUpdated;
            }
            else if (reqObj is GetObject ||
                reqObj is GetAllObjectsOfType ||
                reqObj is OnVisualElementObject ||
                reqObj is GetAllObjectIDsOnVisualElement ||
                reqObj is GetObjectsWithinGPSArea ||
                reqObj is GetPlugIns ||
                reqObj is GetPlugInItems ||
                reqObj is GetIconData)
            {
                typeOfCall = Constants.ServerOperationRead;
            }
            else if (reqObj is DeleteObject ||
                reqObj is DeleteObjects ||
                reqObj is DeleteObjectAndChildObjects)
            {
                typeOfCall = Constants.ServerOperationDeleted;
            }
            return typeOfCall;
        }

        /// <summary>
        /// Ends one thread's turn on a map. With a count of 1 or less, it removes both entries and
        /// disposes the event; with more, it decrements the count and sets the event so one waiter
        /// wakes. Example: count 2 becomes 1 and one waiter resumes; that waiter's own release then
        /// finds 1 and removes the entry.
        /// </summary>
        private void RemoveMapWaitingForSaveAndSetEvent(string id, AutoResetEvent resetEventMapSaving)
        {
            lock (_countingWaitingMapsLock)
            {
                int numberWaiting;
                if (_mapsWaitingForEvent.TryGetValue(id, out numberWaiting))
                {
                    if (numberWaiting == 1 || numberWaiting < 1)
                    {
                        // TryRemove writes the stored event into the parameter, so the event
                        // disposed next is the one that was in the dictionary.
                        _mapsSaving.TryRemove(id, out resetEventMapSaving);
                        _mapsWaitingForEvent.TryRemove(id, out numberWaiting);
                        resetEventMapSaving.Dispose();
                    }
                    else if (numberWaiting > 1)
                    {
                        int numberWaitingMinus1 = numberWaiting - 1;
                        _mapsWaitingForEvent.TryUpdate(id, numberWaitingMinus1, numberWaiting);
                        // An AutoResetEvent lets one waiting thread through per Set and then
                        // resets, so waiters on the same map resume one at a time.
                        resetEventMapSaving.Set();
                    }
                }
                else
                {
                    // No count is tracked for this ID, so the event is only signaled and no
                    // dictionary entry is removed.
                    resetEventMapSaving.Set();
                }
            }
        }
    }
}
