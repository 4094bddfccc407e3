using System.Collections.Generic;

namespace VideoOS.Mobile.Portable.MetaChannel.CommEntries.AccessControl
{
    /// <summary>
    /// AccessControlDoorsSearchResults
    /// </summary>
    public class AccessControlDoorsSearchResults
    {
        /// <summary>
        /// Search result enumerable list of AccessControlDoor objects
        /// </summary>
        public IEnumerable<AccessControlDoor> AccessControlDoors { get; set; }
        /// <summary>
        /// Number of AccessControlSystems used during search
        /// </summary>
        public int AccessControlSystemsCount { get; set; }
    }
}
