/*
 * Applies security and configuration diffgrams to the recorder engine and hands task commands to
 * CommandProcessor, all through the Recorder.Instance singleton.
 */
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Security;
using VideoOS.Common.Integration.Tasks;

namespace VideoOS.Recorder
{
    internal sealed class RecorderTaskProcessor : ITaskProcessor
    {
        public void UpdateSecurityConfiguration(SecurityDataSet diffGram)
        {
            Recorder.Instance.Engine.Recorder.UpdateSecurityDatasetFromDiffGram(diffGram, false);
        }

        public void UpdateConfiguration(ConfigurationDataSet diffGram)
        {
            // The configuration update needs a response sink; this one is built with a null
            // argument and is not kept after the call.
            var handler = new AsyncResponseSink(null);

            Recorder.Instance.Engine.Recorder.UpdateConfigurationDataSetFromDiffGram(diffGram,
                UpdateConfigurationDataSetOptions.None,
                handler,
                Recorder.Instance.RecorderCallContextInfo);
        }

        /// <summary>
        /// Returns once the command is queued. Results arrive later through the caller's
        /// responseHandler.
        /// </summary>
        public void ProcessTaskCommand(TaskCommandBase command, IResponseHandler responseHandler)
        {
            CommandProcessor.ProcessAsync(command, Recorder.Instance.RecorderCallContextInfo, responseHandler);
        }
    }
}
