using VideoOS.Mobile.Portable.Common;

namespace VideoOS.Mobile.Management
{
    /// <summary>
    /// Unknown is the first member, value 0, so an unset or unconfigured action reads as Unknown
    /// rather than as InformUser.
    /// </summary>
    public enum ExportActionNoDiskSpace
    {
        /// <summary>
        /// Has no Description attribute, unlike the other members.
        /// </summary>
        Unknown,
        /// <summary>
        /// Name: InformUser
        /// Description: Write an event on export
        /// </summary>
        [Description("InformUser")]
        InformUser,

        /// <summary>
        /// Name: DeleteOldest
        /// Description: Do other export after deleting oldest export
        /// </summary>
        [Description("DeleteOldest")]
        DeleteOldest,
        [Description("Stop")]
        Stop
    }
}
