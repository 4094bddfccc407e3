using System;
using System.Collections.Generic;
using VideoOS.Mobile.Portable.Utilities;

namespace VideoOS.Mobile.Portable.MetaChannel.CommEntries.AccessControl
{
    /// <summary>
    /// AccessControlDoorStates
    /// </summary>
    public class AccessControlDoorStates
    {
        /// <summary>
        /// The list of states for AccessControlDoor
        /// </summary>
        public List<string> States { get; set; }
        
        /// <summary>
        /// The time of the state change received
        /// </summary>
        public DateTime ReceivedTime { get; set; }
    }
}
