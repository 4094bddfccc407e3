using System;
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Class that handles all notifications between objects
    /// </summary>
    internal class NotificationEngine : INotificationEngine
    {
        /// <summary>
        /// Used to look up the repository of a related type, so the engine only reaches objects
        /// that are already cached; an uncached target gets no notification link.
        /// </summary>
        private IVmoRepositories repositories;
        // Dictionary for notifications between objects
        private List<NotificationEntry> _notificationCache = new List<NotificationEntry>();

        /// <summary>
        /// Create the NotificationEngine
        /// </summary>
        /// <param name="repositories"></param>
        internal NotificationEngine(IVmoRepositories repositories)
        {
            // The repositories owner is passed in while it is still being built, so nothing is
            // read from it here; lookups happen only when objects register.
            this.repositories = repositories;
        }

        /// <summary>
        /// Records one entry per relation of the new object, then links the object to each related
        /// object that is already cached, and finally to the cached management server. A relation
        /// whose type has no repository, or whose target is not cached, stays only in the entry
        /// list.
        /// </summary>
        void INotificationEngine.Register(VmoObject vmoObject)
        {
            // First add the relations that this new object has with other object. Then the objects referenced
            // by the relations must be updated...
            foreach (VmoRelation relation in vmoObject.Relations)
            {
                // The entry is keyed by the target type and id, with the new object as the source.
                // Weak relations are stored too, but Unregister skips them when it looks for
                // objects to notify.
                NotificationEntry newNotificationEntry = new NotificationEntry(relation.Type, relation.Id, vmoObject, relation.IsWeakRelation);
                // Entries are appended without a duplicate check, so registering the same object
                // twice leaves two entries per relation.
                _notificationCache.Add(newNotificationEntry);

                GenericRepositoryBase repository = repositories.GetGenericRepositoryBase(relation.Type);
                if (repository != null)
                {
                    // Check if the relation is to an object that is in the cache
                    VmoObject cachedObject = repository.GetVmoObjectFromCache(relation.Id);
                    if (cachedObject != null)
                    {
                        // The cached object found, register the new object with notifications to this object
                        cachedObject.AddNotification(vmoObject);
                    }
                }
            }

            // By definition all objects has a notification to the parent (ManagementServer), simply add it...
            GenericRepositoryBase repositoryBase = repositories.GetGenericRepositoryBase(typeof(ManagementServer));
            if (repositoryBase != null)
            {
                // The management server is looked up by this fixed id. If it is not cached, the
                // new object gets no parent notification, and a later Register does not add it.
                VmoObject cachedManagementServer = repositoryBase.GetVmoObjectFromCache("909749AE-88C4-4780-A381-383D691E98FA");
                if (cachedManagementServer != null)
                {
                    cachedManagementServer.AddNotification(vmoObject);
                }
            }
        }

        /// <summary>
        /// Deleting runs in three steps: collect the objects that strongly refer to this one, drop
        /// the entries this object owns, then call OnDelete on the collected objects and on the
        /// object itself.
        /// </summary>
        void INotificationEngine.Unregister(VmoObject vmoObject)
        {
            // Find all objects that has a relation to this object...
            // Store a list of these objects (the notification tables referring to this object 
            // will be changed in the OnDelete function called later in the function).
            List<VmoObject> regOnDeleteNotificaton = new List<VmoObject>();

            // Collecting first and calling OnDelete afterwards matters: OnDelete may reach back
            // into the engine, and changing the list during this foreach would throw.
            foreach (NotificationEntry entry in _notificationCache)
            {
                // Matches on the exact runtime type, with no subclass check, and on the id
                // ignoring case. An entry stored under a base type, such as Device, never matches
                // a CameraDevice being deleted.
                if (entry.Type == vmoObject.GetType() && string.Equals(entry.Id,vmoObject.InternalId, StringComparison.OrdinalIgnoreCase) && !entry.IsWeakReference)
                {
                    // This entry refers to the deleted vmoObject, the referring object must get a notification about the delete...
                    regOnDeleteNotificaton.Add(entry.VmoObject);
                }
            }
            // Remove all references by this object to another object...
            foreach (NotificationEntry entry in _notificationCache.FindAll(e => e.VmoObject == vmoObject))
            {
                // FindAll returns a copy, so removing from the live list inside this loop does not
                // break the enumeration. Entries that other objects hold towards this object are
                // left in place.
                _notificationCache.Remove(entry);
            }

            // Propagate the delete to the objects that refer to this object...
            foreach (VmoObject obj in regOnDeleteNotificaton)
            {
                // Each referring object is notified once per matching entry, so two strong
                // relations to the same target cause two OnDelete calls.
                obj.OnDelete(new EventArgs());
            }

            // Propagate the delete to the deleted object, since this will clear the notification tables (needed for garbage collection)
            vmoObject.OnDelete(new EventArgs());
        }

        /// <summary>
        /// Compares the object's current relations with the entries stored for it, on type and id
        /// ignoring case, and applies only the difference. If nothing changed, no links change and
        /// no related object is refreshed.
        /// </summary>
        void INotificationEngine.UpdateRegistrations(VmoObject vmoObject, bool updateRelatedObjects)
        {

            // These are the stored entries, so a removed relation is taken out of the list by the
            // very instance that was added.
            List<NotificationEntry> previousRelations = _notificationCache.FindAll(n => n.VmoObject == vmoObject);

            // Built fresh on every call, so a weak flag that changes on an unchanged type and id
            // is not picked up by the diff.
            List<NotificationEntry> newRelations = new List<NotificationEntry>(from r in vmoObject.Relations select new NotificationEntry(r.Type, r.Id, vmoObject, r.IsWeakRelation));

            List<NotificationEntry> outDatedRelations = new List<NotificationEntry>(); 
            List<NotificationEntry> joinedRelations = new List<NotificationEntry>();

            // Example: stored {Hardware:1, Role:A}, current {Hardware:1, Role:B} gives outdated
            // {Role:A} and joined {Role:B}; Hardware:1 stays as it is.
            outDatedRelations.AddRange(from pr in previousRelations where !newRelations.Exists(nr => pr.Type == nr.Type && string.Equals(pr.Id, nr.Id, StringComparison.OrdinalIgnoreCase)) select pr);
            joinedRelations.AddRange(from nr in newRelations where !previousRelations.Exists(pr => nr.Type == pr.Type && string.Equals(nr.Id, pr.Id, StringComparison.OrdinalIgnoreCase)) select nr);

            if (outDatedRelations.Count() > 0 || joinedRelations.Count() > 0)
            {
                //
                // Remove the outdated relations/notifications first, to avoid and unecessary update of obsolete relations...
                //
                foreach (NotificationEntry loseRelation in outDatedRelations)
                {
                    // Removed before the joined entries are added, so the refresh step below never
                    // sees an obsolete relation.
                    _notificationCache.Remove(loseRelation);
                    GenericRepositoryBase repositoryBase = repositories.GetGenericRepositoryBase(loseRelation.Type);
                    if (repositoryBase != null)
                    {
                        VmoObject cachedObject = repositoryBase.GetVmoObjectFromCache(loseRelation.Id);
                        if (cachedObject != null)
                        {
                            // Runs only when the old target is still cached; an uncached target
                            // has no link to remove.
                            cachedObject.RemoveNotification(vmoObject);
                        }
                    }
                }

                //
                // Add/Update the new notifications/relations
                //
                foreach (NotificationEntry joinRelation in joinedRelations)
                {
                    // Only relations that are new are added, so an unchanged relation is not added
                    // twice by this method.
                    _notificationCache.Add(joinRelation);
                    GenericRepositoryBase repositoryBase = repositories.GetGenericRepositoryBase(joinRelation.Type);
                    if (repositoryBase != null)
                    {
                        VmoObject cachedObject = repositoryBase.GetVmoObjectFromCache(joinRelation.Id);
                        if (cachedObject != null)
                        {
                            cachedObject.AddNotification(vmoObject);
                        }
                    }
                }

                //
                // Optional: Propagete updates to object that has a relation on this object...
                //
                if (updateRelatedObjects)
                {
                    // Matches on id only, not type, so an entry for another type with the same id
                    // is refreshed as well. ToList takes a snapshot first, because RefreshObject
                    // may call back into the engine and change the list.
                    foreach (VmoObject rObj in _notificationCache.FindAll(n => string.Equals(n.Id, vmoObject.InternalId, StringComparison.OrdinalIgnoreCase)).Select(n => n.VmoObject).ToList())
                    {
                        rObj.Repository.RefreshObject(rObj.InternalId, true, false);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the relations held by the object with this id whose runtime type is the given
        /// type or a subclass of it. The id is compared exactly here, unlike the case-insensitive
        /// matches elsewhere. Returns an empty array if nothing matches.
        /// </summary>
        VmoRelation[] INotificationEngine.GetRelations(Type type, string id)
        {
            var notificationEntries = _notificationCache.Where(no => (no.VmoObject.GetType() == type || no.VmoObject.GetType().IsSubclassOf(type)) && no.VmoObject.InternalId == id).ToArray();
            VmoRelationCollection relations = new VmoRelationCollection();
            foreach (var notification in notificationEntries)
            {
                // Type names are turned into entity names, so the result holds names rather than
                // CLR types.
                relations.Add(new VmoRelation(EntityNameAttributeHandlerWrapper.GetEntityName(notification.Type), notification.Id));
            }
            return relations.ToArray();
        }

        // This class defines how a relation are stored. The the NotificationEntry is used to create
        // a unique key used to find relations and notification targets.
        private class NotificationEntry
        {
            /// <summary>
            /// Immutable once built; the diff in UpdateRegistrations relies on type and id not
            /// changing after the entry is stored.
            /// </summary>
            public NotificationEntry(Type type, string id, VmoObject vmoObject, bool isWeakReference)
            {
                this.Type = type;
                this.Id = id;
                this.VmoObject = vmoObject;
                this.IsWeakReference = isWeakReference;
            }

            public Type Type { get; private set; }
            public string Id { get; private set; }
            public VmoObject VmoObject { get; private set; }
            public bool IsWeakReference { get; private set; }

            public override string ToString()
            {
                return Type.Name + ": " + Id + ", " + (IsWeakReference ? "weak" : "strong");
            }
        }
    }
}
