using System;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Integration.Command;

namespace VideoOS.Server.CommandHandler
{
    /// <summary>
    /// Handle a SetRecorderShutdownStateCommand command.
    /// </summary>
    internal sealed class SetRecorderShutdownStateCommandHandler : ICommandHandler
    {
        /// <summary>
        /// Construct a SetRecorderShutdownStateCommandHandler instance.
        /// </summary>
        public SetRecorderShutdownStateCommandHandler()
        { }

        /// <summary>
        /// Execute the command. Will return a SuccessResponse to the client in all cases.
        /// </summary>
        /// <param name="command">The command instance.</param>
        /// <param name="state">None.</param>
        /// <param name="responseSink">A response sink to be filled with a single <see cref="SuccessResponse"/>.</param>
        /// <exception cref="ArgumentException">Command/Command handler type mismatch.</exception>
        /// <exception cref="ArgumentNullException">A response sink was not passed to the Execute() method.</exception>
        public void Execute(CommandBase command, object state, IResponseSink responseSink)
        {
            // The type check comes first, so a mismatched command throws even when the response
            // sink is also null.
            if (command is not SetRecorderShutdownStateCommand cmd)
            {
                throw new ArgumentException("Command/Command handler type mismatch", nameof(command));
            }

            if (responseSink == null)
            {
                throw new ArgumentNullException(nameof(responseSink));
            }

            // The recorder may shut down right after this response goes out, so nothing else is
            // done before replying.
            try
            {
                // Do nothing => always return success.
                // Recorder will probably be shut down immediately after the response is sent.
                responseSink.AddResponse(new SuccessResponse());
            }
            catch (OutOfMemoryException)
            {
                // Out-of-memory is rethrown rather than turned into a FailResponse, since logging
                // and building another response could fail too.
                throw;
            }
            catch (Exception ex)
            {
                // Only the message is logged; if adding the FailResponse also throws, that
                // exception escapes the handler.
                Server.Instance.Logger.LogWarning("Failed to execute SetRecorderShutdownState command. Error: {ExceptionMessage}", ex.Message);
                responseSink.AddResponse(new FailResponse());
            }
        }

        /// <summary>
        /// Get a copy of this ICommandHandler instance.
        /// </summary>
        /// <returns>A copy of this instance.</returns>
        public ICommandHandler Clone()
        {
            // The handler holds no state, so the same instance serves as its own clone.
            return this;
        }
    }
}
