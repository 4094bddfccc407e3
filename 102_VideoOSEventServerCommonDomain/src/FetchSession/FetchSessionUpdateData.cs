/*
 * Carries one batch of changes for a fetch session: ids that fell outside the kept window, ids
 * deleted, and lines inserted or updated keyed by id. LineFetchSessionCache replaces all four
 * collections on the output object it is handed.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.EventServer.Common.Domain.FetchSession
{
    public class FetchSessionUpdateData<T>
    {
        public HashSet<Guid> Outside { get; set; } = new HashSet<Guid>();

        public HashSet<Guid> Deleted { get; set; } = new HashSet<Guid>();

        public Dictionary<Guid, T> Inserted { get; set; } = new Dictionary<Guid, T>();

        public Dictionary<Guid, T> Updated { get; set; } = new Dictionary<Guid, T>();

        public FetchSessionUpdateData()
        {
        }

        /// <summary>
        /// Stores the given collections as they are, so a null argument leaves the matching
        /// property null.
        /// </summary>
        public FetchSessionUpdateData(HashSet<Guid> outsideItems, HashSet<Guid> deletedItems, Dictionary<Guid, T> insertedItems, Dictionary<Guid, T> updatedItems)
        {
            Outside = outsideItems;
            Deleted = deletedItems;
            Inserted = insertedItems;
            Updated = updatedItems;
        }

        public virtual void Merge(FetchSessionUpdateData<T> newData)
        {
        }
    }
}
