namespace VideoOS.Management.Server
{
    /// <summary>
    /// Interface to integration service.
    /// </summary>
    public interface IIntegrationService
    {
        /// <summary>
        /// Forwards a call to TryNotifyServerAsync to the Server.
        /// </summary>
        void TryNotifyServerAsync();
        
        /// <summary>
        /// Forwards a call to TryNotifyRecordingServerAsync to the Server.
        /// </summary>
        /// <param name="recordingServerId">The id of the recording server to send the message to.</param>
        void TryNotifyRecordingServerAsync(string recordingServerId);
        
        /// <summary>
        /// Forwards a call to TryNotifyRecordingServerAsync to the Server.
        /// </summary>
        /// <param name="recordingServerId">The id of the recording server to send the message to.</param>
        void TryNotifyRecordingServerAsync(System.Guid recordingServerId);

    }
}
