namespace VideoOS.Management.Common
{
    /// <summary>
    /// Contains constants for the Security Action values for <see cref="RecordingDeviceConfiguration"/>.
    /// </summary>
    public static class RemoteStorageDeviceSecurityAction
    {
        /// <summary>
        /// Holds the single action that grants reading recordings kept on remote storage.
        /// </summary>
        public const string ReadRemoteRecordings = "READ_REMOTE_RECORDINGS";
    }
}
