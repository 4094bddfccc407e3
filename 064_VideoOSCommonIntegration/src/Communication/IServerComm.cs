namespace VideoOS.Common.Integration.Communication
{
    /// <summary>
    /// This interface is implemented in the server and used to have two-way communication between
    /// the server and recorders.
    /// </summary>
    public interface IServerComm
    {
        /// <summary>
        /// Send a Command Request from a Recording Server to the Management Server.
        /// </summary>
        /// <param name="command">Command from the Recording Server</param>
        void SendCommand(Command.CommandBase command);

        /// <summary>
        /// Send a Command Response from the Recording Server to the Management Server.
        /// </summary>
        /// <param name="response">Response from the Recording Server</param>
        void SendResponse(Command.ResponseBase response);

        /// <summary>
        /// Get the latest version of the all the configurations available to the Recording Server.
        /// </summary>
        /// <param name="recorderId">Unique if of a recoder</param>
        /// <param name="configDto">Include configuration in returned set</param>
        /// <param name="secutityDto">Include security information in returned set</param>
        /// <param name="tokensDto">Include valid tokens in returned set</param>
        /// <returns>Data transfer from server to recorder</returns>
        DataTransferObjects GetCompleteConfigurationDto(System.Guid recorderId, bool configDto, bool secutityDto, bool tokensDto);


        /// <summary>
        /// Get the latest configuration version
        /// </summary>
        /// <param name="recorderId">Unique if of a recorder</param>
        /// <returns>ConfigurationVersion</returns>
        ConfigurationVersion GetCurrentConfigurationVersions(System.Guid recorderId);

        /// <summary>
        /// Send recorder specific configuration to the server
        /// </summary>
        /// <param name="recorderId">Unique if of a recorder</param>
        /// <param name="recorderConfiguration">Recorder specific configuration</param>
        /// <returns>ServerResponseStatus</returns>
        ServerResponseStatus SetRecorderSpecificConfiguration(System.Guid recorderId, RecorderSpecificConfiguration recorderConfiguration);


        /// <summary>
        /// Logs a list of log messages. Allows a recorder to log a lot of messages in a batch.
        /// </summary>
        /// <param name="logEntries">Array of log messages</param>
        void Log(LogEntry[] logEntries);
    }
}
