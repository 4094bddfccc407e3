namespace VideoOS.RemoteClient.ServiceChannel
{
    /// <summary>
    /// Watch for changed recordings message
    /// </summary>
    public class WatchRecordingsChanged : Watch
    {
        /// <summary>
        /// Watch for changed recordings message
        /// </summary>
        public WatchRecordingsChanged()
            : base("RecordingsChanged",
            new WatchDataConfigItemChanged("RecordingsChanged")) { }
    }
}
