using VideoOS.EventServer.Shared;
using VideoOS.Event.Server.Session;
using VideoOS.Event.Server.UserValidation;
using VideoOS.Event.Server.UserValidation.Data;
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Threading;
using VideoOS.Event.Server.Map;
using VideoOS.Event.Server.DRARIVEL.PlugIn;
using VideoOS.Event.Server.Diagnostics;
using VideoOS.EventServer.Common.Infrastructure.Session;
using MapPlugIn = VideoOS.EventServer.Maps.Domain.Dto.MapPlugIn;
using MapPlugInItem = VideoOS.EventServer.Maps.Domain.Dto.MapPlugInItem;
using MapPlugInItems = VideoOS.EventServer.Maps.Domain.Dto.MapPlugInItems;

namespace VideoOS.Event.Server.WebService.Map
{
    /// <summary>
    /// Token version of the Map Command
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
    public class MapCommandToken : VideoOS.EventServer.WebService.Map.MapCommandBase, IMapCommandToken
    {
        /// <summary>
        /// The VisualElementManager used in this command object
        /// </summary>
        protected IVisualElementManager _visualElementManager;

        /// <summary>
        /// The MapPlugInManager used in this command object 
        /// </summary>
        protected IMapPlugInManager _mapPlugInManager;

        /// <summary>
        /// The TokenValidation used in this command object 
        /// </summary>
        protected TokenValidation _tokenValidation; 

        /// <summary>
        /// The polling interval for GetTypeChanged.
        /// </summary>
        protected int _checkIntervalTimer = 100;

        /// <summary>
        /// The polling sleep interval time for GetTypeChanged.
        /// </summary>
        protected readonly int _sleepIntervalTimer = 50; // DO NOT CHANGE THIS VALUE!
        #region Constructor/Destructor

        /// <summary>
        /// Create an instance of the class MapCommandToken.
        /// </summary>
        /// <param name="visualElementManager">The VisualElementManager to be used</param>
        /// <param name="mapPlugInManager">The MapPlugInManager to be used</param>
        /// <param name="tokenValidation">The TokenValidation to be used</param>
        /// <param name="sessionCacheManager">The ISessionCacheManager object to be used by this command object</param>
        public MapCommandToken(IVisualElementManager visualElementManager, IMapPlugInManager mapPlugInManager, TokenValidation tokenValidation, ISessionCacheManager sessionCacheManager)
            : base(sessionCacheManager)
        {
            // The managers and the validator are stored as given, and every call goes through
            // them.
            _visualElementManager = visualElementManager;
            _mapPlugInManager = mapPlugInManager;
            _tokenValidation = tokenValidation;
        }

        #endregion

        #region IMapCommand methods - ONLY HERE BECAUSE DATA.NET DOESN't SUPPORT HIERARCHAL WEB SERVICES

        #region Local version of the SOAP interface methods

        /// <summary>
        /// Check whether this type has a non-empty foreign _ServerID_ or is the zero _ServerID_ Guid
        /// </summary>
        /// <param name="relationID">The type to check</param>
        /// <returns>true if this type has a foreign type</returns>
        /// <returns>false if this type is relative to the local Guid</returns>
        protected bool HasForeignRelation(TypeID relationID)
        {
            // A null ID is never treated as foreign, so elements that have no owner or relation
            // pass validation.
            if (relationID == null) 
                return false;
            // An empty ID string counts as local whatever its ServerID holds. A foreign ServerID
            // only matters when an ID is present.
            if (string.IsNullOrEmpty(relationID.ID))
                return false;
            // Guid.Empty marks an element of this server. Any other ServerID means the element
            // belongs to another server.
            return ! relationID.ServerID.Equals(Guid.Empty);
        }

        /// <summary>
        /// Check whether this visual element has a non-empty foreign _ServerID_ or is a zero _ServerID_ Guid
        /// _RelationID_ is checked for the empty string and a foreign relation.
        /// _VisualOwnerID_ is checked for non-empty ..
        /// _ID_ is checked only for a foreign relation.
        /// </summary>
        /// <param name="visualElement">The visual element to check</param>
        /// <exception cref="MapServiceFaultException">Thrown, if any foreign relation is found.</exception>
        protected void ValidateVisualElementTypeIDs(VisualElement visualElement)
        {
            // The element is refused if any one of its ID, owner or relation points to another
            // server. Each check is false for null, so a new element without an ID still passes.
            if (HasForeignRelation(visualElement.ID) ||
                HasForeignRelation(visualElement.VisualOwnerID) ||
                HasForeignRelation(visualElement.RelationID))
                throw new MapServiceFaultException("Invalid serverID in VisualElement", MapFaultType.InvalidServerID);
        }

        /// <summary>
        /// Insert an new object in the given parent element
        /// </summary> 
        /// <param name="token">Token containing user identification and authentication</param>
        /// <param name="visualElement">The element to be added</param>
        /// <returns>The updated visual element (with ID for new element)</returns>
        /// <exception cref="MapServiceFaultException">Thrown, if the invalid server ID is given or other network errors </exception>
        public VisualElement CreateObject(string token, VisualElement visualElement)
        {
            try
            {
                // The counter is raised before the token is checked, so rejected requests are
                // counted too.
                PerformanceCounters.MapRequestsPerSec.Increment();
                // Validate returns null for an unusable token. That path ends in the InvalidToken
                // fault below.
                UserId userId = _tokenValidation.Validate(token);
                if (userId != null)
                {
                    // The caller's address is stored on the user before the manager call, so the
                    // manager sees where the request came from.
                    userId.Location = GetIPAddress();
                    ValidateVisualElementTypeIDs(visualElement);
                    // The IDs are checked before anything is inserted, so a foreign element causes
                    // nothing to be written.
                    return _visualElementManager.InsertElement(GetResultingUserIds(userId), visualElement, false);
                }
                throw new MapServiceFaultException("Invalid token", MapFaultType.InvalidToken);
            }
            catch (MapServiceFaultException mse)
            {
                // Map faults are caught first so they are not wrapped as unknown errors by the
                // last handler.
                throw HandleMapException(mse);
            }
            catch (EventServer.Shared.WebServiceCommandFaultException.CommonCommandFaultException ce)
            {
                // Common command faults from the shared layer are turned into map faults. The true
                // argument separates them from native map faults.
                throw HandleMapException(ce, true);
            }
            catch (Exception e)
            {
                // Anything else, such as a null element reaching ValidateVisualElementTypeIDs, is
                // reported as an unknown error.
                throw HandleUnknownException(e);
            }
        }

