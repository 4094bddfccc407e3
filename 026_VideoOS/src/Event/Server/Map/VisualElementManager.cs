using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using System.Timers;
using Timer = System.Timers.Timer;
using VideoOS.Event.Server.Items;
using VideoOS.Event.Server.Map.Data;
using VideoOS.Event.Server.Security;
using VideoOS.Event.Server.Utils;
using VideoOS.Event.Server.UserValidation.Data;
using VideoOS.Event.Server.WebService.Map;
using VideoOS.EventServer.Map;

namespace VideoOS.Event.Server.Map
{
    /// <summary>
    /// 
    /// This class is responsible for keeping track of the visual elements
    /// on the server in a dictionary. It supplies methods for working with
    /// the visual elements on the server.
    /// 
    /// The implementation is thread-safe by locking operations to memory
    /// when working with visualElements.
    /// 
    /// </summary>
    public class VisualElementManager : IVisualElementManager
    {
        private IVisualElementStorageDatabase _visualElementStorageDatabase;
        private IVisualElementAccessManager _visualElementAccessManager;
        private VisualElementStatusCacheManager _visualElementStatusCacheManager;
        private readonly IVisualElementStorageFactory _visualElementStorageFactory = new VisualElementStorageFactory();
        private VisualElementManagerUtils _visualElementManagerUtils;
        private Server _server;
        private int _deletionMillisecondAge = 120000; // 2 minutes
        private readonly int _cleanupIntervalTimer = 30000; // 30 seconds
        private Timer _cleanUpTimer;
        private int _cleanupTimerRunning = 0;
        private int _cleanupTimerSyncPoint = 0;

        /// <summary>
        /// Initializes a new instance of the VisualElementManager class.
        /// </summary>
        /// <param name="visualElementStorageDatabase">Reference visualElementStorageDatabase</param>
        /// <param name="visualElementAccessManager">Reference visualElementAccessManager</param>
        /// <param name="visualElementStatusCacheManager">Reference visualElementStatusCacheManager</param>
        /// <param name="server">Reference server</param>
        public VisualElementManager(IVisualElementStorageDatabase visualElementStorageDatabase, IVisualElementAccessManager visualElementAccessManager, VisualElementStatusCacheManager visualElementStatusCacheManager, Server server)
        {
            _visualElementStorageDatabase = visualElementStorageDatabase;
            _visualElementAccessManager = visualElementAccessManager;
            _visualElementStatusCacheManager = visualElementStatusCacheManager;
            _visualElementManagerUtils = new VisualElementManagerUtils(visualElementStorageDatabase);
            _server = server;

            _cleanUpTimer = new Timer();
            _cleanUpTimer.AutoReset = false;
        }

        /// <summary>
        /// Initializes a new instance of the VisualElementManager class.
        /// </summary>
        /// <param name="visualElementStorageDatabase">Reference visualElementStorageDatabase</param>
        /// <param name="visualElementAccessManager">Reference visualElementAccessManager</param>
        /// <param name="visualElementStatusCacheManager">Reference visualElementStatusCacheManager</param>
        /// <param name="visualElementStorageFactory">Reference visualElementStorageFactory</param>
        /// <param name="server">Reference server</param>
        public VisualElementManager(IVisualElementStorageDatabase visualElementStorageDatabase, IVisualElementAccessManager visualElementAccessManager, VisualElementStatusCacheManager visualElementStatusCacheManager, IVisualElementStorageFactory visualElementStorageFactory, Server server) : this(visualElementStorageDatabase, visualElementAccessManager, visualElementStatusCacheManager, server)
        {
            _visualElementStorageFactory = visualElementStorageFactory;
        }

        /// <summary>
        /// Start the visual element manager.
        /// </summary>
        public virtual void Start()
        {
            if (_cleanupTimerRunning == 0)
            {
                // The flag is set before the first sweep runs so that OnCleanUpTimerElapsed, which
                // checks it, does not skip the call made below.
                Interlocked.Exchange(ref _cleanupTimerRunning, 1);

                _cleanUpTimer.Elapsed += OnCleanUpTimerElapsed;
                _cleanUpTimer.Interval = _cleanupIntervalTimer;

                // The first sweep runs at once on the calling thread. AutoReset is false, so the
                // timer only starts after a sweep has finished, and each later sweep restarts it.
                // Sweeps never overlap, and the 30 second interval counts from the end of one
                // sweep to the start of the next.
                OnCleanUpTimerElapsed(this, EventArgs.Empty);
            }
            _visualElementStatusCacheManager.NonExistingRelationElementEvent += VisualElementStatusCacheManager_NonExistingRelationElementEvent;
        }

        /// <summary>
        /// Close the visual element manager.
        /// </summary>
        public virtual void Close()
        {
            _visualElementStatusCacheManager.NonExistingRelationElementEvent -= VisualElementStatusCacheManager_NonExistingRelationElementEvent;
            if (_cleanupTimerRunning != 0)
            {
                // The flag is cleared before the timer is stopped. A sweep that is running then
                // sees zero at its end and does not restart the timer.
                Interlocked.Exchange(ref _cleanupTimerRunning, 0);
                _cleanUpTimer.Stop();
                _cleanUpTimer.Elapsed -= OnCleanUpTimerElapsed;
                _cleanUpTimer.Dispose();
                _cleanUpTimer = null;
                // A sweep that was already inside OnCleanUpTimerElapsed keeps the sync point at 1
                // until it finishes. Waiting here means Close returns only after no sweep is
                // touching the storage.
                while (_cleanupTimerSyncPoint != 0)
                {
                    Thread.Sleep(10);
                }
            }
        }

        /// <summary>
        /// Applies data changed operations.
        /// </summary>
        protected void DataChanged()
        {
            _visualElementStorageDatabase.ShouldSave = true;
        }

        /// <summary>
        /// This handler is called when the status cache reports that the foreign relation target of
        /// an element no longer exists. It clears the link only if the element still points to that
        /// same relationId, so a relation that changed in the meantime is left alone.
        /// </summary>
        private void VisualElementStatusCacheManager_NonExistingRelationElementEvent(object sender, string id, string visualOwnerId, string relationId)
        {
            _visualElementStorageDatabase.EnterWriteLock();

            try
            {
                if (_visualElementStorageDatabase.Elements.TryGetValue(id, out var visualOwnerElements))
                {
                    if (visualOwnerElements.TryGetValue(visualOwnerId, out var visualElementStorage) &&
                        !visualElementStorage.IsDeleted && visualElementStorage.RelationID != null &&
                        visualElementStorage.RelationID.Id == relationId)
                    {
                        visualElementStorage.RelationID = null;

                        visualElementStorage.Timestamp = DateTime.Now;

                        // A foreign relation is indexed by element id and then by owner id, not by
                        // relation id. This mirrors the foreign branch of InsertElement.
                        if (_visualElementStorageDatabase.ForeignRelationElements.TryGetValue(id, out var elementRelationElements))
                        {
                            elementRelationElements.Remove(visualOwnerId);
                            if (elementRelationElements.Count == 0)
                            {
                                _visualElementStorageDatabase.ForeignRelationElements.Remove(id);
                            }
                        }

                        // The owner's ChildTimestamp is raised so that clients asking for
                        // sub-element changes of the owner will pick up this element.
                        if (!string.IsNullOrEmpty(visualOwnerId) && _visualElementStorageDatabase.Elements.TryGetValue(visualOwnerId, out var ownerElements))
                        {
                            foreach (var visualOwnerElementStorage in ownerElements.Values)
                            {
                                visualOwnerElementStorage.ChildTimestamp = visualElementStorage.Timestamp;
                            }
                        }

                        _visualElementManagerUtils.UpdateTypeTimestamp(visualElementStorage);

                        DataChanged();
                    }
                }
            }
            finally
            {
                _visualElementStorageDatabase.ExitWriteLock();
            }
        }

