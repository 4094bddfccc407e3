using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Calbevia.AxWrapper.Extensions;

namespace Calbevia.AxWrapper {
    /// <summary>
    /// Encapsulates the class we use internally to Process the Command dispatches.
    /// </summary>
    internal class CommandManager {
        const string CLASS_LOGPREFIX = "[CommandManager] ";

        static readonly Type _AttrType = typeof(CommandProcessorAttribute);
        static readonly Type _HandlerType = typeof(ProcessCommandHandler);

        #region Nested type: ReaperAsyncState
        /// <summary>
        /// Bundles what the reaper thread needs: the task it watches, the command state with the
        /// timeout, and the token source to cancel.
        /// </summary>
        class ReaperAsyncState {
            public Task task;
            public ProcessCommandState cmdState;
            public CancellationTokenSource tokenSource;
        }
        #endregion

        /// <summary>
        /// Entries are removed, and the token source disposed, once the tasks sharing it finish.
        /// Access is synchronised on _cancelTokenSources.
        /// </summary>
        HashSet<Task> _reaperTasks = new HashSet<Task>();
        Dictionary<Task, CancellationTokenSource> _cancelTokenSources =
            new Dictionary<Task, CancellationTokenSource>();

        #region Class constructors and operators
        public CommandManager(Object target) {
            this.Target = target;

            this.BackgroundMap = new Dictionary<string, ProcessCommandHandler>();
            this.ImmediateMap = new Dictionary<string, ProcessCommandHandler>();
        }
        #endregion

        #region Class properties
        /// <summary>
        /// Gets or sets the target object whose methods are the command dispatch targets for this class.
        /// </summary>
        /// <value>The target object.</value>
        public object Target {
            get;
            private set;
        }

        /// <summary>
        /// Gets/Sets the <see cref="Dictionary{TKey, TValue}"/> of <see cref="String"/> commands to <see cref="ProcessCommandHandler"/> handlers
        /// </summary>
        public Dictionary<string, ProcessCommandHandler> BackgroundMap {
            get;
            private set;
        }

        /// <summary>
        /// Gets/Sets the <see cref="Dictionary{TKey, TValue}"/> of <see cref="String"/> commands to <see cref="ProcessCommandHandler"/> handlers
        /// </summary>
        public Dictionary<string, ProcessCommandHandler> ImmediateMap {
            get;
            private set;
        }
        #endregion

        /// <summary>
        /// Handlers signaled for the various processing events
        /// </summary>
        #region Event handlers
        /// <summary>
        /// Fired before the processing of commands starts
        /// </summary>
        public event EventHandler<ProcessCommandState> StartingCommand;
        /// <summary>
        /// Fired after the immediate processing of a command has finished
        /// </summary>
        public event EventHandler<ProcessCommandState> ProcessedImmediate;
        /// <summary>
        /// Fired after the background processing (usually from an asynchronous task) has finished
        /// </summary>
        public event EventHandler<ProcessCommandState> ProcessedBackground;
        #endregion

        #region Methods
        /// <summary>
        /// Finds and stores attribute-bound <see cref="ProcessCommandHandler"/>
        /// methods into our maps for use when command dispatches need processing
        /// </summary>
        public void BuildCommandMaps() {
            object target = this.Target;

            // Inherited attributes are included, so a command attribute on a base or overridden
            // method is also bound.
            var query = FindAttributedMethods(target.GetType(), inherit: true);

            foreach (var tuple in query) {
                var attr = tuple.Item1;
                var method = tuple.Item2;

                if (string.IsNullOrEmpty(attr.Command)) {
                    throw new InvalidOperationException(
                            string.Format(
                                    "Command name in '{0}' attribute cannot be null or empty.",
                                    _AttrType)
                            );
                }

                ProcessCommandHandler handler;
                // Static handlers are bound without a target. Instance handlers are bound to
                // Target. Both must match the ProcessCommandHandler signature or CreateDelegate
                // throws.
                if (method.IsStatic) {
                    var parms = method.GetParameters();
                    handler = (ProcessCommandHandler)
                            Delegate.CreateDelegate(_HandlerType, method);
                }
                else {
                    var parms = method.GetParameters();
                    handler = (ProcessCommandHandler)
                            Delegate.CreateDelegate(_HandlerType, target, method);
                }

                // Dictionary.Add throws on a repeated command name in the same map, so each
                // command may be bound only once per execution mode.
                switch (attr.Execution) {
                    case CommandProcessorExecution.Any:
                        this.BackgroundMap.Add(attr.Command, handler);
                        this.ImmediateMap.Add(attr.Command, handler);
                        break;

                    case CommandProcessorExecution.Immediate:
                        this.ImmediateMap.Add(attr.Command, handler);
                        break;

                    case CommandProcessorExecution.Background:
                        this.BackgroundMap.Add(attr.Command, handler);
                        break;

                    default:
                        throw new NotImplementedException(
                                string.Format(
                                        "CommandProcessorExecution value '{0}' isn't recognized.",
                                        attr.Execution)
                                );
                    // None is the default from the one-argument constructor. Such methods are
                    // found but never bound.
                    case CommandProcessorExecution.None:
                        break;
                }
            }
        }