        /// <summary>
        /// Insert the given new objects
        /// </summary>
        /// <param name="token">Token containing user identification and authentication</param>
        /// <param name="visualElements">The elements to be added</param>
        /// <returns>The inserted visual elements</returns>
        /// <exception cref="MapServiceFaultException">Thrown, if the invalid server ID is given or other network errors </exception>
        public VisualElement[] CreateObjects(string token, VisualElement[] visualElements)
        {
            try
            {
                PerformanceCounters.MapRequestsPerSec.Increment();
                UserId userId = _tokenValidation.Validate(token);
                if (userId != null)
                {
                    userId.Location = GetIPAddress();
                    // Every element is validated before the manager gets the batch. One foreign
                    // element rejects the whole array and none is inserted. A null array or a null
                    // entry ends in the unknown-error handler.
                    foreach (VisualElement visualElement in visualElements)
                    {
                        ValidateVisualElementTypeIDs(visualElement);            
                    }
                    // The array goes in the order given, so a parent placed before its children
                    // can be created first.
                    return _visualElementManager.InsertElements(GetResultingUserIds (userId), visualElements);
                }
                throw new MapServiceFaultException("Invalid token", MapFaultType.InvalidToken);
            }
            catch (MapServiceFaultException mse)
            {
                throw HandleMapException(mse);
            }
            catch (EventServer.Shared.WebServiceCommandFaultException.CommonCommandFaultException ce)
            {
                throw HandleMapException(ce, true);
            }
            catch (Exception e)
            {
                throw HandleUnknownException(e);
            }
        }

        /// <summary>
        /// Update or insert the child element with the given _VisualOwner_ to the _VisualElement_.
        /// Any other missing child elements are checked to see if they are outdated. (owner deleted)
        /// </summary>
        /// <param name="token">Token containing user identification and authentication</param>
        /// <param name="visualElement">The element to be updated</param>
        /// <param name="force">The force value.</param>
        /// <returns>The DateTime for the server updated entry.
        /// </returns>
        /// <exception cref="MapServiceFaultException">Thrown, if the invalid server ID is given or other network errors </exception>
        public DateTime UpdateObject(string token, VisualElement visualElement, bool force)
        {
            try
            {
                PerformanceCounters.MapRequestsPerSec.Increment();
                UserId userId = _tokenValidation.Validate(token);
                if (userId != null)
                {
                    userId.Location = GetIPAddress();
                    // The server IDs are checked the same way as on insert, so an update cannot
                    // move an element under another server's owner or relation.
                    ValidateVisualElementTypeIDs(visualElement);
                    return _visualElementManager.UpdateElement(GetResultingUserIds(userId), visualElement, force);
                }
                throw new MapServiceFaultException("Invalid token", MapFaultType.InvalidToken);
            }
            catch (MapServiceFaultException mse)
            {
                throw HandleMapException(mse);
            }
            catch (EventServer.Shared.WebServiceCommandFaultException.CommonCommandFaultException ce)
            {
                throw HandleMapException(ce, true);
            }
            catch (Exception e)
            {
                throw HandleUnknownException(e);
            }
        }

        /// <summary>
        /// Update or insert the child elements with the given _VisualOwner_ to each _VisualElement_
        ///
        /// Any other missing child elements are checked to see if they are outdated. (owner deleted)
        ///
        /// </summary>  
        /// <remarks>
        ///
        /// Elements later in this array may depend on elements earlier in this array for insertions. (for instance for
        /// creating parents before children)
        ///
        /// Deletions should be done deepest element first (traverse list backwards when deleting)
        /// </remarks>
        /// <param name="token">Token containing user identification and authentication</param>
        /// <param name="visualElements">The elements to be updated</param>
        /// <param name="force">The force value.</param>
        /// <returns>The DateTimes for the server updated entries.
        /// </returns>
        /// <exception cref="MapServiceFaultException">Thrown, if the invalid server ID is given or other network errors </exception>
        public DateTime[] UpdateObjects(string token, VisualElement[] visualElements, bool force)
        {
            try
            {
                PerformanceCounters.MapRequestsPerSec.Increment();
                UserId userId = _tokenValidation.Validate(token);
                if (userId != null)
                {
                    userId.Location = GetIPAddress();
                    // All elements are validated before any update, so the batch is applied whole
                    // or refused whole when a foreign ID is present.
                    foreach (VisualElement visualElement in visualElements)
                    {
                        ValidateVisualElementTypeIDs(visualElement);
                    }
                    return _visualElementManager.UpdateElements(GetResultingUserIds(userId), visualElements, force);
                }
                throw new MapServiceFaultException("Invalid token", MapFaultType.InvalidToken);
            }
            catch (MapServiceFaultException mse)
            {
                throw HandleMapException(mse);
            }
            catch (EventServer.Shared.WebServiceCommandFaultException.CommonCommandFaultException ce)
            {
                throw HandleMapException(ce, true);
            }
            catch (Exception e)
            {
                throw HandleUnknownException(e);
            }
        }

