namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Defines an interface for tracing event information.
    /// </summary>
    public interface IEventTrace
    {
        /// <summary>
        /// Traces the specified message.
        /// </summary>
        /// <param name="message">The message to trace.</param>
        void Trace(string message);

        /// <summary>
        /// Traces the specified format and arguments as a trace message.
        /// </summary>
        /// <param name="format">A composite format string.</param>
        /// <param name="args">An array of objects to format.</param>
        void Trace(string format, params object[] args);
    }
}
