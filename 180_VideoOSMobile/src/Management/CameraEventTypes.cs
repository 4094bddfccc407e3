using VideoOS.Mobile.Portable.Common;

namespace VideoOS.Mobile.Management
{
    /// <summary>
    /// The Description text, which contains spaces, is the display name. The member identifier
    /// differs from it, so match on the enum value, not on the text.
    /// </summary>
    public enum CameraEventTypes
    {
        /// <summary>
        /// Name: Motion Detected
        /// Description: Use this event type when motion is detected within a device, e.g. camera
        /// </summary>
        [Description("Motion Detected")]
        MotionDetected,

        /// <summary>
        /// Name: Motion End
        /// Description: Use this event type when no more motion is detected within a device, e.g. camera
        /// </summary>
        [Description("Motion End")]
        MotionEnd
    }
}
