/*
 * Routes commands to handlers through static tables shared by all callers. Register maps a
 * command's exact runtime type to a handler and an executor kind; each ProcessAsync call looks
 * that entry up, clones the handler and passes command, clone and response sink to one of four
 * executors created once in the static constructor. The callback and handler overloads wrap their
 * argument in a DefaultResponseSink. The overloads taking an executorType use that executor
 * instead of the registered one, and ProcessSync always picks Direct. _commandEntries is read and
 * written only under _tablesLock.
 */
using System;
using System.Collections;
using VideoOS.Diagnostics.Logging;

namespace VideoOS.Shared.CommandHandling
{
    public class CommandProcessor
    {
        public enum ExecutorType
        { 
            Direct,
            ThreadPool,
            Queued,
            Thread
        }

        private class CommandEntry
        {
            public ICommandHandler CommandHandler;
            public ExecutorType CommandExecutorType;

            public CommandEntry(ICommandHandler commandHandler, ExecutorType commandExecutorType)
            {
                this.CommandHandler = commandHandler;
                this.CommandExecutorType = commandExecutorType;
            }
        }

        static private Hashtable _commandExecutors;
        static private Hashtable _commandEntries;
        static private object _tablesLock;
        static private ILog _logger;

        static CommandProcessor()
        {
            _commandExecutors = new Hashtable();
            _commandEntries = new Hashtable();
            _tablesLock = new object();
            _logger = null;
            _commandExecutors.Clear();
            _commandExecutors.Add(ExecutorType.Direct, new DirectCommandExecutor());
            _commandExecutors.Add(ExecutorType.ThreadPool, new ThreadPoolCommandExecutor());
            _commandExecutors.Add(ExecutorType.Queued, new QueuedCommandExecutor());
            _commandExecutors.Add(ExecutorType.Thread, new ThreadCommandExecutor());
        }

        /// <summary>
        /// Closes each executor; registrations and both tables are left in place.
        /// </summary>
        static public void Close()
        {
            foreach (ICommandExecutor commandExecutor in _commandExecutors.Values)
            {
                commandExecutor.Close();
            }
        }

        static public ILog Logger
        {
            set
            {
                _logger = value;
            }
        }

        /// <summary>
        /// Does nothing while no logger has been set, and swallows any exception thrown while
        /// logging, so reporting a handler failure cannot itself throw.
        /// </summary>
        static public void LogUnhandledCommandHandlerException(Command command, Exception ex)
        {
            try
            {
                if(_logger != null)
                {
                    _logger.LogWarning("CommandHandler unhandled exception, token={0}, type={1}, exception={2}",
                        command.Token, command.GetType(), ex);
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// The first registration for a type wins: a later Register for the same type returns
        /// without replacing the handler or the executor kind.
        /// </summary>
        static public void Register(Type commandType, ICommandHandler commandHandler, ExecutorType commandExecutorType)
        {
            CommandEntry commandEntry;

            lock (_tablesLock)
            {
                if (_commandEntries.Contains(commandType))
                {
                    return;
                }
                commandEntry = new CommandEntry(commandHandler, commandExecutorType);
                _commandEntries.Add(commandType, commandEntry);
            }
        }

        static public void ProcessAsync(Command command, ResponseDelegate responseCallback)
        {
            ProcessAsync(command, new DefaultResponseSink(command, responseCallback));
        }

        static public void ProcessAsync(Command command, IResponseHandler responseHandler)
        {
            ProcessAsync(command, new DefaultResponseSink(command, new ResponseDelegate(responseHandler.HandleResponse)));
        }

        static public void ProcessAsync(Command command, IResponseSink responseSink)
        {
            CommandEntry commandEntry = null;
            ICommandExecutor commandExecutor = null;

            lock (_tablesLock)
            {
                // Lookup uses the exact runtime type, so a subclass of a registered command type
                // is not found unless it is registered itself.
                commandEntry = _commandEntries[command.GetType()] as CommandEntry;
                if (commandEntry == null)
                {
                    // An unregistered command gets an ErrorResponse through the sink, passed with
                    // mapResponse true, and no executor runs.
                    responseSink.AddResponse(new ErrorResponse("Command not registered"), true);
                    return;
                }

                commandExecutor = (ICommandExecutor)_commandExecutors[commandEntry.CommandExecutorType];
            }

            // Runs outside the lock, so registrations and lookups on other threads are not held up
            // while the executor works; each call gets its own clone of the registered handler.
            commandExecutor.Process(command, commandEntry.CommandHandler.Clone(), responseSink);
        }

        static public void ProcessAsync(Command command, ResponseDelegate responseCallback, ExecutorType executorType)
        {
            ProcessAsync(command, new DefaultResponseSink(command, responseCallback), executorType);
        }

        static public void ProcessAsync(Command command, IResponseHandler responseHandler, ExecutorType executorType)
        {
            ProcessAsync(command, new DefaultResponseSink(command, new ResponseDelegate(responseHandler.HandleResponse)), executorType);
        }

        static public void ProcessAsync(Command command, IResponseSink responseSink, ExecutorType executorType)
        {
            ICommandExecutor commandExecutor = null;
            CommandEntry commandEntry = null;

            lock (_tablesLock)
            {
                commandEntry = _commandEntries[command.GetType()] as CommandEntry;
                if (commandEntry == null)
                {
                    responseSink.AddResponse(new ErrorResponse("Command not registered"), true);
                    return;
                }

                // The caller's executorType replaces the executor kind stored at registration; the
                // registration only has to exist.
                commandExecutor = (ICommandExecutor)_commandExecutors[executorType];
            }

            commandExecutor.Process(command, commandEntry.CommandHandler.Clone(), responseSink);
        }

        /// <summary>
        /// The sync overloads send the command through the Direct executor whatever kind was
        /// registered.
        /// </summary>
        static public void ProcessSync(Command command, ResponseDelegate responseCallback)
        {
            ProcessAsync(command, responseCallback, ExecutorType.Direct);
        }

        static public void ProcessSync(Command command, IResponseHandler responseHandler)
        {
            ProcessAsync(command, responseHandler, ExecutorType.Direct);
        }

        static public void ProcessSync(Command command, IResponseSink responseSink)
        {
            ProcessAsync(command, responseSink, ExecutorType.Direct);
        }
    }
}