        /// <summary>
        /// Inserts a visualElement in the list of visualElements.
        /// </summary>
        /// <param name="userIds">User ids identifying the log-in of user clients</param>
        /// <param name="visualElement">Visual element</param>
        /// <param name="checkRelatedElementItem">Should the related element item rights be checked</param>
        /// <returns>Visual element</returns>
        /// <exception cref="MapServiceFaultException">
        /// Throws a <see cref="MapServiceFaultException">MapServiceFaultException</see> if the ID is invalid or already in use.
        /// </exception>
        [SuppressMessage("Microsoft.Maintainability",
            "CA1502:AvoidExcessiveComplexity")]
        public virtual VisualElement InsertElement(UserId[] userIds, VisualElement visualElement, bool checkRelatedElementItem = false)
        {
            string id = string.Empty;
            string relationId = string.Empty;
            string visualOwnerId = string.Empty;
            // The storage is a copy of the incoming element. The id fields that are rewritten
            // below change the copy, not the caller's object.
            IVisualElementStorage storage = _visualElementStorageFactory.copyObject(_visualElementStorageDatabase, visualElement);
            storage.Timestamp = DateTime.Now;
            // Only a missing ID object is rejected here. An ID whose Id is null gets a newly
            // generated GUID below.
            if (storage.ID == null)
                throw new MapServiceFaultException("Invalid ID", MapFaultType.InvalidID);
            bool markedForDeletion = false;

            _visualElementStorageDatabase.EnterWriteLock();
            try
            {
                if (storage.ID.Id != null)
                {
                    id = _visualElementManagerUtils.ConvertGuidString(storage.ID.Id);
                }
                else
                {
                    bool validNewId = false;
                    // A new GUID is generated until it is not already a key in Elements. A
                    // collision is unlikely, but the loop makes sure an id is never shared by
                    // accident.
                    while (!validNewId)
                    {
                        id = _visualElementManagerUtils.ConvertGuidString(Guid.NewGuid().ToString());
                        if (!_visualElementStorageDatabase.Elements.ContainsKey(id))
                        {
                            validNewId = true;
                        }
                    }
                }

                storage.ID.Id = _visualElementManagerUtils.ConvertGuidString(id);

                if (storage.VisualOwnerID?.Id != null)
                {
                    visualOwnerId = _visualElementManagerUtils.ConvertGuidString(storage.VisualOwnerID.Id);
                    storage.VisualOwnerID.Id = visualOwnerId;
                }

                // Elements is keyed by id and then by visual owner id, so the same element id can
                // sit under several owners. A live entry with the same id and owner is a conflict.
                // A soft-deleted entry is replaced.
                if (_visualElementStorageDatabase.Elements.TryGetValue(id, out var visualOwnerElements))
                {
                    if (visualOwnerElements.TryGetValue(visualOwnerId, out var visualElementStorage))
                    {
                        if (visualElementStorage.IsDeleted)
                        {
                            markedForDeletion = true;
                        }
                        else
                        {
                            throw new MapServiceFaultException("ID already in use", MapFaultType.InvalidID);
                        }
                    }
                }
                else
                {
                    // The new inner dictionary is only registered in Elements further down, after
                    // the duplicate checks and the purge of a deleted entry have passed. A
                    // rejected insert therefore leaves no empty entry behind.
                    visualOwnerElements = new Dictionary<string, IVisualElementStorage>();
                }

                if (storage.RelationID?.Id != null)
                {
                    storage.RelationID.Id = _visualElementManagerUtils.ConvertGuidString(storage.RelationID.Id);
                }

                if (_visualElementManagerUtils.HasLocalRelation(storage.RelationID))
                {
                    relationId = _visualElementManagerUtils.ConvertGuidString(storage.RelationID.Id);
                    // the relation id must be referring to another element or itself.
                    if (_visualElementStorageDatabase.RelationElements.TryGetValue(relationId, out var relationElements))
                    {
                        // An element may appear only once under a given local relation id.
                        // Otherwise RelationElements.Add would throw further down.
                        if (relationElements.ContainsKey(id))
                        {
                            throw new MapServiceFaultException("RelationID already in use", MapFaultType.InvalidID);
                        }
                    }
                }

                // A soft-deleted element with the same id and owner is purged at once, in the same
                // way the cleanup timer would purge it. Its slots are then free for Add, and the
                // later sweep does not remove the new element.
                if (markedForDeletion)
                {
                    // The dictionary is looked up again here, because the entry may have been
                    // removed above when it was the last one for this id.
                    if (_visualElementStorageDatabase.Elements.TryGetValue(id, out visualOwnerElements))
                    {
                        if (visualOwnerElements.TryGetValue(visualOwnerId, out var visualElementStorage))
                        {
                            visualElementStorage.DeleteDisplayXML();
                            visualOwnerElements.Remove(visualOwnerId);
                            if (visualOwnerElements.Count == 0)
                            {
                                _visualElementStorageDatabase.Elements.Remove(id);
                            }
                            _visualElementStorageDatabase.DeletedElements.Remove(visualElementStorage);
                        }
                    }

                    if (_visualElementStorageDatabase.OwnerElements.TryGetValue(visualOwnerId, out var ownerElements))
                    {
                        if (ownerElements.TryGetValue(id, out var visualElementStorage))
                        {
                            visualElementStorage.DeleteDisplayXML();
                            ownerElements.Remove(id);
                            if (ownerElements.Count == 0)
                            {
                                _visualElementStorageDatabase.OwnerElements.Remove(visualOwnerId);
                            }
                            _visualElementStorageDatabase.DeletedElements.Remove(visualElementStorage);
                        }
                    }
                }

                _server.AuditLogger().LogInsertElement(userIds, storage);

                // Dictionary.Add throws on a duplicate key. The checks above must guarantee that
                // (id, visualOwnerId) is free in both Elements and OwnerElements.
                visualOwnerElements.Add(visualOwnerId, storage);
                if (!_visualElementStorageDatabase.Elements.ContainsKey(id))
                {
                    _visualElementStorageDatabase.Elements.Add(id, visualOwnerElements);
                }

                if (_visualElementStorageDatabase.OwnerElements.TryGetValue(visualOwnerId, out var ownerElements2))
                {
                    ownerElements2.Add(id, storage);
                }
                else
                {
                    ownerElements2 = new Dictionary<string, IVisualElementStorage> { { id, storage } };
                    _visualElementStorageDatabase.OwnerElements.Add(visualOwnerId, ownerElements2);
                }

                if (!string.IsNullOrEmpty(visualOwnerId) && _visualElementStorageDatabase.Elements.TryGetValue(visualOwnerId, out var visualOwnerElements2))
                {
                    foreach (var visualElementStorage in visualOwnerElements2.Values)
                    {
                        visualElementStorage.ChildTimestamp = storage.Timestamp;
                    }
                }

                // The new element's ChildTimestamp becomes the Timestamp of the last child
                // enumerated under it. This covers children that were inserted before their owner.
                if (_visualElementStorageDatabase.OwnerElements.TryGetValue(id, out var ownerElementsForChildTimestamp))
                {
                    foreach (var childVisualElementStorage in ownerElementsForChildTimestamp.Values)
                    {
                        storage.ChildTimestamp = childVisualElementStorage.Timestamp;
                    }
                }

                _visualElementManagerUtils.UpdateTypeTimestamp(storage);

                if (storage.RelationID != null && !string.IsNullOrEmpty(storage.RelationID.Id))
                {
                    relationId = _visualElementManagerUtils.ConvertGuidString(storage.RelationID.Id);

                    if (_visualElementManagerUtils.HasLocalRelation(storage.RelationID))
                    {
                        if (!_visualElementStorageDatabase.RelationElements.TryGetValue(relationId, out var relationElements))
                        {
                            relationElements = new Dictionary<string, IVisualElementStorage>();
                        }

                        relationElements.Add(id, storage);
                        if (!_visualElementStorageDatabase.RelationElements.ContainsKey(relationId))
                        {
                            _visualElementStorageDatabase.RelationElements.Add(relationId, relationElements);
                        }
                    }
                    else
                    {
                        if (_visualElementStorageDatabase.ForeignRelationElements.TryGetValue(id, out var elementRelationElements))
                        {
                            elementRelationElements.Add(visualOwnerId, storage);
                        }
                        else
                        {
                            elementRelationElements = new Dictionary<string, IVisualElementStorage>
                                {{visualOwnerId, storage}};
                            _visualElementStorageDatabase.ForeignRelationElements.Add(id, elementRelationElements);
                        }
                    }
                }

                // Root and cyclic sets are rebuilt after every structural change, because a new
                // owner or relation link can change both.
                _visualElementManagerUtils.RediscoverRootElements();
                _visualElementManagerUtils.RediscoverCyclicElements();

                // Add Access List
                UserId userId = null;
                var itemStatus = _server.GetItemStatus();
                BaseItem item = itemStatus.Item(id);
                // Rights are taken from the server item with the same id. For a batch insert, an
                // element that has no item of its own but whose relation target is an item gets
                // rights based on its own type.
                if (item != null)
                {
                    userId = PermissionManager.FindCorrectUserId(userIds, TypeConverter.GetKind(item),
                        id);
                }
                // elements added with a checkRelatedElementItem == true are to be ignored due to missing service to 
                // supply acl for links
                else if (checkRelatedElementItem && !string.IsNullOrEmpty(relationId))
                {
                    BaseItem relatedElementItem = itemStatus.Item(relationId);
                    if (relatedElementItem != null)
                    // set element right to relation element rights as this will cover enough when acl is not supplied for links.
                    {
                        userId = PermissionManager.FindCorrectUserId(userIds, TypeConverter.GetKind(storage.ID.Type),
                            id);
                    }

                }
                
                if (userId != null)
                {
                    // AccessList.Add throws if the name is already present. Each new storage
                    // starts with the list the copy gave it.
                    storage.AccessList.Add(userId.Name, true);
                }

                DataChanged();
            }
            finally
            {
                _visualElementStorageDatabase.ExitWriteLock();
            }

            return storage.ToVisualElement();
        }

        /// <summary>
        /// Inserts an array of visualElements in the dictionary, which maintains a map of
        /// objects by their IDs.
        /// </summary>
        /// <param name="userIds">User ids identifying the log-in of user clients</param>
        /// <param name="visualElements">Visual elements</param>
        /// <returns>Visual elements</returns>
        /// <exception cref="MapServiceFaultException">
        /// Throws a <see cref="MapServiceFaultException">MapServiceFaultException</see> if the ID is invalid or already in use.
        /// </exception>
        [SuppressMessage("Microsoft.Design",
            "CA1062:Validate arguments of public methods", MessageId = "1")]
        public VisualElement[] InsertElements(UserId[] userIds, VisualElement[] visualElements)
        {
            // The whole batch is checked under one write lock before anything is inserted, so a
            // bad element rejects the batch without any partial insert. The lock must be
            // re-entrant, because InsertElement takes it again.
            _visualElementStorageDatabase.EnterWriteLock();
            try
            {
                // newIds and newRelationIds catch duplicates inside the batch itself, which the
                // database checks alone cannot see. The int values are never used.
                Dictionary<string, Dictionary<string, int>> newIds = new Dictionary<string, Dictionary<string, int>>();
                Dictionary<string, Dictionary<string, int>> newRelationIds = new Dictionary<string, Dictionary<string, int>>();
                foreach (VisualElement visualElement in visualElements)
                {
                    if (visualElement.ID == null)
                        throw new MapServiceFaultException("Invalid ID", MapFaultType.InvalidID);

                    string id = string.Empty;
                    if (visualElement.ID?.ID != null)
                        id = _visualElementManagerUtils.ConvertGuidString(visualElement.ID.ID);

                    string visualOwnerId = string.Empty;
                    if (visualElement.VisualOwnerID?.ID != null)
                        visualOwnerId = _visualElementManagerUtils.ConvertGuidString(visualElement.VisualOwnerID.ID);

                    if (_visualElementStorageDatabase.Elements.TryGetValue(id, out var visualOwnerElements))
                    {
                        if (visualOwnerElements.TryGetValue(visualOwnerId, out var visualElementStorage))
                        {
                            if (!visualElementStorage.IsDeleted)
                            {
                                throw new MapServiceFaultException("ID already in use", MapFaultType.InvalidID);
                            }
                        }
                    }

                    // Elements with an empty id are not checked for duplicates, because
                    // InsertElement gives them a new GUID.
                    if (!string.IsNullOrEmpty(id))
                    {
                        if (newIds.TryGetValue(id, out var newIds2))
                        {
                            if (newIds2.ContainsKey(visualOwnerId))
                            {
                                throw new MapServiceFaultException("ID already in use", MapFaultType.InvalidID);
                            }

                            newIds2.Add(visualOwnerId, 0);
                        }
                        else
                        {
                            newIds2 = new Dictionary<string, int> { { visualOwnerId, 0 } };
                            newIds.Add(id, newIds2);
                        }

                        if (visualElement.RelationID != null &&
                            _visualElementManagerUtils.HasLocalRelation(new TypeIdStorage(visualElement.RelationID)))
                        {
                            var relationId = _visualElementManagerUtils.ConvertGuidString(visualElement.RelationID.ID);
                            // the relation id must be referring to another element or itself.
                            if (_visualElementStorageDatabase.RelationElements.TryGetValue(relationId, out var relationElements))
                            {
                                if (relationElements.ContainsKey(id))
                                {
                                    throw new MapServiceFaultException("RelationID already in use", MapFaultType.InvalidID);
                                }
                            }

                            if (newRelationIds.TryGetValue(relationId, out var newRelationIds2))
                            {
                                if (newRelationIds2.ContainsKey(id))
                                {
                                    throw new MapServiceFaultException("RelationID already in use", MapFaultType.InvalidID);
                                }

                                newRelationIds2.Add(id, 0);
                            }
                            else
                            {
                                newRelationIds2 = new Dictionary<string, int> { { id, 0 } };
                                newRelationIds.Add(relationId, newRelationIds2);
                            }
                        }
                    }
                }

                // ToArray forces the lazy Select to run while the lock is still held.
                return visualElements
                    .Select(visualElement => InsertElement(userIds, visualElement, true))
                    .ToArray();
            }
            finally
            {
                _visualElementStorageDatabase.ExitWriteLock();
            }
        }

        /// <summary>
        /// This normalises the incoming element in place, so the caller's object ends up holding
        /// the converted GUID strings.
        /// </summary>
        private void SetVisualElement(VisualElement visualElement)
        {
            if (visualElement.ID == null || string.IsNullOrWhiteSpace(visualElement.ID.ID))
                throw new MapServiceFaultException("Invalid ID", MapFaultType.InvalidID);
            visualElement.ID.ID = _visualElementManagerUtils.ConvertGuidString(visualElement.ID.ID);

            if (visualElement.VisualOwnerID?.ID != null)
            {
                visualElement.VisualOwnerID.ID = _visualElementManagerUtils.ConvertGuidString(visualElement.VisualOwnerID.ID);
            }

            if (visualElement.RelationID?.ID != null)
            {
                visualElement.RelationID.ID = _visualElementManagerUtils.ConvertGuidString(visualElement.RelationID.ID);
            }
        }

        private IVisualElementStorage GetOldVisualElementStorage(string id, string visualOwnerId)
        {
            if (!_visualElementStorageDatabase.Elements.TryGetValue(id, out var visualOwnerElements))
            {
                throw new MapServiceFaultException("Non-existing ID", MapFaultType.InvalidID);
            }

            if (!visualOwnerElements.TryGetValue(visualOwnerId, out var oldVisualElementStorage))
            {
                throw new MapServiceFaultException("Non-existing VisualOwnerID", MapFaultType.InvalidID);
            }

            if (oldVisualElementStorage.IsDeleted)
            {
                throw new MapServiceFaultException("Element is marked for deletion", MapFaultType.MarkedForDeletion);
            }

            return oldVisualElementStorage;
        }

        private void RelationIdHasChanged(VisualElement visualElement, string id, string oldRelationId, string newRelationId)
        {
            if (oldRelationId != newRelationId && visualElement.RelationID != null
                                                && _visualElementManagerUtils.HasLocalRelation(new TypeIdStorage(visualElement.RelationID)))
            {
                if (_visualElementStorageDatabase.RelationElements.TryGetValue(newRelationId, out var relationElements) &&
                    relationElements.ContainsKey(id))
                {
                    throw new MapServiceFaultException("RelationID already in use", MapFaultType.InvalidID);
                }
            }
        }

