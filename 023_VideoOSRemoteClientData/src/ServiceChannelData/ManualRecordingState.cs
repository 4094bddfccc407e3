namespace VideoOS.RemoteClient.Data.ServiceChannelData
{
    /// <summary>
    /// Enum providing the valid manual recording states
    /// </summary>
    public enum ManualRecordingState
    {
        /// <summary>
        /// Manual recording is inactive
        /// </summary>
        Inactive = 0,

        /// <summary>
        /// Manual recording is active
        /// </summary>
        Active,
    }
}
