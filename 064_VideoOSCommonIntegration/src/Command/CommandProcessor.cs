/*
 * Keeps a process-wide table from command type to a handler and an executor kind, and routes each
 * command through it. ProcessAsync looks up the command's exact runtime type under a lock and
 * picks an executor from a fixed table built in the static constructor. It then gives that
 * executor a clone of the handler plus a response sink. ProcessSync is ProcessAsync forced onto
 * the Direct executor. Delegate and handler overloads wrap the callback in a DefaultResponseSink,
 * which stamps the command's token. Register must come before a type is processed.
 */
using System;
using VideoOS.Diagnostics.Logging;
using System.Linq;
using System.Collections;
using System.Threading.Tasks;

namespace VideoOS.Common.Integration.Command
{
    /// <summary>
    /// Sink that discards every response. Commands started through it are routed back through
    /// CommandProcessor with the shared NullResponseSink, so their responses are discarded too.
    /// </summary>
    public class NullResponseSink : IResponseSink
    {
        public void AddResponse(ResponseBase response)
        {
        }

        public void ProcessSync(CommandBase command, object state)
        {
            CommandProcessor.ProcessSync(command, state, CommandProcessor.NullResponseSink);
        }

        public void ProcessAsync(CommandBase command, object state)
        {
            CommandProcessor.ProcessAsync(command, state, CommandProcessor.NullResponseSink);
        }
    }

    /// <summary>
    /// Instance wrapper over the static CommandProcessor for code that takes an ICommandProcessor;
    /// one shared instance is exposed through Instance.
    /// </summary>
    public class CommandProcessorProxy : ICommandProcessor
    {
        private static readonly CommandProcessorProxy _instance = new CommandProcessorProxy();

        public static CommandProcessorProxy Instance
        {
            get { return _instance; }
        }

        public void ProcessAsync(CommandBase command, object state)
        {
            // Each call without a sink gets a fresh NullResponseSink, so the command runs but
            // every response it produces is thrown away.
            CommandProcessor.ProcessAsync(command, state, new NullResponseSink());
        }

        public void ProcessAsync(CommandBase command, object state, IResponseSink responseSink)
        {
            CommandProcessor.ProcessAsync(command, state, responseSink);
        }

        public void ProcessSync(CommandBase command, object state)
        {
            CommandProcessor.ProcessSync(command, state, new NullResponseSink());
        }

        public void ProcessSync(CommandBase command, object state, IResponseSink responseSink)
        {
            CommandProcessor.ProcessSync(command, state, responseSink);
        }
    }

    public class CommandProcessor
    {
        /// <summary>
        /// Registration record holding the handler to clone for each call and the executor kind
        /// used when the caller names none.
        /// </summary>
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

        #region Members - Private

        /// <summary>
        /// Keyed by ExecutorType and filled only in the static constructor, so its entries stay
        /// fixed for the life of the process.
        /// </summary>
        private static Hashtable _commandExecutors;
        /// <summary>
        /// Keyed by command Type and shared with Register, so every read and write of it happens
        /// under _tablesLock.
        /// </summary>
        private static Hashtable _commandEntries;
        private static object _tablesLock;

        private static VideoOS.Diagnostics.Logging.ILog _logger;

        private static NullResponseSink _nullResponseSink;

        #endregion

        static CommandProcessor()
        {
            _commandExecutors = new Hashtable();
            _commandEntries = new Hashtable();
            _tablesLock = new Object();
            _logger = null;
            _nullResponseSink = new NullResponseSink();

            // Each key gets its own executor object, so Queued, Dedicated1 and Dedicated2 are
            // three separate queues. Commands within one queue run one at a time, but they may
            // overlap with commands sent to another queue. Normal and Asynchroneous likewise get
            // instances separate from AdvancedThreadPool and ThreadPool.
            _commandExecutors.Clear();
            _commandExecutors.Add(ExecutorType.Direct, new DirectCommandExecutor());
            _commandExecutors.Add(ExecutorType.ThreadPool, new ThreadPoolCommandExecutor());
            _commandExecutors.Add(ExecutorType.AdvancedThreadPool, new AdvancedThreadPoolCommandExecutor());
            _commandExecutors.Add(ExecutorType.Queued, new QueuedCommandExecutor());
            _commandExecutors.Add(ExecutorType.Thread, new ThreadCommandExecutor());
            _commandExecutors.Add(ExecutorType.ProduceConsumerPattern, new ProducerConsumerCommandExecutor());
            _commandExecutors.Add(ExecutorType.Normal, new AdvancedThreadPoolCommandExecutor());
            _commandExecutors.Add(ExecutorType.Asynchroneous, new ThreadPoolCommandExecutor());
            _commandExecutors.Add(ExecutorType.Dedicated1, new QueuedCommandExecutor());
            _commandExecutors.Add(ExecutorType.Dedicated2, new QueuedCommandExecutor());
            
        }

