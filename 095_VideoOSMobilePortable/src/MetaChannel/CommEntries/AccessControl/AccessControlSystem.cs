using System;

namespace VideoOS.Mobile.Portable.MetaChannel.CommEntries.AccessControl
{
    /// <summary>
    /// AccessControlSystem
    /// </summary>
    public class AccessControlSystem
    {
        /// <summary>
        /// The Guid of AccessControlSystem
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// The name of AccessControlSystem
        /// </summary>
        public string Name { get; set; }
    }
}
