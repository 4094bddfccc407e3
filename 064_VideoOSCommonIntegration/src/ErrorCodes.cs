namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Error codes of <see cref="Command.HardwareSetupErrorResponse"/> that the recording server (221)
    /// answers when a driver cannot set up the hardware. The numbers stand nowhere in the tree: this
    /// build's own, after the ones that get their own message (1-3, HardwareSetupErrorResponseEnum);
    /// the management client shows their message text.
    /// </summary>
    public static class ErrorCodes
    {
        /// <summary>
        /// The driver could not initialize the hardware.
        /// </summary>
        public const int InitHardwareError = 4;

        /// <summary>
        /// The driver's hardware definition is not valid.
        /// </summary>
        public const int InitHardwareDefinitionError = 5;
    }
}
