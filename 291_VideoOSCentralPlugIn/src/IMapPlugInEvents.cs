namespace VideoOS.Central.PlugIn
{
    /// <summary>
    /// Defines the drarivel plugin events handlers that are available
    /// </summary>
    public interface IMapPlugInEvents
    {
        /// <summary>
        /// Lets the plugin log messages in a DRARIVEL log format. This should be
        /// used for all log information within the plugin infrastructure.
        /// </summary>
        /// <param name="logType">The log type of the event.</param>
        /// <param name="source">The source of the event.</param>
        /// <param name="message">A message to be logged.</param>
        void Log(MapPlugInLogType logType, string source, string message);
    }
}
