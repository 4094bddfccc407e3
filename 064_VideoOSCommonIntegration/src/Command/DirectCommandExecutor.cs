/*
 * Runs a command's handler inline on the calling thread. Any exception other than
 * OutOfMemoryException is logged and turned into an ExceptionResponse on the same sink. Close has
 * nothing to wait for.
 */
using System;

namespace VideoOS.Common.Integration.Command
{
    internal class DirectCommandExecutor : ICommandExecutor
    {
        public void Close(TimeSpan timeout)
        {
        }

        public void Process(CommandBase command, object state, ICommandHandler commandHandler, IResponseSink responseSink)
        {
            try
            {
                commandHandler.Execute(command, state, responseSink);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                CommandProcessor.LogUnhandledCommandHandlerException(command, e);
                responseSink.AddResponse(new ExceptionResponse(e));
            }
        }
    }
}
