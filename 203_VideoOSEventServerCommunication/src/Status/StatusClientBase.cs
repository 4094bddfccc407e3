using System;
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;
using System.Threading;
using VideoOS.EventServer.Communication.Status.Client;
using VideoOS.Platform;
using VideoOS.Platform.Login;

namespace VideoOS.EventServer.Communication.Status
{
    /// <summary>
    /// The abstract base class for all status communication client classes.
    /// </summary>
    public abstract class StatusClient : AbstractClient
    {

        // Exception handler
        private FaultExceptionHandler _faultExceptionHandler;

        // Get status handler
        private GetStatusHandler _getStatusHandler;

        // Get status translated handler
        private GetStatusTranslatedHandler _getStatusTranslatedHandler;

        // Get status for all objects of type handler
        private GetStatusForAllObjectsOfTypeHandler _getStatusForAllObjectsOfTypeHandler;

        // Get status details handler
        private GetStatusDetailsHandler _getStatusDetailsHandler;

        // Set visualization handler
        private SetVisualizationHandler _setVisualizationHandler;

        // Get visualization handler
        private GetVisualizationHandler _getVisualizationHandler;

        // Get visualization changes handler
        private GetVisualizationChangesHandler _getVisualizationChangesHandler;

        /// <summary>
        /// Gets the server id.
        /// </summary>
        /// <value>
        /// The server id.
        /// </value>
        protected ServerId ServerId { get; private set; }

        // ---------------------------------------------------------------------
        /// <summary>
        /// Initializes a new instance of the StatusClient class.
        /// </summary>
        /// <param name="serverId">
        /// The server id.
        /// </param>
        /// <param name="eventServerAddress">
        /// The event server address.
        /// </param>
        /// <param name="eventServerVersion">
        /// The event server version.
        /// </param>
        /// <param name="uri">
        /// The endpoint URI.
        /// </param>
        [SuppressMessage("Microsoft.Design", "CA1054:UriParametersShouldNotBeStrings", MessageId = "3#")]
        protected StatusClient(ServerId serverId, string eventServerAddress, int eventServerVersion, string uri) : base(eventServerAddress, eventServerVersion, uri)
        {
            ServerId = serverId;
        }

        /// <summary>
        /// Abstract method that is called when we have a RequestObject in the queue
        /// (i.e. time to make a service call).
        /// </summary>
        /// <param name="requestObject">Request object.</param>
        protected override void HandleRequestObject(RequestObject requestObject)
        {
            // Each request type maps to one synchronous call followed by its matching Fire method,
            // so the event carries the same RequestId the caller passed to the Begin method.
            // Adding a request class without a branch here makes it fall through to the
            // ArgumentException below.
            if (requestObject is GetStatusRequestObject)
            {
                GetStatusRequestObject data = requestObject as GetStatusRequestObject;
                // The synchronous call runs on the thread draining the queue; an exception thrown
                // here leaves this method before the Fire call, so no result event is raised for
                // that request.
                MapObjectState[] states = GetStatus(data.Id);
                FireGetStatus(data.RequestId, states);
            }
            else if (requestObject is GetStatusTranslatedRequestObject)
            {
                GetStatusTranslatedRequestObject data = requestObject as GetStatusTranslatedRequestObject;
                MapObjectState[] states = GetStatusTranslated(data.Id, data.Language);
                FireGetStatusTranslated(data.RequestId, states);
            }
            else if (requestObject is GetStatusForAllObjectsOfTypeRequestObject)
            {
                GetStatusForAllObjectsOfTypeRequestObject data = requestObject as GetStatusForAllObjectsOfTypeRequestObject;
                // MaxLevels is passed through unchanged; no range is checked on this side.
                MapObjectStateTreeNode[] states = GetStatusForAllObjectsOfType(data.Id, data.Type, data.RelationType, data.MaxLevels);
                FireGetStatusForAllObjectsOfType(data.RequestId, states);
            }
            else if (requestObject is GetStatusDetailsRequestObject)
            {
                GetStatusDetailsRequestObject data = requestObject as GetStatusDetailsRequestObject;
                string details = GetStatusDetails(data.Id, data.Type, data.Language);
                FireGetStatusDetails(data.RequestId, details);
            }
            else if (requestObject is SetVisualizationRequestObject)
            {
                SetVisualizationRequestObject data = requestObject as SetVisualizationRequestObject;
                // The returned time is the moment of the change, and can serve as the timestamp
                // for a later GetVisualizationChanges request.
                DateTime time = SetVisualization(data.VisualizationState);
                FireSetVisualization(data.RequestId, time);
            }
            else if (requestObject is GetVisualizationRequestObject)
            {
                GetVisualizationRequestObject data = requestObject as GetVisualizationRequestObject;
                VisualizationState state = GetVisualization();
                FireGetVisualization(data.RequestId, state);
            }
            else if (requestObject is GetVisualizationChangesRequestObject)
            {
                GetVisualizationChangesRequestObject data = requestObject as GetVisualizationChangesRequestObject;
                // This call waits until a change after Timestamp or until Timeout, so it holds up
                // every request queued behind it for up to that long.
                VisualizationState state = GetVisualizationChanges(data.Timestamp, data.Timeout);
                FireGetVisualizationChanges(data.RequestId, state);
            }
            else
                throw new ArgumentException("Unknown request object");
        }

