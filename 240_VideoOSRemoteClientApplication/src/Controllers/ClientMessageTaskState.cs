namespace VideoOS.RemoteClient.Application.Controllers
{
    /// <summary>
    /// The lifecycle of a task message. Complete, Canceled and Failed are the end states.
    /// </summary>
    public enum ClientMessageTaskState
    {
        // Task is pending to run
        Pending,
        // Task is running
        Running,
        // Task is complete
        Complete,
        // Task has been canceled
        Canceled,
        // Task has failed
        Failed,

        // Values the plug-in message managers set for plug-in messages: no task, the task finishing
        None,

        Finalizing
    }
}
