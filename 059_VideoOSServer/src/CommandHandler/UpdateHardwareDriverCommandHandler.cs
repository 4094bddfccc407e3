/*
 * Takes the configuration data set carried by a hardware driver update command, keeps only its
 * pending row changes, and hands them with the caller's context to the running server's
 * UpdateSystemConfiguration. Every call that gets past the argument checks ends with exactly one
 * response on the sink. That response is success, or the exception that stopped the update.
 */
using System;
using System.Data;

using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Configuration;

namespace VideoOS.Server.CommandHandler
{
    /// <summary>
    /// A recording server reports the configuration changes that a hardware's driver update
    /// requires: they pass the server's licence check and are written, as any system
    /// configuration update. A failure is answered with its exception.
    /// </summary>
    internal sealed class UpdateHardwareDriverCommandHandler : ICommandHandler
    {
        private readonly IServerEnvironment _serverEnvironment;

        public UpdateHardwareDriverCommandHandler(IServerEnvironment serverEnvironment)
        {
            _serverEnvironment = serverEnvironment ?? throw new ArgumentNullException(nameof(serverEnvironment));
        }

        public ICommandHandler Clone()
        {
            return this;
        }

        public void Execute(CommandBase command, object state, IResponseSink responseSink)
        {
            // A null command fails the cast as well, so it also ends in ArgumentException.
            UpdateHardwareDriverCommand cmd = command as UpdateHardwareDriverCommand;
            if (cmd == null)
            {
                throw new ArgumentException("Command/Command handler type mismatch", "command");
            }

            ICallContextInfo callContextInfo = state as ICallContextInfo;
            if (callContextInfo == null)
            {
                throw new ArgumentException("Object that implements ICallContextInfo expected.", "state");
            }

            if (responseSink == null)
            {
                throw new ArgumentNullException("responseSink");
            }

            try
            {
                // A null DTO, a null data set or a data set with no added, deleted or modified
                // rows all give null here, so nothing is written and success is still answered.
                var changes = (ConfigurationDataSet)cmd.SystemConfigurationDto?.DataSet?.GetChanges(DataRowState.Added | DataRowState.Deleted | DataRowState.Modified);
                if (changes != null)
                {
                    Server.Instance.UpdateSystemConfiguration(changes, callContextInfo);
                }
            }
            catch (OutOfMemoryException)
            {
                // Out of memory propagates to the caller instead of becoming a response; every
                // other exception is sent back as an ExceptionResponse.
                throw;
            }
            catch (Exception ex)
            {
                responseSink.AddResponse(new ExceptionResponse(ex));
                // Returning here skips the success response, so a failed update never answers
                // twice.
                return;
            }

            responseSink.AddResponse(new SuccessResponse());
        }
    }
}