        /// <summary>
        /// Update the name of the given element
        /// </summary>
        /// <param name="token">Token containing user identification and authentication</param>
        /// <param name="ID">ID of element to change name for</param>
        /// <param name="visualOwnerID">owner ID of element to change name for</param>
        /// <param name="name">The new name</param>
        /// <param name="timestamp">The timestamp the requester has for this object</param>
        /// <param name="force">The force value.</param>
        /// <returns>The DateTime for the server updated entry.
        /// </returns>
        /// <exception cref="MapServiceFaultException">Thrown, if the invalid server ID is given or other network errors </exception>
        public DateTime UpdateName(string token, string ID, string visualOwnerID, string name, DateTime timestamp, bool force)
        {
            try
            {
                PerformanceCounters.MapRequestsPerSec.Increment();
                UserId userId = _tokenValidation.Validate(token);
                if (userId != null)
                {
                    userId.Location = GetIPAddress();
                    // Only string IDs arrive here, so there is no foreign-server check. The
                    // manager uses timestamp and force to decide whether the change may go
                    // through.
                    return _visualElementManager.UpdateElementName(GetResultingUserIds(userId), ID, visualOwnerID, name, timestamp, force);
                }
                throw new MapServiceFaultException("Invalid token", MapFaultType.InvalidToken);
            }
            catch (MapServiceFaultException mse)
            {
                throw HandleMapException(mse);
            }
            catch (EventServer.Shared.WebServiceCommandFaultException.CommonCommandFaultException ce)
            {
                throw HandleMapException(ce, true);
            }
            catch (Exception e)
            {
                throw HandleUnknownException(e);
            }
        }

        /// <summary>
        /// Update the bounds of the given element
        /// </summary>  
        /// <remarks>
        /// The GPS location should be updated separately for the user's current (client) settings.
        /// </remarks>
        /// <param name="token">Token containing user identification and authentication</param>
        /// <param name="ID">ID of element to change bounds for</param>
        /// <param name="visualOwnerID">owner ID of element to change bounds for</param>
        /// <param name="bounds">The new bounds</param>
        /// <param name="timestamp">The timestamp the requester has for this object</param>
        /// <param name="force">The force value.</param>
        /// <returns>The DateTime for the server updated entry.
        /// </returns>
        /// <exception cref="MapServiceFaultException">Thrown, if the invalid server ID is given or other network errors </exception>
        public DateTime UpdateBounds(string token, string ID, string visualOwnerID, Bounds bounds, DateTime timestamp, bool force)
        {
            try
            {
                PerformanceCounters.MapRequestsPerSec.Increment();
                UserId userId = _tokenValidation.Validate(token);
                if (userId != null)
                {
                    userId.Location = GetIPAddress();
                    // This call is like UpdateName: plain string IDs, and the manager decides on
                    // timestamp and force.
                    return _visualElementManager.UpdateElementBounds(GetResultingUserIds(userId), ID, visualOwnerID, bounds, timestamp, force);
                }
                throw new MapServiceFaultException("Invalid token", MapFaultType.InvalidToken);
            }
            catch (MapServiceFaultException mse)
            {
                throw HandleMapException(mse);
            }
            catch (EventServer.Shared.WebServiceCommandFaultException.CommonCommandFaultException ce)
            {
                throw HandleMapException(ce, true);
            }
            catch (Exception e)
            {
                throw HandleUnknownException(e);
            }
        }

        /// <summary>
        /// Update the dislay XML of the given element
        /// </summary> 
        /// <remarks>
        /// This method is used to update bounds sent by the client. These would typically be the bounds in the GPS area calculated
        /// for the updated display XML.
        /// </remarks>
        /// <param name="token">Token containing user identification and authentication</param>
        /// <param name="ID">ID of element to change display xml for</param>
        /// <param name="visualOwnerID">owner ID of element to change display xml for</param>
        /// <param name="displayXML">The new display XML</param>
        /// <param name="timestamp">The timestamp the requester has for this object</param>
        /// <param name="force">The force value.</param>
        /// <returns>The DateTime for the server updated entry.
        /// </returns>
        /// <exception cref="MapServiceFaultException">Thrown, if the invalid server ID is given or other network errors </exception>
        public DateTime UpdateDisplayXML(string token, string ID, string visualOwnerID, string displayXML, DateTime timestamp, bool force)
        {
            try
            {
                PerformanceCounters.MapRequestsPerSec.Increment();
                UserId userId = _tokenValidation.Validate(token);
                if (userId != null)
                {
                    userId.Location = GetIPAddress();
                    // The display XML is passed on unchanged, and the manager handles timestamp
                    // and force.
                    return _visualElementManager.UpdateElementDisplayXML(GetResultingUserIds(userId), ID, visualOwnerID, displayXML, timestamp, force);
                }
                throw new MapServiceFaultException("Invalid token", MapFaultType.InvalidToken);
            }
            catch (MapServiceFaultException mse)
            {
                throw HandleMapException(mse);
            }
            catch (EventServer.Shared.WebServiceCommandFaultException.CommonCommandFaultException ce)
            {
                throw HandleMapException(ce, true);
            }
            catch (Exception e)
            {
                throw HandleUnknownException(e);
            }
        }

        /// <summary>
        /// Gets the object with the given id
        /// </summary>
        /// <param name="token">Token containing user identification and authentication</param>
        /// <param name="ID">Id of element</param>
        /// <param name="visualOwnerID">OwnerID of element</param>
        /// <returns>The element information. NOTE: This does not include any info about types.</returns>
        /// <exception cref="MapServiceFaultException">Thrown, if the invalid server ID is given or other network errors </exception>
        public VisualElement GetObject(string token, string ID, string visualOwnerID)
        {
            try
            {
                PerformanceCounters.MapRequestsPerSec.Increment();
                UserId userId = _tokenValidation.Validate(token);
                if (userId != null)
                {
                    userId.Location = GetIPAddress();
                    // The element is returned as the manager gives it. Unlike the list queries, no
                    // foreign-relation filter is applied here.
                    return _visualElementManager.GetElement(GetResultingUserIds(userId), ID, visualOwnerID);
                }
                throw new MapServiceFaultException("Invalid token", MapFaultType.InvalidToken);
            }
            catch (MapServiceFaultException mse)
            {
                throw HandleMapException(mse);
            }
            catch (EventServer.Shared.WebServiceCommandFaultException.CommonCommandFaultException ce)
            {
                throw HandleMapException(ce, true);
            }
            catch (Exception e)
            {
                throw HandleUnknownException(e);
            }
        }

