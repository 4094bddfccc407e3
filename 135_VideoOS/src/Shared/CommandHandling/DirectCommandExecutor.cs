/*
 * Runs each command synchronously on the caller's thread, so Process returns only after the
 * handler finishes. A handler exception is logged and sent to the response sink as an
 * ExceptionResponse instead of reaching the caller.
 */
using System;

namespace VideoOS.Shared.CommandHandling
{
    internal class DirectCommandExecutor : ICommandExecutor
	{
        public DirectCommandExecutor()
		{
		}

        #region ICommandExecutor Members

        public void Close()
        {
        }

        public void Process(VideoOS.Shared.CommandHandling.Command command, VideoOS.Shared.CommandHandling.ICommandHandler commandHandler, VideoOS.Shared.CommandHandling.IResponseSink responseSink)
		{
            try
            {
                commandHandler.Execute(command, responseSink);
            }
            catch (Exception ex)
            {
                // The failure is logged before the response is added, so the log entry exists even
                // if the sink itself throws.
                CommandProcessor.LogUnhandledCommandHandlerException(command, ex);

                Response response = new ExceptionResponse(ex);
                responseSink.AddResponse(response, true);
            }
		}

        #endregion
    }
}
