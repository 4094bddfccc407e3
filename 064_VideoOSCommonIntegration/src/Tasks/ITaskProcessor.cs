using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Security;

namespace VideoOS.Common.Integration.Tasks
{
    /// <summary>
    /// Interface to the underlying task processor.
    /// </summary>
    public interface ITaskProcessor
    {
        /// <summary>
        /// Updates the configuration database on the local server.
        /// </summary>
        /// <param name="diffGram">The difference between the previous configuration and the current configuration.</param>
        void UpdateConfiguration(ConfigurationDataSet diffGram);

        /// <summary>
        /// Updates the security database on the local server.
        /// </summary>
        /// <param name="diffGram">The difference between the previous security configuration and the current configuration.</param>
        void UpdateSecurityConfiguration(SecurityDataSet diffGram);

        /// <summary>
        /// Processes the task command by generating a remote command (forwarded to the management server).
        /// </summary>
        /// <param name="command">The task command.</param>
        /// <param name="responseHandler">The response handler to return the status to.</param>
        void ProcessTaskCommand(TaskCommandBase command, IResponseHandler responseHandler);
    }
}
