namespace VideoOS.Utilities.Diagnostics.Logging
{
    /// <summary>
    /// Sets up the interface for Loggning plugin. Can be used e.g by WinForms.
    /// </summary>
    public interface ILogger
    {
        /// <summary>
        /// Logs the given message.
        /// </summary>
        /// <param name="isError"><c>true</c> if the message is an error; otherwise <c>false</c>.</param>
        /// <param name="text">The message text.</param>
        void Log(bool isError, string text);
    }
}