        /// <summary>
        /// Get all child objects of this element
        /// </summary>
        /// <param name="token">Token containing user identification and authentication</param>
        /// <param name="type">The type that all returned elements must have</param>
        /// <param name="relationType">The type of the parent/child relationship</param>
        /// <param name="ID">Element ID of parent to add child to, if empty the root element will get this
        /// new element as child</param>
        /// <param name="maxLevels">Maximum levels (0 means unlimited - child elements of all children will also be returned)</param>
        /// <returns>Array of visual elements</returns>
        /// <exception cref="MapServiceFaultException">Thrown, if the invalid server ID is given or other network errors </exception>
        public TypeForTree[] GetAllObjectsOfType(string token, Guid type, Guid relationType, string ID, int maxLevels)
        {
            try
            {
                PerformanceCounters.MapRequestsPerSec.Increment();
                UserId userId = _tokenValidation.Validate(token);
                if (userId != null)
                {
                    userId.Location = GetIPAddress();
                    // The last argument is true when ID is null or empty, which asks the manager
                    // to start at the root element.
                    List <TypeForTree> typeTree = new List<TypeForTree>(_visualElementManager.GetAllElementsOfType(GetResultingUserIds(userId), ID, type, relationType, maxLevels, string.IsNullOrEmpty(ID)));
                    // The list is walked backwards so that RemoveAt does not shift entries that
                    // have not been visited yet.
                    for (int i = typeTree.Count; i > 0; i--)
                    {
                        // This filter tests the element ID, while the other list queries test
                        // RelationID.
                        if (HasForeignRelation(typeTree[i - 1].ID))
                            typeTree.RemoveAt(i - 1);
                    }
                    return typeTree.ToArray();
                }
                throw new MapServiceFaultException("Invalid token", MapFaultType.InvalidToken);
            }
            catch (MapServiceFaultException mse)
            {
                throw HandleMapException(mse);
            }
            catch (EventServer.Shared.WebServiceCommandFaultException.CommonCommandFaultException ce)
            {
                throw HandleMapException(ce, true);
            }
            catch (Exception e)
            {
                throw HandleUnknownException(e);
            }
        }

        /// <summary>
        /// Gets all child elements of the given parent
        /// </summary>
        /// <param name="token">Token containing user identification and authentication</param>
        /// <param name="ID">Id of parent element, if empty string then root element will be returned</param>
        /// <returns>The elements. NOTE: This does not include any info about types.</returns>
        /// <exception cref="MapServiceFaultException">Thrown, if the invalid server ID is given or other network errors </exception>
        public VisualElement[] GetAllObjectsOnVisualElement(string token, string ID)
        {
            try
            {
                PerformanceCounters.MapRequestsPerSec.Increment();
                UserId userId = _tokenValidation.Validate(token);
                if (userId != null)
                {
                    userId.Location = GetIPAddress();
                    // The list is copied so that entries can be removed without changing the
                    // manager's array.
                    List<VisualElement> veChildElements = new List<VisualElement>(_visualElementManager.GetAllElements(GetResultingUserIds(userId), ID));
                    // The loop goes backwards, so removing an entry leaves the remaining lower
                    // indexes valid.
                    for (int i = veChildElements.Count; i > 0; i--)
                    {
                        if (HasForeignRelation(veChildElements[i - 1].RelationID))
                            veChildElements.RemoveAt(i - 1);
                    }
                    return veChildElements.ToArray();
                }
                throw new MapServiceFaultException("Invalid token", MapFaultType.InvalidToken);
            }
            catch (MapServiceFaultException mse)
            {
                throw HandleMapException(mse);
            }
            catch (EventServer.Shared.WebServiceCommandFaultException.CommonCommandFaultException ce)
            {
                throw HandleMapException(ce, true);
            }
            catch (Exception e)
            {
                throw HandleUnknownException(e);
            }
        }

        /// <summary>
        /// Gets all the visual elements within the GPS area given
        /// </summary>
        /// <param name="token">Token containing user identification and authentication</param>
        /// <param name="area">The gps bounds</param>
        /// <returns>The visual elements. NOTE: This does not include any info about types.</returns>
        /// <exception cref="MapServiceFaultException">Thrown, if the invalid server ID is given or other network errors </exception>
        public VisualElement[] GetObjectsWithinGPSArea(string token, Bounds area)
        {
            try
            {
                PerformanceCounters.MapRequestsPerSec.Increment();
                UserId userId = _tokenValidation.Validate(token);
                if (userId != null)
                {
                    userId.Location = GetIPAddress();
                    // The list is copied and filtered like GetAllObjectsOnVisualElement, dropping
                    // elements whose relation is on another server.
                    List<VisualElement> veWithinGpsArea = new List<VisualElement>(_visualElementManager.GetAllElementsWithinGPSArea(GetResultingUserIds(userId), area));
                    for (int i = veWithinGpsArea.Count; i > 0; i--)
                    {
                        if (HasForeignRelation(veWithinGpsArea[i - 1].RelationID))
                            veWithinGpsArea.RemoveAt(i - 1);
                    }
                    return veWithinGpsArea.ToArray();
                }
                throw new MapServiceFaultException("Invalid token", MapFaultType.InvalidToken);
            }
            catch (MapServiceFaultException mse)
            {
                throw HandleMapException(mse);
            }
            catch (EventServer.Shared.WebServiceCommandFaultException.CommonCommandFaultException ce)
            {
                throw HandleMapException(ce, true);
            }
            catch (Exception e)
            {
                throw HandleUnknownException(e);
            }
        }

