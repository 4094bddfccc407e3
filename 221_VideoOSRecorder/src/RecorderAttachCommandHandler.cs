/*
 * Handles an attach command by calling the recorder's AttachRecorder and answering with
 * SuccessResponse or FailResponse according to its boolean result.
 */
using System;
using VideoOS.Common.Integration.Command;

namespace VideoOS.Recorder
{
    internal sealed class RecorderAttachCommandHandler : CommandHandlerBase
    {
        private VideoOS.Recorder.Recorder _recorder;

        public RecorderAttachCommandHandler(VideoOS.Recorder.Recorder recorder)
        {
            _recorder = recorder;
        }

        public override void Execute(CommandBase command, object state, IResponseSink responseSink)
        {
            RecorderAttachCommand cmd = command as RecorderAttachCommand;
            if (cmd == null)
                throw new ArgumentException("Command/Command handler type mismatch", "command");

            if (responseSink == null)
                throw new ArgumentNullException("responseSink");

            // A failed attach is reported as a FailResponse rather than an exception, so callers
            // must check the response type.
            if (_recorder.AttachRecorder())
                responseSink.AddResponse(new SuccessResponse());
            else
                responseSink.AddResponse(new FailResponse());
        }
    }
}
