/*
 * Event data carrying the event lines found by one search, tagged with the search and site ids so
 * a handler can match them to its request. TimeoutError is the only value that can be changed
 * after construction.
 */
using System;
using System.Collections.Generic;
using VideoOS.Platform.Proxy.Alarm;

namespace VideoOS.LPR.Plugin.Client.Communication
{
    public class SearchResultEventArgs : EventArgs
    {
        private EventLine[] _result;
        private Guid _searchId;
        private Guid _siteId;
        private bool _timeoutError;

        public SearchResultEventArgs(EventLine[] result, Guid searchId, Guid siteId)
        {
            _result = result;
            _searchId = searchId;
            _siteId = siteId;
        }

        /// <summary>
        /// Returns the stored array itself, not a copy, through ICollection; because it is an
        /// array, Add and Remove throw NotSupportedException, and a null array gives a null Result.
        /// </summary>
        public ICollection<EventLine> Result
        {
            get
            {
                return _result;
            }
        }

        public Guid SearchId
        {
            get
            {
                return _searchId;
            }
        }

        public Guid SiteId
        {
            get
            {
                return _siteId;
            }
        }

        public bool TimeoutError
        {
            get
            {
                return _timeoutError;
            }
            set
            {
                _timeoutError = value;
            }
        }
    }
}
