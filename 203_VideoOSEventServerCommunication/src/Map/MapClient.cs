/*
 * Gives asynchronous access to map operations through request objects and events. Each public
 * Begin method wraps its arguments and a caller-chosen request id in a request object and passes
 * it to the inherited Enqueue. HandleRequestObject takes such an object, finds the branch for its
 * type, and calls the matching abstract operation, which a subclass implements. It then raises the
 * matching event with the same request id and the operation's result. Subscribers match results to
 * calls by request id alone. Fault reporting goes through FireFaultException, which the base class
 * overrides and calls.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using VideoOS.Platform;
using VideoOS.EventServer.Communication.Map.Client;

namespace VideoOS.EventServer.Communication.Map
{
    /// <summary>
    /// This class is a client for accessing the map service on the event server.
    /// </summary>
    public abstract class MapClient : AbstractClient
    {
        /// <summary>
        /// Handlers receive the exception and the id of the request it belongs to, so a subscriber
        /// can tie a failure to the Begin call that started it.
        /// </summary>
        public delegate void FaultExceptionHandler(Exception exception, int requestId);
        public event FaultExceptionHandler FaultExceptionEvent;
        /// <summary>
        /// The event is raised only when at least one handler is attached. With no subscribers the
        /// exception is not reported anywhere from this method and is not rethrown.
        /// </summary>
        protected override void FireFaultException(Exception exception, int requestId)
        {
            if (FaultExceptionEvent != null)
            {
                FaultExceptionEvent(exception, requestId);
            }
        }

        /// <summary>
        /// Each abstract operation runs synchronously and returns its result directly.
        /// HandleRequestObject calls it with the fields of the request object, and the value it
        /// returns becomes the argument of the matching event. An exception thrown here leaves
        /// HandleRequestObject before any event is raised.
        /// </summary>
        public abstract VisualElement CreateObject(VisualElement visualElement);
        public abstract VisualElement[] CreateObjects(VisualElement[] visualElements);
        /// <summary>
        /// The force flag and the returned DateTime pass through this class without being read. The
        /// time goes unchanged to UpdateObjectEvent.
        /// </summary>
        public abstract DateTime UpdateObject(VisualElement visualElement, bool force);
        public abstract DateTime[] UpdateObjects(VisualElement[] visualElements, bool force);
        /// <summary>
        /// The three single-field updates take the element id, its visualOwnerId, a timestamp and
        /// force. Each returns a DateTime that is forwarded unchanged to UpdateNameEvent,
        /// UpdateBoundsEvent or UpdateDisplayXMLEvent.
        /// </summary>
        public abstract DateTime UpdateName(string id, string visualOwnerId, string name, DateTime timestamp, bool force);
        public abstract DateTime UpdateBounds(string id, string visualOwnerId, Bounds bounds, DateTime timestamp, bool force);
        public abstract DateTime UpdateDisplayXML(string id, string visualOwnerId, string displayXml, DateTime timestamp, bool force);
        public abstract VisualElement GetObject(string id, string visualOwnerId);
        /// <summary>
        /// maxLevels and includeRoot reach the implementation exactly as given to
        /// BeginGetAllObjectsOfType. No range check is made on maxLevels in this class.
        /// </summary>
        public abstract TypeForTree[] GetAllObjectsOfType(Guid type, Guid relationType, string id, int maxLevels, bool includeRoot);
        public abstract VisualElement[] GetAllObjectsOnVisualElement(string id);
        public abstract SimpleVisualElement[] GetAllObjectsContaining(Guid type, string[] ids);
        public abstract VisualElement[] GetObjectsWithinGPSArea(Bounds area);
        public abstract TypeID[] GetAllObjectIDsOnVisualElement(string id);
        /// <summary>
        /// A single-element delete still returns an array, and DeleteObjectEvent receives that
        /// array as is.
        /// </summary>
        public abstract VisualElement[] DeleteObject(VisualElement visualElement);
        public abstract VisualElement[] DeleteObjects(VisualElement[] elementsToDelete);
        /// <summary>
        /// Returns nothing, so DeleteObjectAndChildObjectsEvent can only signal that the call
        /// finished for a request id.
        /// </summary>
        public abstract void DeleteObjectAndChildObjects(string id, string visualOwnerId, bool recursive);
        public abstract MapPlugIn[] GetPlugIns();
        public abstract MapPlugIn[] GetPluginsExtended(Guid[] kinds, string language);
        public abstract MapPlugInItems GetPlugInItems();
        public abstract MapPlugInItems GetPluginItemsExtended(Guid[] kinds, string language);
        /// <summary>
        /// The change queries take a timestamp and an int timeout. This class forwards both
        /// unchanged and does not enforce the timeout itself.
        /// </summary>
        public abstract MapPlugInItems GetPlugInItemChanges(DateTime timestamp, int timeout);
        public abstract MapPlugInItems GetPluginItemChangesExtended(DateTime timestamp, int timeout, Guid[] kinds, string language);
        /// <summary>
        /// Returns nothing, so ActivatePlugInActionEvent carries only the request id.
        /// </summary>
        public abstract void ActivatePlugInAction(Guid typeId, string itemId, string actionId);
        /// <summary>
        /// The returned bytes go to GetIconDataEvent as returned, including a null or empty array.
        /// </summary>
        public abstract byte[] GetIconData(Guid type, Guid iconId);
        public abstract TypeChanged GetTypeChanged(Guid[] types, DateTime timeStamp, int timeout);
        public abstract VisualElementChange[] GetVisualElementChanges(bool includeSubElementChanges, bool ignoreCleanup, string id, DateTime timestamp, int timeout);

        /// <summary>
        /// The ServerId this service is running on.
        /// </summary>
        protected ServerId ServerId
        {
            // The setter is private, so only the constructor assigns the value. It stays fixed for
            // the life of the instance and subclasses can only read it.
            get; private set;
        }

        /// <summary>
        /// Initializes a new instance of the MapClient class.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1054:UriParametersShouldNotBeStrings", MessageId = "3#")]
        protected MapClient(ServerId serverId, string eventServerAddress, int eventServerVersion, string uri)
            : base(eventServerAddress, eventServerVersion, uri)
        {
            // Stored after the base constructor has run. The base constructor gets the address,
            // version and uri, but never the server id.
            ServerId = serverId;
        }

        /// <summary>
        /// Dispatches one request object with a chain of type tests. Every branch follows the same
        /// three steps: cast the object, call the matching abstract operation with its fields, and
        /// raise the matching event with its RequestId. It then returns, so at most one branch runs
        /// per call. Events fire on the thread that calls this method, and only after the operation
        /// has returned.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        [SuppressMessage("Microsoft.Performance", "CA1809:AvoidExcessiveLocals")]
        protected override void HandleRequestObject(RequestObject requestObject)
        {
            // The `is` test is false for null, so a null request falls through every branch to the
            // ArgumentException at the end. Because `is` also matches derived types, the first
            // branch whose type fits wins if one request type inherits from another.
            if (requestObject is CreateObjectRequestObject)
            {
                // The `as` cast cannot yield null here because the `is` test above has just
                // succeeded for the same object.
                CreateObjectRequestObject parsedRequestObject = requestObject as CreateObjectRequestObject;
                VisualElement visualElement = CreateObject(parsedRequestObject.VisualElement);
                // If CreateObject throws, this line is never reached and CreateObjectEvent is not
                // raised for this request id.
                FireCreateObject(parsedRequestObject.RequestId, visualElement);

                return;
            }

            if (requestObject is CreateObjectsRequestObject)
            {
                CreateObjectsRequestObject parsedRequestObject = requestObject as CreateObjectsRequestObject;
                // The whole batch is handled in one call, and its result array is reported in a
                // single CreateObjectsEvent rather than one event per element.
                VisualElement[] visualElements = CreateObjects(parsedRequestObject.VisualElements);
                FireCreateObjects(parsedRequestObject.RequestId, visualElements);

                return;
            }

            if (requestObject is UpdateObjectRequestObject)
            {
                UpdateObjectRequestObject parsedRequestObject = requestObject as UpdateObjectRequestObject;
                // The request's RequestId is carried through untouched. For example, a request
                // made with id 7 produces UpdateObjectEvent(7, time), where time is whatever
                // UpdateObject returned.
                DateTime time = UpdateObject(parsedRequestObject.VisualElement, parsedRequestObject.Force);
                FireUpdateObject(parsedRequestObject.RequestId, time);

                return;
            }

            if (requestObject is UpdateObjectsRequestObject)
            {
                UpdateObjectsRequestObject parsedRequestObject = requestObject as UpdateObjectsRequestObject;
                // One UpdateObjectsEvent carries the full times array for the batch. How the times
                // line up with the elements is left to the implementation.
                DateTime[] times = UpdateObjects(parsedRequestObject.VisualElements, parsedRequestObject.Force);
                FireUpdateObjects(parsedRequestObject.RequestId, times);

                return;
            }

            if (requestObject is UpdateNameRequestObject)
            {
                UpdateNameRequestObject parsedRequestObject = requestObject as UpdateNameRequestObject;
                // Arguments are read from the request in the order of the UpdateName signature:
                // Id, VisualOwnerId, Name, TimeStamp, Force.
                DateTime time = UpdateName(parsedRequestObject.Id, parsedRequestObject.VisualOwnerId, parsedRequestObject.Name, parsedRequestObject.TimeStamp, parsedRequestObject.Force);
                FireUpdateName(parsedRequestObject.RequestId, time);

                return;
            }

            if (requestObject is UpdateBoundsRequestObject)
            {
                UpdateBoundsRequestObject parsedRequestObject = requestObject as UpdateBoundsRequestObject;
                DateTime time = UpdateBounds(parsedRequestObject.Id, parsedRequestObject.VisualOwnerId, parsedRequestObject.Bounds, parsedRequestObject.Timestamp, parsedRequestObject.Force);
                FireUpdateBounds(parsedRequestObject.RequestId, time);

                return;
            }

            if (requestObject is UpdateDisplayXMLRequestObject)
            {
                UpdateDisplayXMLRequestObject parsedRequestObject = requestObject as UpdateDisplayXMLRequestObject;
                DateTime time = UpdateDisplayXML(parsedRequestObject.Id, parsedRequestObject.VisualOwnerId, parsedRequestObject.DisplayXml, parsedRequestObject.Timestamp, parsedRequestObject.Force);
                FireUpdateDisplayXML(parsedRequestObject.RequestId, time);

                return;
            }

            if (requestObject is GetObjectRequestObject)
            {
                GetObjectRequestObject parsedRequestObject = requestObject as GetObjectRequestObject;
                // Whatever GetObject returns, including null, is passed to GetObjectEvent.
                VisualElement visualElement = GetObject(parsedRequestObject.Id, parsedRequestObject.VisualOwnerId);
                FireGetObject(parsedRequestObject.RequestId, visualElement);

                return;
            }

            if (requestObject is GetAllObjectsOfTypeRequestObject)
            {
                GetAllObjectsOfTypeRequestObject parsedRequestObject = requestObject as GetAllObjectsOfTypeRequestObject;
                // All five request fields are forwarded in signature order: type, relation type,
                // id, maxLevels, includeRoot.
                TypeForTree[] typesForTree = GetAllObjectsOfType(parsedRequestObject.Type, parsedRequestObject.RelationType, parsedRequestObject.Id, parsedRequestObject.MaxLevels, parsedRequestObject.IncludeRoot);
                FireGetAllObjectsOfType(parsedRequestObject.RequestId, typesForTree);

                return;
            }

            if (requestObject is GetAllObjectsOnVisualElementRequestObject)
            {
                GetAllObjectsOnVisualElementRequestObject parsedRequestObject = requestObject as GetAllObjectsOnVisualElementRequestObject;
                VisualElement[] visualElements = GetAllObjectsOnVisualElement(parsedRequestObject.Id);
                FireGetAllObjectsOnVisualElement(parsedRequestObject.RequestId, visualElements);

                return;
            }

            if (requestObject is GetAllObjectsContainingRequestObject)
            {
                GetAllObjectsContainingRequestObject parsedRequestObject = requestObject as GetAllObjectsContainingRequestObject;
                // The Type and Ids of the request are passed on together. The resulting
                // SimpleVisualElement array goes to GetAllObjectsContainingEvent.
                SimpleVisualElement[] simpleVisualElements = GetAllObjectsContaining(parsedRequestObject.Type, parsedRequestObject.Ids);
                FireGetAllObjectsContaining(parsedRequestObject.RequestId, simpleVisualElements);

                return;
            }

            if (requestObject is GetObjectsWithinGPSAreaRequestObject)
            {
                GetObjectsWithinGPSAreaRequestObject parsedRequestObject = requestObject as GetObjectsWithinGPSAreaRequestObject;
                // The Area bounds of the request become the single argument of
                // GetObjectsWithinGPSArea.
                VisualElement[] visualElements = GetObjectsWithinGPSArea(parsedRequestObject.Area);
                FireGetObjectsWithinGPSArea(parsedRequestObject.RequestId, visualElements);

                return;
            }

            if (requestObject is GetAllObjectIDsOnVisualElementRequestObject)
            {
                GetAllObjectIDsOnVisualElementRequestObject parsedRequestObject = requestObject as GetAllObjectIDsOnVisualElementRequestObject;
                // Only the element id is used. The TypeID array that comes back is reported to
                // GetAllObjectIDsOnVisualElementEvent.
                TypeID[] typeIds = GetAllObjectIDsOnVisualElement(parsedRequestObject.Id);
                FireGetAllObjectIDsOnVisualElement(parsedRequestObject.RequestId, typeIds);

                return;
            }

            if (requestObject is DeleteObjectRequestObject)
            {
                DeleteObjectRequestObject parsedRequestObject = requestObject as DeleteObjectRequestObject;
                VisualElement[] visualElements = DeleteObject(parsedRequestObject.VisualElement);
                FireDeleteObject(parsedRequestObject.RequestId, visualElements);

                return;
            }

            if (requestObject is DeleteObjectsRequestObject)
            {
                DeleteObjectsRequestObject parsedRequestObject = requestObject as DeleteObjectsRequestObject;
                // The ElementsToDelete property feeds DeleteObjects. The array it returns is
                // reported as DeleteObjectsEvent.
                VisualElement[] visualElements = DeleteObjects(parsedRequestObject.ElementsToDelete);
                FireDeleteObjects(parsedRequestObject.RequestId, visualElements);

                return;
            }

            if (requestObject is DeleteObjectAndChildObjectsRequestObject)
            {
                DeleteObjectAndChildObjectsRequestObject parsedRequestObject = requestObject as DeleteObjectAndChildObjectsRequestObject;
                // There is no result to report, so the event that follows only confirms that this
                // call returned without throwing.
                DeleteObjectAndChildObjects(parsedRequestObject.Id, parsedRequestObject.VisualOwnerId, parsedRequestObject.Recursive);
                FireDeleteObjectAndChildObjects(parsedRequestObject.RequestId);

                return;
            }

            if (requestObject is GetPlugInsRequestObject)
            {
                GetPlugInsRequestObject parsedRequestObject = requestObject as GetPlugInsRequestObject;
                // This request carries no parameters besides its id. The parsed object is used
                // only for RequestId.
                MapPlugIn[] mapPlugins = GetPlugIns();
                FireGetPlugIns(parsedRequestObject.RequestId, mapPlugins);

                return;
            }

            if (requestObject is GetPluginsExtendedRequestObject)
            {
                GetPluginsExtendedRequestObject parsedRequestObject = requestObject as GetPluginsExtendedRequestObject;
                // Kinds and Language are forwarded as given. An empty kinds array is not treated
                // specially in this class.
                MapPlugIn[] mapPlugins = GetPluginsExtended(parsedRequestObject.Kinds, parsedRequestObject.Language);
                FireGetPluginsExtended(parsedRequestObject.RequestId, mapPlugins);

                return;
            }

            if (requestObject is GetPlugInItemsRequestObject)
            {
                GetPlugInItemsRequestObject parsedRequestObject = requestObject as GetPlugInItemsRequestObject;
                // Like the plug-in list request, this request has no parameters besides its id.
                MapPlugInItems mapPluginItems = GetPlugInItems();
                FireGetPlugInItems(parsedRequestObject.RequestId, mapPluginItems);

                return;
            }

            if (requestObject is GetPluginItemsExtendedRequestObject)
            {
                GetPluginItemsExtendedRequestObject parsedRequestObject = requestObject as GetPluginItemsExtendedRequestObject;
                MapPlugInItems mapPluginItems = GetPluginItemsExtended(parsedRequestObject.Kinds, parsedRequestObject.Language);
                FireGetPluginItemsExtended(parsedRequestObject.RequestId, mapPluginItems);

                return;
            }

            if (requestObject is GetPlugInItemChangesRequestObject)
            {
                GetPlugInItemChangesRequestObject parsedRequestObject = requestObject as GetPlugInItemChangesRequestObject;
                // Timestamp and Timeout are taken from the request unchanged. Any waiting the
                // implementation does happens before the event is raised, on this thread.
                MapPlugInItems mapPluginItems = GetPlugInItemChanges(parsedRequestObject.Timestamp, parsedRequestObject.Timeout);
                FireGetPlugInItemChanges(parsedRequestObject.RequestId, mapPluginItems);

                return;
            }

            if (requestObject is GetPluginItemChangesExtendedRequestObject)
            {
                GetPluginItemChangesExtendedRequestObject parsedRequestObject = requestObject as GetPluginItemChangesExtendedRequestObject;
                // This is the extended form of the change query and forwards four fields:
                // Timestamp, Timeout, Kinds and Language.
                MapPlugInItems mapPluginItems = GetPluginItemChangesExtended(parsedRequestObject.Timestamp, parsedRequestObject.Timeout, parsedRequestObject.Kinds, parsedRequestObject.Language);
                FireGetPluginItemChangesExtended(parsedRequestObject.RequestId, mapPluginItems);

                return;
            }

            if (requestObject is ActivatePlugInActionRequestObject)
            {
                ActivatePlugInActionRequestObject parsedRequestObject = requestObject as ActivatePlugInActionRequestObject;
                // The action is performed, and only then is completion signalled by request id. A
                // failure propagates without any event.
                ActivatePlugInAction(parsedRequestObject.TypeId, parsedRequestObject.ItemId, parsedRequestObject.ActionId);
                FireActivatePlugInAction(parsedRequestObject.RequestId);

                return;
            }

            if (requestObject is GetIconDataRequestObject)
            {
                GetIconDataRequestObject parsedRequestObject = requestObject as GetIconDataRequestObject;
                byte[] iconData = GetIconData(parsedRequestObject.Type, parsedRequestObject.IconId);
                FireGetIconData(parsedRequestObject.RequestId, iconData);

                return;
            }

            if (requestObject is GetTypeChangedRequestObject)
            {
                GetTypeChangedRequestObject parsedRequestObject = requestObject as GetTypeChangedRequestObject;
                // Types, Timestamp and Timeout go to GetTypeChanged. The single TypeChanged result
                // is reported.
                TypeChanged typechanged = GetTypeChanged(parsedRequestObject.Types, parsedRequestObject.Timestamp, parsedRequestObject.Timeout);
                FireGetTypeChanged(parsedRequestObject.RequestId, typechanged);

                return;
            }

            if (requestObject is GetVisualElementChangesRequestObject)
            {
                GetVisualElementChangesRequestObject parsedRequestObject = requestObject as GetVisualElementChangesRequestObject;
                // Five fields are mapped in signature order: IncludeSubElementChanges,
                // IgnoreCleanup, Id, Timestamp, Timeout.
                VisualElementChange[] visualElementChanges = GetVisualElementChanges(parsedRequestObject.IncludeSubElementChanges, parsedRequestObject.IgnoreCleanup, parsedRequestObject.Id, parsedRequestObject.Timestamp, parsedRequestObject.Timeout);
                FireGetVisualElementChanges(parsedRequestObject.RequestId, visualElementChanges);

                return;
            }

            // Reached for null or for any request type not matched above. No event is raised, and
            // the caller of HandleRequestObject receives the exception.
            throw new ArgumentException("Unknown request object");
        }

        /// <summary>
        /// Every operation below uses the same three parts: a delegate and event to deliver the
        /// result, a private Fire method that HandleRequestObject calls, and a public Begin method
        /// that queues the request.
        /// </summary>
        public delegate void CreateObjectHandler(int requestId, VisualElement visualElement);
        public event CreateObjectHandler CreateObjectEvent;
        /// <summary>
        /// Raises the event only if a handler is attached. Otherwise the result is discarded.
        /// </summary>
        private void FireCreateObject(int requestId, VisualElement visualElement)
        {
            if (CreateObjectEvent != null)
            {
                CreateObjectEvent(requestId, visualElement);
            }
        }

        /// <summary>
        /// Queues the request and returns without waiting for the result. The result arrives later
        /// through CreateObjectEvent with this same requestId. The id is not checked for uniqueness
        /// here, so reusing an id makes results indistinguishable to subscribers.
        /// </summary>
        public void BeginCreateObject(int requestId, VisualElement visualElement)
        {
            Enqueue(new CreateObjectRequestObject(requestId, visualElement));
        }

        public delegate void CreateObjectsHandler(int requestId, VisualElement[] visualElements);
        public event CreateObjectsHandler CreateObjectsEvent;
        private void FireCreateObjects(int requestId, VisualElement[] visualElements)
        {
            if (CreateObjectsEvent != null)
            {
                CreateObjectsEvent(requestId, visualElements);
            }
        }

        public void BeginCreateObjects(int requestId, VisualElement[] visualElements)
        {
            // The array is handed to the request object. Neither null nor empty input is rejected
            // here.
            Enqueue(new CreateObjectsRequestObject(requestId, visualElements));
        }

        public delegate void UpdateObjectHandler(int requestId, DateTime time);
        public event UpdateObjectHandler UpdateObjectEvent;

        private void FireUpdateObject(int requestId, DateTime time)
        {
            if (UpdateObjectEvent != null)
            {
                UpdateObjectEvent(requestId, time);
            }
        }

        public void BeginUpdateObject(int requestId, VisualElement visualElement, bool force)
        {
            // The force flag travels inside the request object to UpdateObject unchanged.
            Enqueue(new UpdateObjectRequestObject(requestId, visualElement, force));
        }

        public delegate void UpdateObjectsHandler(int requestId, DateTime[] times);
        public event UpdateObjectsHandler UpdateObjectsEvent;
        private void FireUpdateObjects(int requestId, DateTime[] times)
        {
            if (UpdateObjectsEvent != null)
            {
                UpdateObjectsEvent(requestId, times);
            }
        }

        public void BeginUpdateObjects(int requestId, VisualElement[] visualElements, bool force)
        {
            // One request covers the whole batch, so one UpdateObjectsEvent answers it.
            Enqueue(new UpdateObjectsRequestObject(requestId, visualElements, force));
        }

        public delegate void UpdateNameHandler(int requestId, DateTime time);
        public event UpdateNameHandler UpdateNameEvent;
        private void FireUpdateName(int requestId, DateTime time)
        {
            if (UpdateNameEvent != null)
            {
                UpdateNameEvent(requestId, time);
            }
        }

        public void BeginUpdateName(int requestId, string id, string visualOwnerId, string name, DateTime timestamp, bool force)
        {
            // All six arguments are packed into the request. Their order here must match the
            // constructor of UpdateNameRequestObject.
            Enqueue(new UpdateNameRequestObject(requestId, id, visualOwnerId, name, timestamp, force));
        }

        public delegate void UpdateBoundsHandler(int requestId, DateTime time);
        public event UpdateBoundsHandler UpdateBoundsEvent;
        private void FireUpdateBounds(int requestId, DateTime time)
        {
            if (UpdateBoundsEvent != null)
            {
                UpdateBoundsEvent(requestId, time);
            }
        }

        public void BeginUpdateBounds(int requestId, string id, string visualOwnerId, Bounds bounds, DateTime timestamp, bool force)
        {
            // Bounds are stored in the request and later passed to UpdateBounds with the id, owner
            // id, timestamp and force.
            Enqueue(new UpdateBoundsRequestObject(requestId, id, visualOwnerId, bounds, timestamp, force));
        }

        public delegate void UpdateDisplayXMLHandler(int requestId, DateTime time);
        public event UpdateDisplayXMLHandler UpdateDisplayXMLEvent;

        private void FireUpdateDisplayXML(int requestId, DateTime time)
        {
            if (UpdateDisplayXMLEvent != null)
            {
                UpdateDisplayXMLEvent(requestId, time);
            }
        }

        public void BeginUpdateDisplayXML(int requestId, string id, string visualOwnerId, string displayXml, DateTime timestamp, bool force)
        {
            // The displayXml string is carried as is. No parsing or validation happens in this
            // class.
            Enqueue(new UpdateDisplayXMLRequestObject(requestId, id, visualOwnerId, displayXml, timestamp, force));
        }

        public delegate void GetObjectHandler(int requestId, VisualElement visualElement);

        public event GetObjectHandler GetObjectEvent;
        private void FireGetObject(int requestId, VisualElement visualElement)
        {
            if (GetObjectEvent != null)
            {
                GetObjectEvent(requestId, visualElement);
            }
        }

        public void BeginGetObject(int requestId, string id, string visualOwnerId)
        {
            // The result comes back through GetObjectEvent, which may carry null if the
            // implementation returns null.
            Enqueue(new GetObjectRequestObject(requestId, id, visualOwnerId));
        }

        public delegate void GetAllObjectsOfTypeHandler(int requestId, TypeForTree[] typesForTree);
        public event GetAllObjectsOfTypeHandler GetAllObjectsOfTypeEvent;
        private void FireGetAllObjectsOfType(int requestId, TypeForTree[] typesForTree)
        {
            if (GetAllObjectsOfTypeEvent != null)
            {
                GetAllObjectsOfTypeEvent(requestId, typesForTree);
            }
        }

        public void BeginGetAllObjectsOfType(int requestId, Guid type, Guid relationType, string id, int maxLevels, bool includeRoot)
        {
            // maxLevels and includeRoot are stored for UpdateBounds' sibling GetAllObjectsOfType
            // to receive unchanged when the request is handled.
            Enqueue(new GetAllObjectsOfTypeRequestObject(requestId, type, relationType, id, maxLevels, includeRoot));
        }

        public delegate void GetAllObjectsOnVisualElementHandler(int requestId, VisualElement[] visualElements);
        public event GetAllObjectsOnVisualElementHandler GetAllObjectsOnVisualElementEvent;
        private void FireGetAllObjectsOnVisualElement(int requestId, VisualElement[] visualElements)
        {
            if (GetAllObjectsOnVisualElementEvent != null)
            {
                GetAllObjectsOnVisualElementEvent(requestId, visualElements);
            }
        }

        public void BeginGetAllObjectsOnVisualElement(int requestId, string id)
        {
            Enqueue(new GetAllObjectsOnVisualElementRequestObject(requestId, id));
        }

        public delegate void GetAllObjectsContainingHandler(int requestId, SimpleVisualElement[] simpleVisualElements);
        public event GetAllObjectsContainingHandler GetAllObjectsContainingEvent;
        private void FireGetAllObjectsContaining(int requestId, SimpleVisualElement[] simpleVisualElements)
        {
            if (GetAllObjectsContainingEvent != null)
            {
                GetAllObjectsContainingEvent(requestId, simpleVisualElements);
            }
        }

        public void BeginGetAllObjectsContaining(int requestId, Guid type, string[] ids)
        {
            // The ids array is stored in the request and later passed with type to
            // GetAllObjectsContaining.
            Enqueue(new GetAllObjectsContainingRequestObject(requestId, type, ids));
        }

        public delegate void GetObjectsWithinGPSAreaHandler(int requestId, VisualElement[] visualElements);
        public event GetObjectsWithinGPSAreaHandler GetObjectsWithinGPSAreaEvent;
        private void FireGetObjectsWithinGPSArea(int requestId, VisualElement[] visualElements)
        {
            if (GetObjectsWithinGPSAreaEvent != null)
            {
                GetObjectsWithinGPSAreaEvent(requestId, visualElements);
            }
        }

        public void BeginGetObjectsWithinGPSArea(int requestId, Bounds area)
        {
            // The area bounds are the only query input besides the request id.
            Enqueue(new GetObjectsWithinGPSAreaRequestObject(requestId, area));
        }

        public delegate void GetAllObjectIDsOnVisualElementHandler(int requestId, TypeID[] typeIds);
        public event GetAllObjectIDsOnVisualElementHandler GetAllObjectIDsOnVisualElementEvent;
        private void FireGetAllObjectIDsOnVisualElement(int requestId, TypeID[] typeIds)
        {
            if (GetAllObjectIDsOnVisualElementEvent != null)
            {
                GetAllObjectIDsOnVisualElementEvent(requestId, typeIds);
            }
        }

        public void BeginGetAllObjectIDsOnVisualElement(int requestId, string id)
        {
            // Requests only the TypeID list, not full elements, for the given id.
            Enqueue(new GetAllObjectIDsOnVisualElementRequestObject(requestId, id));
        }

        public delegate void DeleteObjectHandler(int requestId, VisualElement[] visualElements);
        public event DeleteObjectHandler DeleteObjectEvent;
        private void FireDeleteObject(int requestId, VisualElement[] visualElements)
        {
            if (DeleteObjectEvent != null)
            {
                DeleteObjectEvent(requestId, visualElements);
            }
        }

        public void BeginDeleteObject(int requestId, VisualElement visualElement)
        {
            // The answer arrives as an element array through DeleteObjectEvent, even though a
            // single element is passed in.
            Enqueue(new DeleteObjectRequestObject(requestId, visualElement));
        }

        public delegate void DeleteObjectsHandler(int requestId, VisualElement[] visualElements);
        public event DeleteObjectsHandler DeleteObjectsEvent;
        private void FireDeleteObjects(int requestId, VisualElement[] visualElements)
        {
            if (DeleteObjectsEvent != null)
            {
                DeleteObjectsEvent(requestId, visualElements);
            }
        }

        public void BeginDeleteObjects(int requestId, VisualElement[] elementsToDelete)
        {
            // The matching DeleteObjectsEvent reports the array returned by DeleteObjects for this
            // batch.
            Enqueue(new DeleteObjectsRequestObject(requestId, elementsToDelete));
        }

        public delegate void DeleteObjectAndChildObjectsHandler(int requestId);
        public event DeleteObjectAndChildObjectsHandler DeleteObjectAndChildObjectsEvent;
        private void FireDeleteObjectAndChildObjects(int requestId)
        {
            if (DeleteObjectAndChildObjectsEvent != null)
            {
                DeleteObjectAndChildObjectsEvent(requestId);
            }
        }

        public void BeginDeleteObjectAndChildObjects(int requestId, string id, string visualOwnerId, bool recursive)
        {
            // The recursive flag is forwarded unchanged. Completion is signalled by
            // DeleteObjectAndChildObjectsEvent with this id only.
            Enqueue(new DeleteObjectAndChildObjectsRequestObject(requestId, id, visualOwnerId, recursive));
        }

        public delegate void GetPlugInsHandler(int requestId, MapPlugIn[] mapPlugins);
        public event GetPlugInsHandler GetPlugInsEvent;
        private void FireGetPlugIns(int requestId, MapPlugIn[] mapPlugins)
        {
            if (GetPlugInsEvent != null)
            {
                GetPlugInsEvent(requestId, mapPlugins);
            }
        }

        public void BeginGetPlugIns(int requestId)
        {
            // A parameterless query. Only the request id is stored, and it is used to answer
            // through GetPlugInsEvent.
            Enqueue(new GetPlugInsRequestObject(requestId));
        }

        [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible")]
        public delegate void GetPluginsExtendedEventHandler(int requestId, MapPlugIn[] mapPlugins);
        [SuppressMessage("Microsoft.Design", "CA1009:DeclareEventHandlersCorrectly")]
        public event GetPluginsExtendedEventHandler GetPluginsExtendedEvent;
        private void FireGetPluginsExtended(int requestId, MapPlugIn[] mapPlugins)
        {
            if (GetPluginsExtendedEvent != null)
            {
                GetPluginsExtendedEvent(requestId, mapPlugins);
            }
        }

        public void BeginGetPluginsExtended(int requestId, Guid[] kinds, string language)
        {
            // Kinds and language travel inside the request. Results arrive through
            // GetPluginsExtendedEvent.
            Enqueue(new GetPluginsExtendedRequestObject(requestId, kinds, language));
        }

        public delegate void GetPlugInItemsHandler(int requestId, MapPlugInItems mapPluginItems);
        public event GetPlugInItemsHandler GetPlugInItemsEvent;
        private void FireGetPlugInItems(int requestId, MapPlugInItems mapPluginItems)
        {
            if (GetPlugInItemsEvent != null)
            {
                GetPlugInItemsEvent(requestId, mapPluginItems);
            }
        }

        public void BeginGetPlugInItems(int requestId)
        {
            // Answered through GetPlugInItemsEvent with a single MapPlugInItems value.
            Enqueue(new GetPlugInItemsRequestObject(requestId));
        }

        [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible")]
        public delegate void GetPluginItemsExtendedEventHandler(int requestId, MapPlugInItems mapPluginItems);
        [SuppressMessage("Microsoft.Design", "CA1009:DeclareEventHandlersCorrectly")]
        public event GetPluginItemsExtendedEventHandler GetPluginItemsExtendedEvent;
        private void FireGetPluginItemsExtended(int requestId, MapPlugInItems mapPluginItems)
        {
            if (GetPluginItemsExtendedEvent != null)
            {
                GetPluginItemsExtendedEvent(requestId, mapPluginItems);
            }
        }

        public void BeginGetPluginItemsExtended(int requestId, Guid[] kinds, string language)
        {
            // Extended form of the item query. Kinds and language are forwarded to
            // GetPluginItemsExtended when the request is handled.
            Enqueue(new GetPluginItemsExtendedRequestObject(requestId, kinds, language));
        }

        public delegate void GetPlugInItemChangesHandler(int requestId, MapPlugInItems mapPluginItems);
        public event GetPlugInItemChangesHandler GetPlugInItemChangesEvent;

        private void FireGetPlugInItemChanges(int requestId, MapPlugInItems mapPluginItems)
        {
            if (GetPlugInItemChangesEvent != null)
            {
                GetPlugInItemChangesEvent(requestId, mapPluginItems);
            }
        }

        public void BeginGetPlugInItemChanges(int requestId, DateTime timestamp, int timeout)
        {
            // The timestamp and timeout are stored and only used when the request is handled.
            // Enqueueing itself does not wait.
            Enqueue(new GetPlugInItemChangesRequestObject(requestId, timestamp, timeout));
        }

        [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible")]
        public delegate void GetPluginItemChangesExtendedEventHandler(int requestId, MapPlugInItems mapPluginItems);
        [SuppressMessage("Microsoft.Design", "CA1009:DeclareEventHandlersCorrectly")]
        public event GetPluginItemChangesExtendedEventHandler GetPluginItemChangesExtendedEvent;
        private void FireGetPluginItemChangesExtended(int requestId, MapPlugInItems mapPluginItems)
        {
            if (GetPluginItemChangesExtendedEvent != null)
            {
                GetPluginItemChangesExtendedEvent(requestId, mapPluginItems);
            }
        }

        public void BeginGetPluginItemChangesExtended(int requestId, DateTime timestamp, int timeout, Guid[] kinds, string language)
        {
            // Carries four query parameters plus the id. The result comes through
            // GetPluginItemChangesExtendedEvent.
            Enqueue(new GetPluginItemChangesExtendedRequestObject(requestId, timestamp, timeout, kinds, language));
        }

        public delegate void ActivatePlugInActionHandler(int requestId);
        public event ActivatePlugInActionHandler ActivatePlugInActionEvent;
        private void FireActivatePlugInAction(int requestId)
        {
            if (ActivatePlugInActionEvent != null)
            {
                ActivatePlugInActionEvent(requestId);
            }
        }

        public void BeginActivatePlugInAction(int requestId, Guid typeId, string itemId, string actionId)
        {
            // Completion is signalled by ActivatePlugInActionEvent with only this request id.
            Enqueue(new ActivatePlugInActionRequestObject(requestId, typeId, itemId, actionId));
        }

        public delegate void GetIconDataHandler(int requestId, byte[] iconData);
        public event GetIconDataHandler GetIconDataEvent;
        private void FireGetIconData(int requestId, byte[] iconData)
        {
            if (GetIconDataEvent != null)
            {
                GetIconDataEvent(requestId, iconData);
            }
        }

        public void BeginGetIconData(int requestId, Guid type, Guid iconId)
        {
            // The icon bytes come back through GetIconDataEvent, identified by this request id.
            Enqueue(new GetIconDataRequestObject(requestId, type, iconId));
        }

        public delegate void GetTypeChangedHandler(int requestId, TypeChanged typeChanged);
        public event GetTypeChangedHandler GetTypeChangedEvent;
        private void FireGetTypeChanged(int requestId, TypeChanged typechanged)
        {
            if (GetTypeChangedEvent != null)
            {
                GetTypeChangedEvent(requestId, typechanged);
            }
        }

        public void BeginGetTypeChanged(int requestId, Guid[] types, DateTime timeStamp, int timeout)
        {
            // The types array, timestamp and timeout are forwarded unchanged to GetTypeChanged.
            Enqueue(new GetTypeChangedRequestObject(requestId, types, timeStamp, timeout));
        }

        public delegate void GetVisualElementChangesHandler(int requestId, VisualElementChange[] visualElementChanges);
        public event GetVisualElementChangesHandler GetVisualElementChangesEvent;
        private void FireGetVisualElementChanges(int requestId, VisualElementChange[] visualElementChanges)
        {
            if (GetVisualElementChangesEvent != null)
            {
                GetVisualElementChangesEvent(requestId, visualElementChanges);
            }
        }

        public void BeginGetVisualElementChanges(int requestId, bool includeSubElementChanges, bool ignoreCleanup, string id, DateTime timestamp, int timeout)
        {
            // Argument order here must match the request object's constructor. The two flags come
            // first, then id, timestamp and timeout.
            Enqueue(new GetVisualElementChangesRequestObject(requestId, includeSubElementChanges, ignoreCleanup, id, timestamp, timeout));
        }
    }
}
