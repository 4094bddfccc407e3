/*
 * Keeps a per-session cache of lines keyed by id, limited by a subclass filter and ordering. Each
 * call reports how the cache changed through a FetchSessionUpdateData. Update merges incremental
 * changes: it classifies each incoming item against the filter and the cache, applies the changes
 * newest first, then evicts the lines that rank beyond the size limit. Replace swaps in a whole
 * new line set without filtering or trimming, and reports each cached id missing from that set as
 * deleted. Subclasses supply MatchFilter and OrderItems.
 */
namespace VideoOS.Event.Server.Alarm
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Class contains the cache for an alarm line fetch session
    /// </summary>
    /// <typeparam name="TLine">
    /// An Alarm- or Event line
    /// </typeparam>
    /// <typeparam name="TFilter">
    /// An Alarm- or Event filter
    /// </typeparam>
    public abstract class LineFetchSessionCache<TLine, TFilter>
    {
        #region Fields

        /// <summary>
        /// Used only by CheckUpdate. Replace does not consult the filter.
        /// </summary>
        private readonly TFilter _filter;

        /// <summary>
        /// Holds the session's current view. Replace swaps this field for a new dictionary, so it
        /// is not readonly.
        /// </summary>
        private Dictionary<Guid, FetchCacheData<TLine>> _cache = new Dictionary<Guid, FetchCacheData<TLine>>();

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="LineFetchSessionCache{TLine, TFilter}"/> class.
        /// </summary>
        /// <param name="filter">
        /// The filter.
        /// </param>
        public LineFetchSessionCache(TFilter filter)
        {
            this._filter = filter;
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// The update.
        /// </summary>
        /// <param name="data">
        /// The data.
        /// </param>
        /// <param name="size">
        /// The size.
        /// </param>
        /// <param name="output">
        /// The output.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        public bool Update(ICollection<FetchCacheData<TLine>> data, int size, FetchSessionUpdateData<TLine> output)
        {
            HashSet<Guid> deletedItems = new HashSet<Guid>();
            HashSet<Guid> outsideItems = new HashSet<Guid>();
            Dictionary<Guid, TLine> insertedItems = new Dictionary<Guid, TLine>();
            Dictionary<Guid, TLine> updatedItems = new Dictionary<Guid, TLine>();

            if (data != null)
            {
                // The first pass classifies every item and writes the result to the item's
                // UpdateType, changing the caller's objects.
                foreach (FetchCacheData<TLine> i in data)
                {
                    i.UpdateType = this.CheckUpdate(i);

                    // One item that leaves the cache causes the whole batch to be rejected before
                    // any change is made. The caller's output object is not filled in, because the
                    // assignment below only changes the local parameter.
                    if (i.UpdateType == LineFetchUpdateType.Deleted)
                    {
                        output = null;
                        return false;
                    }
                }

                // Changes are applied newest first by item Time.
                foreach (FetchCacheData<TLine> d in data.OrderByDescending(t => t.Time))
                {
                    switch (d.UpdateType)
                    {
                        case LineFetchUpdateType.Updated:
                            // The indexer replaces the cached entry with the newer item.
                            this._cache[d.Id] = d;
                            updatedItems.Add(d.Id, d.Line);
                            break;
                        case LineFetchUpdateType.Inserted:
                            this._cache.Add(d.Id, d);
                            insertedItems.Add(d.Id, d.Line);
                            break;
                        case LineFetchUpdateType.Deleted:
                            this._cache.Remove(d.Id);
                            deletedItems.Add(d.Id);
                            break;
                    }
                }
            }

            // The whole cache is ranked by the subclass ordering and everything after the first
            // size entries is evicted. Example: with size 50 and 53 cached lines, the 3 ranked
            // last are removed and reported as Outside. A size of zero or less evicts every line.
            IEnumerable<FetchCacheData<TLine>> outsidecache = this.OrderItems(this._cache.Values).Skip(size);
            foreach (FetchCacheData<TLine> o in outsidecache)
            {
                this._cache.Remove(o.Id);
                outsideItems.Add(o.Id);
            }

            // Outside is only set here and by Replace, which always sets it empty.
            output.Outside = outsideItems;
            output.Deleted = deletedItems;
            output.Inserted = insertedItems;
            output.Updated = updatedItems;

            return true;
        }

        /// <summary>
        /// The replace.
        /// </summary>
        /// <param name="data">
        /// The data.
        /// </param>
        /// <param name="output">
        /// The output.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        public bool Replace(System.Collections.ObjectModel.Collection<FetchCacheData<TLine>> data, FetchSessionUpdateData<TLine> output)
        {
            HashSet<Guid> deletedItems = new HashSet<Guid>();
            HashSet<Guid> outsideItems = new HashSet<Guid>();
            Dictionary<Guid, TLine> insertedItems = new Dictionary<Guid, TLine>();
            Dictionary<Guid, TLine> updatedItems = new Dictionary<Guid, TLine>();
            // Becomes the new cache, holding exactly the ids of the incoming data.
            Dictionary<Guid, FetchCacheData<TLine>> temp = new Dictionary<Guid, FetchCacheData<TLine>>();

            if (data != null)
            {
                foreach (FetchCacheData<TLine> i in data)
                {
                    switch (this.CheckReplace(i))
                    {
                        case LineFetchUpdateType.Updated:
                            updatedItems.Add(i.Id, i.Line);
                            temp[i.Id] = i;
                            // Ids that are found are removed from the old cache, so whatever stays
                            // in it at the end is missing from the new data.
                            this._cache.Remove(i.Id);
                            break;
                        case LineFetchUpdateType.Inserted:
                            insertedItems.Add(i.Id, i.Line);
                            temp[i.Id] = i;
                            break;
                        case LineFetchUpdateType.Non:
                            temp[i.Id] = i;
                            this._cache.Remove(i.Id);
                            break;
                    }
                }

                // Example: with a cache of {A@t1, B@t1} and data {A@t2, C}, A is Updated, C is
                // Inserted, B is Deleted, and the new cache is {A, C}. If data is null, the cache
                // stays as it is and every set comes back empty.
                deletedItems = new HashSet<Guid>(this._cache.Keys);
                this._cache = temp;
            }

            output.Outside = outsideItems;
            output.Deleted = deletedItems;
            output.Inserted = insertedItems;
            output.Updated = updatedItems;

            return true;
        }

        #endregion

        #region Methods

        /// <summary>
        /// An item that matches the filter and is not flagged Deleted becomes Inserted if it is not
        /// cached, or Updated if it is strictly newer than the cached copy. An equal or older time
        /// gives Non. An item that fails the filter or is flagged Deleted becomes Deleted if it is
        /// cached, and Non if it is not.
        /// </summary>
        private LineFetchUpdateType CheckUpdate(FetchCacheData<TLine> item)
        {
            if (item.UpdateType != LineFetchUpdateType.Deleted && this.MatchFilter(this._filter, item.Line))
            {
                if (this._cache.ContainsKey(item.Id))
                {
                    // Example: with A cached at 10:00, an incoming A at 10:05 is Updated, while
                    // one at 10:00 or 09:55 falls through to Non.
                    if (this._cache[item.Id].Time < item.Time)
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
                if (this._cache.ContainsKey(item.Id))
                {
                    return LineFetchUpdateType.Deleted;
                }
                else
                {
                    return LineFetchUpdateType.Non;
                }
            }

            return LineFetchUpdateType.Non;
        }

        /// <summary>
        /// Uses the same time rule as CheckUpdate but without the filter or delete check, so it
        /// never returns Deleted.
        /// </summary>
        private LineFetchUpdateType CheckReplace(FetchCacheData<TLine> item)
        {
            if (this._cache.ContainsKey(item.Id))
            {
                if (this._cache[item.Id].Time < item.Time)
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

        #endregion

        #region Abstract Methods

        /// <summary>
        /// The match filter.
        /// </summary>
        /// <param name="filter">
        /// The filter.
        /// </param>
        /// <param name="item">
        /// The item.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        protected abstract bool MatchFilter(TFilter filter, TLine item);

        /// <summary>
        /// The order items.
        /// </summary>
        /// <param name="items">
        /// The items.
        /// </param>
        /// <returns>
        /// The ordered items.
        /// </returns>
        protected abstract System.Linq.IOrderedEnumerable<FetchCacheData<TLine>> OrderItems(System.Collections.Generic.IEnumerable<FetchCacheData<TLine>> items);

        #endregion
    }
}
