using System;

namespace VideoOS.LPR.Plugin.Client.Communication
{
    /// <summary>
    /// EventArgs for asynchronous search for license plate lists result
    /// </summary>
    public class SearchListsResultEventArgs : EventArgs
    {
        /// <summary>
        /// Holds the raw search result as an untyped object, so consumers must cast it.
        /// </summary>
        private object _result;
        private Guid _siteId;

        /// <summary>
        /// Constructor
        /// </summary>
        public SearchListsResultEventArgs(object result, Guid siteId)
        {
            // The site id tells consumers which site this result came from.
            _result = result;
            _siteId = siteId;
        }

        /// <summary>
        /// Result
        /// </summary>
        public object Result
        {
            get { return _result; }
        }

        /// <summary>
        /// SiteId
        /// </summary>
        public Guid SiteId
        {
            get { return _siteId; }
        }
    }
}
