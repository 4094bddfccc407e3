namespace VideoOS.Recorder
{
   
    /// <summary>
    /// This class wrap calls made to the communication manager static properties/events.
    /// </summary>
    /// <remarks>Wrapping these calls is of importance during unit testing, 
    /// i.e. replacing the statically accessed class with a mock object.</remarks>
    public class RecorderCommunication : IRecorderCommunication
    {
        /// <summary>
        /// Property showing if the configuration should be trusted.
        /// Do not accept any incoming calls before proper configuration is available.
        /// </summary>
        public AttachState GetAttachState
        {
            // Throws if the recorder instance or its communication manager is not yet set.
            get { return Recorder.Instance.CommunicationManager.GetAttachState; }
        }
    }
}
