namespace VideoOS.Common.Integration.Rule
{
    /// <summary>
    /// Enumeration of action target types.
    /// </summary>
    public enum ActionTargetType
    {
        /// <summary>
        /// Unspecified.
        /// </summary>
        Unspecified = 0,

        /// <summary>
        /// The action target is a device.
        /// </summary>
        Device = 0x00000001,

        /// <summary>
        /// The action target is a Management Server.
        /// </summary>
        DRARIVEL = 0x00000002,
        DeviceGroup = 0x00000004,

        /// <summary>
        /// The action takes no targets from the rule.
        /// </summary>
        None = Unspecified
    }
}
