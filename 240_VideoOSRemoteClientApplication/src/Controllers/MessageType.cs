namespace VideoOS.RemoteClient.Application.Controllers
{
    /// <summary>
    /// Controls how a client message is shown to the user.
    /// </summary>
    public enum MessageType
    {
        /// <summary>
        /// A plain message with no special styling.
        /// </summary>
        None,
        Warning,
        Error,
        Task,
        
        /// <summary>
        /// Message used when confirmation is required from the user.
        /// </summary>
        Confirmation,

        // Values the plug-in message managers set for plug-in messages
        Info,

        ConnnectionProblem
    }
}
