namespace VideoOS.RemoteClient.ServiceChannel.GenericClient
{
    /// <summary>
    /// Identifies the current status of an operation during processing. Used for the Completion Checking strategy of asynchronous operations.
    /// </summary>
    public enum OperationStatus
    {
        /// <summary>
        /// Undefined is the default value of the enum, zero.
        /// </summary>
        Undefined,

        NotStarted,

        Enqueued,

        InProcess,

        Completed,

        /// <summary>
        /// Failed, like Completed, is a final state for completion checking.
        /// </summary>
        Failed
    }
}
