namespace VideoOS.RemoteClient.ServiceChannel.GenericClient
{
    /// <summary>
    /// Message Check State.
    /// </summary>
    public enum MsgChkStateEnum
    {
        /// <summary>
        /// The Message Check process is not in any running state.
        /// </summary>
        Stopped,

        /// <summary>
        /// The Message Check process is running in a normal state.
        /// </summary>
        Running,

        /// <summary>
        /// The Message Check process is running in a running error state.
        /// </summary>
        RunningError
    }
}
