namespace VideoOS.Common.Integration.Command
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Command executor with custom queue handling.
    /// </summary>
    /// <remarks>
    /// <para>Commands assigned to one source are handled in sequential order.</para>
    /// <para>Commands assigned to two different sources are isolated and executed in separate queues.</para>
    /// <para>Commands not assigned to any source (default) are executed in a separate queue.</para>
    /// </remarks>
    internal class QueuedPerSourceCommandExecutor : ICommandExecutor
    {
        /// <summary>
        /// Created lazily by GetDefaultExecutor. It stays null until a command without a source
        /// arrives, so Close checks for null.
        /// </summary>
        private QueuedCommandExecutor _defaultExecutor;

        /// <summary>
        /// Entries are added and never removed, so one executor per source seen lives until Close.
        /// All access goes under lock(this).
        /// </summary>
        private Dictionary<Guid, QueuedCommandExecutor> _sourceExecutors = new Dictionary<Guid, QueuedCommandExecutor>();

        /// <summary>
        /// Close all executors for all sources.
        /// </summary>
        /// <remarks>
        /// <para>All signaling is done before actual closing. This is done to have a better response.</para>
        /// </remarks>
        public void Close()
        {
            lock (this) // not possible to change source executor while doing closing
            {
                if (_defaultExecutor != null)
                {
                    // Every executor is signaled before any is closed. This lets all queues wind
                    // down in parallel instead of each Close waiting in turn.
                    _defaultExecutor.SignalClose();
                }
                foreach (QueuedCommandExecutor executor in _sourceExecutors.Values)
                {
                    executor.SignalClose();
                }

                if (_defaultExecutor != null)
                {
                    _defaultExecutor.Close();
                }
                foreach (QueuedCommandExecutor executor in _sourceExecutors.Values)
                {
                    executor.Close();
                }
            }
        }

        /// <summary>
        /// Command scheduling and execution.
        /// </summary>
        /// <param name="command">Command.</param>
        /// <param name="state">User defined state.</param>
        /// <param name="commandHandler">Command handler.</param>
        /// <param name="responseSink">Response receiver.</param>
        /// <remarks>
        /// <para>Can schedule the command and return immediately or execute it inside of this method.</para>
        /// If scheduled the <code>responseSink</code> will be called later.
        /// <para>If the command execution encounters a problem, then command handler returns a response message of PROBLEM type.</para>
        /// <para>If the command cannot be scheduled - some technical problem, the <code>responseSink</code> will be called to notify on this, with response message of CANCELED type.</para>
        /// </remarks>
        public void Process(CommandBase command, object state, ICommandHandler commandHandler, IResponseSink responseSink)
        {
            // The lock makes executor creation atomic, so two threads cannot create two queues for
            // one source and break the ordering. It also keeps Process from racing Close.
            lock (this)
            {
                if (command is ICommandWithSource)
                {
                    // Commands are routed by SourceId, so commands for the same source queue in
                    // arrival order while different sources run independently.
                    ICommandWithSource commandWithSource = command as ICommandWithSource;

                    Guid sourceId = commandWithSource.SourceId;
                    QueuedCommandExecutor queue = GetExecutorForSource(sourceId);

                    queue.Process(command, state, commandHandler, responseSink);
                }
                else
                {
                    QueuedCommandExecutor queue = GetDefaultExecutor();

                    queue.Process(command, state, commandHandler, responseSink);
                }
            }
        }

        private QueuedCommandExecutor GetDefaultExecutor()
        {
            if (_defaultExecutor == null)
            {
                _defaultExecutor = new QueuedCommandExecutor();
            }
            return _defaultExecutor;
        }

        private QueuedCommandExecutor GetExecutorForSource(Guid sourceId)
        {
            QueuedCommandExecutor result;
            if (!_sourceExecutors.TryGetValue(sourceId, out result))
            {
                result = new QueuedCommandExecutor();
                _sourceExecutors.Add(sourceId, result);
            }
            return result;
        }
    }
}
