using VideoOS.Mobile.Portable.Common;

namespace VideoOS.Mobile.Management
{
    /// <summary>
    /// Types of input event
    /// </summary>
    public enum InputEventTypes
    {
        /// <summary>
        /// Name: External Event
        /// Description: Use this event type in MeltaLio Smart Client as custom event
        /// </summary>
        [Description("External Event")]
        ExternalEvent,

        /// <summary>
        /// Name: InputActivated
        /// Description: The event type can be used to indicate that an external input device has been activated. 
        /// </summary>
        [Description("InputActivated")]
        InputActivated = 0,
        /// <summary>
        /// Name: InputDeactivated
        /// Description: The event type can be used to indicate that an external input device has been deactivated.
        /// </summary>
        [Description("InputDeactivated")]
        InputDeactivated
    }
}
