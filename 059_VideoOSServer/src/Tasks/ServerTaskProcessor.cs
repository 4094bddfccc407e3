/*
 * Forwards task work to the command processor as asynchronous commands run under the server's own
 * call-context identity. Configuration and security diffgrams are wrapped in their transfer
 * objects and sent with a response sink that discards replies. Task commands report to the handler
 * the caller supplies.
 */
using VideoOS.Common.Integration.Tasks;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Security;

namespace VideoOS.Server.Tasks
{
    internal class ServerTaskProcessor : ITaskProcessor
    {
        #region ITaskProcessor Members

        public void UpdateConfiguration(ConfigurationDataSet diffGram)
        {
            var command = new UpdateConfigurationManagerCommand(new ConfigurationManagerDataTransferObject(diffGram));
            CommandProcessor.ProcessAsync(command, Server.Instance.CreateServerServiceCallContextUserInfo(), new NullResponseSink());
        }

        public void UpdateSecurityConfiguration(SecurityDataSet diffGram)
        {
            AnalyzeUpdateSecurityManagerCommand command = new AnalyzeUpdateSecurityManagerCommand(new SecurityManagerDataTransferObject(diffGram), false);
            CommandProcessor.ProcessAsync(command, Server.Instance.CreateServerServiceCallContextUserInfo(), new NullResponseSink());
        }

        public void ProcessTaskCommand(TaskCommandBase command, IResponseHandler responseHandler)
        {
            CommandProcessor.ProcessAsync(command, Server.Instance.CreateServerServiceCallContextUserInfo(), responseHandler);
        }

        #endregion
    }
}