        // ---------------------------------------------------------------------
        #region Event methods and delegates

        // Exception event
        /// <summary>
        /// This event occurs when a connection or communication message error is detected.
        /// </summary>
        public event FaultExceptionHandler FaultExceptionEvent
        {
            // Subscription swaps the delegate field lock-free: Combine builds a new invocation
            // list and CompareExchange stores it only if no other thread changed the field
            // meanwhile, otherwise the loop retries with the fresh value. A plain += could lose a
            // concurrent subscription.
            add {
                FaultExceptionHandler initialHandler;
                FaultExceptionHandler newHandler;
                do
                {
                    // Delegates are immutable, so a snapshot read here stays valid even if another
                    // thread replaces the field during Combine.
                    initialHandler = _faultExceptionHandler;
                    newHandler = (FaultExceptionHandler)Delegate.Combine(initialHandler, value);
                } while (Interlocked.CompareExchange(ref _faultExceptionHandler, newHandler, initialHandler) != initialHandler);
            }
            // Removal uses the same retry loop. Delegate.Remove returns null once the last handler
            // is gone, which the null check in the Fire method relies on.
            remove {
                FaultExceptionHandler initialHandler;
                FaultExceptionHandler newHandler;
                do
                {
                    initialHandler = _faultExceptionHandler;
                    newHandler = (FaultExceptionHandler)Delegate.Remove(initialHandler, value);
                } while (Interlocked.CompareExchange(ref _faultExceptionHandler, newHandler, initialHandler) != initialHandler);
            }
        }

        /// <summary>
        /// The delegate for the FaultException event.
        /// </summary>
        /// <param name="exception">The exception render for the FaultException.</param>
        /// <param name="requestId">The request id associated with the request that gave the exception.</param>
        public delegate void FaultExceptionHandler(Exception exception, int requestId);

        /// <summary>
        /// Fires the exception event.
        /// </summary>
        /// <param name="exception">Exception.</param>
        /// <param name="requestId">Request id.</param>
        protected override void FireFaultException(Exception exception, int requestId)
        {
            // The field is read twice, for the test and again for the call, so a handler removed
            // on another thread between the two reads can leave a null delegate to invoke. Copying
            // the field into a local first would close that gap.
            if (_faultExceptionHandler != null)
                _faultExceptionHandler(exception, requestId);
        }


