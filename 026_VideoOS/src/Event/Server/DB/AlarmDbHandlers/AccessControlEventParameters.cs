using System;

namespace VideoOS.Event.Server.DB.AlarmDbHandlers
{
    /// <summary>
    /// Access control event parameters entity
    /// </summary>
    internal class AccessControlEventParameters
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

        /// <summary>
        /// The access control system name
        /// </summary>
        public string AccessControlSystemName { get; set; }

        /// <summary>
        /// The access control system id
        /// </summary>
        public Guid AccessControlSystemId { get; set; }

        /// <summary>
        /// The access control event type id
        /// </summary>
        public Guid AccessControlEventTypeId { get; set; }

        /// <summary>
        /// The access control card holder id
        /// </summary>
        public string AccessControlCardHolderId { get; set; }
    }
}
