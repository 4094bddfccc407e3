using System;

namespace VideoOS.Mobile.Portable.MetaChannel.CommEntries.AccessControl
{
    /// <summary>
    /// AccessControlEventType
    /// </summary>
    public class AccessControlEventType
    {
        /// <summary>
        /// AccessControlEventType Id
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// AccessControlSystem Id
        /// </summary>
        public Guid AccessControlSystemId { get; set; }

        /// <summary>
        /// AccessControlEventType Name
        /// </summary>
        public string Name { get; set; }
    }
}