        /// <summary>
        /// The Get status event
        /// </summary>
        public event GetStatusHandler GetStatusEvent
        {
            // Same compare-and-swap subscription pattern as FaultExceptionEvent; the Begin methods
            // give the same guarantee.
            add
            {
                GetStatusHandler initialHandler;
                GetStatusHandler newHandler;
                do
                {
                    initialHandler = _getStatusHandler;
                    newHandler = (GetStatusHandler)Delegate.Combine(initialHandler, value);
                } while (Interlocked.CompareExchange(ref _getStatusHandler, newHandler, initialHandler) != initialHandler);
            }
            remove
            {
                GetStatusHandler initialHandler;
                GetStatusHandler newHandler;
                do
                {
                    initialHandler = _getStatusHandler;
                    newHandler = (GetStatusHandler)Delegate.Remove(initialHandler, value);
                } while (Interlocked.CompareExchange(ref _getStatusHandler, newHandler, initialHandler) != initialHandler);
            }
        }

        /// <summary>
        /// Event delegate
        /// </summary>
        /// <param name="requestId">The request ID.</param>
        /// <param name="states">Status for the objects.</param>
        public delegate void GetStatusHandler(int requestId, MapObjectState[] states);

        /// <summary>
        /// Fires the get status event.
        /// </summary>
        /// <param name="requestId">Request id.</param>
        /// <param name="states">States.</param>
        private void FireGetStatus(int requestId, MapObjectState[] states)
        {
            // A null field means no subscriber; the result is then dropped without error.
            if (_getStatusHandler != null)
                _getStatusHandler(requestId, states);
        }

        /// <summary>
        /// Performs a call to the GetStatus method, via the event server.
        /// </summary>
        /// <param name="requestId">The request ID.</param>
        /// <param name="id">The view ID.</param>
        public void BeginGetStatus(int requestId, string id)
        {
            // Returns as soon as the request is queued; the result arrives later through
            // GetStatusEvent. A failure is reported via FaultExceptionEvent with the same
            // requestId, so callers should match responses on requestId.
            Enqueue(new GetStatusRequestObject(requestId, id));
        }


        /// <summary>
        /// The Get status translated event
        /// </summary>
        public event GetStatusTranslatedHandler GetStatusTranslatedEvent
        {
            // Same lock-free add and remove as the other events.
            add
            {
                GetStatusTranslatedHandler initialHandler;
                GetStatusTranslatedHandler newHandler;
                do
                {
                    initialHandler = _getStatusTranslatedHandler;
                    newHandler = (GetStatusTranslatedHandler)Delegate.Combine(initialHandler, value);
                } while (Interlocked.CompareExchange(ref _getStatusTranslatedHandler, newHandler, initialHandler) != initialHandler);
            }
            remove
            {
                GetStatusTranslatedHandler initialHandler;
                GetStatusTranslatedHandler newHandler;
                do
                {
                    initialHandler = _getStatusTranslatedHandler;
                    newHandler = (GetStatusTranslatedHandler)Delegate.Remove(initialHandler, value);
                } while (Interlocked.CompareExchange(ref _getStatusTranslatedHandler, newHandler, initialHandler) != initialHandler);
            }
        }

        /// <summary>
        /// Event delegate
        /// </summary>
        /// <param name="requestId">The request ID.</param>
        /// <param name="states">Status for the objects.</param>
        public delegate void GetStatusTranslatedHandler(int requestId, MapObjectState[] states);

        /// <summary>
        /// Fires the get status translated event.
        /// </summary>
        /// <param name="requestId">Request id.</param>
        /// <param name="states">States.</param>
        private void FireGetStatusTranslated(int requestId, MapObjectState[] states)
        {
            if (_getStatusTranslatedHandler != null)
                _getStatusTranslatedHandler(requestId, states);
        }

        /// <summary>
        /// Performs a call to the GetStatusTranslated method, via the event server.
        /// </summary>
        /// <param name="requestId">The request ID.</param>
        /// <param name="id">The view ID.</param>
        /// <param name="language">The language.</param>
        public void BeginGetStatusTranslated(int requestId, string id, string language)
        {
            // The result is reported through GetStatusTranslatedEvent under this requestId.
            Enqueue(new GetStatusTranslatedRequestObject(requestId, id, language));
        }


