/*
 * Collects the alarm changes waiting for one fetch session between deliveries, in four id-keyed
 * groups: inserted, updated, deleted and outside. Merge folds each new batch in so that the newest
 * change for an id is kept and the older, conflicting entries for that id are dropped.
 * GetUpdateData turns what has collected into one AlarmUpdateData and then empties every group, so
 * each change is handed out once. Replace adopts another batch's groups wholesale instead of
 * merging them.
 */
using System;
using System.Collections.Generic;
using VideoOS.Event.Server.WebService.Alarm;

namespace VideoOS.Event.Server.Alarm
{
    public class AlarmFetchSessionUpdateData : FetchSessionUpdateData<AlarmLine>
    {
        public AlarmFetchSessionUpdateData()
        {
        }

        /// <summary>
        /// Later entries with the same id overwrite earlier ones, and duplicate deleted ids
        /// collapse into the set. Any of the three lists being null makes construction throw.
        /// </summary>
        public AlarmFetchSessionUpdateData(List<Guid> deletedItems, List<AlarmLine> insertedItems, List<AlarmLine> updatedItems)
        {
            this.Deleted = new HashSet<Guid>(deletedItems);
            foreach (var line in insertedItems)
            {
                this.Inserted[line.Id] = line;
            }
            foreach (var line in updatedItems)
            {
                this.Updated[line.Id] = line;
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
        /// Takes the other object's collections themselves, not copies. After this, changes made
        /// through either object, Clear included, show in both.
        /// </summary>
        public void Replace(FetchSessionUpdateData<AlarmLine> newData)
        {
            this.Outside = newData.Outside;
            this.Inserted = newData.Inserted;
            this.Deleted = newData.Deleted;
            this.Updated = newData.Updated;
        }

        /// <summary>
        /// The four loops run in a fixed order, and later loops win for an id. Outside and deleted
        /// entries first evict the id from inserted and updated. Inserted and updated entries then
        /// evict it from the other groups. For example, with Inserted {A} pending, a new Deleted
        /// {A} leaves Deleted {A} and Inserted empty. If a single batch has A in both Inserted and
        /// Updated, only Updated keeps it. An id can still sit in both Outside and Deleted, because
        /// neither of those loops removes the id from the other group.
        /// </summary>
        public override void Merge(FetchSessionUpdateData<AlarmLine> newData)
        {
            //Outside
            foreach (var id in newData.Outside)
            {
                this.Outside.Add(id);
                if (this.Inserted.ContainsKey(id))
                {
                    this.Inserted.Remove(id);
                }
                if (this.Updated.ContainsKey(id))
                {
                    this.Updated.Remove(id);
                }
            }

            //Deleted
            foreach (var id in newData.Deleted)
            {
                this.Deleted.Add(id);
                if (this.Inserted.ContainsKey(id))
                {
                    this.Inserted.Remove(id);
                }
                if (this.Updated.ContainsKey(id))
                {
                    this.Updated.Remove(id);
                }
            }

            //inserted
            foreach (var line in newData.Inserted.Values)
            {
                this.Inserted[line.Id] = line;
                //do not send outside
                if (this.Outside.Contains(line.Id))
                {
                    this.Outside.Remove(line.Id);
                }
                //do not send deleted
                if (this.Deleted.Contains(line.Id))
                {
                    this.Deleted.Remove(line.Id);
                }
                //do not send updated
                if (this.Updated.ContainsKey(line.Id))
                {
                    this.Updated.Remove(line.Id);
                }
            }
            //updated
            foreach (var line in newData.Updated.Values)
            {
                this.Updated[line.Id] = line;

                //do not send outside
                if (this.Outside.Contains(line.Id))
                {
                    this.Outside.Remove(line.Id);
                }
                //do not send deleted
                if (this.Deleted.Contains(line.Id))
                {
                    this.Deleted.Remove(line.Id);
                }
                //do not send inserted
                if (this.Inserted.ContainsKey(line.Id))
                {
                    this.Inserted.Remove(line.Id);
                }
            }
        }

        public AlarmUpdateData GetUpdateData()
        {
            // One id array holds the deleted ids first and the outside ids after them, starting at
            // index Deleted.Count. For example, 2 deleted and 3 outside ids give indexes 0–1 and
            // 2–4.
            Guid[] idDeletedOutside = new Guid[(this.Deleted.Count + this.Outside.Count)];
            System.Linq.Enumerable.ToArray<Guid>(this.Deleted).CopyTo(idDeletedOutside, 0);
            System.Linq.Enumerable.ToArray<Guid>(this.Outside).CopyTo(idDeletedOutside, this.Deleted.Count);
            var data = new AlarmUpdateData(idDeletedOutside, (AlarmLine[])System.Linq.Enumerable.ToArray(this.Inserted.Values).Clone(), (AlarmLine[])System.Linq.Enumerable.ToArray(this.Updated.Values).Clone());
            // The groups are emptied only after the arrays are built, so the returned data stays
            // intact while the session starts collecting again from nothing.
            Clear();
            return data;
        }
    }
}
