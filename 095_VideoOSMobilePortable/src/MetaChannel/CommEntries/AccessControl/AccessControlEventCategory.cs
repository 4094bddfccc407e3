using System;

namespace VideoOS.Mobile.Portable.MetaChannel.CommEntries.AccessControl
{
    /// <summary>
    /// AccessControlEventCategory
    /// </summary>
    public class AccessControlEventCategory
    {
        /// <summary>
        /// The Guid of AccessControlEventCategory
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// The visible name of AccessControlEventCategory
        /// </summary>
        public string Name { get; set; }
    }
}