        /// <summary>
        /// The Get status for all objects of type event
        /// </summary>
        public event GetStatusForAllObjectsOfTypeHandler GetStatusForAllObjectsOfTypeEvent
        {
            // Same lock-free add and remove as the other events.
            add
            {
                GetStatusForAllObjectsOfTypeHandler initialHandler;
                GetStatusForAllObjectsOfTypeHandler newHandler;
                do
                {
                    initialHandler = _getStatusForAllObjectsOfTypeHandler;
                    newHandler = (GetStatusForAllObjectsOfTypeHandler)Delegate.Combine(initialHandler, value);
                } while (Interlocked.CompareExchange(ref _getStatusForAllObjectsOfTypeHandler, newHandler, initialHandler) != initialHandler);
            }
            remove
            {
                GetStatusForAllObjectsOfTypeHandler initialHandler;
                GetStatusForAllObjectsOfTypeHandler newHandler;
                do
                {
                    initialHandler = _getStatusForAllObjectsOfTypeHandler;
                    newHandler = (GetStatusForAllObjectsOfTypeHandler)Delegate.Remove(initialHandler, value);
                } while (Interlocked.CompareExchange(ref _getStatusForAllObjectsOfTypeHandler, newHandler, initialHandler) != initialHandler);
            }
        }

        /// <summary>
        /// Event delegate
        /// </summary>
        /// <param name="requestId">The request ID.</param>
        /// <param name="states">Status for the objects.</param>
        public delegate void GetStatusForAllObjectsOfTypeHandler(int requestId, MapObjectStateTreeNode[] states);

        /// <summary>
        /// Fires the get status for all objects of type event.
        /// </summary>
        /// <param name="requestId">Request id.</param>
        /// <param name="states">States.</param>
        private void FireGetStatusForAllObjectsOfType(int requestId, MapObjectStateTreeNode[] states)
        {
            if (_getStatusForAllObjectsOfTypeHandler != null)
                _getStatusForAllObjectsOfTypeHandler(requestId, states);
        }

        /// <summary>
        /// Performs a call to the GetStatusForAllObjectsOfType method, via the event server.
        /// </summary>
        /// <param name="requestId">The request ID.</param>
        /// <param name="id">The object ID.</param>
        /// <param name="type">The object type, eg map, view, camera or server.</param>
        /// <param name="relationType">The relation type, eg for a map the relations child-map, parent-map, camera and sibling-map.</param>
        /// <param name="maxLevels">The maximum number of levels to return.</param>
        public void BeginGetStatusForAllObjectsOfType(int requestId, string id, Guid type, Guid relationType, int maxLevels)
        {
            // The result is a tree of MapObjectStateTreeNode, reported through
            // GetStatusForAllObjectsOfTypeEvent.
            Enqueue(new GetStatusForAllObjectsOfTypeRequestObject(requestId, id, type, relationType, maxLevels));
        }


        /// <summary>
        /// The Get status details event
        /// </summary>
        public event GetStatusDetailsHandler GetStatusDetailsEvent
        {
            // Same lock-free add and remove as the other events.
            add
            {
                GetStatusDetailsHandler initialHandler;
                GetStatusDetailsHandler newHandler;
                do
                {
                    initialHandler = _getStatusDetailsHandler;
                    newHandler = (GetStatusDetailsHandler)Delegate.Combine(initialHandler, value);
                } while (Interlocked.CompareExchange(ref _getStatusDetailsHandler, newHandler, initialHandler) != initialHandler);
            }
            remove
            {
                GetStatusDetailsHandler initialHandler;
                GetStatusDetailsHandler newHandler;
                do
                {
                    initialHandler = _getStatusDetailsHandler;
                    newHandler = (GetStatusDetailsHandler)Delegate.Remove(initialHandler, value);
                } while (Interlocked.CompareExchange(ref _getStatusDetailsHandler, newHandler, initialHandler) != initialHandler);
            }
        }

        /// <summary>
        /// Event delegate
        /// </summary>
        /// <param name="requestId">The request ID.</param>
        /// <param name="details">Status details for the object.</param>
        public delegate void GetStatusDetailsHandler(int requestId, string details);

