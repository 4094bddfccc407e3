/*
 * Collects alarm-line changes for a fetch session in the four inherited collections: Inserted and
 * Updated are keyed by alarm id, while Deleted and Outside hold ids only. Merge folds a newer
 * batch into this one so that, for any id, the newer batch's category replaces the older one.
 * GetUpdateData drains everything collected so far into a snapshot and then empties the
 * collections, so each change is reported once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.EventServer.Common.Domain.FetchSession;

namespace VideoOS.EventServer.Alarms.Domain.FetchSession
{
    public class AlarmFetchSessionUpdateData : FetchSessionUpdateData<AlarmLine>
    {
        public AlarmFetchSessionUpdateData()
        {

        }

        /// <summary>
        /// Deleted is replaced by a new set, while Inserted and Updated are filled through the
        /// indexer, so a repeated id keeps the last line given; a null argument throws.
        /// </summary>
        public AlarmFetchSessionUpdateData(IEnumerable<Guid> deletedItems, List<AlarmLine> insertedItems, List<AlarmLine> updatedItems)
        {
            Deleted = new HashSet<Guid>(deletedItems);
            foreach (var x in insertedItems)
            {
                Inserted[x.Id] = x;
            }
            foreach (var x in updatedItems)
            {
                Updated[x.Id] = x;
            }
        }

        public void Clear()
        {
            Inserted.Clear();
            Updated.Clear();
            Deleted.Clear();
            Outside.Clear();
        }

        /// <summary>
        /// Takes over the other object's collection references rather than copying them, so later
        /// changes made through either object are seen by both.
        /// </summary>
        public void Replace(FetchSessionUpdateData<AlarmLine> newData)
        {
            Outside = newData.Outside;
            Inserted = newData.Inserted;
            Deleted = newData.Deleted;
            Updated = newData.Updated;
        }

        /// <summary>
        /// The newer batch is applied in the order Outside, Deleted, Inserted, Updated, so an id
        /// present in both its Inserted and Updated ends in Updated only; the Outside and Deleted
        /// steps do not remove from each other, so an id can sit in both sets.
        /// </summary>
        public override void Merge(FetchSessionUpdateData<AlarmLine> newData)
        {
            foreach (Guid id in newData.Outside)
            {
                Outside.Add(id);
                Inserted.Remove(id);
                Updated.Remove(id);
            }
            foreach (Guid id in newData.Deleted)
            {
                Deleted.Add(id);
                Inserted.Remove(id);
                Updated.Remove(id);
            }
            foreach (AlarmLine val in newData.Inserted.Values)
            {
                Inserted[val.Id] = val;
                Outside.Remove(val.Id);
                Deleted.Remove(val.Id);
                Updated.Remove(val.Id);
            }
            foreach (AlarmLine val in newData.Updated.Values)
            {
                Updated[val.Id] = val;
                Outside.Remove(val.Id);
                Deleted.Remove(val.Id);
                Inserted.Remove(val.Id);
            }
        }

        /// <summary>
        /// Returns the current data collected. Also clears the collected data.
        /// </summary>
        public AlarmUpdateData GetUpdateData()
        {
            // Deleted ids come first, followed by Outside ids; for example, 2 deleted and 1
            // outside give a length-3 array with the outside id at index 2, and an id held in both
            // sets appears twice.
            Guid[] deleted = new Guid[Deleted.Count + Outside.Count];
            Deleted.ToArray().CopyTo(deleted, 0);
            Outside.ToArray().CopyTo(deleted, Deleted.Count);
            // Array copies detach the snapshot from the dictionaries, so the Clear that follows
            // does not empty the returned lines.
            AlarmUpdateData data = new AlarmUpdateData(deleted,
                Inserted.Values.ToArray().Clone() as AlarmLine[],
                Updated.Values.ToArray().Clone() as AlarmLine[]);
            Clear();
            return data;
        }
    }
}