        /// <summary>
        /// Both relation helpers do nothing when the relation id is unchanged. In that case the
        /// index entries are kept and no relation audit entry is written.
        /// </summary>
        private void RemoveOldRelationId(IVisualElementStorage oldVisualElementStorage, string oldRelationId, string newRelationId, string id, string visualOwnerId, UserId[] userIds)
        {
            if (oldRelationId != newRelationId && oldVisualElementStorage.RelationID != null &&
                !string.IsNullOrEmpty(oldVisualElementStorage.RelationID.Id))
            {
                if (_visualElementManagerUtils.HasLocalRelation(oldVisualElementStorage.RelationID))
                {
                    if (_visualElementStorageDatabase.RelationElements.TryGetValue(oldRelationId, out var relationElements))
                    {
                        relationElements.Remove(id);
                        if (relationElements.Count == 0)
                        {
                            _visualElementStorageDatabase.RelationElements.Remove(oldRelationId);
                        }
                    }
                }
                else
                {
                    if (_visualElementStorageDatabase.ForeignRelationElements.TryGetValue(id, out var relationElements))
                    {
                        relationElements.Remove(visualOwnerId);
                        if (relationElements.Count == 0)
                        {
                            _visualElementStorageDatabase.ForeignRelationElements.Remove(id);
                        }
                    }
                }

                _server.AuditLogger().LogUpdateElementDeleteRelation(userIds, oldVisualElementStorage);
            }
        }

        private void AddNewRelationId(IVisualElementStorage oldVisualElementStorage, string oldRelationId, string newRelationId, string id, string visualOwnerId, UserId[] userIds, VisualElement visualElement)
        {
            if (oldRelationId != newRelationId && visualElement.RelationID != null && !string.IsNullOrEmpty(visualElement.RelationID.ID))
            {
                if (_visualElementManagerUtils.HasLocalRelation(new TypeIdStorage(visualElement.RelationID)))
                {
                    if (_visualElementStorageDatabase.RelationElements.TryGetValue(newRelationId, out var relationElements))
                    {
                        relationElements.Add(id, oldVisualElementStorage);
                    }
                    else
                    {
                        relationElements = new Dictionary<string, IVisualElementStorage>
                            {{id, oldVisualElementStorage}};
                        _visualElementStorageDatabase.RelationElements.Add(newRelationId, relationElements);
                    }
                }
                else
                {
                    // A foreign relation is keyed by element id and then by owner, so each (id,
                    // owner) pair holds at most one foreign link.
                    if (_visualElementStorageDatabase.ForeignRelationElements.TryGetValue(id, out var relationElements))
                    {
                        relationElements.Add(visualOwnerId, oldVisualElementStorage);
                    }
                    else
                    {
                        relationElements = new Dictionary<string, IVisualElementStorage>
                            {{visualOwnerId, oldVisualElementStorage}};
                        _visualElementStorageDatabase.ForeignRelationElements.Add(id, relationElements);
                    }
                }

                _server.AuditLogger().LogUpdateElementCreateRelation(userIds, oldVisualElementStorage);
            }
        }

        private void UpdateVisualElement(IVisualElementStorage oldVisualElementStorage, string visualOwnerId, UserId[] userIds, VisualElement visualElement)
        {
            oldVisualElementStorage.Update(visualElement);

            oldVisualElementStorage.Timestamp = DateTime.Now;

            _server.AuditLogger().LogUpdateElement(userIds, oldVisualElementStorage);

            if (!string.IsNullOrEmpty(visualOwnerId) && _visualElementStorageDatabase.Elements.TryGetValue(visualOwnerId, out var visualOwnerElements))
            {
                foreach (var visualOwnerElementStorage in visualOwnerElements.Values)
                {
                    visualOwnerElementStorage.ChildTimestamp = oldVisualElementStorage.Timestamp;
                }
            }

            _visualElementManagerUtils.UpdateTypeTimestamp(oldVisualElementStorage);
        }

        /// <summary>
        /// Update the visual element. The update is successful if the visual element to update
        /// is not marked for deletion, the timestamp is equal or greater than the stored timestamp
        /// or the force flag is set to true. 
        /// </summary>
        /// <param name="userIds">User ids identifying the log-in of user clients</param>
        /// <param name="visualElement">Visual element</param>
        /// <param name="force">Force update</param>
        /// <returns>Updated timestamp</returns>
        /// <exception cref="MapServiceFaultException">
        /// Throws a <see cref="MapServiceFaultException">MapServiceFaultException</see> if the ID is not found or
        /// if the visual element is marked for deletion or
        /// if the timestamp is newer than the stored timestamp.
        /// </exception>
        [SuppressMessage("Microsoft.Maintainability",
            "CA1502:AvoidExcessiveComplexity")]
        [SuppressMessage("Microsoft.Design",
            "CA1062:Validate arguments of public methods", MessageId = "1")]
        public virtual DateTime UpdateElement(UserId[] userIds, VisualElement visualElement, bool force)
        {
            // The ids are normalised before the lock is taken. The duplicate check and the removal
            // of the old relation must run in this order, before the storage itself changes.
            SetVisualElement(visualElement);

            string id = visualElement.ID.ID;
            string visualOwnerId = visualElement.VisualOwnerID?.ID ?? string.Empty;
            string relationId = visualElement.RelationID?.ID ?? string.Empty;

            _visualElementStorageDatabase.EnterWriteLock();
            try
            {
                IVisualElementStorage oldVisualElementStorage = GetOldVisualElementStorage(id, visualOwnerId);
                string oldRelationId = oldVisualElementStorage.RelationID?.Id ?? string.Empty;

                RelationIdHasChanged(visualElement, id, oldRelationId, relationId);

                // Optimistic concurrency: a client whose copy is older than the stored Timestamp
                // is rejected unless force is set. An equal timestamp is accepted.
                if (!force && DateTime.Compare(oldVisualElementStorage.Timestamp, visualElement.Timestamp) > 0)
                {
                    throw new MapServiceFaultException("Timestamp is to old", MapFaultType.Timestamp);
                }

                // Update the relation map

                RemoveOldRelationId(oldVisualElementStorage, oldRelationId, relationId, id, visualOwnerId, userIds);

                // Update the stored element

                UpdateVisualElement(oldVisualElementStorage, visualOwnerId, userIds, visualElement);

                AddNewRelationId(oldVisualElementStorage, oldRelationId, relationId, id, visualOwnerId, userIds,
                    visualElement);

                _visualElementManagerUtils.RediscoverRootElements(); // may become root elements because parent group was deleted.
                _visualElementManagerUtils.RediscoverCyclicElements(); // must become visited if no longer cyclic.

                DataChanged();
                return oldVisualElementStorage.Timestamp; // stored equals to the timestamp of the element.
            }
            finally
            {
                _visualElementStorageDatabase.ExitWriteLock();
            }
        }

        /// <summary>
        /// Update the visual elements. The update is successful if the visual element to update
        /// is not marked for deletion, the timestamp is equal or greater than the stored timestamp
        /// or the force flag is set to true. 
        /// </summary>
        /// <param name="userIds">User ids identifying the log-in of user clients</param>
        /// <param name="visualElements">Visual elements</param>
        /// <param name="force">Force update</param>
        /// <returns>Updated timestamps</returns>
        /// <exception cref="MapServiceFaultException">
        /// Throws a <see cref="MapServiceFaultException">MapServiceFaultException</see> if an ID is not found or
        /// if a visual element is marked for deletion or
        /// if a timestamp is newer than the stored timestamp.
        /// </exception>
        [SuppressMessage("Microsoft.Design",
            "CA1062:Validate arguments of public methods", MessageId = "1")]
        public DateTime[] UpdateElements(UserId[] userIds, VisualElement[] visualElements, bool force)
        {
            // All elements are validated first under one write lock, so a single stale or unknown
            // element fails the batch before any update is made. UpdateElement takes the same lock
            // again, so the lock must be re-entrant.
            _visualElementStorageDatabase.EnterWriteLock();
            try
            {
                string id = string.Empty;
                Dictionary<string, Dictionary<string, int>> newRelationIds = new Dictionary<string, Dictionary<string, int>>();
                foreach (VisualElement visualElement in visualElements)
                {
                    if (visualElement.ID == null)
                        throw new MapServiceFaultException("Invalid ID", MapFaultType.InvalidID);

                    id = string.Empty;
                    if (visualElement.ID?.ID != null)
                        id = _visualElementManagerUtils.ConvertGuidString(visualElement.ID.ID);

                    string visualOwnerId = string.Empty;
                    if (visualElement.VisualOwnerID?.ID != null)
                        visualOwnerId = _visualElementManagerUtils.ConvertGuidString(visualElement.VisualOwnerID.ID);

                    string relationId = string.Empty;
                    if (visualElement.RelationID?.ID != null)
                        relationId = _visualElementManagerUtils.ConvertGuidString(visualElement.RelationID.ID);

                    if (!_visualElementStorageDatabase.Elements.TryGetValue(id, out var visualOwnerElements))
                    {
                        throw new MapServiceFaultException("Non-existing ID", MapFaultType.InvalidID);
                    }

                    if (!visualOwnerElements.TryGetValue(visualOwnerId, out var oldVisualElementStorage))
                    {
                        throw new MapServiceFaultException("Non-existing VisualOwnerID", MapFaultType.InvalidID);
                    }

                    if (oldVisualElementStorage.IsDeleted)
                    {
                        throw new MapServiceFaultException("Element is marked for deletion", MapFaultType.MarkedForDeletion);
                    }

                    string oldRelationId = string.Empty;
                    if (oldVisualElementStorage.RelationID?.Id != null)
                    {
                        oldRelationId = _visualElementManagerUtils.ConvertGuidString(oldVisualElementStorage.RelationID.Id);
                    }

                    if (oldRelationId != relationId && visualElement.RelationID != null &&
                        _visualElementManagerUtils.HasLocalRelation(new TypeIdStorage(visualElement.RelationID)))
                    {
                        // the relation id must be referring to another element or itself.
                        if (_visualElementStorageDatabase.RelationElements.TryGetValue(relationId, out var relationElements) &&
                            relationElements.ContainsKey(id))
                        {
                            throw new MapServiceFaultException("RelationID already in use", MapFaultType.InvalidID);
                        }

                        if (newRelationIds.TryGetValue(relationId, out var newRelationIds2))
                        {
                            if (newRelationIds2.ContainsKey(id))
                            {
                                throw new MapServiceFaultException("RelationID already in use", MapFaultType.InvalidID);
                            }

                            newRelationIds2.Add(id, 0);
                        }
                        else
                        {
                            newRelationIds2 = new Dictionary<string, int> { { id, 0 } };
                            newRelationIds.Add(relationId, newRelationIds2);
                        }
                    }

                    if (!force && DateTime.Compare(oldVisualElementStorage.Timestamp, visualElement.Timestamp) > 0)
                    {
                        throw new MapServiceFaultException("Timestamp is to old", MapFaultType.Timestamp);
                    }
                }

                // ToArray runs every update while the lock is held. A failure in the middle still
                // leaves the earlier elements updated.
                return visualElements.Select(visualElement => UpdateElement(userIds, visualElement, force)).ToArray();
            }
            finally
            {
                _visualElementStorageDatabase.ExitWriteLock();
            }
        }