        /// <summary>
        /// Fires the get status details event.
        /// </summary>
        /// <param name="requestId">Request id.</param>
        /// <param name="details">Details.</param>
        private void FireGetStatusDetails(int requestId, string details)
        {
            if (_getStatusDetailsHandler != null)
                _getStatusDetailsHandler(requestId, details);
        }

        /// <summary>
        /// Performs a call to the GetStatusDetails method, via the event server.
        /// </summary>
        /// <param name="requestId">The request ID.</param>
        /// <param name="id">The object ID.</param>
        /// <param name="type">The object type, eg map, view, camera or server.</param>
        /// <param name="language">The language.</param>
        public void BeginGetStatusDetails(int requestId, string id, Guid type, string language)
        {
            // The details are returned as a single string through GetStatusDetailsEvent.
            Enqueue(new GetStatusDetailsRequestObject(requestId, id, type, language));
        }


        /// <summary>
        /// The Set visualization event
        /// </summary>
        public event SetVisualizationHandler SetVisualizationEvent
        {
            // Same lock-free add and remove as the other events.
            add
            {
                SetVisualizationHandler initialHandler;
                SetVisualizationHandler newHandler;
                do
                {
                    initialHandler = _setVisualizationHandler;
                    newHandler = (SetVisualizationHandler)Delegate.Combine(initialHandler, value);
                } while (Interlocked.CompareExchange(ref _setVisualizationHandler, newHandler, initialHandler) != initialHandler);
            }
            remove
            {
                SetVisualizationHandler initialHandler;
                SetVisualizationHandler newHandler;
                do
                {
                    initialHandler = _setVisualizationHandler;
                    newHandler = (SetVisualizationHandler)Delegate.Remove(initialHandler, value);
                } while (Interlocked.CompareExchange(ref _setVisualizationHandler, newHandler, initialHandler) != initialHandler);
            }
        }

        /// <summary>
        /// Event delegate
        /// </summary>
        /// <param name="requestId">The request ID.</param>
        /// <param name="time">The time of the change.</param>
        public delegate void SetVisualizationHandler(int requestId, DateTime time);

        /// <summary>
        /// Fires the set visualization event.
        /// </summary>
        /// <param name="requestId">Request id.</param>
        /// <param name="time">Time.</param>
        private void FireSetVisualization(int requestId, DateTime time)
        {
            if (_setVisualizationHandler != null)
                _setVisualizationHandler(requestId, time);
        }

        /// <summary>
        /// Performs a call to the SetVisualization method, via the event server.
        /// </summary>
        /// <param name="requestId">The request ID.</param>
        /// <param name="visualizationState">The visualization state.</param>
        public void BeginSetVisualization(int requestId, VisualizationState visualizationState)
        {
            // The request keeps a reference to visualizationState, not a copy, so changes made to
            // it before the queue is drained are sent as they stand.
            Enqueue(new SetVisualizationRequestObject(requestId, visualizationState));
        }


        /// <summary>
        /// The Get visualization event
        /// </summary>
        public event GetVisualizationHandler GetVisualizationEvent
        {
            // Same lock-free add and remove as the other events.
            add
            {
                GetVisualizationHandler initialHandler;
                GetVisualizationHandler newHandler;
                do
                {
                    initialHandler = _getVisualizationHandler;
                    newHandler = (GetVisualizationHandler)Delegate.Combine(initialHandler, value);
                } while (Interlocked.CompareExchange(ref _getVisualizationHandler, newHandler, initialHandler) != initialHandler);
            }
            remove
            {
                GetVisualizationHandler initialHandler;
                GetVisualizationHandler newHandler;
                do
                {
                    initialHandler = _getVisualizationHandler;
                    newHandler = (GetVisualizationHandler)Delegate.Remove(initialHandler, value);
                } while (Interlocked.CompareExchange(ref _getVisualizationHandler, newHandler, initialHandler) != initialHandler);
            }
        }

        /// <summary>
        /// Event delegate
        /// </summary>
        /// <param name="requestId">The request ID.</param>
        /// <param name="state">Status for the objects.</param>
        public delegate void GetVisualizationHandler(int requestId, VisualizationState state);

