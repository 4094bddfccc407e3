/*
 * Holds one site's LPR event search outcome: the event lines, the search and site ids, and a fault
 * flag.
 */
using System;
using System.Collections.Generic;
using VideoOS.Platform.Proxy.Alarm;

namespace VideoOS.LPR.Common.Communication
{
    public class SearchResult
    {
        private readonly EventLine[] _result;
        private readonly Guid _searchId;
        private readonly Guid _siteId;
        /// <summary>
        /// The constructor does not set this, so it stays false until the setter is used.
        /// </summary>
        private bool _isFaulted;

        public SearchResult(EventLine[] result, Guid searchId, Guid siteId)
        {
            _result = result;
            _searchId = searchId;
            _siteId = siteId;
        }

        /// <summary>
        /// The array is exposed as a collection but stays fixed-size, so Add or Remove throw
        /// NotSupportedException; a null array gives a null collection.
        /// </summary>
        public ICollection<EventLine> Result
        {
            get { return _result; }
        }

        public Guid SearchId
        {
            get { return _searchId; }
        }

        public Guid SiteId
        {
            get { return _siteId; }
        }

        public bool IsFaulted
        {
            get { return _isFaulted; }
            set { _isFaulted = value; }
        }
    }
}
