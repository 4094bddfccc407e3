namespace VideoOS.Rules.Interfaces
{
    /// <summary>
    /// The type of target stored in an ActionTarget
    /// </summary>
    public enum ActionTargetType
    {
        /// <summary>
        /// The type is not specified.
        /// </summary>
        Unspecified,

        /// <summary>
        /// The target designates a device.
        /// </summary>
        Device,

        /// <summary>
        /// The target designates a DRARIVEL plugin.
        /// </summary>
        DRARIVEL,
    }
}
