using System;
using System.Collections.Generic;
using VideoOS.Platform.Proxy.Alarm;

namespace VideoOS.LPR.Plugin.Client.Communication
{
    /// <summary>
    /// Search result
    /// </summary>
    public class SearchResult
    {
        /// <summary>
        /// The array is exposed as an ICollection without copying, so it is read-only in size but
        /// its items can be changed.
        /// </summary>
        private EventLine[] _result;
        private Guid _searchId;
        private Guid _siteId;
        /// <summary>
        /// False unless a caller sets it after construction.
        /// </summary>
        private bool _timeoutError;

        /// <summary>
        /// Constructor
        /// </summary>
        public SearchResult(EventLine[] result, Guid searchId, Guid siteId)
        {
            _result = result;
            _searchId = searchId;
            _siteId = siteId;
        }

        /// <summary>
        /// Result
        /// </summary>
        public ICollection<EventLine> Result
        {
            // Null when constructed with a null array.
            get { return _result; }
        }

        /// <summary>
        /// Search Id
        /// </summary>
        public Guid SearchId
        {
            get { return _searchId; }
        }

        /// <summary>
        /// Site Id
        /// </summary>
        public Guid SiteId
        {
            get { return _siteId; }
        }

        /// <summary>
        /// True if timeout error during search
        /// </summary>
        /// <summary>
        /// Set when the search failed.
        /// </summary>
        public bool Error { get; set; }

        public  bool TimeoutError
        {
            get { return _timeoutError; }
            set { _timeoutError = value; }
        }
    }
}
