namespace VideoOS.Utilities.Service
{
    /// <summary>
    /// Recover action to be taken if service fails.
    /// </summary>
    public enum RecoverAction
    {
        /// <summary>
        /// Do no action.
        /// </summary>
        None = 0,
        /// <summary>
        /// Restart the service
        /// </summary>
        Restart = 1,
        /// <summary>
        /// Reboot the server
        /// </summary>
        Reboot = 2,
        /// <summary>
        /// Run a command (program)
        /// </summary>
        RunCommand = 3
    }
}
