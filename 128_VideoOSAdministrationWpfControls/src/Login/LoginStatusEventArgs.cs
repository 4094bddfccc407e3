namespace VideoOS.Administration.WpfControls.Login
{
    /// <summary>
    /// A status event that reports a message and its type.
    /// </summary>
    public class StatusEventArgs : System.EventArgs
    {
        /// <summary>
        /// ConnectionModel copies both values into its Message and StatusMessageType on every
        /// status event, nulls included.
        /// </summary>
        public StatusMessageType StatusMessageType { get; set; }
        public string Message { get; set; }
    }

    /// <summary>
    /// LoginStatusEventArgs with a Progress setting.
    /// </summary>
    public class LoginStatusEventArgs : StatusEventArgs
    {
        /// <summary>
        /// Nullable Progress [0..maxProgress]
        /// </summary>
        public double? Progress { get; set; }
    }
}
