using System;

namespace VideoOS.LPR.Plugin.Client.Communication
{
    /// <summary>
    /// Event args for search result completed
    /// </summary>
    public class SearchResultCompleteEventArgs : EventArgs
    {
        /// <summary>
        /// Identifies which search finished, so listeners can ignore completions for other
        /// searches.
        /// </summary>
        private Guid _searchId;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="searchId"></param>
        public SearchResultCompleteEventArgs(Guid searchId)
        {
            _searchId = searchId;
        }

        /// <summary>
        /// Search Id
        /// </summary>
        public Guid SearchId
        {
            get { return _searchId; }
        }
    }
}
