/*
 * Keeps an in-memory store of map visual elements, each keyed by an element id plus the id of its
 * visual owner, with indexes by id, by owner, by local relation target and by foreign relation.
 * Changes run under the store's write lock and call the audit logger. They also bump element,
 * child and type timestamps and set the store's save flag. Reads take the read lock and filter
 * through the access manager. Removal flags an element and queues it, and a self-restarting timer,
 * wired by Start and stopped by Close, purges queued elements about two minutes later.
 */
using System;
using System.Collections.Generic;
using VideoOS.Common.UserAuthentication;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Domain.Items;
using VideoOS.EventServer.Maps.Domain.Authorization;
using VideoOS.EventServer.Maps.Domain.AuditLog;
using VideoOS.EventServer.Maps.Domain.Dto;
using VideoOS.EventServer.Maps.Domain.Entities;

namespace VideoOS.EventServer.Maps.Domain.Repository
{
    using System.Linq;

    /// <summary>
    /// Provides a Repository for VisualElements
    /// </summary>
    public class VisualElementManager : IVisualElementManager
    {
        #region private
        /// <summary>
        /// Shared store holding the Elements, OwnerElements, RelationElements,
        /// ForeignRelationElements, DeletedElements, RootElements, CyclicElements and
        /// TypeTimestamps collections; the code here reads and changes them while holding the
        /// store's read or write lock.
        /// </summary>
        private readonly IVisualElementStorageDatabase _visualElementStorageDatabase;
        /// <summary>
        /// Decides per element whether any of the calling users may see it; read methods skip
        /// elements it rejects, and GetElement turns a rejection into an InsufficientRights fault.
        /// </summary>
        private readonly IVisualElementAccessManager _visualElementAccessManager;
        /// <summary>
        /// Source of NonExistingRelationElementEvent, which Start subscribes to and Close
        /// unsubscribes from, so relation links to targets reported missing can be cleared.
        /// </summary>
        private readonly IVisualElementRelationNotifier _visualElementRelationNotifier;
        /// <summary>
        /// Default factory used by InsertElement to copy an incoming VisualElement into a storage
        /// object; the second constructor replaces it after this initializer has run.
        /// </summary>
        private readonly IVisualElementStorageFactory _visualElementStorageFactory = new VisualElementStorageFactory();
        /// <summary>
        /// Helper built over the same store; it recomputes root and cyclic element sets and
        /// per-type timestamps after changes, so it must see the same database instance as this
        /// manager.
        /// </summary>
        private readonly VisualElementManagerUtils _visualElementManagerUtils;

        private readonly IPermissionManager _permissionManager;
        /// <summary>
        /// Item lookup used only by InsertElement to decide which user's name is added to a new
        /// element's access list.
        /// </summary>
        private readonly IItemRepository _itemStatus;
        private readonly IMapAuditLogger _auditLogger;
        /// <summary>
        /// Used by InsertElement to derive a kind from the element's type when only the related
        /// item, not the element itself, is known to the item lookup.
        /// </summary>
        private readonly ITypeConverter _typeConverter;

        /// <summary>
        /// Age in milliseconds after which deleted elements are purged from the delete buffer
        /// </summary>
        private readonly int _deletionMillisecondAge = 120*1000;