        /// <summary>
        /// Fires the get visualization event.
        /// </summary>
        /// <param name="requestId">Request id.</param>
        /// <param name="state">State.</param>
        private void FireGetVisualization(int requestId, VisualizationState state)
        {
            if (_getVisualizationHandler != null)
                _getVisualizationHandler(requestId, state);
        }

        /// <summary>
        /// Performs a call to the GetVisualization method, via the event server.
        /// </summary>
        /// <param name="requestId">The request ID.</param>
        public void BeginGetVisualization(int requestId)
        {
            // Carries only the request id, since the server call takes no arguments.
            Enqueue(new GetVisualizationRequestObject(requestId));
        }


        /// <summary>
        /// The Get visualization changes event
        /// </summary>
        public event GetVisualizationChangesHandler GetVisualizationChangesEvent
        {
            // Same lock-free add and remove as the other events.
            add
            {
                GetVisualizationChangesHandler initialHandler;
                GetVisualizationChangesHandler newHandler;
                do
                {
                    initialHandler = _getVisualizationChangesHandler;
                    newHandler = (GetVisualizationChangesHandler)Delegate.Combine(initialHandler, value);
                } while (Interlocked.CompareExchange(ref _getVisualizationChangesHandler, newHandler, initialHandler) != initialHandler);
            }
            remove
            {
                GetVisualizationChangesHandler initialHandler;
                GetVisualizationChangesHandler newHandler;
                do
                {
                    initialHandler = _getVisualizationChangesHandler;
                    newHandler = (GetVisualizationChangesHandler)Delegate.Remove(initialHandler, value);
                } while (Interlocked.CompareExchange(ref _getVisualizationChangesHandler, newHandler, initialHandler) != initialHandler);
            }
        }

        /// <summary>
        /// Event delegate
        /// </summary>
        /// <param name="requestId">The request ID.</param>
        /// <param name="state">Status for the objects.</param>
        public delegate void GetVisualizationChangesHandler(int requestId, VisualizationState state);

        /// <summary>
        /// Fires the get visualization changes event.
        /// </summary>
        /// <param name="requestId">Request id.</param>
        /// <param name="state">State.</param>
        private void FireGetVisualizationChanges(int requestId, VisualizationState state)
        {
            if (_getVisualizationChangesHandler != null)
                _getVisualizationChangesHandler(requestId, state);
        }

        /// <summary>
        /// Performs a call to the GetVisualizationChanges method, via the event server.
        /// </summary>
        /// <param name="requestId">The request ID.</param>
        /// <param name="timestamp">The time.</param>
        /// <param name="timeout">The timeout, use -1 for default (30 sec).</param>
        public void BeginGetVisualizationChanges(int requestId, DateTime timestamp, int timeout)
        {
            // With timeout -1 the server default of 30 seconds applies, per the parameter docs. A
            // long wait here delays the other queued requests on this client.
            Enqueue(new GetVisualizationChangesRequestObject(requestId, timestamp, timeout));
        }

        #endregion

        // ---------------------------------------------------------------------
        #region Public methods

        /// <summary>
        /// Synchronously gets the status.
        /// </summary>
        /// <param name="id">The object ID.</param>
        /// <returns>The result of the call as an array of object states.</returns>
        public abstract MapObjectState[] GetStatus(string id);

        /// <summary>
        /// Synchronously gets the status.
        /// </summary>
        /// <param name="id">The object ID.</param>
        /// <param name="language">The language.</param>
        /// <returns>The result of the call as an array of object states.</returns>
        public abstract MapObjectState[] GetStatusTranslated(string id, string language);

        /// <summary>
        /// Synchronously gets the status for all objects of type.
        /// </summary>
        /// <param name="id">The object ID.</param>
        /// <param name="type">The object type, eg map, view, camera or server.</param>
        /// <param name="relationType">The relation type, eg for a map the relations child-map, parent-map, camera and sibling-map.</param>
        /// <param name="maxLevels">The maximum number of levels to return.</param>
        /// <returns>The result of the call, a tree with object states.</returns>
        public abstract MapObjectStateTreeNode[] GetStatusForAllObjectsOfType(string id, Guid type, Guid relationType, int maxLevels);

