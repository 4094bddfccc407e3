namespace VideoOS.Common.Integration.BackupRestore
{
    /// <summary>
    /// Status of the running restore action.
    /// </summary>
    public enum RestoreConfigActionStatus
    {
        /// <summary>
        /// The undefined
        /// </summary>
        Undefined = 0,
        /// <summary>
        /// The preparing for restore
        /// </summary>
        PreparingForRestore = 1,
        /// <summary>
        /// The validating
        /// </summary>
        Validating = 2,
        /// <summary>
        /// The restoring
        /// </summary>
        Restoring = 3,
        /// <summary>
        /// The waiting for zero active actions
        /// </summary>
        WaitingForZeroActiveActions = 4,
        /// <summary>
        /// The cleaning up
        /// </summary>
        CleaningUp = 5,
        /// <summary>
        /// The starting services
        /// </summary>
        StartingServices = 6,
        /// <summary>
        /// The stopping services
        /// </summary>
        StoppingServices = 7,
    }
}