        /// <summary>
        /// Checks whether the requested command is mapped to a handler method on the target.
        /// </summary>
        /// <param name="command">The requested command name.</param>
        /// <returns><c>true</c> if the command is bound for invocation; <c>false</c> otherwise.</returns>
        public bool IsCommandMapped(string command) {
            // Throws if command is null, because the dictionaries do not accept null keys.
            return (this.ImmediateMap.ContainsKey(command) || this.BackgroundMap.ContainsKey(command));
        }

        #region Command processing methods
        /// <summary>
        /// Processes a command's dispatch
        /// </summary>
        /// <param name="command"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public ProcessCommandState ProcessCommand(string command, object data) {
            var receivedTime = DateTime.Now;
            var properties = new PropertyDictionary();
            properties["command"] = command;
            properties["data"] = data;
            properties["receivedTime"] = receivedTime;

            var state = new ProcessCommandState {
                Command = command,
                Data = data,
                Properties = properties,
                ReceivedTime = receivedTime,
            };

            // Listeners may set Cancel to stop all processing. The state is returned unprocessed.
            this.StartingCommand.FireEvent(this, state);

            if (state.Cancel) {
                return state;
            }

            // Immediate handling runs on the caller's thread first. The background step runs after
            // it only if no immediate handler exists or the handler sets
            // DeferToBackgroundProcessor.
            var handled = this.ProcessImmediateCommand(state);

            // Always process the command in the background by default.
            if (handled && !state.DeferToBackgroundProcessor) {
                return state;
            }

            this.ProcessBackgroundCommandAsync(state);
            return state;
        }

