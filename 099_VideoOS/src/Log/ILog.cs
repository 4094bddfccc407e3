namespace VideoOS.Log
{
    /// <summary>
    /// Contract for installer logging; callers pick severity by method, so implementations decide
    /// filtering and destination for each of the four levels.
    /// </summary>
    public interface ILog
    {

        /// <summary>
        /// Logging - used any type of log message, also for localization info not relevant at higher log levels.
        /// </summary>
        /// <param name="entry"> Also, typically used for logging things that have zero-information values (Information about DMI zeros is an example), 
        ///                      but it can still be very relevant to the system to be able to see what happens here </param>
        void LogDebug(string entry);

        /// <summary>
        /// Reports failures; pairs with Severity.Error.
        /// </summary>
        void LogError(string entry);

        void LogInfo(string entry);

        void LogWarning(string entry);
    }
}