        /// <summary>
        /// Update the visual element name. The update is successful if the visual element to update
        /// is not marked for deletion, the timestamp is equal or greater than the stored timestamp
        /// or the force flag is set to true. 
        /// </summary>
        /// <param name="userIds">User ids identifying the log-in of user clients</param>
        /// <param name="id">Unique identifier for the visual element</param>
        /// <param name="visualOwnerId">Unique identifier for the owner of the visual element</param>
        /// <param name="name">Name of the visual element</param>
        /// <param name="timestamp">Timestamp of the visual element (the client.)</param>
        /// <param name="force">Force update</param>
        /// <returns>Updated timestamp</returns>
        /// <exception cref="MapServiceFaultException">
        /// Throws a <see cref="MapServiceFaultException">MapServiceFaultException</see> if:
        /// the id doesn't exist or
        /// the visual element is marked for deletion or
        /// the timestamp is newer than the stored timestamp.
        /// </exception>
        public DateTime UpdateElementName(UserId[] userIds, string id, string visualOwnerId, string name, DateTime timestamp, bool force)
        {
            id = _visualElementManagerUtils.ConvertGuidString(id);
            visualOwnerId = _visualElementManagerUtils.ConvertGuidString(visualOwnerId);

            _visualElementStorageDatabase.EnterWriteLock();
            try
            {
                if (!_visualElementStorageDatabase.Elements.TryGetValue(id, out var visualOwnerElements))
                {
                    throw new MapServiceFaultException("Non-existing ID", MapFaultType.InvalidID);
                }

                if (!visualOwnerElements.TryGetValue(visualOwnerId, out var visualElementStorage))
                {
                    throw new MapServiceFaultException("Non-existing VisualOwnerID", MapFaultType.InvalidID);
                }

                if (visualElementStorage.IsDeleted)
                {
                    throw new MapServiceFaultException("Element is marked for deletion", MapFaultType.MarkedForDeletion);
                }

                if (!force && DateTime.Compare(visualElementStorage.Timestamp, timestamp) > 0)
                {
                    throw new MapServiceFaultException("Timestamp is to old", MapFaultType.Timestamp);
                }

                _server.AuditLogger().LogUpdateElementName(userIds, visualElementStorage, name);

                visualElementStorage.Name = name;

                visualElementStorage.Timestamp = DateTime.Now;

                if (!string.IsNullOrEmpty(visualOwnerId) && _visualElementStorageDatabase.Elements.TryGetValue(visualOwnerId, out var visualOwnerElements2))
                {
                    foreach (var visualOwnerElementStorage in visualOwnerElements2.Values)
                    {
                        visualOwnerElementStorage.ChildTimestamp = visualElementStorage.Timestamp;
                    }
                }

                _visualElementManagerUtils.UpdateTypeTimestamp(visualElementStorage);

                DataChanged();
                return visualElementStorage.Timestamp;
            }
            finally
            {
                _visualElementStorageDatabase.ExitWriteLock();
            }
        }

        /// <summary>
        /// Update the visual element bounds. The update is successful if the visual element to update
        /// is not marked for deletion, the timestamp is equal or greater than the stored timestamp
        /// or the force flag is set to true. 
        /// </summary>
        /// <param name="userIds">User ids identifying the log-in of user clients</param>
        /// <param name="id">Unique identifier for the visual element</param>
        /// <param name="visualOwnerId">Unique identifier for the owner of the visual element</param>
        /// <param name="bounds">Bounds of the visual element</param>
        /// <param name="timestamp">Timestamp of the visual element (the client.)</param>
        /// <param name="force">Force update</param>
        /// <returns>Updated timestamp</returns>
        /// <exception cref="MapServiceFaultException">
        /// Throws a <see cref="MapServiceFaultException">MapServiceFaultException</see> if:
        /// the id doesn't exist or
        /// the visual element is marked for deletion or
        /// the timestamp is newer than the stored timestamp.
        /// </exception>
        public DateTime UpdateElementBounds(UserId[] userIds, string id, string visualOwnerId, Bounds bounds, DateTime timestamp, bool force)
        {
            id = _visualElementManagerUtils.ConvertGuidString(id);
            visualOwnerId = _visualElementManagerUtils.ConvertGuidString(visualOwnerId);

            _visualElementStorageDatabase.EnterWriteLock();
            try
            {
                if (!_visualElementStorageDatabase.Elements.TryGetValue(id, out var visualOwnerElements))
                {
                    throw new MapServiceFaultException("Non-existing ID", MapFaultType.InvalidID);
                }

                if (!visualOwnerElements.TryGetValue(visualOwnerId, out var visualElementStorage))
                {
                    throw new MapServiceFaultException("Non-existing VisualOwnerID", MapFaultType.InvalidID);
                }

                if (visualElementStorage.IsDeleted)
                {
                    throw new MapServiceFaultException("Element is marked for deletion", MapFaultType.MarkedForDeletion);
                }

                if (!force && DateTime.Compare(visualElementStorage.Timestamp, timestamp) > 0)
                {
                    throw new MapServiceFaultException("Timestamp is to old", MapFaultType.Timestamp);
                }

                visualElementStorage.UpdateBounds(bounds);

                visualElementStorage.Timestamp = DateTime.Now;

                if (!string.IsNullOrEmpty(visualOwnerId) && _visualElementStorageDatabase.Elements.TryGetValue(visualOwnerId, out var visualOwnerElements2))
                {
                    foreach (var visualOwnerElementStorage in visualOwnerElements2.Values)
                    {
                        visualOwnerElementStorage.ChildTimestamp = visualElementStorage.Timestamp;
                    }
                }

                _visualElementManagerUtils.UpdateTypeTimestamp(visualElementStorage);

                DataChanged();
                return visualElementStorage.Timestamp;
            }
            finally
            {
                _visualElementStorageDatabase.ExitWriteLock();
            }
        }

        /// <summary>
        /// Update the visual element display xml. The update is successful if the visual element to update
        /// is not marked for deletion, the timestamp is equal or greater than the stored timestamp
        /// or the force flag is set to true. 
        /// </summary>
        /// <param name="userIds">User ids identifying the log-in of user clients</param>
        /// <param name="id">Unique identifier for the visual element</param>
        /// <param name="visualOwnerId">Unique identifier for the owner of the visual element</param>
        /// <param name="displayXML">Display xml of the visual element</param>
        /// <param name="timestamp">Timestamp of the visual element (the client.)</param>
        /// <param name="force">Force update</param>
        /// <returns>Updated timestamp</returns>
        /// <exception cref="MapServiceFaultException">
        /// Throws a <see cref="MapServiceFaultException">MapServiceFaultException</see> if:
        /// the id doesn't exist or
        /// the visual element is marked for deletion or
        /// the timestamp is newer than the stored timestamp.
        /// </exception>
        public DateTime UpdateElementDisplayXML(UserId[] userIds, string id, string visualOwnerId, string displayXML, DateTime timestamp, bool force)
        {
            id = _visualElementManagerUtils.ConvertGuidString(id);
            visualOwnerId = _visualElementManagerUtils.ConvertGuidString(visualOwnerId);

            _visualElementStorageDatabase.EnterWriteLock();
            try
            {
                if (!_visualElementStorageDatabase.Elements.TryGetValue(id, out var visualOwnerElements))
                {
                    throw new MapServiceFaultException("Non-existing ID", MapFaultType.InvalidID);
                }

                if (!visualOwnerElements.TryGetValue(visualOwnerId, out var visualElementStorage))
                {
                    throw new MapServiceFaultException("Non-existing VisualOwnerID", MapFaultType.InvalidID);
                }

                if (visualElementStorage.IsDeleted)
                {
                    throw new MapServiceFaultException("Element is marked for deletion", MapFaultType.MarkedForDeletion);
                }

                if (!force && DateTime.Compare(visualElementStorage.Timestamp, timestamp) > 0)
                {
                    throw new MapServiceFaultException("Timestamp is to old", MapFaultType.Timestamp);
                }

                visualElementStorage.DisplayXML = displayXML;

                visualElementStorage.Timestamp = DateTime.Now;

                if (!string.IsNullOrEmpty(visualOwnerId) && _visualElementStorageDatabase.Elements.TryGetValue(visualOwnerId, out var visualOwnerElements2))
                {
                    foreach (var visualOwnerElementStorage in visualOwnerElements2.Values)
                    {
                        visualOwnerElementStorage.ChildTimestamp = visualElementStorage.Timestamp;
                    }
                }

                _visualElementManagerUtils.UpdateTypeTimestamp(visualElementStorage);

                DataChanged();
                return visualElementStorage.Timestamp;
            }
            finally
            {
                _visualElementStorageDatabase.ExitWriteLock();
            }
        }

        /// <summary>
        /// Returns the specified visual element. Only one element per ID is returned.
        /// </summary>
        /// <param name="userIds">User ids identifying the log-in of user clients</param>
        /// <param name="id">Unique identifier for the visual element</param>
        /// <param name="visualOwnerId">Unique identifier for the owner of the visual element</param>
        /// <returns>Visual element</returns>
        /// <exception cref="MapServiceFaultException">
        /// Throws a <see cref="MapServiceFaultException">MapServiceFaultException</see> if:
        /// the id doesn't exist or
        /// the visual element is marked for deletion.
        /// </exception>
        public VisualElement GetElement(UserId[] userIds, string id, string visualOwnerId)
        {
            id = _visualElementManagerUtils.ConvertGuidString(id);
            visualOwnerId = _visualElementManagerUtils.ConvertGuidString(visualOwnerId);

            _visualElementStorageDatabase.EnterReadLock();
            try
            {
                if (!_visualElementStorageDatabase.Elements.TryGetValue(id, out var visualOwnerElements))
                {
                    throw new MapServiceFaultException("Non-existing ID", MapFaultType.InvalidID);
                }

                if (!visualOwnerElements.TryGetValue(visualOwnerId, out var visualElementStorage))
                {
                    throw new MapServiceFaultException("Non-existing VisualOwnerID", MapFaultType.InvalidID);
                }

                if (visualElementStorage.IsDeleted)
                {
                    throw new MapServiceFaultException("Element is marked for deletion", MapFaultType.MarkedForDeletion);
                }

                // A deleted element is reported as missing before rights are checked, so a deleted
                // element gives MarkedForDeletion even to users without rights.
                if (!_visualElementAccessManager.CheckElementAccessControl(userIds, visualElementStorage))
                {
                    throw new MapServiceFaultException("Insufficient Rights", MapFaultType.InsufficientRights);
                }

                VisualElement visualElement = visualElementStorage.ToVisualElement();

                _server.AuditLogger().LogGetElement(userIds, visualElementStorage);

                return visualElement;
            }
            finally
            {
                _visualElementStorageDatabase.ExitReadLock();
            }
        }

        /// <summary>
        /// Gets all the visual elements in the specified owner visual element. If no owner element id 
        /// is given then returns all root elements (elements which is not owned by another element)
        /// </summary>
        /// <param name="userIds">User ids identifying the log-in of user clients</param>
        /// <param name="visualOwnerId">Unique identifier for the owner of the visual element</param>
        /// <returns>Visual elements</returns>
        public VisualElement[] GetAllElements(UserId[] userIds, string visualOwnerId)
        {
            visualOwnerId = _visualElementManagerUtils.ConvertGuidString(visualOwnerId);

            List<VisualElement> visualElements = new List<VisualElement>();

            _visualElementStorageDatabase.EnterReadLock();
            try
            {
                // An empty owner id holds the elements without an owner, which gives the
                // documented root-element behaviour.
                if (_visualElementStorageDatabase.OwnerElements.TryGetValue(visualOwnerId, out var ownerElements))
                {
                    foreach (var visualElementStorage in ownerElements.Values)
                    {
                        if (!visualElementStorage.IsDeleted)
                        {
                            if (!_visualElementAccessManager.CheckElementAccessControl(userIds, visualElementStorage))
                            {
                                continue;
                            }
                            visualElements.Add(visualElementStorage.ToVisualElement());
                        }
                    }
                }
            }
            finally
            {
                _visualElementStorageDatabase.ExitReadLock();
            }

            return visualElements.ToArray();
        }

        /// <summary>
        /// Gets all the visual elements ids in the specified owner visual element. If no owner element id 
        /// is given then returns all root elements (elements which is not owned by another element)
        /// </summary>
        /// <param name="userIds">User ids identifying the log-in of user clients</param>
        /// <param name="visualOwnerId">Unique identifier for the owner of the visual element</param>
        /// <returns>Visual elements</returns>
        public TypeID[] GetAllElementIDs(UserId[] userIds, string visualOwnerId)
        {
            visualOwnerId = _visualElementManagerUtils.ConvertGuidString(visualOwnerId);

            List<TypeID> ids = new List<TypeID>();

            _visualElementStorageDatabase.EnterReadLock();
            try
            {
                if (_visualElementStorageDatabase.OwnerElements.TryGetValue(visualOwnerId, out var ownerElements))
                {
                    foreach (var visualElementStorage in ownerElements.Values)
                    {
                        if (!visualElementStorage.IsDeleted)
                        {
                            if (!_visualElementAccessManager.CheckElementAccessControl(userIds, visualElementStorage))
                            {
                                continue;
                            }
                            ids.Add(visualElementStorage.ID.ToTypeId());
                        }
                    }
                }
            }
            finally
            {
                _visualElementStorageDatabase.ExitReadLock();
            }

            return ids.ToArray();
        }