        /// <summary>
        /// Get all child elements and child element ids of the given element
        /// </summary>
        /// <remarks>
        /// As the VisualElement class includes the type ID of the element, a method returning only the
        /// element IDs is sufficient for all purposes.
        /// 
        /// To complete the universality of the Map system, all IDs has to consist of both server and element id.
        /// </remarks>
        /// <param name="token">Token containing user identification and authentication</param>
        /// <param name="ID">Id of element to return element ids for, if empty string then root element will be returned</param>
        /// <returns>The TypeIDs for elements. NOTE: This does not include any info about types.</returns>
        /// <exception cref="MapServiceFaultException">Thrown, if the invalid server ID is given or other network errors </exception>
        public TypeID[] GetAllObjectIDsOnVisualElement(string token, string ID)
        {
            try
            {
                PerformanceCounters.MapRequestsPerSec.Increment();
                UserId userId = _tokenValidation.Validate(token);
                if (userId != null)
                {
                    userId.Location = GetIPAddress();
                    List<VisualElement> veChildElements = new List<VisualElement>(_visualElementManager.GetAllElements(GetResultingUserIds(userId), ID));
                    List<TypeID> elements = new List<TypeID>();
                    // The loop goes backwards and each kept ID is inserted at the front, so the
                    // result keeps the manager's order. For [a, b(foreign), c] the result is
                    // [a.ID, c.ID].
                    for (int i = veChildElements.Count; i > 0; i--)
                    {
                        VisualElement visualElement = veChildElements[i - 1];
                        if (HasForeignRelation(visualElement.RelationID))
                            continue;
                        // Only the TypeID is returned. Foreign elements are skipped, and a null ID
                        // from a kept element stays in the array.
                        elements.Insert(0, visualElement.ID);
                    }
                    return elements.ToArray();
                }
                throw new MapServiceFaultException("Invalid token", MapFaultType.InvalidToken);
            }
            catch (MapServiceFaultException mse)
            {
                throw HandleMapException(mse);
            }
            catch (EventServer.Shared.WebServiceCommandFaultException.CommonCommandFaultException ce)
            {
                throw HandleMapException(ce, true);
            }
            catch (Exception e)
            {
                throw HandleUnknownException(e);
            }
        }

        /// <summary>
        /// Remove the given element
        /// </summary>
        /// <param name="token">Token containing user identification and authentication</param>
        /// <param name="visualElement">The element to be deleted</param>
        /// <returns>List of visual elements removed (including visual element given) so client
        /// can cleanup after deletion.</returns>
        /// <exception cref="MapServiceFaultException">Thrown, if the invalid server ID is given or other network errors </exception>
        public VisualElement[] DeleteObject(string token, VisualElement visualElement)
        {
            try
            {
                PerformanceCounters.MapRequestsPerSec.Increment();
                UserId userId = _tokenValidation.Validate(token);
                if (userId != null)
                {
                    userId.Location = GetIPAddress();
                    // The element is passed on without a server-ID check. The false flag is sent
                    // the same way as the one in CreateObject.
                    return _visualElementManager.RemoveElement(GetResultingUserIds(userId), visualElement, false);
                }
                throw new MapServiceFaultException("Invalid token", MapFaultType.InvalidToken);
            }
            catch (MapServiceFaultException mse)
            {
                throw HandleMapException(mse);
            }
            catch (EventServer.Shared.WebServiceCommandFaultException.CommonCommandFaultException ce)
            {
                throw HandleMapException(ce, true);
            }
            catch (Exception e)
            {
                throw HandleUnknownException(e);
            }
        }

        /// <summary>
        /// Remove the given elements
        /// </summary>
        /// <remarks>
        /// Deletions are done in the order given in the array.
        /// </remarks>
        /// <param name="token">Token containing user identification and authentication</param>
        /// <param name="elementsToDelete">The element to be deleted</param>
        /// <returns>The element to be deleted (as VisualElement only includes the type ID)</returns>
        /// <exception cref="MapServiceFaultException">Thrown, if the invalid server ID is given or other network errors </exception>
        public VisualElement[] DeleteObjects(string token, VisualElement[] elementsToDelete)
        {
            try
            {
                PerformanceCounters.MapRequestsPerSec.Increment();
                UserId userId = _tokenValidation.Validate(token);
                if (userId != null)
                {
                    userId.Location = GetIPAddress();
                    // The elements are removed in array order. To delete a tree, the deepest
                    // elements should come first.
                    return _visualElementManager.RemoveElements(GetResultingUserIds(userId), elementsToDelete);
                }
                throw new MapServiceFaultException("Invalid token", MapFaultType.InvalidToken);
            }
            catch (MapServiceFaultException mse)
            {
                throw HandleMapException(mse);
            }
            catch (EventServer.Shared.WebServiceCommandFaultException.CommonCommandFaultException ce)
            {
                throw HandleMapException(ce, true);
            }
            catch (Exception e)
            {
                throw HandleUnknownException(e);
            }
        }

        /// <summary>
        /// Remove the given element and optionally, all child elements
        /// </summary>
        /// <remarks>
        /// This may cause undesired results on the client
        /// </remarks>
        /// <param name="token">Token containing user identification and authentication</param>
        /// <param name="ID">Id of element to remove</param>
        /// <param name="visualOwnerID">owner ID of element to remove</param>
        /// <param name="recursive">If true, all child elements will be removed as well, otherwise they will be added to the root element</param>
        /// <exception cref="MapServiceFaultException">Thrown, if the invalid server ID is given or other network errors </exception>
        public void DeleteObjectAndChildObjects(string token, string ID, string visualOwnerID, bool recursive)
        {
            try
            {
                PerformanceCounters.MapRequestsPerSec.Increment();
                UserId userId = _tokenValidation.Validate(token);
                if (userId != null)
                {
                    userId.Location = GetIPAddress();
                    // When recursive is false, the manager reattaches the children rather than
                    // removing them.
                    _visualElementManager.RemoveElementAndChildElements(GetResultingUserIds(userId), ID, visualOwnerID, recursive);
                }
                else
                {
                    throw new MapServiceFaultException("Invalid token", MapFaultType.InvalidToken);
                }
            }
            catch (MapServiceFaultException mse)
            {
                throw HandleMapException(mse);
            }
            catch (EventServer.Shared.WebServiceCommandFaultException.CommonCommandFaultException ce)
            {
                throw HandleMapException(ce, true);
            }
            catch (Exception e)
            {
                throw HandleUnknownException(e);
            }
        }

        #endregion

        #region Drarivel PlugIn related Methods

