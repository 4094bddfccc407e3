/*
 * Collects changes to a fetch session's event lines until a caller reads them. The constructor
 * seeds the outside, deleted and inserted collections, and Merge folds in later batches.
 * GetUpdateData then drains everything into one EventUpdateData and resets the collections.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.EventServer.Common.Domain.FetchSession;

namespace VideoOS.EventServer.Events.Domain.FetchSession
{
    /// <summary>
    /// Event fetch session update data
    /// </summary>
    public class EventFetchSessionUpdateData : FetchSessionUpdateData<EventLine>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public EventFetchSessionUpdateData()
        { }

        /// <summary>
        /// Constructor
        /// </summary>
        public EventFetchSessionUpdateData(IEnumerable<Guid> outsideItems, IEnumerable<Guid> deletedItems, IEnumerable<EventLine> insertedItems)
        {
            // Copies the inputs into new sets, so duplicate ids collapse to one entry.
            Outside = new HashSet<Guid>(outsideItems);
            Deleted = new HashSet<Guid>(deletedItems);

            foreach (var insertedItem in insertedItems)
            {
                // The indexer keeps the last line for a repeated id, where Add would throw.
                Inserted[insertedItem.Id] = insertedItem;
            }
        }

        /// <summary>
        /// Clear the update data
        /// </summary>
        public void Clear()
        {
            Inserted.Clear();
            Updated.Clear();
            Deleted.Clear();
            Outside.Clear();
        }

        /// <summary>
        /// Merge update data with newData
        /// </summary>
        public override void Merge(FetchSessionUpdateData<EventLine> newData)
        {
            foreach (var outsideId in newData.Outside)
            {
                Outside.Add(outsideId);
                Inserted.Remove(outsideId);
            }

            foreach (var deletedId in newData.Deleted)
            {
                Deleted.Add(deletedId);
                Inserted.Remove(deletedId);
            }

            // Inserted lines are handled after the removals, so an id that is both deleted and
            // inserted in one batch ends up inserted.
            foreach (var insertedLine in newData.Inserted.Values)
            {
                Inserted[insertedLine.Id] = insertedLine;

                if (Outside.Contains(insertedLine.Id))
                    Outside.Remove(insertedLine.Id);

                if (Deleted.Contains(insertedLine.Id))
                    Deleted.Remove(insertedLine.Id);
            }
        }

        /// <summary>
        /// Gets the accumulated event line update data and clears it
        /// </summary>
        public EventUpdateData GetUpdateData()
        {
            // Deleted ids come first, then outside ids. For example, with 2 deleted and 1 outside
            // the array holds 3 ids, with the outside id copied at offset 2. An id in both sets
            // appears twice.
            var idArray = new Guid[Deleted.Count + Outside.Count];
            Deleted.ToArray().CopyTo(idArray, 0);
            Outside.ToArray().CopyTo(idArray, Deleted.Count);

            var returnData = new EventUpdateData(idArray, (EventLine[])Inserted.Values.ToArray().Clone());
            // Clearing happens only after the arrays are built, so the returned data is not
            // emptied with the collections.
            Clear();
            return returnData;
        }
    }
}
