namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.Notify
{
    /// <summary>
    /// Event Arguments used when the event OnOptionChangedReceived in SoundNotify is initialized.
    /// </summary>
    public class OptionChangedReceivedEventArgs
    {
        /// <summary>
        /// This boolean value shows if a new sound notification has been requested in the options dialog or not.
        /// </summary>
        public bool MustNotify { get; }

        /// <summary>
        /// Constructor used for initializing the event.
        /// </summary>
        /// <param name="mustNotify"></param>
        public OptionChangedReceivedEventArgs(bool mustNotify)
        {
            // Holds the notify setting as read when the event was raised.
            MustNotify = mustNotify;
        }
    }
}