        /// <summary>
        /// Invokes the target method immediately.
        /// </summary>
        /// <param name="state"></param>
        public bool ProcessImmediateCommand(ProcessCommandState state) {
            ProcessCommandHandler handler;
            var command = state.Command;

            if (ImmediateMap.TryGetValue(command, out handler)) {
                try {
                    handler(this, state);
                    return true;
                }
                catch (Exception ex) {
                    state.Exception = ex;
                    Log.WriteLine(CLASS_LOGPREFIX + "ProcessImmediateCommand: Error while processing command [Command={1}]:{0}{2}",
                            Environment.NewLine, command, ex);
                    // The exception is rethrown to the caller, so ProcessCommand does not reach
                    // the background step for this command.
                    throw;
                }
                finally {
                    // Double check on deferring to the background processing.
                    if (!state.DeferToBackgroundProcessor) {
                        SetProcessedCommandProperties(state);
                        this.ProcessedImmediate.FireEvent(this, state);
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Fires off a background Task to light off a worker thread. That worker thread
        /// will run the handler asynchronously.
        /// </summary>
        /// <param name="state"></param>
        /// <returns><see cref="Task"/></returns>
        public Task ProcessBackgroundCommandAsync(ProcessCommandState state) {
            // Returns null when the command has no background handler. This is also the outcome
            // for an unknown command in ProcessCommand.
            if (!this.BackgroundMap.ContainsKey(state.Command)) {
                return null;
            }

            Action<object> handler = this.ProcessBackgroundCommandCore;
            var timeout = state.Timeout;

            var cts = new CancellationTokenSource();
            // The token only stops a task that has not yet started. A handler that is already
            // running keeps going unless it watches the token itself.
            var task = Task.Factory.StartNew(handler, state, cts.Token);
            lock (_cancelTokenSources) {
                _cancelTokenSources[task] = cts;
            }

            if (Log.Verbose) {
                Log.WriteLine("{0}ProcessBackgroundCommandAsync: Started task: " +
                        "[Task={1}, Task.Id={2}]",
                        CLASS_LOGPREFIX, task, task.Id);
            }

            // Only add a task reaper if need be.
            if (timeout != TimeSpan.Zero) {
                this.AddReaper(task, cts, state);
            }
            else {
                task.ContinueWith(t => this.ReleaseTasks(cts, t));
            }

            state.Task = task;
            return task;
        }

        /// <summary>
        /// The main body performed by the background task.
        /// </summary>
        /// <param name="stateObject"></param>
        protected void ProcessBackgroundCommandCore(object stateObject) {
            var state = (ProcessCommandState)stateObject;
            var command = state.Command;

            try {
                var handler = BackgroundMap[command];
                handler(this, state);
                return;
            }
            catch (Exception ex) {
                state.Exception = ex;
                Log.WriteLine(CLASS_LOGPREFIX + "ProcessBackgroundCommandCore: Error while processing command [Command={1}]:{0}{2}",
                        Environment.NewLine, command, ex);
                throw;
            }
            finally {
                // Runs whether the handler succeeded or threw, so listeners always get
                // ProcessedBackground with the timings. Exception is set first on failure.
                SetProcessedCommandProperties(state);
                this.ProcessedBackground.FireEvent(this, state);
            }
        }

        protected void AddReaper(Task task, CancellationTokenSource tokenSource, ProcessCommandState state) {
            var handler = new Action<object>(this.MonitorTaskForCancellation);
            var asyncState = new ReaperAsyncState {
                task = task,
                cmdState = state,
                tokenSource = tokenSource,
            };

            // The reaper uses the same token source as the task it watches. Cancelling on timeout
            // also cancels the reaper if it has not yet started.
            var reaperTask = Task.Factory.StartNew(handler, asyncState, tokenSource.Token);
            lock (_cancelTokenSources) {
                _reaperTasks.Add(reaperTask);
                _cancelTokenSources[reaperTask] = tokenSource;
            }
            Task.Factory.ContinueWhenAll(new[] { task, reaperTask }, ts => this.ReleaseTasks(tokenSource, ts));

            if (Log.Verbose) {
                Log.WriteLine("{0}AddReaper: Created reaper for task: " +
                        "[Timeout={1}, Task={2}, Task.Id={3}, ReaperTask={4}, ReaperTask.Id={5}]",
                        CLASS_LOGPREFIX,
                        state.Timeout, task, task.Id, reaperTask, reaperTask.Id
                        );
            }
        }

        private void ReleaseTasks(CancellationTokenSource tokenSource, params Task[] tasks) {
            lock (_cancelTokenSources) {
                foreach (var t in tasks) {
                    _reaperTasks.Remove(t);
                    _cancelTokenSources.Remove(t);
                }
            }
            tokenSource.Dispose();
        }

        void MonitorTaskForCancellation(object stateObject) {
            var asyncState = (ReaperAsyncState)stateObject;
            var start = DateTime.Now;

            do {
                // Statuses from RanToCompletion upward are the final ones: completed, cancelled or
                // faulted. Once reached, no cancellation is needed.
                if (asyncState.task.Status >= TaskStatus.RanToCompletion) return;

                // Polls every 100 ms, so a timeout is noticed up to about 100 ms late. For
                // example, a 1 s timeout cancels after 1.0 to 1.1 s.
                Thread.Sleep(100);
                var cur = DateTime.Now;
                if ((cur - start) >= asyncState.cmdState.Timeout) {
                    break;
                }
            }
            while (true);

            Log.WriteLine("{0}MonitorTaskForCancellation: Cancelling task due to timeout... [Task.Id={1}]",
                    CLASS_LOGPREFIX, asyncState.task.Id);
            // Cancel is requested only after a timeout. Because the token is only checked at
            // start, a running handler may not stop.
            asyncState.tokenSource.Cancel(throwOnFirstException: true);
        }

        /// <summary>
        /// Common routine used to make the returned state snapshot as up to date
        /// and useful as possible
        /// </summary>
        /// <param name="state"></param>
        public void SetProcessedCommandProperties(ProcessCommandState state) {
            var props = state.Properties;

            var resultTime = DateTime.Now;
            state.ResultTime = resultTime;
            props["resultTime"] = resultTime;

            // Elapsed time runs from receipt to this call, covering queueing and handler time. For
            // example, received at 10:00:00.000 and done at 10:00:00.250 gives 00:00:00.2500000.
            var elapsed = resultTime - state.ReceivedTime;
            props["elapsed"] = elapsed;

            // A handler may set its own OutputMessage, and it is kept. The default message is only
            // added when none is present.
            if (!props.ContainsKey("OutputMessage")) {
                props["OutputMessage"] = string.Format(
                        "Command processing completed in {0}.", elapsed);
            }
        }

        /// <summary>
        /// Enumerates attributed methods on a class type, optionally retrieving those inherited 
        /// from the base class.
        /// </summary>
        /// <param name="classType"></param>
        /// <param name="inherit"></param>
        /// <returns></returns>
        public static IEnumerable<Tuple<CommandProcessorAttribute, MethodInfo>> FindAttributedMethods(
                Type classType, bool inherit) {
            Type attrType = _AttrType;
            var methods = classType.GetMethods(
                    BindingFlags.Public | BindingFlags.NonPublic
                    | BindingFlags.Instance | BindingFlags.Static
                    );

            foreach (var method in methods) {
                var attrs = Attribute.GetCustomAttributes(
                        method,
                        attrType,
                        inherit);

                // Filters the result to the exact attribute type, though GetCustomAttributes
                // already returned only that type and its subclasses.
                var procAttrs = attrs.OfType<CommandProcessorAttribute>();

                foreach (var procAttr in procAttrs) {
                    // A method with several attributes gives one pair per attribute. AllowMultiple
                    // lets one handler serve several commands.
                    yield return Tuple.Create(procAttr, method);
                }
            }

            yield break;
        }
        #endregion
        #endregion // Methods
    }
}
