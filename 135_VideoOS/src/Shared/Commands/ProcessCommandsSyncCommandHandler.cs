/*
 * Handles a ProcessCommandsSyncCommand by passing each contained command, one after another in
 * collection order, back through the response sink's synchronous processing. The start and end of
 * each is traced with the outer command's token.
 */
using System;
using System.Diagnostics;
using VideoOS.Shared.CommandHandling;

namespace VideoOS.Shared.Commands
{
    /// <summary>
    /// For internal use only.
    /// </summary>
    public class ProcessCommandsSyncCommandHandler : ICommandHandler
    {
        /// <summary>
        /// For internal use only.
        /// </summary>
        public ProcessCommandsSyncCommandHandler()
        {
        }

        /// <summary>
        /// For internal use only.
        /// </summary>
        public ICommandHandler Clone()
        {
            // The handler keeps no state, so the same instance is shared instead of copied.
            return this;
        }

        /// <summary>
        /// For internal use only.
        /// </summary>
        public void Execute(Command command, IResponseSink responseSink)
        {
            ProcessCommandsSyncCommand processCommandsSyncCommand = command as ProcessCommandsSyncCommand;
            if (processCommandsSyncCommand == null)
            {
                // Any other command type is rejected before any contained command runs.
                throw new ApplicationException("Command/Command handler type mismatch");
            }
            foreach (Command c in processCommandsSyncCommand.Commands)
            {
                Trace.WriteLine("Start processing command in ProcessCommandsSyncCommandHandler. ProcessCommandsSyncCommand.Token=" + processCommandsSyncCommand.Token.ToString() + "; Command=" + c.GetType().ToString());
                // Each contained command is processed here before the next one starts.
                responseSink.ProcessSync(c, true);
                Trace.WriteLine("Done processing command in ProcessCommandsSyncCommandHandler. ProcessCommandsSyncCommand.Token=" + processCommandsSyncCommand.Token.ToString() + "; Command=" + c.GetType().ToString());
            }
        }
    }
}
