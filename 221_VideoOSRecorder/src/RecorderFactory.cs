#region Using Directives

using VideoOS.Common.Integration;

#endregion
namespace VideoOS.Recorder
{
    /// <summary>
    /// Factory generating instances of various framework classes needed by the recording server.
    /// </summary>
    public static class RecorderFactory
    {
        /// <summary>
        /// Creates the main recording server instance class object.
        /// </summary>
        /// <returns>IRecorder instance</returns>
        public static IRecorder Create()
        {
            // A new Recorder is created on every call; the accessors elsewhere read it through
            // Recorder.Instance.
            return new Recorder();
        }

        /// <summary>
        /// Create an Event Log Writer object.
        /// </summary>
        /// <returns>IEventLogWriter instance</returns>
        public static IEventLogWriter CreateEventLogWriter()
        {
            // The writer holds no state, so each call returns an independent object that writes to
            // the same event source.
            return new EventLogWriter();
        }
    }
}
