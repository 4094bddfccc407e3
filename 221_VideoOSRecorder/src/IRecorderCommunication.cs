namespace VideoOS.Recorder
{
    /// <summary>
    /// Methods for accessing communication with the management server.
    /// </summary>
    public interface IRecorderCommunication
    {
        /// <summary>
        /// Get state of communication with management server (routed / not)
        /// </summary>
        AttachState GetAttachState { get; }
    }
}