        /// <summary>
        /// Created in the constructor with AutoReset off, so each elapsed run must restart it;
        /// Close disposes it and sets it to null.
        /// </summary>
        private System.Timers.Timer _cleanUpTimer;
        /// <summary>
        /// 30 * 1000 = 30000 ms between the end of one cleanup run and the start of the next; with
        /// the two-minute age an element deleted at 10:00:00 is purged at the first run at or after
        /// 10:02:00, so by about 10:02:30.
        /// </summary>
        private readonly int _cleanupIntervalTimer = 30 * 1000;
        /// <summary>
        /// 1 between Start and Close, 0 otherwise; the cleanup handler only does work and only
        /// restarts the timer while it is 1.
        /// </summary>
        private int _cleanupTimerRunning = 0;
        /// <summary>
        /// 1 while a cleanup run is in progress; set through Interlocked.CompareExchange so two
        /// runs cannot overlap, and Close polls it until it drops back to 0.
        /// </summary>
        private int _cleanupTimerSyncPoint = 0;


        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="VisualElementManager"/> class.
        /// </summary>
        /// <param name="visualElementStorageDatabase">The visual element storage database.</param>
        /// <param name="visualElementAccessManager">The visual element access manager.</param>
        /// <param name="visualElementRelationNotifier">The visual element relation notifier.</param>
        /// <param name="permissionManager">The permission manager.</param>
        /// <param name="itemStatus">The item status.</param>
        /// <param name="typeConverter">The type converter.</param>
        /// <param name="auditLogger">The audit logger.</param>
        /// <exception cref="ArgumentNullException"></exception>
        public VisualElementManager(
            IVisualElementStorageDatabase visualElementStorageDatabase,
            IVisualElementAccessManager visualElementAccessManager,
            IVisualElementRelationNotifier visualElementRelationNotifier,
            IPermissionManager permissionManager,
            IItemRepository itemStatus,
            ITypeConverter typeConverter,
            IMapAuditLogger auditLogger)
        {
            this._visualElementStorageDatabase = visualElementStorageDatabase ??
                                           throw new ArgumentNullException("visualElementStorageDatabase");
            this._visualElementAccessManager = visualElementAccessManager ??
                                         throw new ArgumentNullException("visualElementAccessManager");
            this._visualElementRelationNotifier = visualElementRelationNotifier ??
                                           throw new ArgumentNullException("visualElementRelationNotifier");
            // The helper receives the already-checked store, so it works on the same collections
            // this manager locks.
            this._visualElementManagerUtils = new VisualElementManagerUtils(this._visualElementStorageDatabase);
            this._permissionManager = permissionManager ?? throw new ArgumentNullException("permissionManager");
            this._itemStatus = itemStatus ?? throw new ArgumentNullException("itemStatus");
            this._typeConverter = typeConverter ?? throw new ArgumentNullException("typeConverter");

            // The timer is only created here; Start attaches the handler and sets the interval, so
            // no cleanup runs until Start is called.
            this._cleanUpTimer = new System.Timers.Timer();
            // With AutoReset false the timer fires once per Start call; OnCleanUpTimerElapsed
            // calls Start again at its end, so the next run is always scheduled after the previous
            // one has finished.
            this._cleanUpTimer.AutoReset = false;

            this._auditLogger = auditLogger ?? throw new ArgumentNullException("auditLogger");
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VisualElementManager"/> class.
        /// </summary>
        /// <param name="visualElementStorageDatabase">The visual element storage database.</param>
        /// <param name="visualElementAccessManager">The visual element access manager.</param>
        /// <param name="visualElementRelationNotifier">The visual element relation notifier.</param>
        /// <param name="visualElementStorageFactory">The visual element storage factory.</param>
        /// <param name="permissionManager">The permission manager.</param>
        /// <param name="itemStatus">The item status.</param>
        /// <param name="typeConverter">The type converter.</param>
        /// <param name="auditLogger">The audit logger.</param>
        public VisualElementManager(
            IVisualElementStorageDatabase visualElementStorageDatabase,
            IVisualElementAccessManager visualElementAccessManager,
            IVisualElementRelationNotifier visualElementRelationNotifier,
            IVisualElementStorageFactory visualElementStorageFactory,
            IPermissionManager permissionManager,
            IItemRepository itemStatus,
            ITypeConverter typeConverter,
            IMapAuditLogger auditLogger)
          : this(visualElementStorageDatabase, visualElementAccessManager, visualElementRelationNotifier, permissionManager, itemStatus, typeConverter, auditLogger)
        {
            // Chains to the first constructor for all checks and the timer, then overwrites the
            // factory from the field initializer with the one passed in; this parameter is not
            // null-checked.
            this._visualElementStorageFactory = visualElementStorageFactory;
        }

        #endregion

        #region Start And Close Methods

        /// <summary>
        /// Starts this instance.
        /// </summary>
        public virtual void Start()
        {
            // The running flag keeps the handler from being attached a second time when Start is
            // called while cleanup is already active.
            if (_cleanupTimerRunning == 0)
            {
                // The flag is set before the first direct call below, because the handler does
                // nothing and does not restart the timer while the flag is 0.
                System.Threading.Interlocked.Exchange(ref _cleanupTimerRunning, 1);
                // Handler and interval are set only inside this block, so they are added once per
                // Start and Close pair.
                this._cleanUpTimer.Elapsed += this.OnCleanUpTimerElapsed;
                this._cleanUpTimer.Interval = this._cleanupIntervalTimer;

                // Runs one cleanup pass synchronously on the calling thread; at its end the
                // handler starts the timer, which begins the 30-second cycle.
                this.OnCleanUpTimerElapsed(this, EventArgs.Empty);
            }

            // Missing-relation notifications are handled from here on; Close removes this same
            // handler.
            this._visualElementRelationNotifier.NonExistingRelationElementEvent += this.VisualElementStatusCacheManager_NonExistingRelationElementEvent;
        }

        /// <summary>
        /// Closes this instance.
        /// </summary> 
        public virtual void Close()
        {
            // Unsubscribing first stops relation clearing before the timer is torn down.
            this._visualElementRelationNotifier.NonExistingRelationElementEvent -= this.VisualElementStatusCacheManager_NonExistingRelationElementEvent;

            // Only a started manager has a timer with the handler attached; calling Close without
            // Start or twice skips the teardown.
            if (_cleanupTimerRunning != 0)
            {
                // Clearing the flag first makes any in-flight run skip its restart at the end
                // instead of starting the timer that is about to be disposed.
                System.Threading.Interlocked.Exchange(ref _cleanupTimerRunning, 0);
                this._cleanUpTimer.Stop();
                this._cleanUpTimer.Elapsed -= this.OnCleanUpTimerElapsed;
                this._cleanUpTimer.Dispose();
                this._cleanUpTimer = null;

                // Waits, polling every 10 ms, until a cleanup run that had already begun has
                // released the sync point, so Close returns only when no run is still changing the
                // store.
                while(_cleanupTimerSyncPoint != 0) { System.Threading.Thread.Sleep(10); }
            }
        }

        #endregion

        #region CRUD Methods

        // Make sure that the correct states are set up after data has been changed (to make sure that the database wants to save)
        protected void DataChanged()
        {
            // Marks the store as needing to be persisted; the mutating methods call it inside the
            // write lock after all index changes for an operation are done.
            this._visualElementStorageDatabase.ShouldSave = true;
        }

        /// <summary>
        /// Handles the NonExistingRelationElementEvent event of the VisualElementStatusCacheManager control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="id">The ID.</param>
        /// <param name="visualOwnerId">The visual owner id.</param>
        /// <param name="relationId">The related id.</param>
        private void VisualElementStatusCacheManager_NonExistingRelationElementEvent(object sender, string id, 
            string visualOwnerId, string relationId)
        {
            // Runs when the notifier reports that the target named by relationId no longer exists
            // for the element id under visualOwnerId; the link is dropped under the write lock.
            this._visualElementStorageDatabase.EnterWriteLock();
            try
            {
                if (this._visualElementStorageDatabase.Elements.TryGetValue(id, out var visualElements))
                {
                    if (visualElements.TryGetValue(visualOwnerId, out var visualElementStorage))
                    {
                        // The link is cleared only if the element is live and still points at the
                        // reported relation, so a late event for a relation that has already
                        // changed leaves the element untouched.
                        if (!visualElementStorage.IsDeleted &&
                            visualElementStorage.RelationID != null &&
                            visualElementStorage.RelationID.Id == relationId)
                        {
                            // Dropping RelationID and stamping now lets GetVisualElementChanges
                            // hand the changed element to clients whose timestamp is older.
                            visualElementStorage.RelationID = null;
                            visualElementStorage.Timestamp = DateTime.Now;


                            
                            // Only the foreign relation index is updated here; it is keyed by
                            // element id, then by owner id, and the per-id dictionary is dropped
                            // once its last owner entry goes.
                            if (this._visualElementStorageDatabase.ForeignRelationElements.TryGetValue(id, out Dictionary<string, IVisualElementStorage> vel))
                            {
                                vel.Remove(visualOwnerId);

                                // In case that the related visual element was the only one, completely remove it from the list
                                if (vel.Count == 0)
                                {
                                    this._visualElementStorageDatabase.ForeignRelationElements.Remove(id);
                                }
                            }

                            // Every entry stored under the owner's id, one per owner of that
                            // owner, gets the child's new time, so clients asking for sub-element
                            // changes of the owner see this one.
                            if (!string.IsNullOrEmpty(visualOwnerId) && this._visualElementStorageDatabase.Elements.TryGetValue(visualOwnerId, out var parentVisualElements))
                            {
                                foreach (var relationVisualElement in parentVisualElements.Values)
                                {
                                    relationVisualElement.ChildTimestamp = visualElementStorage.Timestamp;
                                }
                            }

                            // Records the change against the element's type so GetTypeChanged can
                            // report it.
                            this._visualElementManagerUtils.UpdateTypeTimestamp(visualElementStorage);
                            DataChanged();
                        }
                    }
                }
            }
            finally
            {
                this._visualElementStorageDatabase.ExitWriteLock();
            }
        }

        /// <summary>
        /// Inserts the element.
        /// </summary>
        /// <param name="userIds">The users.</param>
        /// <param name="visualElement">The visual element.</param>
        /// <param name="checkRelatedVisualElementItem">to check the related Visual element item before inserting relation</param>
        /// <returns>
        /// Returns the updated VisualElement.
        /// </returns>
        /// <exception cref="MapServiceFaultException">Thrown if issues with variables</exception>
        /// <exception cref="VideoOS.EventServer.Common.Domain.CommonLogic.Exceptions.AuthorizationException">Thrown if insufficient user rights</exception>
        public virtual VisualElement InsertElement(IUser[] userIds, VisualElement visualElement, 
            bool checkRelatedVisualElementItem = false)
        {
            string id = string.Empty;
            string relationId = string.Empty;
            string visualOwnerId = string.Empty;
            // The incoming object is copied before the lock is taken, and later mutations apply to
            // the copy, whose converted form is returned at the end.
            var visualElementStorage = this._visualElementStorageFactory.copyObject(this._visualElementStorageDatabase, visualElement);

            visualElementStorage.Timestamp = DateTime.Now;
            
            // A missing ID object is rejected before the lock; a null ID.Id is allowed and makes
            // the code below generate a new id.
            if (visualElementStorage.ID == null)
            {
                throw new MapServiceFaultException("Invalid ID", MapFaultType.InvalidID);
            }

            // Set when the id and owner pair is already present but flagged deleted; the old entry
            // is then cleared out of every index before the new one is added.
            bool reUseDeletedDatabasePosition = false;

            _visualElementStorageDatabase.EnterWriteLock();

            try
            {

                if (visualElementStorage.ID.Id != null)
                {
                    // The id is converted with ConvertGuidString, the same conversion applied to
                    // the keys used by the lookup methods, so later lookups by id find this entry.
                    id = VisualElementManagerUtils.ConvertGuidString(visualElementStorage.ID.Id);
                }
                else
                {
                    // A fresh GUID is drawn until one whose converted string is not yet a key in
                    // Elements turns up; one draw normally suffices, the loop covers a clash.
                    bool free = false;
                    while (!free)
                    {
                        var guid = Guid.NewGuid();
                        id = VisualElementManagerUtils.ConvertGuidString(guid.ToString());

                        if (!this._visualElementStorageDatabase.Elements.ContainsKey(id))
                        {
                            free = true;
                        }
                    }
                }

                // The converted id is written back to the stored copy so the element returned to
                // the caller carries the id it is indexed under.
                visualElementStorage.ID.Id = VisualElementManagerUtils.ConvertGuidString(id);

                // A missing owner leaves visualOwnerId as the empty string, which then serves as
                // the owner key for top-level elements in Elements and OwnerElements.
                if (visualElementStorage.VisualOwnerID?.Id != null)
                {
                    visualOwnerId = VisualElementManagerUtils.ConvertGuidString(visualElementStorage.VisualOwnerID.Id);
                    visualElementStorage.VisualOwnerID.Id = visualOwnerId;
                }

                Dictionary<string, IVisualElementStorage> visualOwnerElements;
                // Elements maps id to a dictionary keyed by owner id; the same id may sit under
                // several owners, and only the exact id and owner pair counts as a clash.
                if (this._visualElementStorageDatabase.Elements.TryGetValue(id, out visualOwnerElements))
                {
                    if (visualOwnerElements.TryGetValue(visualOwnerId, out var existingVisualElementStorage))
                    {
                        if (existingVisualElementStorage.IsDeleted)
                        {
                            reUseDeletedDatabasePosition = true;
                        }
                        else
                        {
                            // A live element with the same id and owner stops the insert before
                            // anything has been changed.
                            throw new MapServiceFaultException("ID already in use", MapFaultType.InvalidID);
                        }
                    }
                }
                else
                {
                    // First element with this id: a new owner dictionary is made here, and it is
                    // registered in Elements further down only after all checks have passed.
                    visualOwnerElements = new Dictionary<string, IVisualElementStorage>();
                }

                // Converting the relation id in place keeps RelationElements keys in the same form
                // as element ids.
                if (visualElementStorage.RelationID?.Id != null)
                {
                    visualElementStorage.RelationID.Id = VisualElementManagerUtils.ConvertGuidString(visualElementStorage.RelationID.Id);
                }

                // For a local relation, RelationElements[relationId] holds the elements pointing
                // at that target, keyed by element id; this id appearing there already means the
                // link exists and the insert is refused.
                if (VisualElementManagerUtils.HasLocalRelation(visualElementStorage.RelationID))
                {
                    relationId = VisualElementManagerUtils.ConvertGuidString(visualElementStorage.RelationID.Id);
                    if (this._visualElementStorageDatabase.RelationElements.TryGetValue(relationId, out _))
                    {
                        if (this._visualElementStorageDatabase.RelationElements[relationId].ContainsKey(id))
                        {
                            throw new MapServiceFaultException("RelationID already in use", MapFaultType.InvalidID);
                        }
                    }
                }

                // If we have been deleted in the past we have to clean up before adding to the system again.
                if (reUseDeletedDatabasePosition)
                {
                    // The deleted entry is removed from Elements, OwnerElements and
                    // DeletedElements by hand, because the Add calls below would throw on the
                    // existing owner and id keys, and the cleanup timer would later remove the new
                    // entry along with the queued old one.
                    if (this._visualElementStorageDatabase.Elements.TryGetValue(id, out visualOwnerElements))
                    {
                        if (visualOwnerElements.TryGetValue(visualOwnerId, out var vess))
                        {
                            // The old entry's display XML is deleted before it is dropped, as the
                            // cleanup timer does when it purges an entry.
                            vess.DeleteDisplayXML();
                            visualOwnerElements.Remove(visualOwnerId);

                            if (visualOwnerElements.Count == 0)
                            {
                                this._visualElementStorageDatabase.Elements.Remove(id);
                            }

                            this._visualElementStorageDatabase.DeletedElements.Remove(vess);
                        }
                    }

                    // OwnerElements is keyed the other way round, owner id then element id, and
                    // needs the same removal of the old entry.
                    if (this._visualElementStorageDatabase.OwnerElements.TryGetValue(visualOwnerId, out var oe))
                    {
                        if (oe.TryGetValue(id, out var vess))
                        {
                            vess.DeleteDisplayXML();
                            oe.Remove(id);

                            if (oe.Count == 0)
                            {
                                this._visualElementStorageDatabase.OwnerElements.Remove(visualOwnerId);
                            }

                            this._visualElementStorageDatabase.DeletedElements.Remove(vess);
                        }
                    }
                }

                // The insert is audit-logged before the element becomes visible through any index.
                this._auditLogger.LogInsertElement(userIds, visualElementStorage);


                // Add throws on a duplicate owner key; the checks and reuse cleanup above ensure
                // the key is free at this point.
                visualOwnerElements.Add(visualOwnerId, visualElementStorage);

                // Registered only when the dictionary is new or was removed during reuse cleanup;
                // otherwise it is already in Elements and the Add above changed it in place.
                if (!this._visualElementStorageDatabase.Elements.ContainsKey(id))
                {
                    this._visualElementStorageDatabase.Elements.Add(id, visualOwnerElements);
                }

                // Mirrors the Elements entry in the owner index, creating the owner's dictionary
                // on first use.
                if (this._visualElementStorageDatabase.OwnerElements.TryGetValue(visualOwnerId, out var iside))
                {
                    iside.Add(id, visualElementStorage);
                }
                else
                {
                    iside = new Dictionary<string, IVisualElementStorage>() { { id, visualElementStorage } };
                    this._visualElementStorageDatabase.OwnerElements.Add(visualOwnerId, iside);
                }

                // The owner's entries get a new ChildTimestamp so sub-element change queries on
                // the owner return this insert.
                if (!string.IsNullOrEmpty(visualOwnerId) &&
                    this._visualElementStorageDatabase.Elements.TryGetValue(visualOwnerId, out var ownerVisualElements))
                {
                    foreach (var relationVisualElement in ownerVisualElements.Values)
                    {
                        relationVisualElement.ChildTimestamp = visualElementStorage.Timestamp;
                    }
                }

                // Elements inserted earlier may already name this id as their owner; the new
                // element then takes a child's Timestamp as its ChildTimestamp, ending with the
                // last child in dictionary order.
                if (this._visualElementStorageDatabase.OwnerElements.TryGetValue(id, out var childVisualElements))
                {
                    foreach (var childVisualElement in childVisualElements.Values)
                    {
                        // Children are now added to this element
                        visualElementStorage.ChildTimestamp = childVisualElement.Timestamp;
                    }
                }

                // Type timestamp updated so GetTypeChanged reports a change for this element's
                // type.
                this._visualElementManagerUtils.UpdateTypeTimestamp(visualElementStorage);

                if (visualElementStorage.RelationID != null && !string.IsNullOrEmpty(visualElementStorage.RelationID.Id))
                {
                    relationId = VisualElementManagerUtils.ConvertGuidString(visualElementStorage.RelationID.Id);

                    if (VisualElementManagerUtils.HasLocalRelation(visualElementStorage.RelationID))
                    {
                        if (!this._visualElementStorageDatabase.RelationElements.TryGetValue(relationId,
                            out Dictionary<string, IVisualElementStorage> relatedVisualElements))
                        {
                            relatedVisualElements = new Dictionary<string, IVisualElementStorage>();
                        }

                        relatedVisualElements.Add(id, visualElementStorage);

                        if (!this._visualElementStorageDatabase.RelationElements.ContainsKey(relationId))
                        {
                            this._visualElementStorageDatabase.RelationElements.Add(relationId, relatedVisualElements);
                        }
                    }
                    else
                    {
                        // Foreign relations cannot be found by target id here, so the element
                        // itself is indexed; the event handler and removals look it up by element
                        // id and owner.
                        if (this._visualElementStorageDatabase.ForeignRelationElements.TryGetValue(id, out var lookup))
                        {
                            lookup.Add(visualOwnerId, visualElementStorage);
                        }
                        else
                        {
                            lookup = new Dictionary<string, IVisualElementStorage>() {
                                { visualOwnerId, visualElementStorage} };

                            this._visualElementStorageDatabase.ForeignRelationElements.Add(id, lookup);
                        }
                    }
                }

                // Both derived sets depend on owner and relation links, which this insert may have
                // changed, so they are recomputed inside the same lock.
                this._visualElementManagerUtils.RediscoverRootElements();
                this._visualElementManagerUtils.RediscoverCyclicElements();

                // access control
                IUser recordingServerProxyUser = null;
                // The user added to the access list is chosen by the element's own item if the
                // item lookup knows it, using that item's kind.
                BaseItem itemState = this._itemStatus.GetItem(id);
                if (itemState != null)
                {
                    // FindCorrectUserId picks one of the calling users for this kind and id; a
                    // null result adds nothing to the access list.
                    recordingServerProxyUser = this._permissionManager.FindCorrectUserId(userIds, KindProvider.GetKind(itemState), id);
                }
                else if (checkRelatedVisualElementItem && !string.IsNullOrEmpty(relationId) &&
                         this._itemStatus.GetItem(relationId) != null)
                {
                    // Fallback used for batch inserts: if only the related item is known, the kind
                    // comes from the element's type through the type converter.
                    recordingServerProxyUser = this._permissionManager.FindCorrectUserId(userIds,
                        this._typeConverter.GetKind(visualElementStorage.ID.Type), id);
                }

                if (recordingServerProxyUser != null)
                {
                    // The chosen user name is added to the access list with the value true.
                    visualElementStorage.AccessList.Add(recordingServerProxyUser.Name, true);
                }

                // Save flag set last, after every index change, still inside the lock.
                DataChanged();
            }
            finally
            {
                _visualElementStorageDatabase.ExitWriteLock();
            }

            // The copy is converted back to a VisualElement after the lock is released; it carries
            // the generated or converted ids.
            return visualElementStorage.ToVisualElement();
        }

        /// <summary>
        /// Inserts the elements.
        /// </summary>
        /// <param name="userIds">The users.</param>
        /// <param name="visualElements">The visual elements.</param>
        /// <returns>
        /// the updated visual elements
        /// </returns>
        public VisualElement[] InsertElements(IUser[] userIds, VisualElement[] visualElements)
        {
            // The whole batch is validated under one write lock before anything is inserted, so a
            // bad element stops the call before the store changes.
            _visualElementStorageDatabase.EnterWriteLock();

            try
            {
                // idTable holds each id and owner pair seen so far in this batch, relationIdTable
                // each relation id and element id pair, so duplicates within the batch are caught
                // as well as clashes with the store.
                var idTable = new Dictionary<string, Dictionary<string, int>>();
                var relationIdTable = new Dictionary<string, Dictionary<string, int>>();

                // Check if not exists before adding
                foreach (var ve in visualElements)
                {
                    if (ve.ID == null)
                    {
                        throw new MapServiceFaultException("Invalid ID", MapFaultType.InvalidID);
                    }

                    // An element with a null ID.Id keeps an empty id here; it is not checked
                    // against idTable, since InsertElement will give it a fresh id.
                    var id = string.Empty;

                    if (ve.ID?.ID != null)
                    {
                        id = VisualElementManagerUtils.ConvertGuidString(ve.ID.ID);
                    }

                    var visualOwnerId = string.Empty;

                    if (ve.VisualOwnerID?.ID != null)
                    {
                        visualOwnerId = VisualElementManagerUtils.ConvertGuidString(ve.VisualOwnerID.ID);
                    }

                    // Clash with the store: a live element with the same id and owner fails the
                    // batch, while a deleted one is allowed and later reused by InsertElement.
                    if (this._visualElementStorageDatabase.Elements.TryGetValue(id, out Dictionary<string, IVisualElementStorage> iVisualOwnerIds))
                    {
                        if (iVisualOwnerIds.TryGetValue(visualOwnerId, out IVisualElementStorage ivss))
                        {
                            if (!ivss.IsDeleted)
                            {
                                throw new MapServiceFaultException("ID already in use", MapFaultType.InvalidID);
                            }
                        }
                    }

                    // Example: two batch elements with id A and owner B; the first adds B under A
                    // in idTable, the second finds B there and throws.
                    if (!string.IsNullOrEmpty(id))
                    {
                        if (idTable.TryGetValue(id, out var iVisualOwnerIds2))
                        {
                            if (iVisualOwnerIds2.ContainsKey(visualOwnerId))
                            {
                                throw new MapServiceFaultException("ID already in use", MapFaultType.InvalidID);
                            }

                            iVisualOwnerIds2.Add(visualOwnerId, 0);
                        }
                        else
                        {
                            iVisualOwnerIds2 = new Dictionary<string, int>() { { visualOwnerId, 0 } };
                            idTable.Add(id, iVisualOwnerIds2);
                        }

                        // The relation check wraps the DTO id in TypeIdStorage so the same
                        // HasLocalRelation test as in InsertElement decides whether the link is
                        // local.
                        if (ve.RelationID != null &&
                            VisualElementManagerUtils.HasLocalRelation(
                                new TypeIdStorage(ve.RelationID)))
                        {
                            var relationId = VisualElementManagerUtils.ConvertGuidString(ve.RelationID.ID);

                            // Clash with the store: the target already lists this element id among
                            // the elements pointing at it.
                            if (this._visualElementStorageDatabase.RelationElements.TryGetValue(relationId, out iVisualOwnerIds))
                            {
                                if (iVisualOwnerIds.ContainsKey(id))
                                {
                                    throw new MapServiceFaultException("RelationID already in use", MapFaultType.InvalidID);
                                }
                            }

                            // Clash within the batch: two elements with the same id pointing at
                            // the same local target.
                            if (relationIdTable.TryGetValue(relationId, out iVisualOwnerIds2))
                            {
                                if (iVisualOwnerIds2.ContainsKey(id))
                                {
                                    throw new MapServiceFaultException("RelationID already in use", MapFaultType.InvalidID);
                                }
                                iVisualOwnerIds2.Add(id, 0);
                            }
                            else
                            {
                                iVisualOwnerIds2 = new Dictionary<string, int>() { { id, 0 } };
                                relationIdTable.Add(relationId, iVisualOwnerIds2);
                            }
                        }
                    }
                }

                // ToArray runs every insert while this method still holds the write lock; each
                // InsertElement call takes the lock again on the same thread, and passes true so
                // the related item may decide the access-list user.
                return visualElements.Select((visualElement) => InsertElement(userIds, visualElement, true)).ToArray();
            }
            finally
            {
                _visualElementStorageDatabase.ExitWriteLock();
            }
        }

        /// <summary>
        /// Validates the incoming element and converts its id, owner id and relation id in place on
        /// the caller's object; an empty or whitespace id is rejected, a missing owner or relation
        /// is left alone.
        /// </summary>
        private static void SetVisualElement(VisualElement visualElement)
        {
            if (visualElement.ID == null || string.IsNullOrWhiteSpace(visualElement.ID.ID))
            {
                throw new MapServiceFaultException("Invalid ID", MapFaultType.InvalidID);
            }

            visualElement.ID.ID = VisualElementManagerUtils.ConvertGuidString(visualElement.ID.ID);

            if (visualElement.VisualOwnerID?.ID != null)
            {
                visualElement.VisualOwnerID.ID = VisualElementManagerUtils.ConvertGuidString(visualElement.VisualOwnerID.ID);
            }
            
            if(visualElement.RelationID?.ID != null)
            {
                visualElement.RelationID.ID = VisualElementManagerUtils.ConvertGuidString(visualElement.RelationID.ID);
            }
        }

        /// <summary>
        /// Looks up the stored element for an id and owner pair and throws a fault for a missing
        /// id, a missing owner or an element flagged deleted; callers hold the write lock.
        /// </summary>
        private IVisualElementStorage GetOldVisualElementStorage(string id, string visualOwnerId)
        {
            if (!this._visualElementStorageDatabase.Elements.TryGetValue(id, out var visualOwnerIds))
            {
                throw new MapServiceFaultException("Non-existing ID", MapFaultType.InvalidID);
            }

            if (!visualOwnerIds.TryGetValue(visualOwnerId, out var oldVisualElementStorage))
            {
                throw new MapServiceFaultException("Non-existing VisualOwnerID", MapFaultType.InvalidID);
            }

            if (oldVisualElementStorage.IsDeleted)
            {
                throw new MapServiceFaultException("Element is marked for deletion", MapFaultType.MarkedForDeletion);
            }

            return oldVisualElementStorage;

        }

        /// <summary>
        /// Throws when the relation id is being changed to a local target that already lists this
        /// element id; it returns nothing and only guards UpdateElement.
        /// </summary>
        private void RelationIdHasChanged(VisualElement visualElement, string id, string oldRelationId, string newRelationId)
        {
            if ((oldRelationId != newRelationId) &&
                visualElement.RelationID != null && VisualElementManagerUtils.HasLocalRelation(new TypeIdStorage(visualElement.RelationID)) &&
                this._visualElementStorageDatabase.RelationElements.TryGetValue(newRelationId, out Dictionary<string, IVisualElementStorage> iVisualOwnerIds) &&
                iVisualOwnerIds.ContainsKey(id))
            {
                throw new MapServiceFaultException("RelationID already in use", MapFaultType.InvalidID);
            }
        }

        /// <summary>
        /// When the relation id changes and the stored element had one, takes the element out of
        /// the old local target's list or out of the foreign index and logs the removed relation.
        /// </summary>
        private void RemoveOldRelationId(
            IVisualElementStorage oldVisualElementStorage,
            string oldRelationId,
            string newRelationId,
            string id,
            string visualOwnerId,
            IUser[] userIds)
        {
            if (oldRelationId != newRelationId &&
                oldVisualElementStorage.RelationID != null &&
                !string.IsNullOrEmpty(oldVisualElementStorage.RelationID.Id))
            {
                if (VisualElementManagerUtils.HasLocalRelation(oldVisualElementStorage.RelationID))
                {
                    if (this._visualElementStorageDatabase.RelationElements.TryGetValue(oldRelationId,
                        out Dictionary<string, IVisualElementStorage> iVisualOwnerIds))
                    {
                        // Removal is by element id, matching how InsertElement and
                        // AddNewRelationId key RelationElements entries.
                        iVisualOwnerIds.Remove(id);

                        // In case that the related visual element was the last related visual element,
                        // we have to remove the rest from the concurrent dictionaries
                        if (iVisualOwnerIds.Count == 0)
                        {
                            this._visualElementStorageDatabase.RelationElements.Remove(oldRelationId);
                        }
                    }
                }
                else
                {
                    // The foreign index is keyed by element id and then owner id, so both are
                    // needed to remove exactly this entry.
                    if (this._visualElementStorageDatabase.ForeignRelationElements.TryGetValue(id, out var lookup))
                    {
                        lookup.Remove(visualOwnerId);

                        // In case that the related visual element was the only one, completly remove it from the list
                        if (lookup.Count == 0)
                        {
                            this._visualElementStorageDatabase.ForeignRelationElements.Remove(id);
                        }
                    }
                }

                // Logged only when a relation was actually replaced or cleared, since the whole
                // body is inside the changed-relation test.
                this._auditLogger.LogUpdateElementDeleteRelation(userIds, oldVisualElementStorage);
            }
        }

        /// <summary>
        /// Counterpart of RemoveOldRelationId: registers the stored object under its new local
        /// target or in the foreign index and logs the created relation; nothing happens when the
        /// new relation is empty.
        /// </summary>
        private void AddNewRelationId(
            IVisualElementStorage oldVisualElementStorage, 
            string oldRelationId, 
            string newRelationId, 
            string id, 
            string visualOwnerId, 
            IUser[] userIds, 
            VisualElement visualElement)
        {
            if (oldRelationId != newRelationId &&
                visualElement.RelationID != null &&
                !string.IsNullOrEmpty(visualElement.RelationID.ID))
            {
                if (VisualElementManagerUtils.HasLocalRelation(new TypeIdStorage(visualElement.RelationID)))
                {
                    if (this._visualElementStorageDatabase.RelationElements.TryGetValue(newRelationId,
                        out Dictionary<string, IVisualElementStorage> iVisualOwnerIds))
                    {
                        // The stored object is indexed, not the incoming DTO, so the indexes keep
                        // pointing at the single instance held in Elements.
                        iVisualOwnerIds.Add(id, oldVisualElementStorage);
                    }
                    else
                    {
                        iVisualOwnerIds = new Dictionary<string, IVisualElementStorage>() { { id, oldVisualElementStorage } };
                        this._visualElementStorageDatabase.RelationElements.Add(newRelationId, iVisualOwnerIds);
                    }
                }
                else
                {
                    if (this._visualElementStorageDatabase.ForeignRelationElements.TryGetValue(id, out var lookup))
                    {
                        lookup.Add(visualOwnerId, oldVisualElementStorage);
                    }
                    else
                    {
                        lookup = new Dictionary<string, IVisualElementStorage>() { { visualOwnerId, oldVisualElementStorage } };
                        this._visualElementStorageDatabase.ForeignRelationElements.Add(id, lookup);
                    }
                }

                // Log a create relation
                this._auditLogger.LogUpdateElementCreateRelation(userIds, oldVisualElementStorage);
            }
        }

        /// <summary>
        /// Copies the incoming values onto the stored element, stamps it with the current time,
        /// logs the update and bumps the owner's ChildTimestamp and the type timestamp.
        /// </summary>
        private void UpdateVisualElement(IVisualElementStorage oldVisualElementStorage, string visualOwnerId,
            IUser[] userIds, VisualElement visualElement)
        {
            oldVisualElementStorage.Update(visualElement);
            oldVisualElementStorage.Timestamp = DateTime.Now;

            // Log audit
            this._auditLogger.LogUpdateElement(userIds, oldVisualElementStorage);

            if (!string.IsNullOrEmpty(visualOwnerId) &&
                this._visualElementStorageDatabase.Elements.TryGetValue(visualOwnerId,
                    out Dictionary<string, IVisualElementStorage> visualOwnerVisualElements))
            {
                foreach (var ivs in visualOwnerVisualElements.Values)
                {
                    ivs.ChildTimestamp = oldVisualElementStorage.Timestamp;
                }
            }

            this._visualElementManagerUtils.UpdateTypeTimestamp(oldVisualElementStorage);
        }

        /// <summary>
        /// Updates the element.
        /// </summary>
        /// <param name="userIds">The users.</param>
        /// <param name="visualElement">The visual element.</param>
        /// <param name="force">if set to <c>true</c> [force].</param>
        /// <returns>
        /// Returns the updated timestamp.
        /// </returns>
        /// <exception cref="MapServiceFaultException"></exception>
        /// <exception cref="VideoOS.EventServer.Common.Domain.CommonLogic.Exceptions.AuthorizationException">Thrown if insufficient user rights</exception>
        public virtual DateTime UpdateElement(IUser[] userIds, VisualElement visualElement, bool force)
        {
            // Validation and id conversion happen before the lock and change the caller's object.
            SetVisualElement(visualElement);

            // Missing owner and relation become empty strings, matching the keys InsertElement
            // uses for top-level and unlinked elements.
            var visualOwnerId = visualElement.VisualOwnerID?.ID ?? string.Empty;
            var newRelationId = visualElement.RelationID?.ID ?? string.Empty;
            var id = visualElement.ID.ID;

            _visualElementStorageDatabase.EnterWriteLock();

            try
            {
                // Throws for a missing or deleted element before anything is changed.
                var oldVisualElementStorage = this.GetOldVisualElementStorage(id, visualOwnerId);

                var oldRelationIdTemp = oldVisualElementStorage.RelationID?.Id ?? string.Empty;
                // The old relation id is read before UpdateVisualElement runs, because Update
                // replaces RelationID; RemoveOldRelationId must therefore run before the update
                // and AddNewRelationId after it, or the old index entry could not be found.
                var oldRelationId = oldRelationIdTemp;

                // Is the relation id changed and is the new id already in use
                RelationIdHasChanged(visualElement, id, oldRelationId, newRelationId);

                // Optimistic check: with force false, a stored Timestamp later than the one the
                // caller sent means someone changed the element since the caller read it. Example:
                // stored 10:00:05, sent 10:00:03 gives a positive Compare and a fault; equal times
                // pass.
                if (!force)
                {
                    // Check if new timestamp is older than the one stored for this element
                    if (DateTime.Compare(oldVisualElementStorage.Timestamp, visualElement.Timestamp) > 0)
                    {
                        throw new MapServiceFaultException("Timestamp is to old", MapFaultType.Timestamp);
                    }
                }

                // First remove old reference
                this.RemoveOldRelationId(oldVisualElementStorage, oldRelationId, newRelationId, id, visualOwnerId, userIds);

                // Then change the element properties
                this.UpdateVisualElement(oldVisualElementStorage, visualOwnerId, userIds, visualElement);

                // Then add new reference
                this.AddNewRelationId(oldVisualElementStorage, oldRelationId, newRelationId, id, visualOwnerId, userIds, visualElement);

                // Might have been updated
                this._visualElementManagerUtils.RediscoverRootElements();
                // The update may have changed owner-relation links, so root and cyclic sets are
                // recomputed before the lock is released.
                this._visualElementManagerUtils.RediscoverCyclicElements();

                DataChanged();

                // The new server time is returned so the caller can send it with its next update
                // and pass the timestamp check.
                return oldVisualElementStorage.Timestamp;
            }
            finally
            {
                _visualElementStorageDatabase.ExitWriteLock();
            }
        }

        /// <summary>
        /// Updates the elements.
        /// </summary>
        /// <param name="userIds">The users.</param>
        /// <param name="visualElements">The visual elements.</param>
        /// <param name="force">if set to <c>true</c> [force].</param>
        /// <returns></returns>
        public DateTime[] UpdateElements(IUser[] userIds, VisualElement[] visualElements, bool force)
        {
            // Every element is checked before any is updated, under one write lock, so a single
            // bad element stops the batch before the store changes.
            _visualElementStorageDatabase.EnterWriteLock();

            try
            {
                string visualOwnerId;
                string id = string.Empty;
                // Tracks relation id and element id pairs across the batch, so two elements with
                // the same id moving to the same local target are caught.
                var newRelationIdTable = new Dictionary<string, Dictionary<string, int>>();

                // Check if exists before updating
                foreach (var visualElement in visualElements)
                {
                    if (visualElement.ID == null)
                    {
                        throw new MapServiceFaultException("Invalid ID", MapFaultType.InvalidID);
                    }

                    id = string.Empty;
                    // Ids are converted here only for lookup; UpdateElement converts the caller's
                    // objects again in place.
                    if (visualElement.ID?.ID != null)
                    {
                        id = VisualElementManagerUtils.ConvertGuidString(visualElement.ID.ID);
                    }

                    visualOwnerId = string.Empty;
                    if (visualElement.VisualOwnerID?.ID != null)
                    {
                        visualOwnerId = VisualElementManagerUtils.ConvertGuidString(visualElement.VisualOwnerID.ID);
                    }

                    string relationId = string.Empty;
                    if (visualElement.RelationID?.ID != null)
                    {
                        relationId = VisualElementManagerUtils.ConvertGuidString(visualElement.RelationID.ID);
                    }

                    // Same existence, owner and deletion checks as GetOldVisualElementStorage, but
                    // done up front for the whole batch.
                    if (!this._visualElementStorageDatabase.Elements.TryGetValue(id, out var dicVisualOwnerVisualElement))
                    {
                        throw new MapServiceFaultException("Non-existing ID", MapFaultType.InvalidID);
                    }

                    if (!dicVisualOwnerVisualElement.TryGetValue(visualOwnerId, out var visualElementStorage))
                    {
                        throw new MapServiceFaultException("Non-existing VisualOwnerID", MapFaultType.InvalidID);
                    }

                    if (visualElementStorage.IsDeleted)
                    {
                        throw new MapServiceFaultException("Element is marked for deletion",
                            MapFaultType.MarkedForDeletion);
                    }

                    // Check if exists before updating
                    string oldRelationId = string.Empty;
                    // The stored relation id is converted before comparison so an unchanged
                    // relation compares equal and is not treated as a move.
                    if (visualElementStorage.RelationID?.Id != null)
                    {
                        oldRelationId = VisualElementManagerUtils.ConvertGuidString(visualElementStorage.RelationID.Id);
                    }

                    // Only a changed, local relation is checked for clashes with the store and
                    // within the batch, as RelationIdHasChanged does for a single update.
                    if (oldRelationId != relationId &&
                        visualElement.RelationID != null &&
                        VisualElementManagerUtils.HasLocalRelation(
                            new TypeIdStorage(visualElement.RelationID)))
                    {
                        if (this._visualElementStorageDatabase.RelationElements.TryGetValue(relationId,
                                out Dictionary<string, IVisualElementStorage> vevs) &&
                            vevs.ContainsKey(id))
                        {
                            throw new MapServiceFaultException("RelationID already in use", MapFaultType.InvalidID);
                        }

                        if (newRelationIdTable.TryGetValue(relationId, out Dictionary<string, int> bvos))
                        {
                            if (bvos.ContainsKey(id))
                            {
                                throw new MapServiceFaultException("RelationID already in use", MapFaultType.InvalidID);
                            }
                            bvos.Add(id, 0);
                        }
                        else
                        {
                            bvos = new Dictionary<string, int>() { { id, 0 } };

                            newRelationIdTable.Add(relationId, bvos);
                        }
                    }

                    // The timestamp check runs per element in this pass, so one stale element
                    // fails the batch before any is written.
                    if (!force)
                    {
                        // Check if new timestamp is older than the one stored for this element
                        if (DateTime.Compare(visualElementStorage.Timestamp, visualElement.Timestamp) > 0)
                        {
                            throw new MapServiceFaultException("Timestamp is to old", MapFaultType.Timestamp);
                        }
                    }
                }

                // Each UpdateElement call re-runs its own checks and takes the write lock again on
                // the same thread; the results are the new timestamps in input order.
                return visualElements.Select((visualElement) => UpdateElement(userIds, visualElement, force)).ToArray();
            }
            finally
            {
                _visualElementStorageDatabase.ExitWriteLock();
            }
        }

        /// <summary>
        /// Updates the name of the element.
        /// </summary>
        /// <param name="userIds">The users.</param>
        /// <param name="id">The ID.</param>
        /// <param name="visualOwnerId">The visual owner id.</param>
        /// <param name="name">The name.</param>
        /// <param name="timestamp">The timestamp.</param>
        /// <param name="force">if set to <c>true</c> [force].</param>
        /// <returns></returns>
        public DateTime UpdateElementName(IUser[] userIds, string id, string visualOwnerId, string name, DateTime timestamp, bool force)
        {
            // Both ids are converted the same way InsertElement converts stored keys, so the
            // lookups below match.
            id = VisualElementManagerUtils.ConvertGuidString(id);
            visualOwnerId = VisualElementManagerUtils.ConvertGuidString(visualOwnerId);

            _visualElementStorageDatabase.EnterWriteLock();
            try 
            {
                if (this._visualElementStorageDatabase.Elements.TryGetValue(id, out Dictionary<string, IVisualElementStorage> visualOwnerVisualElement))
                {
                    if (visualOwnerVisualElement.TryGetValue(visualOwnerId, out IVisualElementStorage visualElementStorage))
                    {
                        // A deleted element still sits in Elements until purged, so it is found
                        // here and must be refused explicitly.
                        if (visualElementStorage.IsDeleted)
                        {
                            throw new MapServiceFaultException("Element is marked for deletion", MapFaultType.MarkedForDeletion);
                        }

                        if (!force)
                        {
                            // Check if new timestamp is older than the one stored for this element
                            if (DateTime.Compare(visualElementStorage.Timestamp, timestamp) > 0)
                            {
                                throw new MapServiceFaultException("Timestamp is to old", MapFaultType.Timestamp);
                            }
                        }

                        // The audit entry is written before the name changes, so the logger sees
                        // the stored element with its old name alongside the new one.
                        this._auditLogger.LogUpdateElementName(userIds, visualElementStorage, name);

                        visualElementStorage.Name = name;
                        // Stamped with server time, not the caller's timestamp, so the next
                        // optimistic check compares against this moment.
                        visualElementStorage.Timestamp = DateTime.Now;

                        // Only the owner's entries in Elements are touched; a top-level element,
                        // with an empty owner id, bumps nothing.
                        if (!string.IsNullOrEmpty(visualOwnerId) && 
                            this._visualElementStorageDatabase.Elements.TryGetValue(visualOwnerId, 
                                out Dictionary<string, IVisualElementStorage> visualOwnerVisualElements))
                        {
                            foreach (var ivs in visualOwnerVisualElements.Values)
                            {
                                ivs.ChildTimestamp = visualElementStorage.Timestamp;
                            }
                        }

                        this._visualElementManagerUtils.UpdateTypeTimestamp(visualElementStorage);
                        DataChanged();

                        // Returned so the caller can use it as the base for its next change.
                        return visualElementStorage.Timestamp;
                    }
                    else
                    {
                        throw new MapServiceFaultException("Non-existing VisualOwnerID", MapFaultType.InvalidID);
                    }
                }
                else
                {
                    throw new MapServiceFaultException("Non-existing ID", MapFaultType.InvalidID);
                }
            }
            finally
            {
                _visualElementStorageDatabase.ExitWriteLock();
            }
        }

        /// <summary>
        /// Updates the element bounds.
        /// </summary>
        /// <param name="userIds">The users.</param>
        /// <param name="id">The ID.</param>
        /// <param name="visualOwnerId">The visual owner id.</param>
        /// <param name="bounds">The bounds.</param>
        /// <param name="timestamp">The timestamp.</param>
        /// <param name="force">if set to <c>true</c> [force].</param>
        /// <returns></returns>
        public DateTime UpdateElementBounds(IUser[] userIds, string id, string visualOwnerId, Bounds bounds, DateTime timestamp, bool force)
        {
            // Same lookup, deletion and optimistic timestamp rules as UpdateElementName; only the
            // bounds change here, and no audit entry is written.
            id = VisualElementManagerUtils.ConvertGuidString(id);
            visualOwnerId = VisualElementManagerUtils.ConvertGuidString(visualOwnerId);

            _visualElementStorageDatabase.EnterWriteLock();
            try
            {
                if (this._visualElementStorageDatabase.Elements.TryGetValue(id, out Dictionary<string, IVisualElementStorage>visualOwnerVisualElement))
                {
                    if (visualOwnerVisualElement.TryGetValue(visualOwnerId, out IVisualElementStorage visualElementStorage))
                    {
                        if (visualElementStorage.IsDeleted)
                        {
                            throw new MapServiceFaultException("Element is marked for deletion", MapFaultType.MarkedForDeletion);
                        }

                        if (!force)
                        {
                            // Check if new timestamp is older than the one stored for this element
                            if (DateTime.Compare(visualElementStorage.Timestamp, timestamp) > 0)
                            {
                                throw new MapServiceFaultException("Timestamp is to old", MapFaultType.Timestamp);
                            }
                        }

                        // UpdateBounds replaces the stored bounds, which
                        // GetAllElementsWithinGPSArea reads.
                        visualElementStorage.UpdateBounds(bounds);
                        visualElementStorage.Timestamp = DateTime.Now;

                        if (!string.IsNullOrEmpty(visualOwnerId) &&
                            this._visualElementStorageDatabase.Elements.TryGetValue(visualOwnerId,
                                out Dictionary<string, IVisualElementStorage> visualOwnerVisualElements))
                        {
                            foreach (var ivs in visualOwnerVisualElements.Values)
                            {
                                ivs.ChildTimestamp = visualElementStorage.Timestamp;
                            }
                        }

                        this._visualElementManagerUtils.UpdateTypeTimestamp(visualElementStorage);
                        DataChanged();

                        return visualElementStorage.Timestamp;
                    }
                    else
                    {
                        throw new MapServiceFaultException("Non-existing VisualOwnerID", MapFaultType.InvalidID);
                    }
                }
                else
                {
                    throw new MapServiceFaultException("Non-existing ID", MapFaultType.InvalidID);
                }
            }
            finally
            {
                _visualElementStorageDatabase.ExitWriteLock();
            }
        }

        /// <summary>
        /// Updates the element displayXML.
        /// </summary>
        /// <param name="userIds">The users.</param>
        /// <param name="id">The ID.</param>
        /// <param name="visualOwnerId">The visual owner id.</param>
        /// <param name="displayXML">The display XML.</param>
        /// <param name="timestamp">The timestamp.</param>
        /// <param name="force">if set to <c>true</c> [force].</param>
        /// <returns></returns>
        public DateTime UpdateElementDisplayXML(IUser[] userIds, string id, string visualOwnerId, string displayXML, DateTime timestamp, bool force)
        {
            // Same lookup and timestamp rules as the other single-field updates, applied to the
            // display XML.
            id = VisualElementManagerUtils.ConvertGuidString(id);
            visualOwnerId = VisualElementManagerUtils.ConvertGuidString(visualOwnerId);

            _visualElementStorageDatabase.EnterWriteLock();

            try
            {
                if (this._visualElementStorageDatabase.Elements.TryGetValue(id, out Dictionary<string, IVisualElementStorage> visualOwnerVisualElement))
                {
                    if (visualOwnerVisualElement.TryGetValue(visualOwnerId, out IVisualElementStorage visualElementStorage))
                    {
                        if (visualElementStorage.IsDeleted)
                        {
                            throw new MapServiceFaultException("Element is marked for deletion", MapFaultType.MarkedForDeletion);
                        }

                        if (!force)
                        {
                            // Check if new timestamp is older than the one stored for this element
                            if (DateTime.Compare(visualElementStorage.Timestamp, timestamp) > 0)
                            {
                                throw new MapServiceFaultException("Timestamp is to old", MapFaultType.Timestamp);
                            }
                        }
                        
                        // Assigned as given; a null or empty string is stored unchanged.
                        visualElementStorage.DisplayXML = displayXML;
                        visualElementStorage.Timestamp = DateTime.Now;

                        if (!string.IsNullOrEmpty(visualOwnerId) &&
                            this._visualElementStorageDatabase.Elements.TryGetValue(visualOwnerId,
                                out Dictionary<string, IVisualElementStorage> visualOwnerVisualElements))
                        {
                            foreach (var ivs in visualOwnerVisualElements.Values)
                            {
                                ivs.ChildTimestamp = visualElementStorage.Timestamp;
                            }
                        }

                        this._visualElementManagerUtils.UpdateTypeTimestamp(visualElementStorage);
                        DataChanged();

                        return visualElementStorage.Timestamp;
                    }
                    else
                    {
                        throw new MapServiceFaultException("Non-existing VisualOwnerID", MapFaultType.InvalidID);
                    }
                }
                else
                {
                    throw new MapServiceFaultException("Non-existing ID", MapFaultType.InvalidID);
                }
            }
            finally
            {
                _visualElementStorageDatabase.ExitWriteLock();
            }
        }

        /// <summary>
        /// Gets the element.
        /// </summary>
        /// <param name="userIds">The users.</param>
        /// <param name="id">The ID.</param>
        /// <param name="visualOwnerId">The visual owner id.</param>
        /// <returns>The visual element</returns>
        /// <exception cref="MapServiceFaultException"></exception>
        public VisualElement GetElement(IUser[] userIds, string id, string visualOwnerId)
        {
            // Reads take the read lock only, so they can run alongside other reads but not
            // alongside a change.
            id = VisualElementManagerUtils.ConvertGuidString(id);
            visualOwnerId = VisualElementManagerUtils.ConvertGuidString(visualOwnerId);

            _visualElementStorageDatabase.EnterReadLock();
            try
            {
                if (this._visualElementStorageDatabase.Elements.TryGetValue(id, out Dictionary<string, IVisualElementStorage> visualOwnerVisualElement))
                {
                    if (visualOwnerVisualElement.TryGetValue(visualOwnerId, out IVisualElementStorage visualElementStorage))
                    {
                        // A deleted element gives MarkedForDeletion rather than Non-existing ID
                        // until the cleanup timer purges it.
                        if (visualElementStorage.IsDeleted)
                        {
                            throw new MapServiceFaultException("Element is marked for deletion", MapFaultType.MarkedForDeletion);
                        }

                        // Unlike the list methods, a single lookup reports missing rights as a
                        // fault instead of returning nothing.
                        if (!this._visualElementAccessManager.CheckElementAccessControl(userIds, visualElementStorage))
                        {
                            throw new MapServiceFaultException("Insufficient Rights",
                                MapFaultType.InsufficientRights);
                        }

                        var visualElement = visualElementStorage.ToVisualElement();

                        // Only successful reads are audit-logged; every failure above throws
                        // before this line.
                        this._auditLogger.LogGetElement(userIds, visualElementStorage);

                        return visualElement;
                    }
                    else
                    {
                        throw new MapServiceFaultException("Non-existing VisualOwnerID", MapFaultType.InvalidID);
                    }
                }
                else
                {
                    throw new MapServiceFaultException("Non-existing ID", MapFaultType.InvalidID);
                }
            }
            finally
            {
                _visualElementStorageDatabase.ExitReadLock();
            }
        }

        /// <summary>
        /// Gets the list of all elements in an owner.
        /// </summary>
        /// <param name="userIds">The users.</param>
        /// <param name="visualOwnerId">The visual owner id.</param>
        /// <returns>List of elements</returns>
        public VisualElement[] GetAllElements(IUser[] userIds, string visualOwnerId)
        {
            // Lists an owner's children through OwnerElements; an unknown owner gives an empty
            // array, and elements that are deleted or not permitted are left out without a fault.
            visualOwnerId = VisualElementManagerUtils.ConvertGuidString(visualOwnerId);

            var ivl = new List<VisualElement>();

            _visualElementStorageDatabase.EnterReadLock();

            try
            {
                if (this._visualElementStorageDatabase.OwnerElements.TryGetValue(visualOwnerId, out Dictionary<string, IVisualElementStorage> visualElements))
                {
                    foreach (var visualElementsValue in visualElements.Values)
                    {
                        if (!visualElementsValue.IsDeleted && this._visualElementAccessManager.CheckElementAccessControl(userIds, visualElementsValue))
                        {
                            ivl.Add(visualElementsValue.ToVisualElement());
                        }
                    }
                }
            }
            finally
            {
                _visualElementStorageDatabase.ExitReadLock();
            }

            return ivl.ToArray();
        }

        /// <summary>
        /// Gets all availible element IDs in an owner.
        /// </summary>
        /// <param name="userIds">The users.</param>
        /// <param name="visualOwnerId">The visual owner id.</param>
        /// <returns></returns>
        public TypeID[] GetAllElementIDs(IUser[] userIds, string visualOwnerId)
        {
            // Same filtering as GetAllElements, returning only each child's TypeID.
            visualOwnerId = VisualElementManagerUtils.ConvertGuidString(visualOwnerId);

            var elementIDList = new List<TypeID>();

            _visualElementStorageDatabase.EnterReadLock();
            try
            {
                if (this._visualElementStorageDatabase.OwnerElements.TryGetValue(visualOwnerId, out Dictionary<string, IVisualElementStorage> visualElements))
                {
                    foreach (var visualElementsValue in visualElements.Values)
                    {
                        if (!visualElementsValue.IsDeleted && this._visualElementAccessManager.CheckElementAccessControl(userIds, visualElementsValue))
                        {
                            elementIDList.Add(visualElementsValue.ID.ToTypeId());
                        }
                    }
                }
            }
            finally
            {
                _visualElementStorageDatabase.ExitReadLock();
            }
            return elementIDList.ToArray();
        }

        /// <summary>
        /// Gets all elements of type.
        /// </summary>
        /// <param name="userIds">The users.</param>
        /// <param name="id">The ID.</param>
        /// <param name="type">The type.</param>
        /// <param name="relationType">Type of the relation.</param>
        /// <param name="maxLevels">The max levels.</param>
        /// <param name="includeRoot">if set to <c>true</c> [include root].</param>
        /// <returns></returns>
        public TypeForTree[] GetAllElementsOfType(IUser[] userIds, string id, Guid type, Guid relationType, int maxLevels, bool includeRoot)
        {
            // Builds a flat list of tree nodes of the given type; an empty id starts from every
            // root element, otherwise from each owner entry of that id, and relationType selects
            // which child elements are followed as links.
            id = VisualElementManagerUtils.ConvertGuidString(id);

            _visualElementStorageDatabase.EnterReadLock();

            try
            {
                var typeList = new List<TypeForTree>();

                if (string.IsNullOrEmpty(id))
                {
                    // RootElements is the set kept by RediscoverRootElements, which runs after
                    // each insert, update and removal.
                    foreach (var visualElement in this._visualElementStorageDatabase.RootElements)
                    {
                        if (visualElement.Value.ID.Type == type && !visualElement.Value.IsDeleted && this._visualElementAccessManager.CheckElementAccessControl(userIds, visualElement.Value))
                        {
                            // includeRoot only decides whether the start element itself is listed;
                            // its descendants are still collected.
                            if (includeRoot)
                            {
                                var typeForTree = new TypeForTree(visualElement.Value.ID.ToTypeId(), null,
                                    visualElement.Value.Name, false);

                                typeList.Add(typeForTree);
                            }

                            // maxLevels 0 lists at most the start element; a negative value is
                            // never decremented below, so the walk has no depth limit. Example: 2
                            // lists links one and two steps away.
                            if (maxLevels != 0)
                            {
                                typeList.AddRange(GetAllRelationElementRecursive(userIds, type, relationType, visualElement.Value.ID.Id, maxLevels));
                            }

                        }
                    }
                }
                else
                {
                    if (this._visualElementStorageDatabase.Elements.TryGetValue(id, out Dictionary<string, IVisualElementStorage> iVisualOwnerVisualElements))
                    {
                        foreach (var visualElement in iVisualOwnerVisualElements.Values)
                        {
                            if (visualElement.ID.Type == type && !visualElement.IsDeleted && this._visualElementAccessManager.CheckElementAccessControl(userIds, visualElement))
                            {
                                if (includeRoot)
                                {
                                    var typeForTree = new TypeForTree(visualElement.ID.ToTypeId(), null, visualElement.Name, false);
                                    typeList.Add(typeForTree);
                                }

                                if (maxLevels != 0)
                                {
                                    typeList.AddRange(GetAllRelationElementRecursive(userIds, type, relationType, visualElement.ID.Id, maxLevels));
                                }
                            }
                        }
                    }
                }

                return typeList.ToArray();
            }
            finally
            {
                _visualElementStorageDatabase.ExitReadLock();
            }
        }

        /// <summary>
        /// Gets all elements of type recursive.
        /// </summary>
        /// <param name="userIds">The users.</param>
        /// <param name="type">The type.</param>
        /// <param name="relationType">Type of the relation.</param>
        /// <param name="visualOwnerId">The visual owner id.</param>
        /// <param name="visualElementStorage">The visual element storage.</param>
        /// <param name="maxLevels">The max levels.</param>
        /// <returns></returns>
        protected TypeForTree[] GetAllElementsOfTypeRecursive(IUser[] userIds, Guid type, Guid relationType, string visualOwnerId, IVisualElementStorage visualElementStorage, int maxLevels)
        {
            // Expands one link element: lists every permitted entry of the element its RelationID
            // points to, then walks that target's own children one level deeper.
            if (maxLevels == 0)
            {
                return Array.Empty<TypeForTree>();
            }

            var typeList = new List<TypeForTree>();

            _visualElementStorageDatabase.EnterReadLock();
            try
            {
                // The lookup uses the stored relation id string directly; InsertElement stores it
                // converted, so it matches the Elements key.
                if (this._visualElementStorageDatabase.Elements.TryGetValue(visualElementStorage.RelationID.Id, out Dictionary<string, IVisualElementStorage> iVisualOwnerVisualElements))
                {
                    foreach (var visualElement in iVisualOwnerVisualElements.Values)
                    {
                        if (this._visualElementAccessManager.CheckElementAccessControl(userIds, visualElement))
                        {
                            var id = visualElement.ID.ToTypeId();
                            TypeID ownerId = null;

                            if (!string.IsNullOrEmpty(visualOwnerId))
                            {
                                // The owner node gets the requested type and Guid.Empty as its
                                // third value.
                                ownerId = new TypeID(visualOwnerId, type, Guid.Empty);
                            }

                            var typeForTree = new TypeForTree(id, ownerId, visualElement.Name, false);
                            typeList.Add(typeForTree);

                            // Depth falls by one per level when positive and stays as given when
                            // negative. Example: 3 becomes 2, then 1, then 0, where the next call
                            // returns an empty array.
                            typeList.AddRange(GetAllRelationElementRecursive(userIds, type, relationType, visualElement.ID.Id, maxLevels < 0 ? maxLevels : maxLevels - 1));
                        }
                    }
                }
            }
            finally
            {
                _visualElementStorageDatabase.ExitReadLock();
            }

            return typeList.ToArray();
        }

        /// <summary>
        /// Gets all elements of type relation recursive.
        /// </summary>
        /// <param name="userIds">The users.</param>
        /// <param name="type">The type.</param>
        /// <param name="relationType">Type of the relation.</param>
        /// <param name="visualOwnerId">The visual owner id.</param>
        /// <param name="maxLevels">The max levels.</param>
        /// <returns></returns>
        protected TypeForTree[] GetAllRelationElementRecursive(IUser[] userIds, Guid type, Guid relationType, string visualOwnerId, int maxLevels)
        {
            // Walks the children of visualOwnerId and follows those of relationType that carry a
            // relation, adding a node for each distinct target of the requested type; typeTable
            // records targets already handled for this owner.
            if (maxLevels == 0)
            {
                return Array.Empty<TypeForTree>();
            }

            var typeList = new List<TypeForTree>();

            _visualElementStorageDatabase.EnterReadLock();

            try
            {
                if (this._visualElementStorageDatabase.OwnerElements.TryGetValue(visualOwnerId, out Dictionary<string, IVisualElementStorage> visualElements))
                {
                    Dictionary<string, IVisualElementStorage> rvls;
                    string key, ownerKey, relatedKey;
                    Guid serverId;

                    var typeTable = new Dictionary<string, HashSet<Guid>>();

                    foreach (var visualElement in visualElements)
                    {
                        // key and ownerKey identify the link element itself; they are used below
                        // to look it up in CyclicElements.
                        key = visualElement.Value.ID.Id;

                        ownerKey = "";
                        if (visualElement.Value.VisualOwnerID != null && !string.IsNullOrEmpty(visualElement.Value.VisualOwnerID.Id))
                        {
                            ownerKey = visualElement.Value.VisualOwnerID.Id;
                        }

                        // Only live, permitted link elements of relationType that point somewhere
                        // are followed; other children are skipped.
                        if (visualElement.Value.RelationID != null &&
                            !string.IsNullOrEmpty(visualElement.Value.RelationID.Id) &&
                            visualElement.Value.ID.Type == relationType &&
                            !visualElement.Value.IsDeleted &&
                            this._visualElementAccessManager.CheckElementAccessControl(userIds, visualElement.Value))
                        {
                            // Check that the related visual element exists in the system
                            relatedKey = visualElement.Value.RelationID.Id;
                            serverId = visualElement.Value.RelationID.ServerId;
                            // typeTable maps a target id to the server ids already handled for it.
                            // Example: two links to the same target and server add one node; a
                            // second server for that target adds another.
                            if (!typeTable.TryGetValue(relatedKey, out HashSet<Guid> vass) ||
                                !vass.Contains(serverId))
                            {
                                // Check if external or internal relations
                                if (!VisualElementManagerUtils.HasLocalRelation(visualElement.Value.RelationID))
                                {
                                    // A foreign target is listed only when its own type matches,
                                    // with no name, since it is not stored here.
                                    if (visualElement.Value.RelationID.Type.Equals(type))
                                    {
                                        var id = visualElement.Value.RelationID.ToTypeId();

                                        TypeID ownerId = null;

                                        if (!string.IsNullOrEmpty(visualOwnerId))
                                        {
                                            ownerId = new TypeID(visualOwnerId, type, Guid.Empty);
                                        }

                                        var typeForTree = new TypeForTree(id, ownerId, null, false);
                                        typeList.Add(typeForTree);

                                        if (!typeTable.TryGetValue(relatedKey, out vass))
                                        {
                                            vass = new HashSet<Guid>();
                                            typeTable.Add(relatedKey, vass);
                                        }

                                        vass.Add(serverId);
                                    }
                                }
                                else
                                {
                                    // For a local target, the first of its owner entries whose
                                    // type is the requested type is used; none means no node is
                                    // added.
                                    if (this._visualElementStorageDatabase.Elements.TryGetValue(relatedKey, out Dictionary<string, IVisualElementStorage> cvls))
                                    {
                                        IVisualElementStorage rvl = null;

                                        foreach (var element in cvls.Values)
                                        {
                                            if (element.ID.Type.Equals(type))
                                            {
                                                rvl = element;
                                                break;
                                            }
                                        }

                                        bool useVisualElement = false;

                                        if (rvl != null && !rvl.IsDeleted)
                                        {
                                            // A link element recorded in CyclicElements under its
                                            // owner leads back up the tree, so its target is
                                            // listed once with the cyclic flag true and not walked
                                            // further.
                                            if(this._visualElementStorageDatabase.CyclicElements.TryGetValue(key, out rvls) && rvls.ContainsKey(ownerKey))
                                            {
                                                if (maxLevels != 0)
                                                {
                                                    var id = rvl.ID.ToTypeId();

                                                    TypeID ownerId = null;

                                                    if (!string.IsNullOrEmpty(visualOwnerId))
                                                    {
                                                        ownerId = new TypeID
                                                        {
                                                            ID = visualOwnerId,
                                                            Type = type
                                                        };
                                                    }

                                                    var typeForTree = new TypeForTree(id, ownerId, rvl.Name, true);

                                                    typeList.Add(typeForTree);
                                                }
                                                useVisualElement = true;
                                            }

                                            if (!useVisualElement)
                                            {
                                                // Non-cyclic targets are expanded, passing maxLevels
                                                // through; the depth is lowered inside
                                                // GetAllElementsOfTypeRecursive.
                                                typeList.AddRange(GetAllElementsOfTypeRecursive(userIds, type, relationType, visualOwnerId, visualElement.Value, maxLevels));
                                            }

                                            // The target is marked as handled only after a live
                                            // match was found, so a deleted or missing target does
                                            // not block a later link to the same id and server.
                                            if(!typeTable.TryGetValue(relatedKey, out vass))
                                            {
                                                vass= new HashSet<Guid>();
                                                typeTable.Add(relatedKey, vass);
                                            }
                                            vass.Add(serverId);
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
            return typeList.ToArray();
        }

        /// <summary>
        /// Gets all elements containing.
        /// </summary>
        /// <param name="userIds">The users.</param>
        /// <param name="type">The type.</param>
        /// <param name="ids">The ids.</param>
        /// <returns></returns>
        public SimpleVisualElement[] GetAllElementsContaining(IUser[] userIds, Guid type, string[] ids)
        {
            // Ids are converted so they compare with stored ids; a null array leaves the set
            // empty, which turns the filter below off.
            var idList = new HashSet<string>();

            if (ids != null)
            {
                idList = new HashSet<string>(
                    (new List<string>(ids)).ConvertAll<string>(
                        ((x) => { return VisualElementManagerUtils.ConvertGuidString(x); })));
            }

            _visualElementStorageDatabase.EnterReadLock();

            try
            {
                var visualElementOwnerIds = new HashSet<string>();
                var visualElements = new List<SimpleVisualElement>();

                // A single pass over all stored entries both collects live, permitted elements of
                // the requested type and records the owner id of every live entry whose id is in
                // the list.
                foreach (var visualOwnerVisualElements in this._visualElementStorageDatabase.Elements.Values)
                {
                    foreach (var visualElement in visualOwnerVisualElements.Values)
                    {
                        if (visualElement.IsDeleted) continue;
                        if (visualElement.ID.Type.Equals(type) &&
                            this._visualElementAccessManager.CheckElementAccessControl(userIds, visualElement))
                        {
                            visualElements.Add(visualElement.ToSimpleVisualElement());
                        }

                        if (idList.Contains(visualElement.ID.Id) && visualElement.VisualOwnerID != null)
                        {
                            visualElementOwnerIds.Add(visualElement.VisualOwnerID.Id);
                        }
                    }
                }

                // With ids given, only collected elements whose own id owns one of the listed ids
                // survive. Example: ids [C], C stored under owner M: only elements with id M
                // remain.
                if (idList.Count != 0)
                {
                    visualElements.RemoveAll((x) => !visualElementOwnerIds.Contains(x.Id.ID));
                }

                return visualElements.ToArray();
            }
            finally
            {
                _visualElementStorageDatabase.ExitReadLock();
            }
        }

        /// <summary>
        /// Gets all elements within gps area.
        /// </summary>
        /// <param name="userIds">The users.</param>
        /// <param name="bounds">The bounds.</param>
        /// <returns></returns>
        /// <exception cref="MapServiceFaultException">
        /// Invalid upper left bounds
        /// or
        /// Invalid lower right bounds
        /// </exception>
        public VisualElement[] GetAllElementsWithinGPSArea(IUser[] userIds, Bounds bounds)
        {
            // Both corners are required before the lock is taken, because every comparison below
            // reads them.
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
                // Keyed by element id, so an element stored under several owners appears once, as
                // the first permitted copy met.
                var visualElements = new Dictionary<string, VisualElement>();

                foreach (var ivs in this._visualElementStorageDatabase.Elements.Values)
                {
                    foreach (var iv in ivs.Values)
                    {
                        if (iv.IsDeleted) continue;
                        // Only elements whose bounds are marked as real GPS and have an upper-left
                        // or centre position are considered.
                        if (iv.Bounds != null && iv.Bounds.IsRealGPS && iv.Bounds.UpperLeftOrCenterPosition != null)
                        {
                            if (iv.Bounds.LowerRightPosition != null)
                            {
                                // A box element must lie fully inside the query: its upper-left
                                // values at least the query's and its lower-right values at most
                                // the query's, in latitude, longitude and altitude. Example: query
                                // latitude 10 to 20, element 12 to 18 is included, 8 to 18 is not.
                                if (bounds.UpperLeftOrCenterPosition.Latitude <= iv.Bounds.UpperLeftOrCenterPosition.Latitude &&
                                    bounds.UpperLeftOrCenterPosition.Longitude <= iv.Bounds.UpperLeftOrCenterPosition.Longitude &&
                                    bounds.UpperLeftOrCenterPosition.Altitude <= iv.Bounds.UpperLeftOrCenterPosition.Altitude &&
                                    bounds.LowerRightPosition.Latitude >= iv.Bounds.LowerRightPosition.Latitude &&
                                    bounds.LowerRightPosition.Longitude >= iv.Bounds.LowerRightPosition.Longitude &&
                                    bounds.LowerRightPosition.Altitude >= iv.Bounds.LowerRightPosition.Altitude &&
                                    !visualElements.ContainsKey(iv.ID.Id) &&
                                    this._visualElementAccessManager.CheckElementAccessControl(userIds, iv))
                                {
                                    visualElements.Add(iv.ID.Id, iv.ToVisualElement());
                                }
                            }
                            else
                            {
                                // An element with only a centre position is included when that
                                // point falls between the query's two corners in all three
                                // coordinates.
                                if (bounds.UpperLeftOrCenterPosition.Latitude <= iv.Bounds.UpperLeftOrCenterPosition.Latitude &&
                                    bounds.UpperLeftOrCenterPosition.Longitude <= iv.Bounds.UpperLeftOrCenterPosition.Longitude &&
                                    bounds.UpperLeftOrCenterPosition.Altitude <= iv.Bounds.UpperLeftOrCenterPosition.Altitude &&
                                    bounds.LowerRightPosition.Latitude >= iv.Bounds.UpperLeftOrCenterPosition.Latitude &&
                                    bounds.LowerRightPosition.Longitude >= iv.Bounds.UpperLeftOrCenterPosition.Longitude &&
                                    bounds.LowerRightPosition.Altitude >= iv.Bounds.UpperLeftOrCenterPosition.Altitude &&
                                    !visualElements.ContainsKey(iv.ID.Id) &&
                                    this._visualElementAccessManager.CheckElementAccessControl(userIds, iv))
                                {
                                    visualElements.Add(iv.ID.Id, iv.ToVisualElement());
                                }
                            }
                        }
                    }
                }

                // Values are copied out into a fresh array so the result does not reference the
                // dictionary.
                var ret = new VisualElement[visualElements.Count];
                visualElements.Values.CopyTo(ret, 0);

                return ret;
            }
            finally
            {
                _visualElementStorageDatabase.ExitReadLock();
            }
        }

        /// <summary>
        /// Removes the element.
        /// </summary>
        /// <param name="userIds">The users.</param>
        /// <param name="visualElement">The visual element.</param>
        /// <param name="force">if set to <c>true</c> [force].</param>
        /// <returns></returns>
        public VisualElement[] RemoveElement(IUser[] userIds, VisualElement visualElement, bool force)
        {
            // The id must be present and must not convert to an empty string; both cases fault
            // before the lock.
            var id = string.Empty;
            if (visualElement.ID != null) 
            {
                id = VisualElementManagerUtils.ConvertGuidString(visualElement.ID.ID);
                if (id.Length == 0)
                {
                    throw new MapServiceFaultException("Invalid ID", MapFaultType.InvalidID);
                }
            }
            else
            {
                throw new MapServiceFaultException("Invalid ID", MapFaultType.InvalidID);
            }

            // A missing owner leaves the empty-string key used for top-level elements.
            var visualOwnerId = string.Empty;
            if (visualElement.VisualOwnerID != null)
            {
                visualOwnerId = VisualElementManagerUtils.ConvertGuidString(visualElement.VisualOwnerID.ID);
            }

            var deletedVisualElements = new List<VisualElement>();

            _visualElementStorageDatabase.EnterWriteLock();
            try 
            {
                if (!this._visualElementStorageDatabase.Elements.TryGetValue(id,out Dictionary<string, IVisualElementStorage> vevss))
                {
                    throw new MapServiceFaultException("Non-existing ID", MapFaultType.InvalidID);
                }

                if (!vevss.TryGetValue(visualOwnerId, out IVisualElementStorage visualElementStorage))
                {
                    throw new MapServiceFaultException("Non-existing VisualOwnerID", MapFaultType.InvalidID);
                }

                // Deletion of an already-deleted element is rejected inside
                // RemoveVisualElementStorage, so only the optimistic timestamp is checked here.
                if (!force)
                {
                    // Check if new timestamp is older than the one stored for this element
                    if (DateTime.Compare(visualElementStorage.Timestamp, visualElement.Timestamp) > 0)
                    {
                        throw new MapServiceFaultException("Timestamp is to old", MapFaultType.Timestamp);
                    }
                }

                // The returned list holds the elements whose relation to the removed element was
                // cleared, not the removed element itself, so the caller learns which other
                // elements changed.
                foreach (var ivs in RemoveVisualElementStorage(userIds, visualElementStorage))
                {
                    deletedVisualElements.Add(ivs.ToVisualElement());
                }

                return deletedVisualElements.ToArray();
            }
            finally
            {
                _visualElementStorageDatabase.ExitWriteLock();
            }
        }

        /// <summary>
        /// Removes the visual element storage.
        /// </summary>
        /// <param name="userIds">The users.</param>
        /// <param name="visualElementStorage">The visual element storage.</param>
        /// <returns></returns>
        protected List<IVisualElementStorage> RemoveVisualElementStorage(IUser[] userIds, IVisualElementStorage visualElementStorage) 
        {
            // Soft-deletes one element: stamps it, flags it, queues it in DeletedElements and
            // drops its relation index entries, while it stays in Elements and OwnerElements until
            // the cleanup timer purges it. Returns the elements whose links to it were cleared.
            var deletedVisualElements = new List<IVisualElementStorage>();

            _visualElementStorageDatabase.EnterWriteLock();
            try 
            {
                if (visualElementStorage.IsDeleted)
                {
                    throw new MapServiceFaultException("Element is marked for deletion", MapFaultType.MarkedForDeletion);
                }

                var visualElementStorageId = string.Empty;
                if (visualElementStorage.ID?.Id != null)
                {
                    visualElementStorageId = visualElementStorage.ID.Id;
                }

                var visualElementStorageVisualOwnerId = string.Empty;
                if (visualElementStorage.VisualOwnerID?.Id != null)
                {
                    visualElementStorageVisualOwnerId = VisualElementManagerUtils.ConvertGuidString(visualElementStorage.VisualOwnerID.Id);
                }

                // Stamping now before queuing keeps DeletedElements ordered by Timestamp, which
                // the cleanup loop relies on when it stops at the first entry that is still too
                // young.
                visualElementStorage.Timestamp = DateTime.Now;
                if (!string.IsNullOrEmpty(visualElementStorageVisualOwnerId) &&
                    this._visualElementStorageDatabase.Elements.TryGetValue(visualElementStorageVisualOwnerId,
                        out Dictionary<string, IVisualElementStorage> visualElements))
                {
                    foreach (var visualElementsValue in visualElements.Values)
                    {
                        visualElementsValue.ChildTimestamp = visualElementStorage.Timestamp;
                    }
                }

                this._visualElementManagerUtils.UpdateTypeTimestamp(visualElementStorage);
                // The deletion is logged while the element is not yet flagged, then it is marked
                // and queued.
                this._auditLogger.LogDeleteElement(userIds, visualElementStorage);

                visualElementStorage.MarkAsDeleted();
                this._visualElementStorageDatabase.DeletedElements.Add(visualElementStorage);

                // The element's own outgoing relation is removed from the local or foreign index,
                // as RemoveOldRelationId does on update, and logged.
                if (visualElementStorage.RelationID != null && !string.IsNullOrEmpty(visualElementStorage.RelationID.Id))
                {
                    var relationId = VisualElementManagerUtils.ConvertGuidString(visualElementStorage.RelationID.Id);

                    if (VisualElementManagerUtils.HasLocalRelation(visualElementStorage.RelationID))
                    {
                        if (this._visualElementStorageDatabase.RelationElements.TryGetValue(relationId, out Dictionary<string, IVisualElementStorage> iVisualOwnerIds))
                        {
                            iVisualOwnerIds.Remove(visualElementStorageId);

                            // In case that the related visual element was the last related visual element,
                            // we have to remove the rest from the concurrent dictionaries
                            if (iVisualOwnerIds.Count == 0)
                            {
                                this._visualElementStorageDatabase.RelationElements.Remove(relationId);
                            }
                        }
                    }
                    else
                    {
                        if (this._visualElementStorageDatabase.ForeignRelationElements.TryGetValue(visualElementStorageId, out var lookup))
                        {
                            lookup.Remove(visualElementStorageVisualOwnerId);

                            // In case that the related visual element was the only one, completly remove it from the list
                            if (lookup.Count == 0)
                            {
                                this._visualElementStorageDatabase.ForeignRelationElements.Remove(visualElementStorageId);
                            }
                        }
                    }

                    this._auditLogger.LogUpdateElementDeleteRelation(userIds, visualElementStorage);
                }

                // Remove relation to Text or PTZPreset that is using this
                if (this._visualElementStorageDatabase.RelationElements.TryGetValue(visualElementStorageId, out Dictionary<string, IVisualElementStorage> vevs))
                {
                    // AddRange enumerates at once, so ResetRelationID runs here for each element
                    // pointing at the removed one; removal from vevs is left to the loop below
                    // because changing a dictionary while enumerating its Values throws.
                    deletedVisualElements.AddRange(vevs.Values.Where((relatedVisualElementStorage) => ResetRelationID(relatedVisualElementStorage, visualElementStorage)));

                    string createRelationKey = string.Empty;
                    // Elements whose relation was reset no longer point here and leave the
                    // target's list; those ResetRelationID kept stay listed.
                    foreach (var relatedVisualElementStorage in deletedVisualElements)
                    {
                        if (relatedVisualElementStorage.ID != null && !string.IsNullOrEmpty(relatedVisualElementStorage.ID.Id))
                        {
                            createRelationKey = VisualElementManagerUtils.ConvertGuidString(relatedVisualElementStorage.ID.Id);
                        }
                        vevs.Remove(createRelationKey);
                    }
                    // The target's list goes once no element points at it, matching how inserts
                    // create it on first use.
                    if (vevs.Count == 0)
                    {
                        this._visualElementStorageDatabase.RelationElements.Remove(visualElementStorageId);
                    }
                }

                // The element is dropped from the root set at once, then both derived sets are
                // recomputed against the changed links.
                this._visualElementStorageDatabase.RootElements.Remove(visualElementStorageId);

                // Might have been updated
                this._visualElementManagerUtils.RediscoverRootElements();
                this._visualElementManagerUtils.RediscoverCyclicElements();

                DataChanged();

                return deletedVisualElements;
            }
            finally
            {
                _visualElementStorageDatabase.ExitWriteLock();
            }
        }

        // Reset RelationID if find a Text or PTZPreset
        /// <summary>
        /// Resets the relation id.
        /// </summary>
        /// <param name="relatedVisualElementStorage">The related visual element storage.</param>
        /// <param name="visualElementStorage">The visual element storage.</param>
        /// <returns></returns>
        protected bool ResetRelationID(IVisualElementStorage relatedVisualElementStorage, IVisualElementStorage visualElementStorage)
        {
            // Owner ids of both elements are converted so they compare equal when they name the
            // same owner; a missing owner becomes the empty string.
            string relatedVisualElementStorageVisualOwnerId = "";
            if (relatedVisualElementStorage.VisualOwnerID != null && !String.IsNullOrEmpty(relatedVisualElementStorage.VisualOwnerID.Id))
            {
                relatedVisualElementStorageVisualOwnerId = VisualElementManagerUtils.ConvertGuidString(relatedVisualElementStorage.VisualOwnerID.Id);
            }

            string visualElementStorageVisualOwnerId = "";
            if (visualElementStorage.VisualOwnerID != null && !String.IsNullOrEmpty(visualElementStorage.VisualOwnerID.Id))
            {
                visualElementStorageVisualOwnerId = VisualElementManagerUtils.ConvertGuidString(visualElementStorage.VisualOwnerID.Id);
            }

            //(PTZPreset and Text needes same visual owner id as parent the rest can keep the id even
            //if the parent is moved to another view.
            if ((
                    relatedVisualElementStorage.ID.Type == VisualElementObjectTypes.Text ||
                    relatedVisualElementStorage.ID.Type == VisualElementObjectTypes.PTZPreset
                ) && relatedVisualElementStorageVisualOwnerId == visualElementStorageVisualOwnerId ||
                relatedVisualElementStorage.ID.Type != VisualElementObjectTypes.Text &&
                relatedVisualElementStorage.ID.Type != VisualElementObjectTypes.PTZPreset)
            {
                // Reached for a Text or PTZPreset in the same owner as the removed element, or for
                // any other type wherever it sits. Example: a Text under owner M pointing at an
                // element under M is unlinked, one under owner N is not.
                relatedVisualElementStorage.RelationID = null;
                relatedVisualElementStorage.Timestamp = DateTime.Now;

                // The unlinked element's owner entries get a new ChildTimestamp so sub-element
                // change queries report it.
                if (!string.IsNullOrEmpty(relatedVisualElementStorageVisualOwnerId) &&
                    this._visualElementStorageDatabase.Elements.TryGetValue(relatedVisualElementStorageVisualOwnerId, out var ownerVisualElements))
                {
                    foreach (var visualElement in ownerVisualElements.Values)
                    {
                        visualElement.ChildTimestamp = relatedVisualElementStorage.Timestamp;
                    }
                }

                this._visualElementManagerUtils.UpdateTypeTimestamp(relatedVisualElementStorage);
                // true makes the caller include this element in the result and remove it from the
                // target's relation list.
                return true;
            }

            // The element keeps its RelationID and stays listed under the removed element's id.
            return false;
        }

        /// <summary>
        /// Removes the elements.
        /// </summary>
        /// <param name="userIds">The users.</param>
        /// <param name="visualElements">The visual elements.</param>
        /// <returns></returns>
        public VisualElement[] RemoveElements(IUser[] userIds, VisualElement[] visualElements)
        {
            // Ids are checked for the whole batch before the lock is taken; a null or empty id
            // faults at once.
            foreach (var visualElement in visualElements)
            {
                if (visualElement.ID != null)
                {
                    var id = VisualElementManagerUtils.ConvertGuidString(visualElement.ID.ID);

                    if (id.Length == 0)
                    {
                        throw new MapServiceFaultException("Invalid ID", MapFaultType.InvalidID);
                    }
                }
                else
                {
                    throw new MapServiceFaultException("Invalid ID", MapFaultType.InvalidID);
                }
            }

            var deletedVisualElements = new List<VisualElement>();

            _visualElementStorageDatabase.EnterWriteLock();
            try
            {
                // Storage objects that passed every check; none is removed until the whole batch
                // has passed.
                var updatesToSave = new List<IVisualElementStorage>();

                // Check if exist before deleting
                foreach (var visualElement in visualElements)
                {
                    var id = VisualElementManagerUtils.ConvertGuidString(visualElement.ID.ID);

                    var visualOwnerId = "";
                    if (visualElement.VisualOwnerID != null && visualElement.VisualOwnerID.ID != null)
                    {
                        visualOwnerId = VisualElementManagerUtils.ConvertGuidString(visualElement.VisualOwnerID.ID);
                    }
                    
                    if (!this._visualElementStorageDatabase.Elements.TryGetValue(id,out Dictionary<string, IVisualElementStorage> vevs))
                    {
                        throw new MapServiceFaultException("Non-existing ID", MapFaultType.InvalidID);
                    }

                    if (!vevs.TryGetValue(visualOwnerId, out IVisualElementStorage visualElementStorage))
                    {
                        throw new MapServiceFaultException("Non-existing VisualOwnerID", MapFaultType.InvalidID);
                    }

                    if (visualElementStorage.IsDeleted)
                    {
                        throw new MapServiceFaultException("Element is marked for deletion", MapFaultType.MarkedForDeletion);
                    }

                    // This batch has no force option: every element must carry a timestamp no
                    // older than the stored one.
                    if (DateTime.Compare(visualElementStorage.Timestamp, visualElement.Timestamp) > 0)
                    {
                        throw new MapServiceFaultException("Timestamp is to old", MapFaultType.Timestamp);
                    }

                    updatesToSave.Add(visualElementStorage);
                }

                // Only continue if all visual elements exist
                foreach(var visualElementStorage in updatesToSave)
                {
                    // Each element is removed in turn; an element already flagged here would make
                    // RemoveVisualElementStorage throw, but the checks above ensured each was
                    // live.
                    var ivls = RemoveVisualElementStorage(userIds, visualElementStorage);
                    if (ivls.Count != 0)
                    {
                        foreach (var ivs in ivls)
                        {
                            // Elements removed in this same batch are left out, so the result
                            // lists only other elements whose links were cleared.
                            if (!updatesToSave.Contains(ivs))
                            {
                                deletedVisualElements.Add(ivs.ToVisualElement());
                            }
                        }
                    }
                }

                return deletedVisualElements.ToArray();
            }
            finally
            {
                _visualElementStorageDatabase.ExitWriteLock();
            }
        }

        // Only delete elements with the same visualOwnerId, only permanent elements
        /// <summary>
        /// Removes the element and child elements.
        /// </summary>
        /// <param name="userIds">The users.</param>
        /// <param name="id">The ID.</param>
        /// <param name="visualOwnerId">The visual owner id.</param>
        /// <param name="recursive">if set to <c>true</c> [recursive].</param>
        /// <exception cref="MapServiceFaultException">Invalid ID
        /// or
        /// Invalid ID
        /// or
        /// Non-existing ID
        /// or
        /// Non-existing VisualOwnerID
        /// or
        /// Element is marked for deletion
        /// or
        /// Unable to remove element since it has several relations to it.</exception>
        public void RemoveElementAndChildElements(IUser[] userIds, string id, string visualOwnerId, bool recursive)
        {
            // A null id or one that converts to an empty string faults before the lock is taken.
            if (id != null)
            {
                id = VisualElementManagerUtils.ConvertGuidString(id);

                if (id.Length == 0)
                {
                    throw new MapServiceFaultException("Invalid ID", MapFaultType.InvalidID);
                }
            }
            else
            {
                throw new MapServiceFaultException("Invalid ID", MapFaultType.InvalidID);
            }

            // The owner id is converted like the element id so it matches stored owner keys.
            visualOwnerId = VisualElementManagerUtils.ConvertGuidString(visualOwnerId);

            _visualElementStorageDatabase.EnterWriteLock();

            try
            {
                if (!this._visualElementStorageDatabase.Elements.TryGetValue(id, out Dictionary<string, IVisualElementStorage> visualOwnerVisualElements))
                {
                    throw new MapServiceFaultException("Non-existing ID", MapFaultType.InvalidID);
                }

                if (!visualOwnerVisualElements.TryGetValue(visualOwnerId, out IVisualElementStorage visualElementStorage))
                {
                    throw new MapServiceFaultException("Non-existing VisualOwnerID", MapFaultType.InvalidID);
                }

                if (visualElementStorage.IsDeleted)
                {
                    throw new MapServiceFaultException("Element is marked for deletion", MapFaultType.MarkedForDeletion);
                }

                // Removing element with multiple relations can cause a lot of problems
                // someone somewhere is likely going to expect a element to exist and it will be gone.
                if (this._visualElementStorageDatabase.RelationElements.TryGetValue(id, out Dictionary<string, IVisualElementStorage> visualElements))
                {
                    // RelationElements keyed by this id lists the elements pointing at it; with
                    // more than one, removal is refused. Example: two pointers give
                    // ReferenceExists, one is allowed.
                    if (visualElements.Count > 1)
                    {
                        throw new MapServiceFaultException(
                            "Unable to remove element since it has several relations to it.",
                            MapFaultType.ReferenceExists);
                    }
                }

                // The walk starts with an empty set of elements already on the path.
                RemoveElementAndChildElementsRecursive(
                    userIds,
                    visualElementStorage,
                    recursive,
                    new HashSet<IVisualElementStorage>());
            }
            finally
            {
                _visualElementStorageDatabase.ExitWriteLock();
            }
        }

        /// <summary>
        /// Removes the element and child elements recursive.
        /// </summary>
        /// <param name="userIds">The users.</param>
        /// <param name="visualElementStorage">The visual element storage.</param>
        /// <param name="recursive">if set to <c>true</c> [recursive].</param>
        /// <param name="knownVisualElements">The known visual elements.</param>
        protected void RemoveElementAndChildElementsRecursive(IUser[] userIds, IVisualElementStorage visualElementStorage, bool recursive, HashSet<IVisualElementStorage> knownVisualElements)
        {
            // Removes children first, then related local elements when recursive is set, then the
            // element itself; it takes the write lock again on the same thread as its caller.
            _visualElementStorageDatabase.EnterWriteLock();
            try
            {
                var id = VisualElementManagerUtils.ConvertGuidString(visualElementStorage.ID.Id);

                // A new set is built per call containing the caller's set plus this element, so it
                // holds only the current path; a child or related element that leads back to an
                // ancestor is not visited again.
                knownVisualElements = new HashSet<IVisualElementStorage>(knownVisualElements)
                {
                    visualElementStorage
                };

                // OwnerElements keyed by this element's id lists the elements it owns; each live
                // one not on the path is removed with its own subtree.
                if (this._visualElementStorageDatabase.OwnerElements.TryGetValue(id, out Dictionary<string, IVisualElementStorage> visualElements))
                {
                    // Remove all of the child elements that belongs to this element (recursive in case there is a structure in the visual elements)
                    foreach (var handlerVisualElement in visualElements.Values)
                    {
                        if (!handlerVisualElement.IsDeleted && !knownVisualElements.Contains(handlerVisualElement))
                        {
                            this.RemoveElementAndChildElementsRecursive(userIds, handlerVisualElement, recursive, knownVisualElements);
                        }
                    }
                }

                // Remove all of the related elements (if the visual element has a relation id)
                // this does not apply if the relation is another clients, for example a camera on a recording server.
                if (visualElementStorage.RelationID != null && !string.IsNullOrEmpty(visualElementStorage.RelationID.Id))
                {
                    // Related elements are followed only with recursive set and only for local
                    // relations; foreign targets are never removed.
                    if (recursive && VisualElementManagerUtils.HasLocalRelation(visualElementStorage.RelationID))
                    {
                        if (this._visualElementStorageDatabase.Elements.TryGetValue(
                            VisualElementManagerUtils.ConvertGuidString(visualElementStorage.RelationID.Id),
                            out Dictionary<string, IVisualElementStorage> relativeVisualElements))
                        {
                            foreach (var relativeVisualElement in relativeVisualElements.Values)
                            {
                                // An entry of the target is removed only if exactly one element
                                // points at it, so targets shared by several elements stay.
                                if (!knownVisualElements.Contains(relativeVisualElement) && 
                                    this._visualElementStorageDatabase.RelationElements.TryGetValue(relativeVisualElement.ID.Id,
                                        out Dictionary<string, IVisualElementStorage> visualElementStorageRelations) &&
                                    visualElementStorageRelations.Count == 1)
                                {
                                    if (!relativeVisualElement.IsDeleted)
                                    {
                                        // Remove element either it is the related element in this view
                                        //or the related element is a element that exists in another view. (should only be used in troublesome situation e.g. remote)
                                        // if the related item is represented in a camera a user probably expects that camera to be deleted to, the back log is that
                                        // if the related item were also represented on the map it would have been deleted as well.
                                        this.RemoveElementAndChildElementsRecursive(userIds, relativeVisualElement, recursive, knownVisualElements);
                                    }
                                }
                            }
                        }
                    }
                }

                // The element itself is removed last, after its children and related elements.
                this.RemoveVisualElementStorage(userIds, visualElementStorage);
            }
            finally
            {
                _visualElementStorageDatabase.ExitWriteLock();
            }
        }
        #endregion

        #region Client Sync Methods

        /// <summary>
        /// Gets the type changed.
        /// </summary>
        /// <param name="types">The types.</param>
        /// <param name="timestamp">The timestamp.</param>
        /// <returns></returns>
        public TypeChanged GetTypeChanged(Guid[] types, DateTime timestamp)
        {
            // Tells a client whether any of the given types changed after its timestamp and
            // returns the newest such change time, ignoring times that lie in the future.
            _visualElementStorageDatabase.EnterReadLock();

            try
            {
                var now = DateTime.Now;
                var latestTimestamp = timestamp; // The timestamp that is further back in time
                bool retrieveValue = false;

                // Example: client time 10:00, type A changed 10:05, type B 10:03, now 10:10: both
                // are newer, A is newest, so the result is 10:05 with retrieveValue true.
                foreach (var type in types)
                {
                    if (this._visualElementStorageDatabase.TypeTimestamps.TryGetValue(type, out DateTime lastUpdated))
                    {
                        // Check if the last timestamp has been updated for this type
                        if (timestamp.CompareTo(lastUpdated) < 0)
                        {
                            // Check if this is the timestamp that has gone furthest back in time
                            if (lastUpdated.CompareTo(latestTimestamp) > 0)
                            {
                                // Check to see if the last timestamp is dated in the future
                                // if that is the case we cannot trust the time

                                if (now.CompareTo(lastUpdated) > 0)
                                {
                                    // Only a past change time sets the flag, so a type stamped
                                    // after now, for example by a clock change, does not trigger a
                                    // fetch until real time passes it.
                                    retrieveValue = true;
                                    latestTimestamp = lastUpdated;
                                }

                            }
                        }
                    }
                }

                // With no qualifying change the client's own timestamp comes back unchanged with
                // retrieveValue false.
                return new TypeChanged(latestTimestamp, retrieveValue);
            }
            finally
            {
                _visualElementStorageDatabase.ExitReadLock();
            }
        }

        /// <summary>
        /// Gets the visual element changes.
        /// </summary>
        /// <param name="userIds">The users.</param>
        /// <param name="includeSubElementChanges">if set to <c>true</c> [include sub element changes].</param>
        /// <param name="ignoreCleanup">if set to <c>true</c> [ignore cleanup].</param>
        /// <param name="id">The ID.</param>
        /// <param name="timestamp">The timestamp.</param>
        /// <returns>The visual element changes.</returns>
        public VisualElementChange[] GetVisualElementChanges(IUser[] userIds, bool includeSubElementChanges, bool ignoreCleanup, string id, DateTime timestamp)
        {
            // Returns changes after timestamp for every owner entry of id and, when asked, for its
            // children; entries stamped in the future are held back until their time has passed.
            _visualElementStorageDatabase.EnterReadLock();
            try
            {
                var now = DateTime.Now;
                var visualElementList = new List<VisualElementChange>();

                // Make sure that we special case visualOwnerId on those cases
                if (id != null && id !="00000000-0000-0000-0000-000000000000")
                {
                    // Gets all elements with visual owner id
                    if (this._visualElementStorageDatabase.Elements.TryGetValue(id, out Dictionary<string, IVisualElementStorage> visualElements))
                    {
                        // Each owner entry of the id is checked separately; the id is used as
                        // given, without conversion.
                        foreach (var elementHandler in visualElements.Values)
                        {
                            // A purge sets ChildDeletedTimestamp; if that is after the client's
                            // timestamp, the purged children's deletion flags are gone and can no
                            // longer be sent, so the client must reload.
                            if (!ignoreCleanup)
                            {
                                // If the timestamp matches any cleanup, we have to throw an exception, cannot guarantee a correct sync with the client (forced reload needed)
                                if (elementHandler.ChildDeletedTimestamp.CompareTo(timestamp) > 0)
                                {
                                    if (now.CompareTo(elementHandler.ChildDeletedTimestamp) > 0)
                                    {
                                        throw new MapServiceFaultException("Unable to supply visual element changes, reload required", MapFaultType.ReloadRequired);
                                    }
                                }
                            }

                            // Changed after the client's timestamp and not in the future: a live,
                            // permitted element is sent in full, otherwise a minimal copy flagged
                            // as removed.
                            if (elementHandler.Timestamp.CompareTo(timestamp) > 0)
                            {
                                if (now.CompareTo(elementHandler.Timestamp) > 0)
                                {
                                    if (this._visualElementAccessManager.CheckElementAccessControl(userIds, elementHandler) && !elementHandler.IsDeleted)
                                    {
                                        visualElementList.Add(new VisualElementChange(elementHandler.ToVisualElement(), false));
                                    }
                                    else
                                    {
                                        // Deleted and not-permitted elements both go out as
                                        // minimal removals, so the client drops them either way.
                                        visualElementList.Add(new VisualElementChange(elementHandler.ToMinimalVisualElement(), true));
                                    }
                                }
                            }

                            // ChildTimestamp is bumped by any child change, so the children are
                            // scanned only when it is newer than the client's timestamp.
                            if (includeSubElementChanges)
                            {
                                // Send changes to sub elements
                                if (elementHandler.ChildTimestamp.CompareTo(timestamp) > 0)
                                {
                                    if (now.CompareTo(elementHandler.ChildTimestamp) > 0)
                                    {
                                        // Children are found through OwnerElements under the
                                        // queried id, with the same time and access rules as the
                                        // element itself.
                                        if (this._visualElementStorageDatabase.OwnerElements.TryGetValue(id, out Dictionary<string, IVisualElementStorage> visualOwnerElements))
                                        {
                                            foreach (var visualElementsValue in visualOwnerElements.Values)
                                            {
                                                if (visualElementsValue.Timestamp.CompareTo(timestamp) > 0)
                                                {
                                                    if (now.CompareTo(visualElementsValue.Timestamp) > 0)
                                                    {
                                                        if (this._visualElementAccessManager.CheckElementAccessControl(userIds, visualElementsValue) && !visualElementsValue.IsDeleted)
                                                        {
                                                            visualElementList.Add(new VisualElementChange(visualElementsValue.ToVisualElement(), false));
                                                        }
                                                        else
                                                        {
                                                            visualElementList.Add(new VisualElementChange(visualElementsValue.ToMinimalVisualElement(), true));
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // Returns what to change
                        return visualElementList.ToArray();
                    }

                    // An id unknown to the store gives no changes and no fault.
                    return visualElementList.ToArray();
                }
                else
                {
                    // A null id, or the one literal compared against above, gives an empty result.
                    return visualElementList.ToArray();
                }
            }
            finally
            {
                _visualElementStorageDatabase.ExitReadLock();
            }
        }
        #endregion

        #region Clean Up Methods

        /// <summary>
        /// Called when [clean up timer elapsed].
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected virtual void OnCleanUpTimerElapsed(object source, EventArgs e)
        {
            // Only the caller that flips the sync point from 0 to 1 runs the cleanup; a concurrent
            // call returns at once without touching the timer.
            if (System.Threading.Interlocked.CompareExchange(ref _cleanupTimerSyncPoint, 1, 0) == 0)
            {
                // After Close has cleared the flag the run does nothing, releases the sync point
                // and does not restart the timer.
                if (_cleanupTimerRunning != 0)
                {
                    try
                    {
                        // Checked without the lock so an empty queue does not take the write lock
                        // at all.
                        if (this._visualElementStorageDatabase.DeletedElements.Any())
                        {
                            _visualElementStorageDatabase.EnterWriteLock();
                            try
                            {
                                // Cutoff is now minus two minutes. Example: at 10:05:00 the cutoff
                                // is 10:03:00; an element deleted at 10:02:50 is purged, one
                                // deleted at 10:03:10 waits.
                                var now = DateTime.Now.Subtract(TimeSpan.FromMilliseconds(_deletionMillisecondAge));
                                while (_visualElementStorageDatabase.DeletedElements.Any())
                                {
                                    // The head is always the oldest queued deletion, because
                                    // RemoveVisualElementStorage stamps each element just before
                                    // appending it.
                                    var current = this._visualElementStorageDatabase.DeletedElements[0] as IVisualElementStorage;
                                    if (current.Timestamp.CompareTo(now) > 0)
                                    {
                                        // Elements are in order of time (earliest timestamp first) once we have found one item that is not to be removed
                                        // we know that all the rest need to be kept.
                                        break;
                                    }

                                    // The stored keys are used as they are; they were converted on
                                    // insert, so they match the dictionary keys.
                                    var id = current.ID.Id;

                                    var visualOwnerId = "";
                                    if (current.VisualOwnerID != null && current.VisualOwnerID.Id != null)
                                    {
                                        visualOwnerId = current.VisualOwnerID.Id;
                                    }

                                    // Purging drops the entry from Elements and OwnerElements,
                                    // removing each per-key dictionary once empty, as the insert
                                    // reuse path does.
                                    if (this._visualElementStorageDatabase.Elements.TryGetValue(id, out Dictionary<string, IVisualElementStorage> dvovss))
                                    {
                                        dvovss.Remove(visualOwnerId);

                                        if (dvovss.Count == 0)
                                        {
                                            this._visualElementStorageDatabase.Elements.Remove(id);
                                        }
                                    }

                                    if (this._visualElementStorageDatabase.OwnerElements.TryGetValue(visualOwnerId, out Dictionary<string, IVisualElementStorage> ovss))
                                    {
                                        ovss.Remove(id);

                                        if (ovss.Count == 0)
                                        {
                                            this._visualElementStorageDatabase.OwnerElements.Remove(visualOwnerId);
                                        }
                                    }

                                    // The display XML is deleted before the element leaves the
                                    // queue, so no purged element keeps it.
                                    current.DeleteDisplayXML();
                                    this._visualElementStorageDatabase.DeletedElements.RemoveAt(0);

                                    // Update time of removed child
                                    if (!string.IsNullOrEmpty(visualOwnerId) &&
                                        this._visualElementStorageDatabase.Elements.TryGetValue(visualOwnerId,
                                            out Dictionary<string, IVisualElementStorage> visualElements))
                                    {
                                        foreach (var element in visualElements.Values)
                                        {
                                            // ChildDeletedTimestamp takes the owner's last
                                            // ChildTimestamp, set when the child was deleted;
                                            // clients whose timestamp is older than that deletion
                                            // get ReloadRequired from GetVisualElementChanges.
                                            element.ChildDeletedTimestamp = element.ChildTimestamp;
                                        }
                                    }

                                    // Each purged element sets the save flag, since the store's
                                    // contents changed.
                                    DataChanged();
                                }
                            }
                            finally
                            {
                                _visualElementStorageDatabase.ExitWriteLock();
                            }
                        }
                    }
                    finally
                    {
                        // Released in finally so a fault during purging cannot leave Close
                        // spinning forever.
                        System.Threading.Interlocked.Exchange(ref _cleanupTimerSyncPoint, 0);
                    }

                    // Rechecked because Close may have run during the purge; the timer is only
                    // restarted while the manager is still started.
                    if (_cleanupTimerRunning != 0)
                    {
                        this._cleanUpTimer.Start();
                    }
                }
                else
                {
                    // The sync point was taken but there is nothing to do after Close, so it is
                    // released without restarting the timer.
                    System.Threading.Interlocked.Exchange(ref _cleanupTimerSyncPoint, 0);
                }
            }
        }

        #endregion
    }
}
