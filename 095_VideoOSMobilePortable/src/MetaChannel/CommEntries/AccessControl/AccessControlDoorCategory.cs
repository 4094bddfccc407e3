using System;

namespace VideoOS.Mobile.Portable.MetaChannel.CommEntries.AccessControl
{
    /// <summary>
    /// AccessControlDoorCategory
    /// </summary>
    public class AccessControlDoorCategory
    {
        /// <summary>
        /// The Guid of AccessControlDoorCategory
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// The visible name of AccessControlDoorCategory
        /// </summary>
        public string Name { get; set; }
    }
}
