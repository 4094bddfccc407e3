/*
 * Accumulates the changes a client has not yet collected for an event fetch session. Ids to remove
 * are held in two sets, deleted and outside the window, and event lines to insert are keyed by id.
 * Merge folds each newer batch into what is pending so that later news wins per id. GetUpdateData
 * drains everything into one EventUpdateData and empties the sets, so each call returns only what
 * changed since the previous one.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using VideoOS.Event.Server.Alarm;
using VideoOS.Event.Server.WebService.Alarm;

namespace VideoOS.Event.Server.Event
{
    /// <summary>
    ///  Class to handle properly update data for fetch session in event line
    /// </summary>
    public class EventFetchSessionUpdateData : FetchSessionUpdateData<EventLine>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public EventFetchSessionUpdateData()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
        public EventFetchSessionUpdateData(List<Guid> outsideItems, List<Guid> deletedItems, List<EventLine> insertedItems)
        {
            // Duplicate ids in the lists collapse into one entry, and an inserted line replaces an
            // earlier line with the same Id.
            Outside = new HashSet<Guid>(outsideItems);
            Deleted = new HashSet<Guid>(deletedItems);
            foreach (var item in insertedItems)
            {
                Inserted[item.Id] = item;
            }
        }

        /// <summary>
        /// Clear all the fetch session data
        /// </summary>
        public void Clear()
        {
            Inserted.Clear();
            Updated.Clear();
            Deleted.Clear();
            Outside.Clear();
        }

        /// <summary>
        /// Merge the data (cache data against the old one)
        /// </summary>
        /// <param name="newData"></param>
        public override void Merge(FetchSessionUpdateData<EventLine> newData)
        {
            // Removals are applied before inserts, so an id that is both removed and inserted in
            // one batch ends up inserted. A pending insert for an id that is now removed is
            // dropped, and a newer insert cancels a pending removal of the same id.
            foreach (Guid entry in newData.Outside)
            {
                Outside.Add(entry);
                Inserted.Remove(entry);
            }
            foreach (Guid entry in newData.Deleted)
            {
                Deleted.Add(entry);
                Inserted.Remove(entry);
            }
            foreach (var entry in newData.Inserted.Values)
            {
                Inserted[entry.Id] = entry;

                if (Outside.Contains(entry.Id))
                {
                    Outside.Remove(entry.Id);
                }
                if (Deleted.Contains(entry.Id))
                {
                    Deleted.Remove(entry.Id);
                }
            }
        }

        /// <summary>
        /// Gets the update data
        /// </summary>
        /// <returns></returns>
        public EventUpdateData GetUpdateData()
        {
            // Deleted and outside ids go to the client as one removal list, deleted first; for
            // example Deleted {a} and Outside {b, c} give [a, b, c].
            Guid[] deletedEvents = new Guid[Deleted.Count + Outside.Count];
            Deleted.ToArray().CopyTo(deletedEvents, 0);
            Outside.ToArray().CopyTo(deletedEvents, Deleted.Count);
            EventUpdateData updateData = new EventUpdateData(deletedEvents, Inserted.Values.ToArray().Clone() as EventLine[]);
            Clear();
            return updateData;
        }
    }
}
