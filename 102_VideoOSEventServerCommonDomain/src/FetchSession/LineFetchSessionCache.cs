/*
 * Keeps a per-session cache, keyed by id, of lines that match a filter, and turns each incoming
 * batch into a change set of inserted, updated, deleted and outside ids. Subclasses supply the
 * filter test and the ordering that decides which lines stay within the size limit. Update merges
 * a batch into the cache and trims it, while Replace rebuilds the cache from a full snapshot. Both
 * write their results into the caller's FetchSessionUpdateData and use _cache without locking, so
 * calls must not overlap.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.EventServer.Common.Domain.FetchSession
{
    public abstract class LineFetchSessionCache<TLine, TFilter>
    {
        private readonly TFilter _filter;

        protected LineFetchSessionCache(TFilter filter)
        {
            _filter = filter;
        }

        /// <summary>
        /// Maps each id to its latest accepted copy; Replace swaps in a new dictionary, so the
        /// reference itself changes.
        /// </summary>
        private Dictionary<Guid, FetchCacheData<TLine>> _cache = new Dictionary<Guid, FetchCacheData<TLine>>();

        /// <summary>
        /// Returns false as soon as any item classifies as Deleted, leaving the cache and the
        /// output untouched, though items checked up to that point keep their new UpdateType.
        /// Otherwise size caps how many lines stay cached after the batch.
        /// </summary>
        public bool Update(ICollection<FetchCacheData<TLine>> data, int size, FetchSessionUpdateData<TLine> output)
        {
            var deleted = new HashSet<Guid>();
            var outside = new HashSet<Guid>();
            var inserted = new Dictionary<Guid, TLine>();
            var updated = new Dictionary<Guid, TLine>();

            if (data != null)
            {
                foreach (var item in data)
                {
                    // Every item is classified against the cache as it was before this batch, so
                    // two copies of a new id both come out Inserted; the seen set below stops the
                    // second from being applied.
                    item.UpdateType = CheckUpdate(item);
                    if (item.UpdateType == LineFetchUpdateType.Deleted)
                    {
                        return false;
                    }
                }

                // Items are applied newest first. For a duplicate id in one batch, only the newest
                // item is applied.
                var seen = new HashSet<Guid>();
                foreach (var item in data.OrderByDescending(t => t.Time))
                {
                    if (!seen.Add(item.Id))
                    {
                        continue;
                    }

                    switch (item.UpdateType)
                    {
                        case LineFetchUpdateType.Updated:
                            _cache[item.Id] = item;
                            updated.Add(item.Id, item.Line);
                            break;
                        case LineFetchUpdateType.Inserted:
                            // Add cannot collide here: CheckUpdate gives Inserted only for ids
                            // absent from the cache, and the seen set lets each id through once.
                            _cache.Add(item.Id, item);
                            inserted.Add(item.Id, item.Line);
                            break;
                        case LineFetchUpdateType.Deleted:
                            _cache.Remove(item.Id);
                            deleted.Add(item.Id);
                            break;
                        case LineFetchUpdateType.Non:
                            break;
                    }
                }
            }

            // OrderItems sets priority; every line after the first size entries is evicted and
            // reported as Outside. Example: 5 cached lines with size 3 means the last 2 in order
            // leave; size 0 evicts all of them.
            var keep = OrderItems(_cache.Values).Skip(size);

            foreach (var item in keep)
            {
                _cache.Remove(item.Id);
                outside.Add(item.Id);
            }

            // The output's previous collections are replaced, not merged into.
            output.Outside = outside;
            output.Deleted = deleted;
            output.Inserted = inserted;
            output.Updated = updated;

            return true;
        }

        /// <summary>
        /// Treats data as the complete current set, applying neither the filter nor a size limit.
        /// Ids still cached but absent from data are reported Deleted; when data is null the cache
        /// is unchanged and all four output collections are empty.
        /// </summary>
        public bool Replace(System.Collections.ObjectModel.Collection<FetchCacheData<TLine>> data, FetchSessionUpdateData<TLine> output)
        {
            var deleted = new HashSet<Guid>();
            var outside = new HashSet<Guid>();
            var inserted = new Dictionary<Guid, TLine>();
            var updated = new Dictionary<Guid, TLine>();
            var next = new Dictionary<Guid, FetchCacheData<TLine>>();
            if (data != null)
            {
                foreach (var item in data)
                {
                    // Matched ids are taken out of _cache so that whatever remains afterwards is
                    // exactly the set that disappeared. An id repeated in data is gone from _cache
                    // on its later pass and classifies as Inserted, so a second Inserted for the
                    // same id makes Dictionary.Add throw.
                    switch (CheckReplace(item))
                    {
                        case LineFetchUpdateType.Updated:
                            updated.Add(item.Id, item.Line);
                            next[item.Id] = item;
                            _cache.Remove(item.Id);
                            break;
                        case LineFetchUpdateType.Inserted:
                            inserted.Add(item.Id, item.Line);
                            next[item.Id] = item;
                            // Inserted items were never in _cache, so there is nothing to remove.
                            break;
                        case LineFetchUpdateType.Non:
                            next[item.Id] = item;
                            _cache.Remove(item.Id);
                            break;
                    }
                }

                // Example: cache {A,B,C} and data {A,D} gives A as Updated or Non, D as Inserted,
                // and B and C as Deleted.
                deleted = new HashSet<Guid>(_cache.Keys);
                _cache = next;
            }

            output.Outside = outside;
            output.Deleted = deleted;
            output.Inserted = inserted;
            output.Updated = updated;

            return true;
        }

        /// <summary>
        /// Decides whether a line belongs in this session; Update reports a cached line that stops
        /// matching as Deleted.
        /// </summary>
        protected abstract bool MatchFilter(TFilter filter, TLine item);

        /// <summary>
        /// The first size items of this ordering are the ones Update keeps.
        /// </summary>
        protected abstract IOrderedEnumerable<FetchCacheData<TLine>> OrderItems(IEnumerable<FetchCacheData<TLine>> items);

        /// <summary>
        /// Matching and not cached gives Inserted; matching, cached and strictly newer gives
        /// Updated; matching but not newer gives Non; flagged Deleted or not matching while cached
        /// gives Deleted; otherwise Non. Equal timestamps count as not newer.
        /// </summary>
        private LineFetchUpdateType CheckUpdate(FetchCacheData<TLine> item)
        {
            if (item.UpdateType != LineFetchUpdateType.Deleted && MatchFilter(_filter, item.Line))
            {
                if (_cache.TryGetValue(item.Id, out var cached))
                {
                    if (cached.Time < item.Time)
                    {
                        return LineFetchUpdateType.Updated;
                    }
                }
                else
                {
                    return LineFetchUpdateType.Inserted;
                }
            }
            else
            {
                if (_cache.ContainsKey(item.Id))
                {
                    return LineFetchUpdateType.Deleted;
                }

                return LineFetchUpdateType.Non;
            }

            return LineFetchUpdateType.Non;
        }

        /// <summary>
        /// Same rules as CheckUpdate without the filter or the Deleted flag, so it never returns
        /// Deleted.
        /// </summary>
        private LineFetchUpdateType CheckReplace(FetchCacheData<TLine> item)
        {
            if (_cache.TryGetValue(item.Id, out var cached))
            {
                if (cached.Time < item.Time)
                {
                    return LineFetchUpdateType.Updated;
                }
            }
            else
            {
                return LineFetchUpdateType.Inserted;
            }

            return LineFetchUpdateType.Non;
        }
    }
}
