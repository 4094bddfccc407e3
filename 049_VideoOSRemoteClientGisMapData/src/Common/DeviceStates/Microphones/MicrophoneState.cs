namespace VideoOS.RemoteClient.GisMapData.Common.DeviceStates.Microphones
{
    /// <summary>
    /// Specifies the state of a microphone.
    /// </summary>
    public enum MicrophoneState
    {
        /// <summary>
        /// The microphone has been muted.
        /// </summary>
        Muted = 0,

        /// <summary>
        /// The microphone has not been muted. Audio is being transferred
        /// </summary>
        Unmuted = 1
    }
}
