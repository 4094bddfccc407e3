namespace VideoOS.Common.Integration.Command
{
    /// <summary>
    /// Base class for task responses.
    /// </summary>
    public class TaskResponseBase : ResponseBase
    {
        /// <summary>
        /// Specifies whether execution is asynchronous.
        /// </summary>
        public bool Async { get; set; }

        /// <summary>
        /// Constructs any type of response. Default the execution is considered to be synchronous excused in the
        /// context of command plug-in
        /// Plug-ins implementing background tasks should set this flag to true.
        /// </summary>
        public TaskResponseBase()
        {
            // Synchronous by default; plug-ins that run background tasks must set Async to true.
            Async = false;
        }
    }
}
