using System;

namespace VideoOS.LPR.Plugin.Client.LPRWorkspace.ViewModels
{
    using VideoOS.LPR.Plugin.Configuration.DB;

    /// <summary>
    /// Holding data to be passed along through notification events indicating search results have arrived.
    /// </summary>
    public class SearchResultReadyEventArgs : EventArgs
    {
        public SearchResultReadyEventArgs(bool selectFirstEntry)
        {
            SelectFirstEntry = selectFirstEntry;
        }

        /// <summary>
        /// True when the view should select the first result once the results arrive.
        /// </summary>
        public bool SelectFirstEntry { get; set; }
    }
}
