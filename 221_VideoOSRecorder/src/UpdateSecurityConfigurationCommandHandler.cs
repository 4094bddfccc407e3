/*
 * Handles a security configuration update command. It passes the command's DTO and token to the
 * recorder with replace set to false, then calls WaitForResponse with a one-minute limit. If the
 * command or state is not the expected type, an ArgumentException is thrown before the recorder is
 * called.
 */
using System;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Communication;

namespace VideoOS.Recorder
{
    internal sealed class UpdateSecurityConfigurationCommandHandler : CommandHandlerBase
    {
        private Recorder _recorder;

        public UpdateSecurityConfigurationCommandHandler(Recorder recorder)
        {
            _recorder = recorder;
        }

        public override void Execute(CommandBase command, object state, IResponseSink responseSink)
        {
            UpdateSecurityConfigurationCommand typedCommand = command as UpdateSecurityConfigurationCommand;
            if (typedCommand == null)
                throw new ArgumentException("Command/Command handler type mismatch", "command");
            ICallContextInfo typedState = state as ICallContextInfo;
            if (typedState == null)
                throw new ArgumentException("Object that implements ICallContextInfo expected.", "state");

            AsyncResponseSink asyncResponseSink = new AsyncResponseSink(new LocalResponseHandler(responseSink));
            _recorder.UpdateConfigurationIfVersionOk(typedCommand.SecurityConfigurationDto, typedCommand.Token, false, responseSink, typedState);
            // One minute is the time limit handed to the base class's WaitForResponse for this
            // command.
            WaitForResponse(asyncResponseSink, responseSink, TimeSpan.FromMinutes(1));
        }
    }
}
