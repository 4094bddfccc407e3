namespace VideoOS.Server.CommandHandler
{
    /// <summary>
    /// Result of a replace hardware operation.
    /// </summary>
    internal enum ReplaceHardwareResult
    {
        /// <summary>
        /// The two error values name which action hit the device limit, delete or disable.
        /// </summary>
        Success,
        Error_TooManyDevices_Delete,
        Error_TooManyDevices_Disable
    }
}
