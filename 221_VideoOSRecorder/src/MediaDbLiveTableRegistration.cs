/*
 * Tracks whether each live table, identified by Guid, exists, using shared status objects that
 * callers keep and read without locking. Every status object lives in one dictionary guarded by a
 * lock on that dictionary. The lock is reentrant, so the public methods can call the private
 * helpers while already holding it. Looking up an unknown id creates a placeholder marked absent,
 * and a later registration flips that same object to present, so holders see the change through
 * the volatile flag. Removal marks the object absent and drops it, so a later registration creates
 * a new object that earlier holders do not see.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.Recorder
{
    /// <summary> Provide online/offline status registration functions for MediaDbLiveTable
    /// </summary>
    internal class MediaDbLiveTableRegistration
    {
        /// <summary>
        /// Also serves as the lock object for every method. There is at most one status object per
        /// table id at a time.
        /// </summary>
        private Dictionary<Guid, LiveTableStatus> _liveTableRegistration = new Dictionary<Guid, LiveTableStatus>();

        private class LiveTableStatus : ILiveTableStatus
        {
            /// <summary>
            /// Volatile so that callers reading TableExist outside the lock see updates made under
            /// it.
            /// </summary>
            private volatile bool _tableExist;
            public LiveTableStatus(Guid tableId, bool tableExist)
            {
                TableId = tableId;
                _tableExist = tableExist;
            }

            public bool TableExist
            {
                get
                {
                    return _tableExist;
                }
                set
                {
                    _tableExist = value;
                }
            }

            public Guid TableId { get; private set; } //Table identifier
        }

        /// <summary>
        /// Updates an existing entry in place rather than replacing it, so references already
        /// handed out stay current.
        /// </summary>
        private LiveTableStatus CreateOrUpdateLiveTableStatus(Guid tableId, bool tableExist)
        {
            lock (_liveTableRegistration)
            {
                LiveTableStatus liveTable;
                if (_liveTableRegistration.TryGetValue(tableId, out liveTable))
                {
                    liveTable.TableExist = tableExist;
                }
                else
                {
                    liveTable = new LiveTableStatus(tableId, tableExist);
                    _liveTableRegistration.Add(tableId, liveTable);
                }
                return liveTable;
            }
        }

        //Register a live table exist
        public void RegisterLiveTableExits(IEnumerable<Guid> existingTableIds)
        {
            lock (_liveTableRegistration)
            {
                foreach (var tableId in existingTableIds)
                {
                    CreateOrUpdateLiveTableStatus(tableId, true);
                }
            }
        }

        //Remove live table registrations
        public void RemoveLiveTableRegistration(IEnumerable<Guid> deletedTableIds)
        {
            lock (_liveTableRegistration)
            {
                foreach (var tableId in deletedTableIds)
                {
                    LiveTableStatus liveTable;
                    if (_liveTableRegistration.TryGetValue(tableId, out liveTable))
                    {
                        // The object is marked absent before removal because callers may still
                        // hold it.
                        liveTable.TableExist = false;
                    }
                    _liveTableRegistration.Remove(tableId);
                }
            }
        }

        private ILiveTableStatus FindOrCreateLiveTableStatus(Guid tableId)
        {
            lock (_liveTableRegistration)
            {
                LiveTableStatus liveTable;
                // An unknown id gets a placeholder with TableExist false, which a later
                // RegisterLiveTableExits turns to true.
                if (!_liveTableRegistration.TryGetValue(tableId, out liveTable))
                {
                    liveTable = CreateOrUpdateLiveTableStatus(tableId, false);
                }
                return liveTable;
            }
        }

        public IEnumerable<ILiveTableStatus> FindOrCreateLiveTableStatuses(IEnumerable<Guid> tableIds)
        {
            lock (_liveTableRegistration)
            {
                // The list is filled inside the lock, so the returned statuses all come from one
                // consistent pass over the ids.
                var ret = new List<ILiveTableStatus>();
                foreach (var tableId in tableIds)
                {
                    ret.Add(FindOrCreateLiveTableStatus(tableId));
                }
                return ret;
            }
        }

        //Check if live table exists
        public bool CheckLiveTableExists(Guid tableId)
        {
            lock (_liveTableRegistration)
            {
                LiveTableStatus liveTable;
                if (_liveTableRegistration.TryGetValue(tableId, out liveTable))
                {
                    return liveTable.TableExist;
                }
            }
            // Ids never registered, or already removed, count as not existing.
            return false;
        }
    }
}
