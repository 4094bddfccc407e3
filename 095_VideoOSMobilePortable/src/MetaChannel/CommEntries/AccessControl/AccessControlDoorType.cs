using System;

namespace VideoOS.Mobile.Portable.MetaChannel.CommEntries.AccessControl
{
    /// <summary>
    /// AccessControlDoorType
    /// </summary>
    public class AccessControlDoorType
    {
        /// <summary>
        /// AccessControlDoorType Id
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// AccessControlSystem Id
        /// </summary>
        public Guid AccessControlSystemId { get; set; }

        /// <summary>
        /// AccessControlDoorType Name
        /// </summary>
        public string Name { get; set; }
    }
}