        /// <summary>
        /// Synchronously gets the status details.
        /// </summary>
        /// <param name="id">The object ID.</param>
        /// <param name="type">The object type, eg map, view, camera or server.</param>
        /// <param name="language">The language.</param>
        /// <returns>The result of the call as a string.</returns>
        public abstract string GetStatusDetails(string id, Guid type, string language);

        /// <summary>
        /// Synchronously sets the visualization state.
        /// </summary>
        /// <param name="visualizationState">The visualization state.</param>
        /// <returns>The result of the call is the time.</returns>
        public abstract DateTime SetVisualization(VisualizationState visualizationState);

        /// <summary>
        /// Synchronously gets the visualization state.
        /// </summary>
        /// <returns>The result of the call is the visualization state.</returns>
        public abstract VisualizationState GetVisualization();

        /// <summary>
        /// Synchronously gets the visualization state changes.
        /// </summary>
        /// <param name="timestamp">The time.</param>
        /// <param name="timeout">The timeout, use -1 for default (30 sec).</param>
        /// <returns>The result of the call is the visualization state at some point between
        /// the request time and the returned time.</returns>
        public abstract VisualizationState GetVisualizationChanges(DateTime timestamp, int timeout);

        #endregion
    }

    #region Request classes

    // ---------------------------------------------------------------------
    /// <summary>
    /// Request object for asynchronous calls.
    /// </summary>
    public class GetStatusRequestObject : RequestObject
    {
        /// <summary>
        /// Request objects are immutable after construction: fields are set only in the constructor
        /// and exposed read-only, so a queued request cannot change before it is handled.
        /// </summary>
        private string _id;

