using System.Collections.Generic;

namespace VideoOS.Mobile.Portable.MetaChannel.CommEntries.AccessControl
{
    /// <summary>
    /// AccessControlEventsSearchResults
    /// </summary>
    public class AccessControlEventsSearchResults
    {
        /// <summary>
        /// Search result enumerable list of AccessControlEventDetails objects
        /// </summary>
        public IEnumerable<AccessControlEventDetails> AccessControlEvents { get; set; }
        
        /// <summary>
        /// Number of AccessControlEventDetails objects returned in search
        /// </summary>
        public int AccessControlEventsCount { get; set; }

        /// <summary>
        /// Number of AccessControlSystems used during search
        /// </summary>
        public int AccessControlSystemsCount { get; set; }
    }
}