        #region Methods - Public Interface

        /// <summary>
        /// Closes and shuts down the command processor
        /// </summary>
        public static void Close()
        {
            // Every executor gets the same 60-second limit. The method returns only after every
            // executor's Close has returned, and Parallel.ForEach may let those waits run side by
            // side rather than one after another.
            var commandExecutors = _commandExecutors.Values.Cast<ICommandExecutor>();

            // Call Close for all commandExecutors in parallel
            Parallel.ForEach(commandExecutors, commandExecutor => commandExecutor.Close(TimeSpan.FromSeconds(60)) );
        }

        public static NullResponseSink NullResponseSink
        {
            get { return _nullResponseSink; }
        }

        public static ILog Logger
        {
            set { _logger = value; }
        }

        /// <summary>
        /// Logs only when a Logger has been set; without one the exception is dropped. Reporting
        /// the failure to the response sink stays with the caller.
        /// </summary>
        public static void LogUnhandledCommandHandlerException(CommandBase command, Exception ex)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            try
            {
                if(!(_logger is null))
                {
                    _logger.LogWarning("CommandHandler unhandled exception, token={0}, type={1}, exception={2}", new object[] { command.Token, command.GetType(), ex });
                }
            }
            catch (OutOfMemoryException)
            {
                // do not catch OOM for logging errors!
                throw;
            }
            catch (Exception)
            {
                // ignore exception from logging
            }
        }

        /// <summary>
        /// Only the first registration for a type takes effect. A later call for the same type
        /// returns without change or error, even with a different handler or executor kind. Keys
        /// are exact types, so registering a base command type does not cover its subclasses.
        /// </summary>
        public static void Register(Type commandType, ICommandHandler commandHandler, ExecutorType commandExecutorType)
        {
            lock(_tablesLock)
            {
                if (_commandEntries.Contains(commandType) == true)
                {
                    // let's ignore that we are trying to register the same type again
                    return;
                }
                
                CommandEntry commandEntry = new CommandEntry(commandHandler, commandExecutorType);

                _commandEntries.Add(commandType, commandEntry);
            }
        }

        public static void ProcessAsync(CommandBase command, object state, ResponseDelegate responseCallback)
        {
            ProcessAsync(command, state, new DefaultResponseSink(command, responseCallback));
        }

        public static void ProcessAsync(CommandBase command, object state, IResponseHandler responseHandler)
        {
            ProcessAsync(command, state, new DefaultResponseSink(command, responseHandler.HandleResponse));
        }

        public static void ProcessAsync(CommandBase command, object state, IResponseSink responseSink)
        {
            if(command == null)
            {
                throw new ArgumentNullException("command");
            }
            if(responseSink == null)
            {
                throw new ArgumentNullException("responseSink");
            }

            CommandEntry commandEntry = null;
            ICommandExecutor commandExecutor = null;

            lock(_tablesLock)
            {
                // Lookup by GetType() matches only the exact registered type. An unregistered type
                // gets ErrorResponse(-1, "Command not registered") on the caller's thread while
                // the lock is held, and nothing is executed.
                commandEntry = _commandEntries[command.GetType()] as CommandEntry;
                if (commandEntry == null)
                {
                    responseSink.AddResponse(new ErrorResponse(-1, "Command not registered"));
                    return;
                }

                commandExecutor = _commandExecutors[commandEntry.CommandExecutorType] as ICommandExecutor;
            }

            // The executor gets whatever Clone returns instead of the registered handler object.
            // It runs outside the lock, so a long handler does not block other lookups or
            // registrations.
            commandExecutor.Process(command, state, commandEntry.CommandHandler.Clone(), responseSink);
        }

