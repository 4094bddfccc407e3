namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.Notify
{
    /// <summary>
    /// Sound bytes plus the place they came from, which drives caching.
    /// </summary>
    public class SoundResult
    {
        /// <summary>
        /// bytes in WAV format
        /// </summary>
        public byte[] SoundBytes { get; set; }

        /// <summary>
        /// Defines where result was loaded from
        /// </summary>
        public SoundSource Source { get; set; }
    }
}
