using System;

namespace VideoOS.Event.Server.DB.AlarmDbHandlers
{
    /// <summary>
    /// Analytics event parameters entity
    /// </summary>
    internal class AnalyticsEventParameters
    {
        /// <summary>
        /// Vendor name.
        /// </summary>
        public string VendorName { get; set; }

        /// <summary>
        /// Rule type.
        /// </summary>
        public string RuleType { get; set; }

        /// <summary>
        /// String representation of objects
        /// </summary>
        public string Objects { get; set; }

        /// <summary>
        /// Referenced camera id
        /// </summary>
        public Guid ReferencedCamera { get; set; }
    }
}
