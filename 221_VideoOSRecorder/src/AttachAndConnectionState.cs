namespace VideoOS.Recorder
{
    /// <summary>
    /// Communication state object class.
    /// The attach state and connection state for the communication object.
    /// </summary>
    internal sealed class AttachAndConnectionState
    {
        /// <summary>
        /// Holds the attach state and connection state of a communication object together, as a
        /// pair.
        /// </summary>
        public AttachState AttachState { get; set; }

        public ServerConnectionState ConnectionState { get; set; }

        public AttachAndConnectionState(AttachState attachState, ServerConnectionState connectionState)
        {
            AttachState = attachState;
            ConnectionState = connectionState;
        }
    }
}
