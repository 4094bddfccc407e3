using VideoOS.Diagnostics.Logging;

namespace VideoOS.Server.Admin
{
    /// <summary>
    /// Extended interface to <see cref="VideoOS.Diagnostics.Logging.ILog"/>.
    /// </summary>
    public interface IServerAdminLog : ILog
    {
        /// <summary>
        /// Gets or sets a value indicating whether to enable logging.
        /// </summary>
        /// <value><c>true</c> if [enable]; otherwise, <c>false</c>.</value>
        bool Enable { get; set; }

        /// <summary>
        /// Gets the log file path.
        /// </summary>
        /// <value>The file path.</value>
        string FilePath { get; }

        /// <summary>
        /// Writes the debug log.
        /// </summary>
        /// <param name="log">The log.</param>
        void WriteDebugLog(string log);
    }
}