        /// <summary>
        /// Returns the all TypeID elements of the requested type that resides in 
        /// under the specified parent element.
        /// 
        /// Root elements can be queried by specifying an empty string as element id.
        /// </summary>
        /// <param name="userIds">User ids identifying the log-in of user clients</param>
        /// <param name="id">Unique identifier for the root visual element group</param>
        /// <param name="type">Visual element content type</param>
        /// <param name="relationType">Type describing where the relation points to, to target the appropriate class.</param>
        /// <param name="maxLevels">Max levels down to enumerate, -1 for infinite levels and 0 for no levels</param>
        /// <param name="includeRoot">Indicates whether the root element (given by id) should be returned as well</param>
        /// <returns>TypeForTree items</returns>
        /// <exception cref="MapServiceFaultException">
        /// Throws a <see cref="MapServiceFaultException">MapServiceFaultException</see> if the id doesn't exist.
        /// </exception>
        public TypeForTree[] GetAllElementsOfType(UserId[] userIds, string id, Guid type, Guid relationType, int maxLevels, bool includeRoot)
        {
            id = _visualElementManagerUtils.ConvertGuidString(id);
            _visualElementStorageDatabase.EnterReadLock();
            try
            {
                List<TypeForTree> typeForTreeList = new List<TypeForTree>();

                // An empty id walks RootElements instead of Elements.
                if (string.IsNullOrEmpty(id))
                {
                    foreach (var pair in _visualElementStorageDatabase.RootElements)
                    {
                        Guid id2 = pair.Value.ID.Type;
                        if (id2.Equals(type)
                            && !pair.Value.IsDeleted
                            && _visualElementAccessManager.CheckElementAccessControl(userIds, pair.Value))
                        {
                            if (includeRoot)
                            {
                                TypeID visualElementTypeID = pair.Value.ID.ToTypeId();
                                TypeForTree typeForTree = new TypeForTree(visualElementTypeID, null, pair.Value.Name, false);
                                typeForTreeList.Add(typeForTree);
                            }
                            // maxLevels of 0 returns only the matches themselves. A negative value
                            // is passed on unchanged, which means no depth limit.
                            if (maxLevels != 0)
                            {
                                typeForTreeList.AddRange(GetAllRelationElementRecursive(userIds, type, relationType, pair.Value.ID.Id, maxLevels));
                            }
                        }
                    }
                }
                else
                {
                    if (_visualElementStorageDatabase.Elements.TryGetValue(id, out var visualOwnerElements))
                    {
                        foreach (var visualElementStorage in visualOwnerElements.Values)
                        {
                            Guid id2 = visualElementStorage.ID.Type;
                            if (id2.Equals(type) && !visualElementStorage.IsDeleted && _visualElementAccessManager.CheckElementAccessControl(userIds, visualElementStorage))
                            {
                                if (includeRoot)
                                {
                                    TypeID visualElementTypeID = visualElementStorage.ID.ToTypeId();
                                    TypeForTree typeForTree = new TypeForTree(visualElementTypeID, null, visualElementStorage.Name, false);
                                    typeForTreeList.Add(typeForTree);
                                }
                                if (maxLevels != 0)
                                {
                                    typeForTreeList.AddRange(GetAllRelationElementRecursive(userIds, type, relationType, visualElementStorage.ID.Id, maxLevels));
                                }
                            }
                        }
                    }
                }

                return typeForTreeList.ToArray();
            }
            finally
            {
                _visualElementStorageDatabase.ExitReadLock();
            }
        }

        /// <summary>
        /// Returns the all TypeID elements of the requested type that resides in 
        /// under the specified parent element.
        /// 
        /// This doesn't take into consider if the element is already traveled.
        /// </summary>
        /// <param name="userIds">User ids identifying the log-in of user clients</param>
        /// <param name="type">Visual element content type</param>
        /// <param name="relationType">Type describing where the relation points to, to target the appropriate class.</param>
        /// <param name="visualOwnerId">Unique identifier of the owner of the element</param>
        /// <param name="visualElementStorage">Visual element storage</param>
        /// <param name="maxLevels">Max levels down to enumerate, -1 for infinite levels and 0 for no levels</param>
        /// <returns>TypeForTree items</returns>
        [SuppressMessage("Microsoft.Design",
            "CA1062:Validate arguments of public methods", MessageId = "4")]
        [SuppressMessage("Microsoft.Design",
            "CA1062:Validate arguments of public methods", MessageId = "3")]
        protected TypeForTree[] GetAllElementsOfTypeRecursive(UserId[] userIds, Guid type, Guid relationType, string visualOwnerId, IVisualElementStorage visualElementStorage, int maxLevels)
        {
            if (maxLevels == 0) { return new TypeForTree[0]; }

            List<TypeForTree> typeForTreeList = new List<TypeForTree>();

            _visualElementStorageDatabase.EnterReadLock();
            try
            {
                // This follows the relation id of the given storage, not its own id. RelationID
                // must not be null.
                if (_visualElementStorageDatabase.Elements.TryGetValue(visualElementStorage.RelationID.Id, out var visualOwnerElements))
                {
                    foreach (IVisualElementStorage childVisualElementStorage in visualOwnerElements.Values)
                    {
                        if (_visualElementAccessManager.CheckElementAccessControl(userIds, childVisualElementStorage))
                        {

                            TypeID visualElementTypeID = childVisualElementStorage.ID.ToTypeId();
                            TypeID visualOwnerTypeID = null;
                            if (!string.IsNullOrEmpty(visualOwnerId))
                            {
                                visualOwnerTypeID = new TypeID(visualOwnerId, type, Guid.Empty);
                            }
                            TypeForTree typeForTree = new TypeForTree(visualElementTypeID, visualOwnerTypeID, childVisualElementStorage.Name, false);
                            typeForTreeList.Add(typeForTree);

                            // A negative maxLevels stays negative, so the walk stays unlimited. A
                            // positive value goes down by one per level and stops at 0.
                            typeForTreeList.AddRange(GetAllRelationElementRecursive(userIds, type, relationType, childVisualElementStorage.ID.Id, (maxLevels < 0 ? maxLevels : maxLevels - 1)));
                        }
                    }
                }
            }
            finally
            {
                _visualElementStorageDatabase.ExitReadLock();
            }
            return typeForTreeList.ToArray();
        }

