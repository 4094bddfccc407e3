namespace VideoOS.Common.Integration.Communication
{
    /// <summary>
    /// This interface is implemented in the recorder and use used to have two-way communication between
    /// the server and recorders.
    /// </summary>
    public interface IRecorderComm
    {
        /// <summary>
        /// Attach a recorder to the management server
        /// </summary>
        /// <param name="completeConfigurationDto">Data transfer collection containing configuration, security and tokens</param>
        RecorderSpecificConfiguration AttachRecorder(DataTransferObjects completeConfigurationDto);

        /// <summary>
        /// Send a Command Request from the Management Server to a or many Recording Servers.
        /// </summary>
        /// <param name="command">Command from the Management Server</param>
        void SendCommand(Command.CommandBase command);

        /// <summary>
        /// Send a Command Response from the Management Server to a Recording Server.
        /// </summary>
        /// <param name="response">Response from the Management Server</param>
        void SendResponse(Command.ResponseBase response);
    }
}