        /// <summary>
        /// Get all the map plugins - distinct list of plugins used by all map pages
        /// </summary>
        /// <param name="token">Token containing user identification and authentication</param>
        /// <returns>The map plugins</returns>
        public MapPlugIn[] GetPlugIns(string token)
        {
            try
            {
                PerformanceCounters.MapRequestsPerSec.Increment();
                UserId userId = _tokenValidation.Validate(token);
                if (userId != null)
                {
                    userId.Location = GetIPAddress();
                    // Only DRARIVEL plugin kinds are asked for, with a fixed en-US culture, whatever
                    // the client's language.
                    return _mapPlugInManager.GetPlugins(GetResultingUserIds(userId), new Guid[] {EventServer.Shared.Map.MapPluginKinds.DrarivelPluginKind }, "en-US");
                }
                throw new MapServiceFaultException("Invalid token", MapFaultType.InvalidToken);
            }
            catch (MapServiceFaultException mse)
            {
                throw HandleMapException(mse);
            }
            catch (EventServer.Shared.WebServiceCommandFaultException.CommonCommandFaultException ce)
            {
                throw HandleMapException(ce, true);
            }
            catch (Exception e)
            {
                throw HandleUnknownException(e);
            }
        }

        /// <summary>
        /// Get all map plugin items - distinct list of plugin items used by all map pages
        /// </summary>
        /// <param name="token">Token containing user identification and authentication</param>
        /// <returns>MapPlugInItems</returns>
        public MapPlugInItems GetPlugInItems(string token)
        {
            try
            {
                PerformanceCounters.MapRequestsPerSec.Increment();
                UserId userId = _tokenValidation.Validate(token);
                if (userId != null)
                {
                    userId.Location = GetIPAddress();
                    // The filter is the same as in GetPlugIns: DRARIVEL kinds and en-US.
                    return _mapPlugInManager.GetPluginItems(GetResultingUserIds(userId), new Guid[] { EventServer.Shared.Map.MapPluginKinds.DrarivelPluginKind }, "en-US");
                }
                throw new MapServiceFaultException("Invalid token", MapFaultType.InvalidToken);
            }
            catch (MapServiceFaultException mse)
            {
                throw HandleMapException(mse);
            }
            catch (EventServer.Shared.WebServiceCommandFaultException.CommonCommandFaultException ce)
            {
                throw HandleMapException(ce, true);
            }
            catch (Exception e)
            {
                throw HandleUnknownException(e);
            }
        }

        /// <summary>
        /// Get the map plugin changes after the timestamp specified
        /// </summary>
        /// <param name="token">Token containing user identification and authentication</param>
        /// <param name="timestamp">Get changes that have taken place after this timestamp (returned from most recent invocation of this method)</param>
        /// <param name="timeout">Timeout (in milliseconds) to wait for an immediate return (0 for immediate return)</param>
        /// <returns>List of changes for the specified timestamp - new timestamp included - null if no changes</returns>
        /// <remarks>Use a timestamp of current time to get only new items or have the client cache the generated timestamp</remarks>
        /// <exception cref="MapServiceFaultException">Thrown, if the invalid server ID is given or other network errors </exception>
        public MapPlugInItems GetPlugInItemChanges(string token, DateTime timestamp, int timeout)
        {
            try
            {
                PerformanceCounters.MapRequestsPerSec.Increment();
                // The wait starts here, before token validation, so the time spent validating
                // counts against the timeout.
                DateTime now = DateTime.Now;
                // A negative timeout is refused before the token is looked at, so a bad token with
                // a negative timeout gets InvalidTimeout.
                if (timeout < 0)
                {
                    throw new MapServiceFaultException("Negative timeout not allowed", MapFaultType.InvalidTimeout);
                }

                // Example: with timeout 0, end equals now, the loop never runs and the first query
                // result is returned at once.
                DateTime end = now.AddMilliseconds(timeout);

                UserId userId = _tokenValidation.Validate(token);
                if (userId != null)
                {
                    userId.Location = GetIPAddress();
                    // A null result means no changes, which keeps the wait loop running.
                    MapPlugInItems changedItems = _mapPlugInManager.GetPluginItemChanges(GetResultingUserIds(userId), timestamp, new Guid[] { EventServer.Shared.Map.MapPluginKinds.DrarivelPluginKind }, "en-US");

                    // This marks when the manager was last queried, so the requery interval can be
                    // measured.
                    DateTime checkForCleanup = DateTime.Now;
                    // The loop stops at the first non-null result or when end passes. Example:
                    // with timeout 1000 there are about 10 requeries at 100 ms steps.
                    while (changedItems == null && end.CompareTo(DateTime.Now) > 0)
                    {
                        DateTime estimatedSleepEnd = DateTime.Now;
                        estimatedSleepEnd = estimatedSleepEnd.AddMilliseconds(_sleepIntervalTimer);
                        // When a full sleep would overrun end, the thread sleeps only for what is
                        // left, so the call returns close to the timeout.
                        if (estimatedSleepEnd.CompareTo(end) > 0)
                        {
                            // sleep until end
                            int timeLeft = end.Subtract(DateTime.Now).Milliseconds;
                            // No sleep is done when end has already passed, and the loop condition
                            // then ends the wait.
                            if (timeLeft > 0)
                            {
                                Thread.Sleep(timeLeft);
                            }
                        }
                        else
                        {
                            // sleep for sleepInterval if next check expires after end
                            Thread.Sleep(_sleepIntervalTimer);
                        }

                        // The manager is queried at most once per check interval, however short
                        // the sleeps are.
                        DateTime nextCleanupCheck = checkForCleanup.AddMilliseconds(_checkIntervalTimer);
                        if (nextCleanupCheck.CompareTo(DateTime.Now) <= 0)
                        {
                            changedItems = _mapPlugInManager.GetPluginItemChanges(GetResultingUserIds(userId), timestamp, new Guid[] { EventServer.Shared.Map.MapPluginKinds.DrarivelPluginKind }, "en-US");
                            // The interval is measured again from the end of this query, not from
                            // the previous mark.
                            checkForCleanup = DateTime.Now;
                        }
                    }
                    // This may still be null when the timeout ran out without changes.
                    return changedItems;
                }
                throw new MapServiceFaultException("Invalid token", MapFaultType.InvalidToken);
            }
            catch (MapServiceFaultException mse)
            {
                throw HandleMapException(mse);
            }
            catch (EventServer.Shared.WebServiceCommandFaultException.CommonCommandFaultException ce)
            {
                throw HandleMapException(ce, true);
            }
            catch (Exception e)
            {
                throw HandleUnknownException(e);
            }
        }