        /// <summary>
        /// Gets the id.
        /// </summary>
        /// <value>The id.</value>
        public string Id
        {
            get { return _id; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GetStatusRequestObject"/> class.
        /// </summary>
        /// <param name="requestId">The request id.</param>
        /// <param name="id">The id.</param>
        public GetStatusRequestObject(int requestId, string id) : base (requestId)
        {
            _id = id;
        }
    }

    // ---------------------------------------------------------------------
    /// <summary>
    /// Request object for asynchronous calls.
    /// </summary>
    public class GetStatusTranslatedRequestObject : RequestObject
    {
        private string _id;
        private string _language;

        /// <summary>
        /// Gets the id.
        /// </summary>
        /// <value>The id.</value>
        public string Id
        {
            get { return _id; }
        }

        /// <summary>
        /// Gets the language.
        /// </summary>
        /// <value>The language.</value>
        public string Language
        {
            get { return _language; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GetStatusTranslatedRequestObject"/> class.
        /// </summary>
        /// <param name="requestId">The request id.</param>
        /// <param name="id">The id.</param>
        /// <param name="language">The language.</param>
        public GetStatusTranslatedRequestObject(int requestId, string id, string language) : base (requestId)
        {
            _id = id;
            _language = language;
        }
    }

    // ---------------------------------------------------------------------
    /// <summary>
    /// Request object for asynchronous calls.
    /// </summary>
    public class GetStatusForAllObjectsOfTypeRequestObject : RequestObject
    {
        private string _id;
        private Guid _type;
        private Guid _relationType;
        /// <summary>
        /// No range is checked for maxLevels here.
        /// </summary>
        private int _maxLevels;

        /// <summary>
        /// Gets the id.
        /// </summary>
        /// <value>The id.</value>
        public string Id
        {
            get { return _id; }
        }

        /// <summary>
        /// Gets the type.
        /// </summary>
        /// <value>The type.</value>
        public Guid Type
        {
            get { return _type; }
        }

        /// <summary>
        /// Gets the type of the relation.
        /// </summary>
        /// <value>The type of the relation.</value>
        public Guid RelationType
        {
            get { return _relationType; }
        }

        /// <summary>
        /// Gets the max levels.
        /// </summary>
        /// <value>The max levels.</value>
        public int MaxLevels
        {
            get { return _maxLevels; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GetStatusForAllObjectsOfTypeRequestObject"/> class.
        /// </summary>
        /// <param name="requestId">The request id.</param>
        /// <param name="id">The id.</param>
        /// <param name="type">The type.</param>
        /// <param name="relationType">Type of the relation.</param>
        /// <param name="maxLevels">The max levels.</param>
        public GetStatusForAllObjectsOfTypeRequestObject(int requestId, string id, Guid type, Guid relationType, int maxLevels) : base (requestId)
        {
            _id = id;
            _type = type;
            _relationType = relationType;
            _maxLevels = maxLevels;
        }
    }

    // ---------------------------------------------------------------------
    /// <summary>
    /// Request object for asynchronous calls.
    /// </summary>
    public class GetStatusDetailsRequestObject : RequestObject
    {
        private string _id;
        private Guid _type;
        private string _language;

        /// <summary>
        /// Gets the id.
        /// </summary>
        /// <value>The id.</value>
        public string Id
        {
            get { return _id; }
        }

        /// <summary>
        /// Gets the type.
        /// </summary>
        /// <value>The type.</value>
        public Guid Type
        {
            get { return _type; }
        }

        /// <summary>
        /// Gets the language.
        /// </summary>
        /// <value>The language.</value>
        public string Language
        {
            get { return _language; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GetStatusDetailsRequestObject"/> class.
        /// </summary>
        /// <param name="requestId">The request id.</param>
        /// <param name="id">The id.</param>
        /// <param name="type">The type.</param>
        /// <param name="language">The language.</param>
        public GetStatusDetailsRequestObject(int requestId, string id, Guid type, string language) : base (requestId)
        {
            _id = id;
            _type = type;
            _language = language;
        }
    }

    // ---------------------------------------------------------------------
    /// <summary>
    /// Request object for asynchronous calls.
    /// </summary>
    public class SetVisualizationRequestObject : RequestObject
    {
        private VisualizationState _visualizationState;

        /// <summary>
        /// Gets the visualization state.
        /// </summary>
        /// <value>The visualization state.</value>
        public VisualizationState VisualizationState
        {
            get { return _visualizationState; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SetVisualizationRequestObject"/> class.
        /// </summary>
        /// <param name="requestId">The request id.</param>
        /// <param name="visualizationState">The visualization state.</param>
        public SetVisualizationRequestObject(int requestId, VisualizationState visualizationState) : base (requestId)
        {
            _visualizationState = visualizationState;
        }
    }

    // ---------------------------------------------------------------------
    /// <summary>
    /// Request object for asynchronous calls.
    /// </summary>
    public class GetVisualizationRequestObject : RequestObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GetVisualizationRequestObject"/> class.
        /// </summary>
        /// <param name="requestId">The request id.</param>
        public GetVisualizationRequestObject(int requestId) : base (requestId) { }
    }

    // ---------------------------------------------------------------------
    /// <summary>
    /// Request object for asynchronous calls.
    /// </summary>
    public class GetVisualizationChangesRequestObject : RequestObject
    {
        private DateTime _timestamp;
        /// <summary>
        /// Stored as given, including -1 meaning the default.
        /// </summary>
        private int _timeout;

        /// <summary>
        /// Gets the timestamp.
        /// </summary>
        /// <value>The timestamp.</value>
        public DateTime Timestamp
        {
            get { return _timestamp; }
        }

        /// <summary>
        /// Gets the timeout.
        /// </summary>
        /// <value>The timeout.</value>
        public int Timeout
        {
            get { return _timeout; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GetVisualizationChangesRequestObject"/> class.
        /// </summary>
        /// <param name="requestId">The request id.</param>
        /// <param name="timestamp">The timestamp.</param>
        /// <param name="timeout">The timeout.</param>
        public GetVisualizationChangesRequestObject(int requestId, DateTime timestamp, int timeout) : base (requestId) 
        {
            _timestamp = timestamp;
            _timeout = timeout;
        }
    }

    #endregion
}
