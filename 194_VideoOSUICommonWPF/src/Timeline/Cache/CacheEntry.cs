using System;
using C5;
using VideoOS.UI.Common.WPF.Timeline.InterfaceData;

namespace VideoOS.UI.Common.WPF.Timeline.Cache
{
    internal class CacheEntry : SourceQueryResult
    {
        #region Properties

        /// <summary>
        ///     Gets or sets the fetch time.
        /// </summary>
        /// <value>
        ///     (FetchTime) Time when cache entry was placed in cache.
        /// </value>
        internal DateTime FetchTime { get; set; }

        /// <summary>
        /// Gets or sets the time when cache entry was defined as Out of Use.
        /// </summary>
        /// <value>
        /// The out of use time.
        /// </value>
        internal DateTime OutOfUseTime { get; set; }
        #endregion

        #region Constructors

        /// <summary>
        ///     Constructor.
        /// </summary>
        public CacheEntry()
        {
            // MaxValue means the entry is still in use; code that times out unused entries would
            // compare against this.
            OutOfUseTime = DateTime.MaxValue;
        }

        /// <summary>
        ///     Constructor.
        /// </summary>
        /// <param name="queryResult">query validation status</param>
        public CacheEntry(SourceQueryResult queryResult)
            : base(queryResult)
        {
            // A fresh entry built from a result is in use and was fetched now, in UTC.
            OutOfUseTime = DateTime.MaxValue;

            FetchTime = DateTime.UtcNow;
        }

        /// <summary>
        ///     Constructor.
        /// </summary>
        /// <param name="query">query validation status</param>
        public CacheEntry(SourceQuery query)
            : base(query)
        {
            // A query-only entry has no fetch yet, so MaxValue marks it as never fetched;
            // the entry is still in use, so OutOfUseTime is MaxValue as well.
            OutOfUseTime = DateTime.MaxValue;
            FetchTime = DateTime.MaxValue;
        }

        #endregion
    }
}
