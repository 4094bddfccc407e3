/*
 * Handles system configuration updates, including the replace-hardware variant. It checks the
 * command and state types, hands the DTO and token to the recorder with a replace flag, then calls
 * WaitForResponse with a one-minute limit.
 */
using System;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Communication;

namespace VideoOS.Recorder
{
    internal sealed class UpdateSystemConfigurationCommandHandler : CommandHandlerBase
    {
        private Recorder _recorder;

        public UpdateSystemConfigurationCommandHandler(Recorder recorder)
        {
            _recorder = recorder;
        }

        public override void Execute(CommandBase command, object state, IResponseSink responseSink)
        {
            // replace becomes true only when the command is a
            // ReplaceHardwareUpdateSystemConfigurationCommand. That command must also convert to
            // UpdateSystemConfigurationCommand to pass the type check below, or the handler throws
            // ArgumentException.
            bool replace = false;
            ReplaceHardwareUpdateSystemConfigurationCommand replaceCommand = command as ReplaceHardwareUpdateSystemConfigurationCommand;
            if (replaceCommand != null)
                replace = true;

            UpdateSystemConfigurationCommand typedCommand = command as UpdateSystemConfigurationCommand;
            if (typedCommand == null)
                throw new ArgumentException("Command/Command handler type mismatch", "command");
            ICallContextInfo typedState = state as ICallContextInfo;
            if (typedState == null)
                throw new ArgumentException("Object that implements ICallContextInfo expected.", "state");

            AsyncResponseSink asyncResponseSink = new AsyncResponseSink(new LocalResponseHandler(responseSink));
            _recorder.UpdateConfigurationIfVersionOk(typedCommand.SystemConfigurationDto, typedCommand.Token, replace, responseSink, typedState);
            WaitForResponse(asyncResponseSink, responseSink, TimeSpan.FromMinutes(1));
        }
    }
}
