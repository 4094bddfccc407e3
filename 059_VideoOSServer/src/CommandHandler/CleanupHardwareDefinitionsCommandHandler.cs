using System;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Configuration;

namespace VideoOS.Server.CommandHandler
{
    /// <summary>
    /// Command handler for internal command to cleanup hardwareDefinitions
    /// </summary>
    internal sealed class CleanupHardwareDefinitionsCommandHandler : ICommandHandler
    {        
        public CleanupHardwareDefinitionsCommandHandler()
        {
        }

        /// <summary>
        /// Execute the command on the server.
        /// </summary>
        /// <param name="command">The received <see cref="CommandBase" /> instance. Must be a <see cref="CleanupHardwareDefinitionsCommand" /> instance.</param>
        /// <param name="state">The <see cref="object" /> state of the call.</param>
        /// <param name="responseSink">The <see cref="IResponseSink" /> instance where the response must be delivered.</param>
        public void Execute(CommandBase command, object state, IResponseSink responseSink)
        {
            if (!(command is CleanupHardwareDefinitionsCommand))
            {
                throw new ArgumentException("Command/Command handler type mismatch", "command");
            }

            if (responseSink is null)
            {
                throw new ArgumentNullException(nameof(responseSink));
            }

            // Only definitions that are reported as unused are loaded, so the deletes below cannot
            // remove definitions that are in use.
            var configurationDataSet = Server.Instance.Data.LoadHardwareDefinitionsUnused();
            if (configurationDataSet.HardwareDefinition.Count > 0)
            {
                foreach (var hardwareDefinitionRow in configurationDataSet.HardwareDefinition)
                {
                    // Rows are only marked as Deleted, so iterating the collection while deleting
                    // is allowed. GetChanges then collects exactly those deletions.
                    hardwareDefinitionRow.Delete();
                }
                ConfigurationDataSet changed = configurationDataSet.GetChanges();

                var dataTransferObject = new ConfigurationManagerDataTransferObject(changed);

                var command2 = new UpdateConfigurationManagerCommand(dataTransferObject);
                // Without PersistChanges, the update would not be written to storage.
                command2.PersistChanges = true;
                var callContextUserInfo = Server.Instance.CreateServerServiceCallContextUserInfo();
                // Runs under the server service's own identity rather than the caller's context,
                // and the inner response is discarded. A success response is always sent unless an
                // exception propagates.
                CommandProcessor.ProcessSync(command2, callContextUserInfo, new NullResponseSink());
            }

            responseSink.AddResponse(new SuccessResponse());
        }

        /// <inheritdoc />
        public ICommandHandler Clone()
        {
            return this;
        }
    }
}
