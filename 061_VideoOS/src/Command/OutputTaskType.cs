namespace VideoOS.Command
{
    /// <summary>
    /// Specifies the types of messages that the command action can accept
    /// </summary>
    public enum OutputTaskType
    {
        /// <summary>
        /// Trigger the output pin for a defined time-span
        /// </summary>
        Trigger = 0,

        /// <summary>
        /// Activate the output pin until a Deactivate command is received
        /// </summary>
        Activate,

        /// <summary>
        /// Deactivate a previously activated output pin
        /// </summary>
        Deactivate
    }
}
