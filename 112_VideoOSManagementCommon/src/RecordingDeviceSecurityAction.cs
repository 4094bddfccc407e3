namespace VideoOS.Management.Common
{
    /// <summary>
    /// Contains constants for the Security Action values for <see cref="RecordingDeviceConfiguration"/>.
    /// </summary>
    public static class RecordingDeviceSecurityAction
    {
        /// <summary>
        /// Only the recording actions are listed here; generic read and edit live with the concrete
        /// device types.
        /// </summary>
        public const string DeleteRecordings = "DELETE_RECORDINGS";
        public const string StartManualRecording = "START_MANUAL_RECORDING";
        public const string StopManualRecording = "STOP_MANUAL_RECORDING";
    }
}