        /// <summary>
        /// Activate a named action on a MapPlugInItem - used by clients to fire activation actions
        /// </summary>
        /// <param name="token">Token containing user identification and authentication</param>
        /// <param name="plugInTypeID">Type id of plugin to activate</param>
        /// <param name="itemID">Item id of item to activate</param>
        /// <param name="actionID">Unique action Id of action to activate</param>
        /// <exception cref="MapServiceFaultException">Thrown, if the invalid server ID is given or other network errors </exception>
        public void ActivatePlugInAction(string token, Guid plugInTypeID, string itemID, string actionID)
        {
            try
            {
                PerformanceCounters.MapRequestsPerSec.Increment();
                UserId userId = _tokenValidation.Validate(token);
                if (userId != null)
                {
                    userId.Location = GetIPAddress();
                    // The user IDs are passed last, unlike in the other manager calls. The plugin
                    // manager decides what the action does.
                    _mapPlugInManager.ActivateAction(plugInTypeID, itemID, actionID, GetResultingUserIds(userId));
                }
                else
                {
                    throw new MapServiceFaultException("Invalid token", MapFaultType.InvalidToken);
                }
            }
            catch (MapServiceFaultException mse)
            {
                throw HandleMapException(mse);
            }
            catch (EventServer.Shared.WebServiceCommandFaultException.CommonCommandFaultException ce)
            {
                throw HandleMapException(ce, true);
            }
            catch (Exception e)
            {
                throw HandleUnknownException(e);
            }
        } 
        #endregion

        #endregion

        /// <summary>
        /// As the compact framework does not support HTTP GET, this method is only here to satisfy the
        /// IMapCommand interface.
        /// Should not get called as the MapServiceProxy on the client does not have any methods which 
        /// supports HTTP GET and this call thus never should be called.
        /// </summary>
        /// <param name="oldToken">Not used</param>
        /// <param name="newToken">Not used</param>
        public void UpdateToken(string oldToken, string newToken)
        {
            // This method only counts the request. No token is checked and nothing changes.
            PerformanceCounters.MapRequestsPerSec.Increment();
        }

        /// <summary>
        /// Validates the token of the client logging out.
        /// </summary>
        /// <param name="token">Token containing user identification and authentication</param>
        public void Logout(string token)
        {
            try
            {
                PerformanceCounters.MapRequestsPerSec.Increment();
                // Logout only checks the token and records the address. No session is ended here.
                UserId userId = _tokenValidation.Validate(token);
                if (userId != null)
                {
                    userId.Location = GetIPAddress();
                }
                else
                {
                    throw new MapServiceFaultException("Invalid token", MapFaultType.InvalidToken);
                }
            }
            catch (MapServiceFaultException mse)
            {
                throw HandleMapException(mse);
            }
            catch (EventServer.Shared.WebServiceCommandFaultException.CommonCommandFaultException ce)
            {
                throw HandleMapException(ce, true);
            }
            catch (Exception e)
            {
                throw HandleUnknownException(e);
            }
        }

        /// <summary>
        /// Get the image icon (or image) represented by the GUID
        /// </summary>
        /// <param name="token">Token containing user identification and authentication</param>
        /// <param name="type">Type of plugins to search for the image in - only plugins managed by these plugins will be searched</param>
        /// <param name="iconID">ID of icon to get</param>
        /// <returns>The image data as bytes</returns>
        public byte[] GetIconData(string token, Guid type, Guid iconID)
        {
            try
            {
                PerformanceCounters.MapRequestsPerSec.Increment();
                UserId userId = _tokenValidation.Validate(token);
                if (userId != null)
                {
                    userId.Location = GetIPAddress();
                    // The icon lookup does not get the user IDs, so any valid token can fetch any
                    // icon of the given type.
                    return _mapPlugInManager.GetIcon(type, iconID);
                }
                throw new MapServiceFaultException("Invalid token", MapFaultType.InvalidToken);
            }
            catch (MapServiceFaultException mse)
            {
                throw HandleMapException(mse);
            }
            catch (EventServer.Shared.WebServiceCommandFaultException.CommonCommandFaultException ce)
            {
                throw HandleMapException(ce, true);
            }
            catch (Exception e)
            {
                throw HandleUnknownException(e);
            }
        }

