using VideoOS.Common.Integration.Command;

namespace VideoOS.Recorder
{
    /// <summary>
    /// The callback interface used by the message manager
    /// </summary>
    internal interface IMessageManagerCallback
    {
        /// <summary>
        /// Called when no response arrives before the timeout.
        /// </summary>
        void HandleTimeout(CommandBase command);

        /// <summary>
        /// Called for each response that arrives.
        /// </summary>
        void HandleResponse(CommandBase command, ResponseBase response);

        /// <summary>
        /// Returns true when this response is the last one expected for the command.
        /// </summary>
        bool IsLastExpectedResponse(CommandBase command, ResponseBase response);
    }
}
