namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.SingleAlarm.Server
{
#pragma warning disable CA1815 // Data passed back from a service component can be either values or references
    /// <summary>
    /// This is a value type, so a handler must return or write back a changed copy. Both flags
    /// default to false.
    /// </summary>
    public struct ExceptionResponse
    {
        /// <summary>
        /// Set by a handler to indicate that it has handled the exception.
        /// </summary>
        public bool Handled;

        /// <summary>
        /// Set by a handler to indicate that the call should be retried.
        /// </summary>
        public bool WaitAndRetry;
    }
#pragma warning restore CA1815 // Data passed back from a service component can be either values or references
}