        /// <summary>
        /// Gets whether a type has changed with respect to visual elements, i.e. any visual element of this type has changed
        /// in some way.
        /// </summary>
        /// <param name="token">Token containing user identification and authentication</param>
        /// <param name="types">Types to check</param>
        /// <param name="timestamp">Timestamp to find changes since</param>
        /// <param name="timeout">The timeout (in milliseconds) to wait for a changed type.</param>
        /// <returns>The type change information</returns>
        /// <exception cref="MapServiceFaultException">Thrown, if the invalid server ID is given or other network errors </exception>
        public TypeChanged GetTypeChanged(string token, Guid[] types, DateTime timestamp, int timeout)
        {
            try
            {
                PerformanceCounters.MapRequestsPerSec.Increment();
                // Like the plugin wait, the deadline is taken before validation and a negative
                // timeout fails first.
                DateTime now = DateTime.Now;
                if (timeout < 0)
                {
                    throw new MapServiceFaultException("Negative timeout not allowed", MapFaultType.InvalidTimeout);
                }

                DateTime end = now.AddMilliseconds(timeout);

                UserId userId = _tokenValidation.Validate(token);
                if (userId != null)
                {
                    userId.Location = GetIPAddress();
                    // The type check does not get the user IDs, so the changes reported are not
                    // filtered by user.
                    TypeChanged typeChanged = _visualElementManager.GetTypeChanged(types, timestamp);

                    DateTime checkForCleanup = DateTime.Now;
                    // The wait ends when Changed becomes true or the deadline passes. A null
                    // result from the manager would end in the unknown-error handler.
                    while (!(typeChanged.Changed) && end.CompareTo(DateTime.Now) > 0)
                    {
                        DateTime estimatedSleepEnd = DateTime.Now;
                        estimatedSleepEnd = estimatedSleepEnd.AddMilliseconds(_sleepIntervalTimer);
                        // The last sleep is shortened to what remains, so the wait does not run
                        // past end.
                        if (estimatedSleepEnd.CompareTo(end) > 0)
                        {
                            // sleep until end
                            int timeLeft = end.Subtract(DateTime.Now).Milliseconds;
                            if (timeLeft > 0)
                            {
                                Thread.Sleep(timeLeft);
                            }
                        }
                        else
                        {
                            // sleep for sleepInterval if next check expires after end
                            Thread.Sleep(_sleepIntervalTimer);
                        }

                        DateTime nextCleanupCheck = checkForCleanup.AddMilliseconds(_checkIntervalTimer);
                        // The manager is queried again only after a full check interval has passed
                        // since the last query.
                        if (nextCleanupCheck.CompareTo(DateTime.Now) <= 0)
                        {
                            typeChanged = _visualElementManager.GetTypeChanged(types, timestamp);
                            checkForCleanup = DateTime.Now;
                        }
                    }
                    // When the timeout runs out, the last result is returned with Changed false.
                    return typeChanged;
                }
                throw new MapServiceFaultException("Invalid token", MapFaultType.InvalidToken);
            }
            catch (MapServiceFaultException mse)
            {
                throw HandleMapException(mse);
            }
            catch (EventServer.Shared.WebServiceCommandFaultException.CommonCommandFaultException ce)
            {
                throw HandleMapException(ce, true);
            }
            catch (Exception e)
            {
                throw HandleUnknownException(e);
            }
        }

        /// <summary>
        /// Returns all the changes to objects within the given element, created after the given time.
        /// </summary> 
        /// <remarks>Returns an empty array when no changes are found before timeout</remarks>
        /// <param name="token">Token containing user identification and authentication</param>
        /// <param name="includeSubElementChanges">Whether or not to include changes to sub elements (elements within elements within elements etc.)</param>
        /// <param name="ignoreCleanup">Whether or not to ignore cleanup notifications for child element due to other deleted parent elements</param>
        /// <param name="ID">ID of element to get changes for, all child changes will be returned</param>
        /// <param name="timestamp">Timestamp to find changes since</param>
        /// <param name="timeout">The timeout (in milliseconds) to wait for a changed object.</param>
        /// <returns>Array of visual element changes</returns>
        /// <exception cref="MapServiceFaultException">Thrown, if the invalid server ID is given or other network errors </exception>
        public VisualElementChange[] GetVisualElementChanges(string token, bool includeSubElementChanges, bool ignoreCleanup, string ID, DateTime timestamp, int timeout)
        {
            try
            {
                PerformanceCounters.MapRequestsPerSec.Increment();
                DateTime now = DateTime.Now;
                if (timeout < 0)
                {
                    throw new MapServiceFaultException("Negative timeout not allowed", MapFaultType.InvalidTimeout);
                }

                // With a timeout of 0, end equals now and only the first query is made.
                DateTime end = now.AddMilliseconds(timeout);

                UserId userId = _tokenValidation.Validate(token);
                if (userId != null)
                {
                    userId.Location = GetIPAddress();
                    // The list is copied so the count can be tested and foreign entries removed
                    // without changing the manager's data.
                    List<VisualElementChange> visualElementChanges = new List<VisualElementChange>(_visualElementManager.GetVisualElementChanges(GetResultingUserIds(userId), includeSubElementChanges, ignoreCleanup, ID, timestamp));

                    DateTime checkForCleanup = DateTime.Now;
                    // An empty list means no changes, and the thread keeps waiting until something
                    // appears or the deadline passes.
                    while ((visualElementChanges.Count == 0) && (end.CompareTo(DateTime.Now) > 0))
                    {
                        DateTime estimatedSleepEnd = DateTime.Now;
                        estimatedSleepEnd = estimatedSleepEnd.AddMilliseconds(_sleepIntervalTimer);
                        if (estimatedSleepEnd.CompareTo(end) > 0)
                        {
                            // sleep until end
                            int timeLeft = end.Subtract(DateTime.Now).Milliseconds;
                            if (timeLeft > 0)
                            {
                                Thread.Sleep(timeLeft);
                            }
                        }
                        else
                        {
                            // sleep for sleepInterval if next check expires after end
                            Thread.Sleep(_sleepIntervalTimer);
                        }

                        DateTime nextCleanupCheck = checkForCleanup.AddMilliseconds(_checkIntervalTimer);
                        if (nextCleanupCheck.CompareTo(DateTime.Now) <= 0)
                        {
                            // The list is replaced with a fresh copy on each requery. The same
                            // timestamp is used again, so earlier changes are not lost.
                            visualElementChanges = new List<VisualElementChange>(_visualElementManager.GetVisualElementChanges(GetResultingUserIds(userId), includeSubElementChanges, ignoreCleanup, ID, timestamp));
                            checkForCleanup = DateTime.Now;
                        }
                    }
                    // Foreign entries are removed only after the wait. If every change was
                    // foreign, an empty array comes back before the timeout.
                    for (int i = visualElementChanges.Count; i > 0; i--)
                    {
                        // This reads VisualElement.RelationID, so every change is expected to
                        // carry an element. A null element ends in the unknown-error handler.
                        if (HasForeignRelation(visualElementChanges[i - 1].VisualElement.RelationID))
                            visualElementChanges.RemoveAt(i - 1);
                    }
                    return visualElementChanges.ToArray();
                }
                throw new MapServiceFaultException("Invalid token", MapFaultType.InvalidToken);
            }
            catch (MapServiceFaultException mse)
            {
                throw HandleMapException(mse);
            }
            catch (EventServer.Shared.WebServiceCommandFaultException.CommonCommandFaultException ce)
            {
                throw HandleMapException(ce, true);
            }
            catch (Exception e)
            {
                throw HandleUnknownException(e);
            }
        }
    }
}
