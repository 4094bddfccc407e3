namespace VideoOS.ServerConfigurator.CertificateRegistration
{
    /// <summary>
    /// Log to file or if a certificate configurator within the installer provide this reference
    /// in the initialize function to be able to log to the custom action log and in action log.txt
    /// </summary>
    public interface ILogger
    {
        /// <summary>
        /// Log with errorString
        /// </summary>
        /// <param name="entry">Entry to log</param>
        void LogDebug(string entry);

        /// <summary>
        /// Log with errorString
        /// </summary>
        /// <param name="entry">Entry to log</param>
        void LogError(string entry);

        /// <summary>
        /// Log with errorString
        /// </summary>
        /// <param name="entry">Entry to log</param>
        void LogInfo(string entry);

        /// <summary>
        /// Log with errorString
        /// </summary>
        /// <param name="entry">Entry to log</param>
        void LogWarning(string entry);
    }
}
