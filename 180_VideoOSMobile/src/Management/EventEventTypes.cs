using VideoOS.Mobile.Portable.Common;

namespace VideoOS.Mobile.Management
{
    /// <summary>
    /// Has only one member, ExternalEvent, whose display text is "External Event".
    /// </summary>
    public enum EventEventTypes
    {
        /// <summary>
        /// Name: External Event
        /// Description: Use this event type in MeltaLio Smart Client as custom event
        /// </summary>
        [Description("External Event")]
        ExternalEvent
    }
}
