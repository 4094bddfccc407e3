using System;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Overrides;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Command handler base class
    /// Used for adding extra handling for all commands given to the recorder - for instance timing the execution
    /// </summary>
    internal abstract class CommandHandlerBase : ICommandHandler, IRecorderCommandHandler
    {
        /// <summary>
        /// Implements the ICommandHandler.Clone method.
        /// </summary>
        /// <returns>Returns clone of instance.</returns>
        public ICommandHandler Clone()
        {
            // Handlers derived from this are treated as stateless, so the same instance serves
            // every call.
            return this;
        }

        /// <summary>
        /// Base method for executing the attached commands - after optimized parameter reading from the command channel
        /// </summary>
        /// <param name="command">Command with argument</param>
        /// <param name="state">This argument is currently set to null. To get a hold of the CallContextInfo then you should
        ///     cast it to CallContextInfo which will have the correct context.</param>
        /// <param name="responseSink">Response sink for sending a response back to the command client.
        ///     A response for local messages should always be added. In this case, the command response channel is consumed by the local command client.
        /// </param>
        public abstract void Execute(CommandBase command, object state, IResponseSink responseSink);

        /// <summary>
        /// Base method for executing the attached commands - with optimized parameter reading from the command channel
        /// </summary>
        /// <param name="command">Command with argument</param>
        /// <param name="state">This argument is currently set to null. To get a hold of the CallContextInfo then you should
        /// cast it to RecorderCallContextInfo which will have the correct context.</param>
        /// <param name="head">Message header.</param>
        /// <param name="arg">An array of arguments.</param>
        /// <param name="responseSink">Response sink for sending a response back to the command client.
        /// A response for local messages should always be added. In this case, the command response channel is consumed by the local command client.
        /// </param>
        public virtual void CommandChannelExecute(CommandBase command, object state, COMMANDHEAD head, object[] arg, IResponseSink responseSink)
        {
            // The fast argument path is not handled here, so any non-null arg throws. Subclasses
            // that support it must override this method.
            if (arg != null)
            {
                throw new NotSupportedException("arg is not supported");
            }

            // Fall back to the Execute method by default.
            Execute(command, state, responseSink);
        }
    }
}
