/*
 * Decides whether users may read a stored map element and keeps each element's per-user access
 * list in step with the permission manager's answers. CheckElementAccessControl walks from an
 * element through its local relation chain under the database read lock, asks the permission
 * manager about each element, and falls back on the cached access list when no explicit answer
 * comes. When the answer and the cache disagree, the change is queued. A background thread,
 * started by the first queued item, drains the queue under the write lock, edits the access lists
 * and pushes fresh timestamps outward. Close waits for that thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using VideoOS.Central.Util;
using VideoOS.Common.UserAuthentication;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Domain.Items;
using VideoOS.EventServer.Maps.Domain.Entities;
using VideoOS.EventServer.Maps.Domain.Repository;

namespace VideoOS.EventServer.Maps.Domain.Authorization
{
    public class VisualElementAccessManager : IVisualElementAccessManager
    {
        private readonly IVisualElementStorageDatabase _visualElementStorageDatabase;

        private readonly IPermissionManager _permissionManager;

        private readonly ITypeConverter _typeConverter;

        /// <summary>
        /// Pending access-list edits, guarded by _accessChangesLock; a new drain thread starts only
        /// when an enqueue brings the count to one.
        /// </summary>
        private Queue<AccessChange> _accessChanges;

        /// <summary>
        /// The drain thread started last; AddAccessChange overwrites it each time it starts a new
        /// one.
        /// </summary>
        private Thread _accessChangesThread;

        private object _accessChangesLock = new object();

        public VisualElementAccessManager(IVisualElementStorageDatabase visualElementStorageDatabase, IPermissionManager permissionManager, ITypeConverter typeConverter)
        {
            _visualElementStorageDatabase = visualElementStorageDatabase ?? throw new ArgumentNullException("visualElementStorageDatabase");
            _permissionManager = permissionManager ?? throw new ArgumentNullException("permissionManager");
            _typeConverter = typeConverter ?? throw new ArgumentNullException("typeConverter");
            _accessChanges = new Queue<AccessChange>();
        }

        /// <summary>
        /// Keeps TypeTimestamps at the latest timestamp seen per element type. An existing entry is
        /// only raised, never lowered: a stored 10:05 stays 10:05 when the element carries 10:00.
        /// The method enters the write lock itself even when UpdateVisualElementTimestamp already
        /// holds it, so this nesting depends on the database lock accepting reentry from the same
        /// thread.
        /// </summary>
        protected void UpdateTypeTimestamp(IVisualElementStorage visualElementStorage)
        {
            _visualElementStorageDatabase.EnterWriteLock();
            try
            {
                if (_visualElementStorageDatabase.TypeTimestamps.TryGetValue(visualElementStorage.ID.Type, out DateTime value))
                {
                    if (visualElementStorage.Timestamp.CompareTo(value) > 0)
                    {
                        _visualElementStorageDatabase.TypeTimestamps[visualElementStorage.ID.Type] = visualElementStorage.Timestamp;
                    }
                }
                else
                {
                    _visualElementStorageDatabase.TypeTimestamps.Add(visualElementStorage.ID.Type, visualElementStorage.Timestamp);
                }
            }
            finally
            {
                _visualElementStorageDatabase.ExitWriteLock();
            }
        }

        /// <summary>
        /// Starts with a fresh visited set so that one change stamps each reachable element once.
        /// </summary>
        protected void UpdateVisualElementTimestamp(IVisualElementStorage visualElementStorage)
        {
            UpdateVisualElementTimestamp(visualElementStorage, new HashSet<IVisualElementStorage>());
        }

        /// <summary>
        /// Stamps the element with the current local time and copies that time into ChildTimestamp
        /// of every stored copy of its owner. It then raises its type's timestamp and recurses into
        /// each non-deleted element listed under its id in RelationElements.
        /// </summary>
        private void UpdateVisualElementTimestamp(IVisualElementStorage visualElementStorage, HashSet<IVisualElementStorage> visited)
        {
            // The visited set ends recursion on relation cycles. For example, if A is listed under
            // B and B under A, the second visit to A returns here.
            if (!visited.Add(visualElementStorage))
            {
                return;
            }
            _visualElementStorageDatabase.EnterWriteLock();
            try
            {
                visualElementStorage.Timestamp = DateTime.Now;
                // Elements is keyed by element id, then by owner id, so looking up the owner's id
                // yields every stored copy of the owner element.
                if (visualElementStorage.VisualOwnerID != null && !string.IsNullOrEmpty(visualElementStorage.VisualOwnerID.Id) && _visualElementStorageDatabase.Elements.TryGetValue(visualElementStorage.VisualOwnerID.Id, out Dictionary<string, IVisualElementStorage> value2))
                {
                    foreach (IVisualElementStorage value3 in value2.Values)
                    {
                        value3.ChildTimestamp = visualElementStorage.Timestamp;
                    }
                }
                UpdateTypeTimestamp(visualElementStorage);
                if (_visualElementStorageDatabase.RelationElements.TryGetValue(visualElementStorage.ID.Id, out Dictionary<string, IVisualElementStorage> value))
                {
                    foreach (IVisualElementStorage value4 in value.Values)
                    {
                        if (!value4.IsDeleted)
                        {
                            UpdateVisualElementTimestamp(value4, visited);
                        }
                    }
                }
            }
            finally
            {
                _visualElementStorageDatabase.ExitWriteLock();
            }
        }

        /// <summary>
        /// Queues an access-list edit and starts a drain thread only when the queue was empty
        /// before this item. Example: two calls made before the thread takes the lock give counts 1
        /// and 2, so one thread applies both. A call made after a drain has emptied the queue
        /// starts a new thread.
        /// </summary>
        protected void AddAccessChange(bool add, string ID, string visualOwnerID, string userName)
        {
            lock (_accessChangesLock)
            {
                _accessChanges.Enqueue(new AccessChange(add, ID, visualOwnerID, userName));
                if (_accessChanges.Count == 1)
                {
                    _accessChangesThread = new Thread(AccessChangesThreadLoop, ThreadConstants.DefaultThreadStackSize);
                    _accessChangesThread.Start();
                }
            }
        }

        /// <summary>
        /// Runs on its own thread. It takes the database write lock first, then the queue lock, and
        /// applies every queued change before releasing either. AddAccessChange therefore blocks
        /// during a drain, and the queue is empty when the drain ends.
        /// </summary>
        protected void AccessChangesThreadLoop()
        {
            _visualElementStorageDatabase.EnterWriteLock();
            try
            {
                lock (_accessChangesLock)
                {
                    while (_accessChanges.Count > 0)
                    {
                        AccessChange accessChange = _accessChanges.Dequeue();
                        // A change whose element id or owner copy is no longer in Elements is
                        // dropped.
                        if (_visualElementStorageDatabase.Elements.TryGetValue(accessChange.Id, out Dictionary<string, IVisualElementStorage> value) && value.TryGetValue(accessChange.VisualOwnerId, out IVisualElementStorage value2))
                        {
                            bool flag = false;
                            // Granting sets an existing false entry to true or adds a true entry;
                            // revoking removes the entry whatever its value. Only a real change
                            // counts: absent to true counts, true to true does not.
                            if (accessChange.Add)
                            {
                                if (value2.AccessList.ContainsKey(accessChange.UserName))
                                {
                                    if (!value2.AccessList[accessChange.UserName])
                                    {
                                        value2.AccessList[accessChange.UserName] = true;
                                        flag = true;
                                    }
                                }
                                else
                                {
                                    value2.AccessList.Add(accessChange.UserName, true);
                                    flag = true;
                                }
                            }
                            else if (value2.AccessList.ContainsKey(accessChange.UserName))
                            {
                                value2.AccessList.Remove(accessChange.UserName);
                                flag = true;
                            }
                            // A changed list restamps the element and everything reached from it,
                            // and flags the database for saving.
                            if (flag)
                            {
                                UpdateVisualElementTimestamp(value2);
                                _visualElementStorageDatabase.ShouldSave = true;
                            }
                        }
                    }
                }
            }
            finally
            {
                _visualElementStorageDatabase.ExitWriteLock();
            }
        }

        /// <summary>
        /// Returns true only for a relation with a non-empty Id and a ServerId equal to Guid.Empty.
        /// A null relation, an empty Id or any other ServerId returns false.
        /// </summary>
        protected static bool HasLocalRelation(ITypeIdStorage relationID)
        {
            if (relationID != null)
            {
                string text = "";
                Guid serverId = relationID.ServerId;
                if (!string.IsNullOrEmpty(relationID.Id))
                {
                    text = relationID.Id;
                }
                if (text.Length > 0 && serverId.Equals(Guid.Empty))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns whether the users may read the element. It first requires read access to every
        /// non-deleted copy of the element's local relation target, then asks the permission
        /// manager about the element itself. knownVisualElements carries the ids already on the
        /// path, so a chain that loops back, such as A to B to A, stops at B. An element without an
        /// id passes with no checks.
        /// </summary>
        protected bool CheckElementAccessControlRecursive(IUser[] userIds, IVisualElementStorage visualElementStorage, string[] knownVisualElements)
        {
            _visualElementStorageDatabase.EnterReadLock();
            try
            {
                if (visualElementStorage.ID != null && !string.IsNullOrEmpty(visualElementStorage.ID.Id))
                {
                    HashSet<string> hashSet = new HashSet<string>(knownVisualElements)
                    {
                        visualElementStorage.ID.Id
                    };
                    bool flag = true;
                    if (HasLocalRelation(visualElementStorage.RelationID) && !hashSet.Contains(visualElementStorage.RelationID.Id))
                    {
                        string id = visualElementStorage.RelationID.Id;
                        // Every stored copy of the relation target, one per owner, must pass. A
                        // single failure denies this element without consulting permissions for
                        // it.
                        if (_visualElementStorageDatabase.Elements.TryGetValue(id, out Dictionary<string, IVisualElementStorage> value))
                        {
                            foreach (IVisualElementStorage value2 in value.Values)
                            {
                                if (!value2.IsDeleted && !CheckElementAccessControlRecursive(userIds, value2, hashSet.ToArray()))
                                {
                                    flag = false;
                                    break;
                                }
                            }
                        }
                    }
                    if (flag)
                    {
                        // flag2 holds the answer; flag3 marks the cached access entry as out of
                        // step with the permission result.
                        bool flag2 = false;
                        bool flag3 = false;
                        AuthorizationType val = _permissionManager.CheckReadPermission(userIds, _typeConverter.GetKind(visualElementStorage.ID.Type), visualElementStorage.ID.Id, false);
                        if (_permissionManager.FindCorrectUserId(userIds, _typeConverter.GetKind(visualElementStorage.ID.Type), visualElementStorage.ID.Id) is IUser user)
                        {
                            string name = user.Name;
                            // A user missing from the access list reads as false.
                            visualElementStorage.AccessList.TryGetValue(name, out bool value3);
                            // Allowed grants access and queues an add if the cache lacks it.
                            // Denied refuses and queues a removal if the cache has it. NotSet or
                            // NoUsersSpecified return the cached value, so an earlier grant still
                            // counts. Any other result refuses. Example: a cached true with NotSet
                            // gives true and queues nothing.
                            if (val == AuthorizationType.Allowed)
                            {
                                if (!value3)
                                {
                                    flag3 = true;
                                }
                                flag2 = true;
                            }
                            else if (val == AuthorizationType.Denied)
                            {
                                if (value3)
                                {
                                    flag3 = true;
                                }
                            }
                            else if (val == AuthorizationType.NotSet || val == AuthorizationType.NoUsersSpecified)
                            {
                                flag2 = value3;
                            }
                            // Only a read lock is held here, so the cache is not edited directly.
                            // The change is queued for AccessChangesThreadLoop, which applies it
                            // under the write lock.
                            if (flag3)
                            {
                                string visualOwnerID = "";
                                if (visualElementStorage.VisualOwnerID != null && visualElementStorage.VisualOwnerID.Id != null)
                                {
                                    visualOwnerID = visualElementStorage.VisualOwnerID.Id;
                                }
                                if (val == AuthorizationType.Allowed)
                                {
                                    AddAccessChange(true, visualElementStorage.ID.Id, visualOwnerID, name);
                                }
                                else if (val == AuthorizationType.Denied)
                                {
                                    AddAccessChange(false, visualElementStorage.ID.Id, visualOwnerID, name);
                                }
                            }
                        }
                        else if (val == AuthorizationType.Allowed)
                        {
                            flag2 = true;
                        }
                        return flag2;
                    }
                    return false;
                }
                return true;
            }
            finally
            {
                _visualElementStorageDatabase.ExitReadLock();
            }
        }

        /// <summary>
        /// Waits only for the drain thread started last; earlier threads are not joined. If no
        /// change was ever queued, Close returns at once.
        /// </summary>
        public void Close()
        {
            if (_accessChangesThread != null)
            {
                _accessChangesThread.Join();
            }
        }

        /// <summary>
        /// Rejects null arguments, then starts the recursive check with no ids known yet.
        /// </summary>
        public bool CheckElementAccessControl(IUser[] userIds, IVisualElementStorage visualElementStorage)
        {
            if (userIds == null)
            {
                throw new ArgumentNullException("userIds");
            }
            if (visualElementStorage == null)
            {
                throw new ArgumentNullException("visualElementStorage");
            }
            return CheckElementAccessControlRecursive(userIds, visualElementStorage, Array.Empty<string>());
        }
    }
}