        /// <summary>
        /// Returns the all TypeID elements of the requested type that resides in 
        /// under the specified parent element.
        /// </summary>
        /// <param name="userIds">User ids identifying the log-in of user clients</param>
        /// <param name="type">Visual element content type</param>
        /// <param name="relationType">Type describing where the relation points to, to target the appropriate class.</param>
        /// <param name="visualOwnerId">Unique identifier of the owner of the element</param>
        /// <param name="maxLevels">Max levels down to enumerate, -1 for infinite levels and 0 for no levels</param>
        /// <returns>TypeForTree items</returns>
        [SuppressMessage("Microsoft.Maintainability",
            "CA1502:AvoidExcessiveComplexity")]
        [SuppressMessage("Microsoft.Design",
            "CA1062:Validate arguments of public methods", MessageId = "3")]
        protected TypeForTree[] GetAllRelationElementRecursive(UserId[] userIds, Guid type, Guid relationType, string visualOwnerId, int maxLevels)
        {
            if (maxLevels == 0)
            {
                return new TypeForTree[0];
            }

            List<TypeForTree> typeForTreeList = new List<TypeForTree>();

            _visualElementStorageDatabase.EnterReadLock();
            try
            {
                if (_visualElementStorageDatabase.OwnerElements.TryGetValue(visualOwnerId, out var visualOwnerElements))
                {
                    // recursiveMap stops the same target, identified by id and server id, from
                    // being expanded twice under one owner.
                    Dictionary<string, HashSet<Guid>> recursiveMap = new Dictionary<string, HashSet<Guid>>();

                    foreach (var pair in visualOwnerElements)
                    {
                        string relationElementId = pair.Value.ID.Id;
                        string relationElementOwnerId = "";
                        if (pair.Value.VisualOwnerID != null && !string.IsNullOrEmpty(pair.Value.VisualOwnerID.Id))
                        {
                            relationElementOwnerId = pair.Value.VisualOwnerID.Id;
                        }

                        if (pair.Value.RelationID != null && !string.IsNullOrEmpty(pair.Value.RelationID.Id)
                            && pair.Value.ID.Type == relationType
                            && !pair.Value.IsDeleted
                            && _visualElementAccessManager.CheckElementAccessControl(userIds, pair.Value))
                        {
                            string realElementId = pair.Value.RelationID.Id;
                            Guid realElementServerId = pair.Value.RelationID.ServerId;
                            bool alreadyTraveled = recursiveMap.TryGetValue(realElementId, out var recursiveList) && recursiveList.Contains(realElementServerId);
                            if (!alreadyTraveled)
                            {
                                if (!_visualElementManagerUtils.HasLocalRelation(pair.Value.RelationID))
                                {
                                    // external relations are not allowed to run recursive, since the tree is only known from the client. Hence
                                    // allow a level-1 report, with the external target only.
                                    if (pair.Value.RelationID.Type.Equals(type))
                                    {
                                        TypeID relationTypeID = pair.Value.RelationID.ToTypeId();
                                        TypeID visualOwnerTypeID = null;
                                        if (!string.IsNullOrEmpty(visualOwnerId))
                                        {
                                            visualOwnerTypeID = new TypeID(visualOwnerId, type, Guid.Empty);
                                        }
                                        TypeForTree typeForTree = new TypeForTree(relationTypeID, visualOwnerTypeID, null, false);
                                        typeForTreeList.Add(typeForTree);

                                        if (!recursiveMap.TryGetValue(realElementId, out recursiveList))
                                        {
                                            recursiveList = new HashSet<Guid>();
                                            recursiveMap.Add(realElementId, recursiveList);
                                        }
                                        recursiveList.Add(realElementServerId);
                                    }
                                }
                                else
                                {
                                    if (_visualElementStorageDatabase.Elements.TryGetValue(realElementId, out var visualOwnerElements2))
                                    {
                                        IVisualElementStorage childVisualElementStorage = null;
                                        foreach (var pair2 in visualOwnerElements2)
                                        {
                                            if (pair2.Value.ID.Type.Equals(type)) // relationType has the actual type of the relation attribute in pair.Value
                                            {
                                                childVisualElementStorage = pair2.Value;
                                                break;
                                            }
                                        }

                                        if (childVisualElementStorage != null && !childVisualElementStorage.IsDeleted)
                                        {
                                            bool cyclicRequest = false;
                                            // When the relation element is marked as cyclic, its
                                            // target is reported once with the cyclic flag set and
                                            // is not expanded further. Without this the walk would
                                            // loop without end.
                                            if (_visualElementStorageDatabase.CyclicElements.TryGetValue(relationElementId, out var cyclicElementStorages) &&
                                                cyclicElementStorages.ContainsKey(relationElementOwnerId))
                                            {
                                                // maxLevels is never 0 here, because the method
                                                // returns early on 0.
                                                if (maxLevels != 0) // not for core service
                                                {
                                                    // a client may convert cyclic report into multi-level report to jump the cyclic check.
                                                    TypeID visualElementTypeID = childVisualElementStorage.ID.ToTypeId();
                                                    TypeID visualOwnerTypeID = null;
                                                    if (!string.IsNullOrEmpty(visualOwnerId))
                                                    {
                                                        visualOwnerTypeID = new TypeID();
                                                        visualOwnerTypeID.ID = visualOwnerId;
                                                        visualOwnerTypeID.Type = type;
                                                    }
                                                    TypeForTree typeForTree = new TypeForTree(visualElementTypeID, visualOwnerTypeID, childVisualElementStorage.Name, true);
                                                    typeForTreeList.Add(typeForTree);
                                                }
                                                cyclicRequest = true;
                                            }
                                            if (!cyclicRequest)
                                            {
                                                typeForTreeList.AddRange(GetAllElementsOfTypeRecursive(userIds, type, relationType, visualOwnerId, pair.Value, maxLevels));
                                            }

                                            if (!recursiveMap.TryGetValue(realElementId, out recursiveList))
                                            {
                                                recursiveList = new HashSet<Guid>();
                                                recursiveMap.Add(realElementId, recursiveList);
                                            }
                                            recursiveList.Add(realElementServerId);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                _visualElementStorageDatabase.ExitReadLock();
            }
            return typeForTreeList.ToArray();
        }

        /// <summary>
        /// Returns the all visual elements of the type that resides in 
        /// under the specified parent element. It will do that by doing a
        /// recurse search to all child elements to the parent element.
        /// </summary>
        /// <param name="userIds">User ids identifying the log-in of user clients</param>
        /// <param name="type">Visual element content type</param>
        /// <param name="ids">List of visual element ids to check</param>
        /// <returns>Visual elements</returns>
        public SimpleVisualElement[] GetAllElementsContaining(UserId[] userIds, Guid type, string[] ids)
        {
            HashSet<string> idsSet = new HashSet<string>();
            if (ids != null)
            {
                idsSet = new HashSet<string>(new List<string>(ids).ConvertAll(x => _visualElementManagerUtils.ConvertGuidString(x)));
            }

            _visualElementStorageDatabase.EnterReadLock();
            try
            {
                HashSet<string> ownerIds = new HashSet<string>();

                List<SimpleVisualElement> jVisualElements = new List<SimpleVisualElement>();
                foreach (var pair in _visualElementStorageDatabase.Elements)
                {
                    foreach (var pair2 in pair.Value)
                    {
                        // Unlike the other queries, this one does not leave out deleted elements.
                        if (pair2.Value.ID.Type.Equals(type) &&
                            _visualElementAccessManager.CheckElementAccessControl(userIds, pair2.Value))
                        {
                            jVisualElements.Add(pair2.Value.ToSimpleVisualElement());
                        }

                        if (idsSet.Contains(pair2.Value.ID.Id) && pair2.Value.VisualOwnerID != null)
                        {
                            ownerIds.Add(pair2.Value.VisualOwnerID.Id);
                        }
                    }
                }

                if (idsSet.Any())
                {
                    // When ids are given, only the matching elements that own at least one of
                    // those ids are kept. An empty or null ids array returns every accessible
                    // element of the type.
                    jVisualElements.RemoveAll(x => !ownerIds.Contains(x.Id.ID));
                }

                return jVisualElements.ToArray();
            }
            finally
            {
                _visualElementStorageDatabase.ExitReadLock();
            }
        }

        /// <summary>
        /// Return an array of visual elements based on a gps bounded area.
        /// </summary>
        /// <param name="userIds">User ids identifying the log-in of user clients</param> 
        /// <param name="bounds">Bounds with gps coordinates</param>
        /// <returns>Array of visual elements who are bounded by the gps coordinates</returns>
        [SuppressMessage("Microsoft.Design",
            "CA1062:Validate arguments of public methods", MessageId = "1")]
        public VisualElement[] GetAllElementsWithinGPSArea(UserId[] userIds, Bounds bounds)
        {
            if (bounds.UpperLeftOrCenterPosition == null)
            {
                throw new MapServiceFaultException("Invalid upper left bounds", MapFaultType.InvalidBounds);
            }

            if (bounds.LowerRightPosition == null)
            {
                throw new MapServiceFaultException("Invalid lower right bounds", MapFaultType.InvalidBounds);
            }

            _visualElementStorageDatabase.EnterReadLock();
            try
            {
                Dictionary<string, VisualElement> visualElements = new Dictionary<string, VisualElement>();

                foreach (var pair in _visualElementStorageDatabase.Elements)
                {
                    foreach (var pair2 in pair.Value)
                    {
                        if (!pair2.Value.IsDeleted &&
                            pair2.Value.Bounds != null &&
                            pair2.Value.Bounds.IsRealGPS &&
                            pair2.Value.Bounds.UpperLeftOrCenterPosition != null)
                        {
                            if (pair2.Value.Bounds.LowerRightPosition != null)
                            {
                                // A two-point box is kept only if it lies fully inside the
                                // requested box, altitude included. The comparisons assume the
                                // upper-left point has the smaller latitude and longitude.
                                if (bounds.UpperLeftOrCenterPosition.Latitude <= pair2.Value.Bounds.UpperLeftOrCenterPosition.Latitude &&
                                    bounds.UpperLeftOrCenterPosition.Longitude <= pair2.Value.Bounds.UpperLeftOrCenterPosition.Longitude &&
                                    bounds.UpperLeftOrCenterPosition.Altitude <= pair2.Value.Bounds.UpperLeftOrCenterPosition.Altitude &&
                                    bounds.LowerRightPosition.Latitude >= pair2.Value.Bounds.LowerRightPosition.Latitude &&
                                    bounds.LowerRightPosition.Longitude >= pair2.Value.Bounds.LowerRightPosition.Longitude &&
                                    bounds.LowerRightPosition.Altitude >= pair2.Value.Bounds.LowerRightPosition.Altitude &&
                                    !visualElements.ContainsKey(pair2.Value.ID.Id) &&
                                    _visualElementAccessManager.CheckElementAccessControl(userIds, pair2.Value))

                                {
                                    visualElements.Add(pair2.Value.ID.Id, pair2.Value.ToVisualElement());
                                }
                            }
                            else
                            {
                                // An element with a single point is kept when that point lies
                                // between the requested upper-left and lower-right corners.
                                if (bounds.UpperLeftOrCenterPosition.Latitude <= pair2.Value.Bounds.UpperLeftOrCenterPosition.Latitude &&
                                    bounds.UpperLeftOrCenterPosition.Longitude <= pair2.Value.Bounds.UpperLeftOrCenterPosition.Longitude &&
                                    bounds.UpperLeftOrCenterPosition.Altitude <= pair2.Value.Bounds.UpperLeftOrCenterPosition.Altitude &&
                                    bounds.LowerRightPosition.Latitude >= pair2.Value.Bounds.UpperLeftOrCenterPosition.Latitude &&
                                    bounds.LowerRightPosition.Longitude >= pair2.Value.Bounds.UpperLeftOrCenterPosition.Longitude &&
                                    bounds.LowerRightPosition.Altitude >= pair2.Value.Bounds.UpperLeftOrCenterPosition.Altitude &&
                                    !visualElements.ContainsKey(pair2.Value.ID.Id) &&
                                    _visualElementAccessManager.CheckElementAccessControl(userIds, pair2.Value))
                                {
                                    visualElements.Add(pair2.Value.ID.Id, pair2.Value.ToVisualElement());
                                }
                            }
                        }
                    }
                }

                VisualElement[] visualElementArray = new VisualElement[visualElements.Count];
                visualElements.Values.CopyTo(visualElementArray, 0);

                return visualElementArray;
            }
            finally
            {
                _visualElementStorageDatabase.ExitReadLock();
            }
        }

        /// <summary>
        /// Removes the specified visual element.
        /// </summary>
        /// <param name="userIds">User ids identifying the log-in of user clients</param>
        /// <param name="visualElement">Visual element</param>
        /// <param name="force">Force update</param>
        /// <returns>The affected visual elements</returns>
        /// <exception cref="MapServiceFaultException">
        /// Throws a <see cref="MapServiceFaultException">MapServiceFaultException</see> if:
        /// the id is invalid or doesn't exist or
        /// the timestamp is newer than the stored timestamp.
        /// </exception>
        [SuppressMessage("Microsoft.Design",
            "CA1062:Validate arguments of public methods", MessageId = "1")]
        public VisualElement[] RemoveElement(UserId[] userIds, VisualElement visualElement, bool force)
        {
            string id = "";

            if (visualElement.ID != null)
            {
                id = _visualElementManagerUtils.ConvertGuidString(visualElement.ID.ID);
                if (id.Length == 0)
                    throw new MapServiceFaultException("Invalid ID", MapFaultType.InvalidID);
            }
            else
                throw new MapServiceFaultException("Invalid ID", MapFaultType.InvalidID);

            string visualOwnerId = "";
            if (visualElement.VisualOwnerID != null)
            {
                visualOwnerId = _visualElementManagerUtils.ConvertGuidString(visualElement.VisualOwnerID.ID);
            }

            List<VisualElement> affectedVisualElements = new List<VisualElement>();

            _visualElementStorageDatabase.EnterWriteLock();
            try
            {
                if (!_visualElementStorageDatabase.Elements.TryGetValue(id, out var visualOwnerElements))
                {
                    throw new MapServiceFaultException("Non-existing ID", MapFaultType.InvalidID);
                }

                if (!visualOwnerElements.TryGetValue(visualOwnerId, out var visualElementStorage))
                {
                    throw new MapServiceFaultException("Non-existing VisualOwnerID", MapFaultType.InvalidID);
                }

                if (!force && DateTime.Compare(visualElementStorage.Timestamp, visualElement.Timestamp) > 0)
                {
                    throw new MapServiceFaultException("Timestamp is to old", MapFaultType.Timestamp);
                }

                List<IVisualElementStorage> removedVisualElementStorages =
                RemoveVisualElementStorage(userIds, visualElementStorage);
                foreach (IVisualElementStorage removedVisualElementStorage in removedVisualElementStorages)
                {
                    affectedVisualElements.Add(removedVisualElementStorage.ToVisualElement());
                }

                return affectedVisualElements.ToArray();
            }
            finally
            {
                _visualElementStorageDatabase.ExitWriteLock();
            }
        }

        /// <summary>
        /// Mark the specified visual element as deleted.
        /// </summary>
        /// <param name="userIds">User ids identifying the log-in of user clients</param>
        /// <param name="visualElementStorage">Visual element</param>
        /// <returns>The body of all affected visual elements as a result of related removed elements.</returns>
        /// <exception cref="MapServiceFaultException">
        /// Throws a <see cref="MapServiceFaultException">MapServiceFaultException</see> if:
        /// the element is marked for deletion.
        /// </exception>
        [SuppressMessage("Microsoft.Design",
            "CA1002:DoNotExposeGenericLists")]
        [SuppressMessage("Microsoft.Design",
            "CA1062:Validate arguments of public methods", MessageId = "1")]
        protected List<IVisualElementStorage> RemoveVisualElementStorage(UserId[] userIds, IVisualElementStorage visualElementStorage)
        {
            List<IVisualElementStorage> resultList = new List<IVisualElementStorage>();

            // The write lock is entered again here even when the caller already holds it, so the
            // storage lock must allow recursion.
            _visualElementStorageDatabase.EnterWriteLock();
            try
            {

                if (visualElementStorage.IsDeleted)
                {
                    throw new MapServiceFaultException("Element is marked for deletion", MapFaultType.MarkedForDeletion);
                }
                string id = string.Empty;
                if (visualElementStorage.ID?.Id != null)
                {
                    id = visualElementStorage.ID.Id;
                }

                string visualOwnerId = string.Empty;
                if (visualElementStorage.VisualOwnerID?.Id != null)
                {
                    visualOwnerId =  _visualElementManagerUtils.ConvertGuidString(visualElementStorage.VisualOwnerID.Id);
                }

                // Timestamp is set to the deletion time. The cleanup sweep compares against it,
                // and GetVisualElementChanges reports the deletion from it.
                visualElementStorage.Timestamp = DateTime.Now;

                if (!string.IsNullOrEmpty(visualOwnerId) && _visualElementStorageDatabase.Elements.TryGetValue(visualOwnerId, out var visualOwnerElements))
                {
                    foreach (var visualOwnerElementStorage in visualOwnerElements.Values)
                    {
                        visualOwnerElementStorage.ChildTimestamp = visualElementStorage.Timestamp;
                    }
                }

                _visualElementManagerUtils.UpdateTypeTimestamp(visualElementStorage);

                _server.AuditLogger().LogDeleteElement(userIds, visualElementStorage);

                // Apply the deletion operations to the storage

                visualElementStorage.MarkAsDeleted();
                // Deletion is a soft mark plus a queue entry. The element stays in Elements and
                // OwnerElements until the cleanup sweep purges it, so clients can still see the
                // deletion as a change.
                _visualElementStorageDatabase.DeletedElements.Add(visualElementStorage);

                if (visualElementStorage.RelationID != null && !string.IsNullOrEmpty(visualElementStorage.RelationID.Id))
                {
                    var relationId = _visualElementManagerUtils.ConvertGuidString(visualElementStorage.RelationID.Id);
                    if (_visualElementManagerUtils.HasLocalRelation(visualElementStorage.RelationID))
                    {
                        if (_visualElementStorageDatabase.RelationElements.TryGetValue(relationId, out var relationElements))
                        {
                            relationElements.Remove(id);
                            if (relationElements.Count == 0)
                            {
                                _visualElementStorageDatabase.RelationElements.Remove(relationId);
                            }
                        }
                    }
                    else
                    {
                        if (_visualElementStorageDatabase.ForeignRelationElements.TryGetValue(id, out var relationElements))
                        {
                            relationElements.Remove(visualOwnerId);
                            if (relationElements.Count == 0)
                            {
                                _visualElementStorageDatabase.ForeignRelationElements.Remove(id);
                            }
                        }
                    }

                    _server.AuditLogger().LogUpdateElementDeleteRelation(userIds, visualElementStorage);
                }

                if (_visualElementStorageDatabase.RelationElements.TryGetValue(id, out var relationElements2))
                {
                    // Remove the relation from all visual elements storages.

                    resultList.AddRange(relationElements2.Values.Where(relatedVisualElementStorage => ResetRelationID(relatedVisualElementStorage, visualElementStorage)));

                    string relatedId = string.Empty;
                    foreach (var visualElementStorage2 in resultList)
                    {
                        if (visualElementStorage2.ID != null && !string.IsNullOrEmpty(visualElementStorage2.ID.Id))
                        {
                            relatedId = _visualElementManagerUtils.ConvertGuidString(visualElementStorage2.ID.Id);
                        }
                        // Only the elements that were actually reset are removed from the index.
                        // Text and PTZ preset links under another owner stay in it.
                        relationElements2.Remove(relatedId);
                    }

                    if (relationElements2.Count == 0)
                    {
                        _visualElementStorageDatabase.RelationElements.Remove(id);
                    }
                }

                if (_visualElementStorageDatabase.RootElements.ContainsKey(id))
                {
                    _visualElementStorageDatabase.RootElements.Remove(id);
                }

                _visualElementManagerUtils.RediscoverRootElements();
                _visualElementManagerUtils.RediscoverCyclicElements();

                DataChanged();
                return resultList;
            }
            finally
            {
                _visualElementStorageDatabase.ExitWriteLock();
            }
        }

        /// <summary>
        /// Try to reset the relation between the specified visual elements.
        /// </summary>
        /// <param name="relatedVisualElementStorage">Related visual element</param>
        /// <param name="visualElementStorage">Visual element</param>
        /// <returns>true if successful, otherwise false</returns>
        protected bool ResetRelationID(IVisualElementStorage relatedVisualElementStorage, IVisualElementStorage visualElementStorage)
        {
            string relatedVisualOwnerId = "";
            if (relatedVisualElementStorage.VisualOwnerID != null && !string.IsNullOrEmpty(relatedVisualElementStorage.VisualOwnerID.Id))
            {
                relatedVisualOwnerId = _visualElementManagerUtils.ConvertGuidString(relatedVisualElementStorage.VisualOwnerID.Id);
            }

            string visualOwnerId = "";
            if (visualElementStorage.VisualOwnerID != null && !string.IsNullOrEmpty(visualElementStorage.VisualOwnerID.Id))
            {
                visualOwnerId = _visualElementManagerUtils.ConvertGuidString(visualElementStorage.VisualOwnerID.Id);
            }

            // only trigger a removal of a relation if visual element is a PTZPreset or a Text
            // and if the children owner id is the same as the childs relation element's owner id
            if (((relatedVisualElementStorage.ID.Type == VisualElementObjectTypes.Text || relatedVisualElementStorage.ID.Type == VisualElementObjectTypes.PTZPreset) &&
                 relatedVisualOwnerId == visualOwnerId) ||
                // or if the related visual element is not a PTZPreset or a Text
                (relatedVisualElementStorage.ID.Type != VisualElementObjectTypes.Text && relatedVisualElementStorage.ID.Type != VisualElementObjectTypes.PTZPreset))
            {
                relatedVisualElementStorage.RelationID = null;

                relatedVisualElementStorage.Timestamp = DateTime.Now;

                if (!string.IsNullOrEmpty(relatedVisualOwnerId) && _visualElementStorageDatabase.Elements.TryGetValue(relatedVisualOwnerId, out var relatedVisualOwnerElements))
                {
                    foreach (var visualOwnerElementStorage in relatedVisualOwnerElements.Values)
                    {
                        visualOwnerElementStorage.ChildTimestamp = relatedVisualElementStorage.Timestamp;
                    }
                }

                _visualElementManagerUtils.UpdateTypeTimestamp(relatedVisualElementStorage);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Removes the specified visual elements in an array. No children 
        /// to the visual elements are removed by this operation.
        /// </summary>
        /// <param name="userIds">User ids identifying the log-in of user clients</param>
        /// <param name="visualElements">Visual elements</param>
        /// <returns>Other visual elements that were affected by the removal</returns>
        /// <exception cref="MapServiceFaultException">
        /// Throws a <see cref="MapServiceFaultException">MapServiceFaultException</see> if:
        /// the id is invalid or doesn't exist or
        /// the timestamp is newer than the stored timestamp.
        /// </exception>
        [SuppressMessage("Microsoft.Design",
            "CA1062:Validate arguments of public methods", MessageId = "1")]
        public VisualElement[] RemoveElements(UserId[] userIds, VisualElement[] visualElements)
        { 
            foreach (VisualElement visualElement in visualElements)
            {
                if (visualElement.ID != null)
                {
                    if ( _visualElementManagerUtils.ConvertGuidString(visualElement.ID.ID).Length == 0) 
                        throw new MapServiceFaultException("Invalid ID", MapFaultType.InvalidID);
                }
                else
                    throw new MapServiceFaultException("Invalid ID", MapFaultType.InvalidID);
            }

            List<VisualElement> affectedVisualElements = new List<VisualElement>();

            _visualElementStorageDatabase.EnterWriteLock();
            try
            {

                foreach (VisualElement visualElement in visualElements)
                {
                    string id = _visualElementManagerUtils.ConvertGuidString(visualElement.ID.ID);

                    string visualOwnerId = "";
                    if (visualElement.VisualOwnerID != null && visualElement.VisualOwnerID.ID != null)
                    {
                        // The owner id is converted in the same way as the id.
                        visualOwnerId = _visualElementManagerUtils.ConvertGuidString(visualElement.VisualOwnerID.ID);
                    }

                    if (!_visualElementStorageDatabase.Elements.TryGetValue(id, out var elementStorages))
                    {
                        throw new MapServiceFaultException("Non-existing ID", MapFaultType.InvalidID);
                    }

                    if (!elementStorages.TryGetValue(visualOwnerId, out var elementStorage))
                    {
                        throw new MapServiceFaultException("Non-existing VisualOwnerID", MapFaultType.InvalidID);
                    }

                    if (elementStorage.IsDeleted)
                    {
                        throw new MapServiceFaultException("Element is marked for deletion", MapFaultType.MarkedForDeletion);
                    }

                    // Unlike RemoveElement, this batch removal has no force option, so every
                    // element must pass the timestamp check.
                    if (DateTime.Compare(elementStorage.Timestamp, visualElement.Timestamp) > 0)
                    {
                        throw new MapServiceFaultException("Timestamp is to old", MapFaultType.Timestamp);
                    }
                }

                // The storages are collected before any removal, so that elements affected only as
                // part of this batch can be left out of the result.
                List<IVisualElementStorage> removeList = new List<IVisualElementStorage>();
                foreach (VisualElement visualElement in visualElements)
                {
                    string id = _visualElementManagerUtils.ConvertGuidString(visualElement.ID.ID);
                    string visualOwnerId = "";
                    if (visualElement.VisualOwnerID != null && visualElement.VisualOwnerID.ID != null)
                    {
                        visualOwnerId = _visualElementManagerUtils.ConvertGuidString(visualElement.VisualOwnerID.ID);
                    }
                    _visualElementStorageDatabase.Elements.TryGetValue(id, out var elementStorages);
                    elementStorages.TryGetValue(visualOwnerId, out var elementStorage); 
                    removeList.Add(elementStorage);
                }

                foreach (IVisualElementStorage visualElementStorage in removeList)
                {
                    List<IVisualElementStorage> affected = RemoveVisualElementStorage(userIds, visualElementStorage);
                    if (affected.Any())
                    {
                        foreach (IVisualElementStorage visual in affected)
                        {
                            if (!removeList.Contains(visual))
                            {
                                affectedVisualElements.Add(visual.ToVisualElement());
                            }
                        }
                    }
                }

                return affectedVisualElements.ToArray();
            }
            finally
            {
                _visualElementStorageDatabase.ExitWriteLock();
            }
        }

        /// <summary>
        /// Removes the element but also removes all the elements having a relationID
        /// </summary>
        /// <param name="userIds">User ids identifying the log-in of user clients</param>
        /// <param name="id">Element id</param>
        /// <param name="visualOwnerId">Unique identifier for the owner of the visual element</param>
        /// <param name="recursive">Indicates whether or not the children should be removed, if the related elements are not part of this file</param>
        /// <exception cref="MapServiceFaultException">
        /// Throws a <see cref="MapServiceFaultException">MapServiceFaultException</see> if:
        /// the id is invalid or doesn't exist.
        /// </exception>
        public void RemoveElementAndChildElements(UserId[] userIds, string id, string visualOwnerId, bool recursive)
        {
            if (id != null)
            {
                id = _visualElementManagerUtils.ConvertGuidString(id);
                if (id.Length == 0)
                    throw new MapServiceFaultException("Invalid ID", MapFaultType.InvalidID);
            }
            else
                throw new MapServiceFaultException("Invalid ID", MapFaultType.InvalidID);

            
            visualOwnerId = _visualElementManagerUtils.ConvertGuidString(visualOwnerId);

            _visualElementStorageDatabase.EnterWriteLock();
            try
            {
                if (!_visualElementStorageDatabase.Elements.TryGetValue(id, out var visualOwnerElements))
                {
                    throw new MapServiceFaultException("Non-existing ID", MapFaultType.InvalidID);
                }

                if (!visualOwnerElements.TryGetValue(visualOwnerId, out var visualElementStorage))
                {
                    throw new MapServiceFaultException("Non-existing VisualOwnerID", MapFaultType.InvalidID);
                }

                if (visualElementStorage.IsDeleted)
                {
                    throw new MapServiceFaultException("Element is marked for deletion", MapFaultType.MarkedForDeletion);
                }

                // An element that more than one other element relates to cannot be removed as a
                // whole tree.
                if (_visualElementStorageDatabase.RelationElements.TryGetValue(id, out var relationElementStorages) && relationElementStorages.Count > 1)
                {
                    throw new MapServiceFaultException("Unable to remove element since it has several relations to it.", MapFaultType.ReferenceExists);
                }

                RemoveElementAndChildElementsRecursive(userIds, visualElementStorage, recursive, new HashSet<IVisualElementStorage>());
            }
            finally
            {
                _visualElementStorageDatabase.ExitWriteLock();
            }
        }

        /// <summary>
        /// Removes the element but also removes all the elements having a relationID
        /// </summary>
        /// <param name="userIds">User ids identifying the log-in of user clients</param>
        /// <param name="visualElementStorage">Element</param>
        /// <param name="recursive">Indicates whether or not the children should be removed, if the related elements are not part of this file</param>
        /// <param name="knownVisualElements">Visual elements already passed in the recursion</param>
        [SuppressMessage("Microsoft.Design",
            "CA1062:Validate arguments of public methods", MessageId = "1")]
        protected void RemoveElementAndChildElementsRecursive(UserId[] userIds, IVisualElementStorage visualElementStorage, bool recursive, HashSet<IVisualElementStorage> knownVisualElements)
        {
            _visualElementStorageDatabase.EnterWriteLock();
            try
            {
                string visualElementStorageId = _visualElementManagerUtils.ConvertGuidString(visualElementStorage.ID.Id);
                
                // Each branch gets its own copy of the visited set. This stops cycles along a
                // path, but sibling branches can still reach the same element. The IsDeleted
                // checks keep such an element from being removed twice.
                knownVisualElements = new HashSet<IVisualElementStorage>(knownVisualElements);
                knownVisualElements.Add(visualElementStorage);

                // remove the tree
                if (_visualElementStorageDatabase.OwnerElements.TryGetValue(visualElementStorageId, out var visualOwnerElements))
                {
                    foreach (var childVisualElementStorage in visualOwnerElements.Values)
                    {
                        if (!childVisualElementStorage.IsDeleted && !knownVisualElements.Contains(childVisualElementStorage))
                        {
                            RemoveElementAndChildElementsRecursive(userIds, childVisualElementStorage, recursive, knownVisualElements);
                        }
                    }
                }

                // remove the related element
                if (visualElementStorage.RelationID != null && !string.IsNullOrEmpty(visualElementStorage.RelationID.Id))
                {
                    if (recursive &&
                        _visualElementManagerUtils.HasLocalRelation(visualElementStorage.RelationID) &&
                        _visualElementStorageDatabase.Elements.TryGetValue(_visualElementManagerUtils.ConvertGuidString(visualElementStorage.RelationID.Id),
                            out var relationElements))
                    {
                        foreach (var childVisualElementStorage in relationElements.Values)
                        {
                            // Only relation targets that exactly one element points to are
                            // followed, so targets shared with other elements are left in place.
                            if (!knownVisualElements.Contains(childVisualElementStorage) &&
                                _visualElementStorageDatabase.RelationElements.TryGetValue(childVisualElementStorage.ID.Id, out var relationElements2) &&
                                relationElements2.Count == 1 && !childVisualElementStorage.IsDeleted)
                            {
                                RemoveElementAndChildElementsRecursive(
                                    userIds,
                                    childVisualElementStorage,
                                    recursive,
                                    knownVisualElements
                                );
                            }
                        }
                    }
                }

                // Children and related elements are removed before the element itself.
                RemoveVisualElementStorage(userIds, visualElementStorage);
            }
            finally
            {
                _visualElementStorageDatabase.ExitWriteLock();
            }
        }

        /// <summary>
        /// Gets the last timestamp of the requested type. The operation starts 
        /// by setting the current time, so any server adjustment will work against this check
        /// in case the server is in the future compare to the client.
        /// </summary>
        /// <param name="types">Types to check</param>
        /// <param name="timestamp">Timestamp</param>
        /// <returns>Newest timestamp</returns>
        public TypeChanged GetTypeChanged(Guid[] types, DateTime timestamp)
        {
            _visualElementStorageDatabase.EnterReadLock();
            try
            {
                // now is read after the lock is taken. Stamps that are not strictly earlier than
                // now are ignored, so a change written in the same clock tick is reported on the
                // next call instead of being lost.
                DateTime now = DateTime.Now;
                DateTime lastTimestamp = timestamp;
                bool somethingHasChanged = false;

                foreach (var type in types)
                {
                    // The result is the newest type stamp that lies strictly between the client
                    // timestamp and now. When none does, the client's own timestamp comes back and
                    // somethingHasChanged is false.
                    if (_visualElementStorageDatabase.TypeTimestamps.TryGetValue(type, out var dateTime) &&
                        timestamp.CompareTo(dateTime) < 0 &&
                        dateTime.CompareTo(lastTimestamp) > 0 &&
                        now.CompareTo(dateTime) > 0)
                    {
                        somethingHasChanged = true;
                        lastTimestamp = dateTime;
                    }
                }

                var typeChanged = new TypeChanged(lastTimestamp, somethingHasChanged);
                return typeChanged;
            }
            finally
            {
                _visualElementStorageDatabase.ExitReadLock();
            }
        }

        /// <summary>
        /// Gets the changes made to the visual elements for a specific element, and to 
        /// all sub elements to the parent element to the global visual elements. This method
        /// will utilize a cleaning mechanism that will remove deleted elements after 2 minutes.
        /// 
        /// Root elements can be queried by specifying an empty string as element id.
        /// 
        /// The algorithm will fail and request a reload if the timestamp is older 
        /// than these 2 minutes.
        /// 
        /// The operation starts by setting the current time, so any server adjustment will work against this check
        /// in case the server is in the future compare to the client.
        /// </summary>
        /// <param name="userIds">User ids identifying the log-in of user clients</param>
        /// <param name="includeSubElementChanges">If true all child element changes</param>
        /// <param name="ignoreCleanup">If the mapserver elements will be cleaned or not, true means 
        /// that the change will not be concerned about the timing of the clenaup.</param>
        /// <param name="id">Element id</param>
        /// <param name="timestamp">Timestamp</param>
        /// <returns>Elements that has changed since the time indicated by the timestamp</returns>
        /// <exception cref="MapServiceFaultException">
        /// Throws a <see cref="MapServiceFaultException">MapServiceFaultException</see> if:
        /// the id is invalid or doesn't exist or
        /// the timestamp is older than mapserver clean-up time.
        /// </exception>
        public VisualElementChange[] GetVisualElementChanges(UserId[] userIds, bool includeSubElementChanges, bool ignoreCleanup, string id, DateTime timestamp)
        {
            _visualElementStorageDatabase.EnterReadLock();
            try
            {
                DateTime now = DateTime.Now;

                // A null id, or an id that is not in Elements, ends in InvalidID. Callers must
                // pass an empty string for root elements, and that id must exist as a key.
                if (id != null && _visualElementStorageDatabase.Elements.TryGetValue(id, out var visualOwnerElements))
                {
                    List<VisualElementChange> visualElements = new List<VisualElementChange>();
                    foreach (var visualElementStorage in visualOwnerElements.Values)
                    {
                        if (!ignoreCleanup)
                        {
                            // When a child was purged after the client's timestamp, the deletion
                            // can no longer be reported, so the client must reload. ignoreCleanup
                            // skips this check.
                            if (visualElementStorage.ChildDeletedTimestamp.CompareTo(timestamp) > 0 &&
                                now.CompareTo(visualElementStorage.ChildDeletedTimestamp) > 0)
                            {
                                throw new MapServiceFaultException("Unable to supply visual element changes, reload required",
                                    MapFaultType.ReloadRequired);
                            }
                        }

                        if (visualElementStorage.Timestamp.CompareTo(timestamp) > 0 &&
                            now.CompareTo(visualElementStorage.Timestamp) > 0)
                        {
                            // A deleted element, or one the user may not see, is sent as a minimal
                            // element flagged as removed, so the client drops it without seeing
                            // its content.
                            if (_visualElementAccessManager.CheckElementAccessControl(userIds, visualElementStorage) && !visualElementStorage.IsDeleted)
                            {
                                visualElements.Add(new VisualElementChange(visualElementStorage.ToVisualElement(), false));
                            }
                            else
                            {
                                visualElements.Add(new VisualElementChange(visualElementStorage.ToMinimalVisualElement(), true));
                            }
                        }

                        if (includeSubElementChanges)
                        {
                            if (visualElementStorage.ChildTimestamp.CompareTo(timestamp) > 0 &&
                                now.CompareTo(visualElementStorage.ChildTimestamp) > 0)
                            {
                                if (_visualElementStorageDatabase.OwnerElements.TryGetValue(id, out var ownerElements))
                                {
                                    foreach (var ownerVisualElementStorage in ownerElements.Values)
                                    {
                                        if (ownerVisualElementStorage.Timestamp.CompareTo(timestamp) > 0 &&
                                            now.CompareTo(ownerVisualElementStorage.Timestamp) > 0)
                                        {
                                            if (_visualElementAccessManager.CheckElementAccessControl(userIds,
                                                ownerVisualElementStorage) && !ownerVisualElementStorage.IsDeleted)
                                            {
                                                visualElements.Add(new VisualElementChange(ownerVisualElementStorage.ToVisualElement(), false));
                                            }
                                            else
                                            {
                                                visualElements.Add(new VisualElementChange(ownerVisualElementStorage.ToMinimalVisualElement(), true));
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    return visualElements.ToArray();
                }

                throw new MapServiceFaultException("Invalid ID", MapFaultType.InvalidID);
            }
            finally
            {
                _visualElementStorageDatabase.ExitReadLock();
            }
        }

        /// <summary>
        /// Prepares the direct cleanup implementation by moving known deleted 
        /// visual elements to an internal storage, making it easy to lock the storage 
        /// during cleanup.
        /// </summary>
        /// <param name="source">Source timer object</param>
        /// <param name="e">Event arguments</param>
        protected virtual void OnCleanUpTimerElapsed(object source, EventArgs e)
        {
            // Only one sweep may run at a time. CompareExchange takes the sync point from 0 to 1,
            // and a timer tick that overlaps a sweep, or the direct call made from Start, simply
            // returns. The running flag also makes a tick that fires after Close do nothing.
            if (Interlocked.CompareExchange(ref _cleanupTimerSyncPoint, 1, 0) == 0 && _cleanupTimerRunning != 0)
            {
                try
                {
                    _visualElementStorageDatabase.EnterWriteLock();
                    try
                    {
                        // With the default age of 120000 ms, a sweep at 12:00:00 removes only the
                        // elements deleted at or before 11:58:00.
                        DateTime cleanupTime = DateTime.Now.Subtract(TimeSpan.FromMilliseconds(_deletionMillisecondAge));
                        // DeletedElements is read from the front and treated as ordered by
                        // deletion time. RemoveVisualElementStorage appends each element with
                        // Timestamp set to now, so the first entry that is too young means all
                        // later ones are too young as well.
                        while (_visualElementStorageDatabase.DeletedElements.Any())
                        {
                            IVisualElementStorage visualElementStorage = _visualElementStorageDatabase.DeletedElements[0];
                            // the record is newer than the cleanup time, keep the remaining records
                            if (visualElementStorage.Timestamp.CompareTo(cleanupTime) > 0)
                            {
                                break;
                            }

                            string id = visualElementStorage.ID.Id;

                            string visualOwnerId = "";
                            if (visualElementStorage.VisualOwnerID != null && visualElementStorage.VisualOwnerID.Id != null)
                            {
                                visualOwnerId = visualElementStorage.VisualOwnerID.Id;
                            }

                            if (_visualElementStorageDatabase.Elements.TryGetValue(id, out var elementStorages))
                            {
                                elementStorages.Remove(visualOwnerId);
                                if (elementStorages.Count == 0)
                                {
                                    _visualElementStorageDatabase.Elements.Remove(id);
                                }
                            }

                            if (_visualElementStorageDatabase.OwnerElements.TryGetValue(visualOwnerId, out var elementStorages2))
                            {
                                elementStorages2.Remove(id);
                                if (elementStorages2.Count == 0)
                                {
                                    _visualElementStorageDatabase.OwnerElements.Remove(visualOwnerId);
                                }
                            }

                            visualElementStorage.DeleteDisplayXML();

                            // The entry is removed only after it has been unlinked from both
                            // indexes, so the loop condition and the [0] lookup always see the
                            // next unprocessed record.
                            _visualElementStorageDatabase.DeletedElements.RemoveAt(0);

                            // Optimize childTimestamp (according to implementation details)

                            if (!string.IsNullOrEmpty(visualOwnerId) && _visualElementStorageDatabase.Elements.TryGetValue(visualOwnerId, out var visualOwnerElements))
                            {
                                foreach (var visualOwnerElementStorage in visualOwnerElements.Values)
                                {
                                    // Once a child is purged, the owner's ChildDeletedTimestamp
                                    // moves up to its ChildTimestamp. GetVisualElementChanges then
                                    // asks for a reload from any client whose timestamp is older
                                    // than this, because that client can no longer learn of the
                                    // purged child.
                                    visualOwnerElementStorage.ChildDeletedTimestamp =
                                        visualOwnerElementStorage.ChildTimestamp;
                                }
                            }

                            DataChanged();
                        }
                    }
                    finally
                    {
                        _visualElementStorageDatabase.ExitWriteLock();
                    }
                }
                finally
                {
                    // The sync point is released in a finally block, even if the purge throws, so
                    // later ticks and Close are not blocked forever.
                    Interlocked.Exchange(ref _cleanupTimerSyncPoint, 0);
                }

                // The timer is restarted only while the manager is running. After Close the timer
                // field is null, and this check stops the restart.
                if (_cleanupTimerRunning != 0)
                {
                    _cleanUpTimer.Start();
                }
            }
        }
    }
}