        public static void ProcessAsync(CommandBase command, object state, ResponseDelegate responseCallback, ExecutorType executorType)
        {
            ProcessAsync(command, state, new DefaultResponseSink(command, responseCallback), executorType);
        }

        public static void ProcessAsync(CommandBase command, object state, IResponseHandler responseHandler, ExecutorType executorType)
        {
            ProcessAsync(command, state, new DefaultResponseSink(command, responseHandler.HandleResponse), executorType);
        }

        public static void ProcessAsync(CommandBase command, object state, IResponseSink responseSink, ExecutorType executorType)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }
            if (responseSink == null)
            {
                throw new ArgumentNullException("responseSink");
            }

            CommandEntry commandEntry = null;
            ICommandExecutor commandExecutor = null;

            lock (_tablesLock)
            {
                commandEntry = _commandEntries[command.GetType()] as CommandEntry;
                if (commandEntry == null)
                {
                    responseSink.AddResponse(new ErrorResponse(-1, "Command not registered"));
                    return;
                }

                // The caller's executorType replaces the one given at registration. The
                // registration still has to exist, because it supplies the handler.
                commandExecutor = _commandExecutors[executorType] as ICommandExecutor;
            }

            commandExecutor.Process(command, state, commandEntry.CommandHandler.Clone(), responseSink);
        }

        /// <summary>
        /// All sync overloads call the explicit-executor ProcessAsync with ExecutorType.Direct, so
        /// the handler's Execute runs on the calling thread before this returns.
        /// </summary>
        public static void ProcessSync(CommandBase command, object state, ResponseDelegate responseCallback)
        {
            ProcessAsync(command, state, responseCallback, ExecutorType.Direct);
        }

        public static void ProcessSync(CommandBase command, object state, IResponseHandler responseHandler)
        {
            ProcessAsync(command, state, responseHandler, ExecutorType.Direct);
        }

        public static void ProcessSync(CommandBase command, object state, IResponseSink responseSink)
        {
            ProcessAsync(command, state, responseSink, ExecutorType.Direct);
        }

        #endregion
    }

    /// <summary>
    /// Adapts a ResponseDelegate to IResponseSink for one command; the delegate and
    /// IResponseHandler overloads of CommandProcessor use it.
    /// </summary>
    internal class DefaultResponseSink : IResponseSink
    {
        private class LocalResponseHandler : IResponseHandler
        {
            private DefaultResponseSink _responseSink;

            public LocalResponseHandler(DefaultResponseSink responseSink)
            {
                _responseSink = responseSink;
            }

            public void HandleResponse(CommandBase command, ResponseBase response)
            {
                _responseSink.AddResponse(response);
            }
        }

        private CommandBase _command;
        private ResponseDelegate _responseCallback;

        public DefaultResponseSink(CommandBase command, ResponseDelegate responseCallback)
        {
            _command = command;
            _responseCallback = responseCallback;
        }
 
        public void AddResponse(ResponseBase response)
        {
            if (response == null)
            {
                throw new ArgumentNullException("response");
            }

            // The token is overwritten every time, unlike ChainResponseSink, which only fills an
            // empty one. As a result the callback always sees this sink's command token.
            response.Token = _command.Token;

            // With a null callback the response is dropped after being stamped.
            if (_responseCallback != null)
            {
                _responseCallback(_command, response);
            }
        }

        /// <summary>
        /// Nested commands report back into this sink through LocalResponseHandler. Example: a
        /// nested command with token B gets its own DefaultResponseSink, which stamps B.
        /// LocalResponseHandler then calls this AddResponse, which restamps outer token A and
        /// invokes the callback with the outer command.
        /// </summary>
        public void ProcessSync(CommandBase command, object state)
        {
            CommandProcessor.ProcessSync(command, state, new LocalResponseHandler(this));
        }

        public void ProcessAsync(CommandBase command, object state)
        {
            CommandProcessor.ProcessAsync(command, state, new LocalResponseHandler(this));
        }
    }
}
