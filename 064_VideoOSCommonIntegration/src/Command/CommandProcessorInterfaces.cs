using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;

using VideoOS.Common.Integration.Threading;

namespace VideoOS.Common.Integration.Command
{
    /// <summary>
    /// Interface for sending a command
    /// </summary>
    public interface ICommandSender
    {
        /// <summary>
        /// Send command for processing.  This method might take some time to complete.
        /// </summary>
        /// <param name="command">Command to be processed</param>
        /// <param name="state">Object that is delivered when the response is created</param>
        /// <param name="responseCallback">Callback used when the response is created.  This is normally called from another thread.</param>
        void SendCommand(CommandBase command, object state, ResponseDelegate responseCallback);
        /// <summary>
        /// Discard the response
        /// </summary>
        /// <param name="commandToken">Token </param>
        void DiscardResponse(Guid commandToken);
    }

    /// <summary>
    /// Handler executing commands
    /// </summary>
    public interface ICommandHandler
    {
        /// <summary>
        /// Create a copy of the handler
        /// </summary>
        /// <returns></returns>
        ICommandHandler Clone();

        /// <summary>
        /// Execute given command
        /// </summary>
        /// <param name="command"></param>
        /// <param name="state"></param>
        /// <param name="responseSink"></param>
        void Execute(CommandBase command, object state, IResponseSink responseSink);
    }

    /// <summary>
    /// Command handler that runs on its own thread pool
    /// </summary>
    public interface IAdvancedThreadPoolCommandHandler
    {
        /// <summary>
        /// Thread pool used by the handler
        /// </summary>
        SmartThreadPool ThreadPool { get; }
    }

    /// <summary>
    /// Processor of commands
    /// </summary>
    public interface ICommandProcessor
    {
        /// <summary>
        /// Process command asynchronously
        /// </summary>
        /// <param name="command"></param>
        /// <param name="state"></param>
        void ProcessAsync(CommandBase command, object state);

        /// <summary>
        /// Process command asynchronously and deliver responses to the sink
        /// </summary>
        /// <param name="command"></param>
        /// <param name="state"></param>
        /// <param name="responseSink"></param>
        void ProcessAsync(CommandBase command, object state, IResponseSink responseSink);

        /// <summary>
        /// Process command synchronously
        /// </summary>
        /// <param name="command"></param>
        /// <param name="state"></param>
        void ProcessSync(CommandBase command, object state);

        /// <summary>
        /// Process command synchronously and deliver responses to the sink
        /// </summary>
        /// <param name="command"></param>
        /// <param name="state"></param>
        /// <param name="responseSink"></param>
        void ProcessSync(CommandBase command, object state, IResponseSink responseSink);
    }

    /// <summary>
    /// Executor running commands on a handler
    /// </summary>
    internal interface ICommandExecutor
    {
        /// <summary>
        /// Close the executor
        /// </summary>
        /// <param name="timout"></param>
        void Close(TimeSpan timout);

        /// <summary>
        /// Process given command
        /// </summary>
        /// <param name="command"></param>
        /// <param name="state"></param>
        /// <param name="commandHandler"></param>
        /// <param name="responseSink"></param>
        void Process(CommandBase command, object state, ICommandHandler commandHandler, IResponseSink responseSink);
    }

    /// <summary>
    /// Command that carries the id of its source
    /// </summary>
    public interface ICommandWithSource
    {
        /// <summary>
        /// Source id
        /// </summary>
        Guid SourceId { get; }
    }
}
