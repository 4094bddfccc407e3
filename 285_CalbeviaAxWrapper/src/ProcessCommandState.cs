using System;
using System.Threading.Tasks;

namespace Calbevia.AxWrapper
{
    /// <summary>
    /// <see cref="ProcessCommandState"/> defines the duck-typed interface of the
    /// object passed as the one and only parameter to the asynchronous command methods.
    /// </summary>
    internal class ProcessCommandState : EventArgs, IProcessCommandState
    {
        /// <summary>
        /// Optionally set the property value (if this object is subsequently passed as the parameter to RaiseTaskCompleted).
        /// </summary>
        private Exception _exception;

        /// <summary>
        /// Default timeout for this command.
        /// </summary>
        private static readonly TimeSpan _defaultTimeout = TimeSpan.Zero;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public ProcessCommandState()
        {
            // Zero is the default timeout.
            Timeout = _defaultTimeout;
        }

        #region Public Properties

        /// <summary>
        /// The Action, or command, to be performed APART FROM the Command Name.
        /// Used by the processing methods to indicate what's to be done,
        /// e.g., RaiseMessage("Add", Data).
        /// </summary>
        public string Command { get; set; }

        /// <summary>
        /// The command data, can be anything.
        /// </summary>
        public Object Data { get; set; }

        /// <summary>
        /// Command timeout, default is zero.
        /// </summary>
        public TimeSpan Timeout { get; set; }

        /// <summary>
        /// Optional property used by .NET when an asynchronous task is kicked off.
        /// </summary>
        public Object AsyncState { get; set; }

        /// <summary>
        /// When true, will terminate command pipeline processing.
        /// </summary>
        public bool Cancel { get; set; }

        /// <summary>
        /// Set to true to have the command processor return immediately.
        /// This state object will be copied and then passed to the named
        /// command's method for processing in a background thread. 
        /// </summary>
        public Boolean DeferToBackgroundProcessor { get; set; }

        /// <summary>
        /// Optional result which may or may not be a <see cref="System.Threading.Tasks.Task"/>.
        /// When the command is going to be processed in a background thread (DeferToBackgroundProcessor is true),
        /// this object will be absent until the task is completed.
        /// Otherwise, this property will be set to the result of the command processing.
        /// </summary>
        public Object Result { get; set; }

        /// <summary>
        /// Optional list of properties shared by the pipeline of commands processors.
        /// This property is required when DeferToBackgroundProcessor is true, because it
        /// contains the command processor state copy.
        /// This property will be copied from this instance to the state of the new instance
        /// before the instance is placed onto the task queue.
        /// </summary>
        public IPropertyDictionary Properties { get; set; }

        public System.Threading.Tasks.Task Task { get; set; }

        public DateTime ReceivedTime { get; set; }

        public DateTime ResultTime { get; set; }

        /// <summary>
        /// True when the task was cancelled or the effective exception is an
        /// OperationCanceledException, either directly or as the first inner exception of an
        /// AggregateException. Because Exception falls back to Task.Exception, a faulted task
        /// wrapping a cancellation also counts as cancelled.
        /// </summary>
        public bool IsCancelled
        {
            get
            {
                // Task and Exception are read once into locals so each check tests the same values
                // even if the properties are reassigned meanwhile.
                var task = Task;
                var exception = Exception;
                // && binds tighter than ||, so a cancelled task suffices on its own and the
                // exception checks apply even when there is no task.
                if (task != null && task.IsCanceled
                    || (
                        exception is OperationCanceledException
                        || (exception is AggregateException && exception.InnerException is OperationCanceledException)
                    )
                )
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// An explicitly set exception takes precedence over the task's exception; setting it back
        /// to null makes the task's exception visible again, and with neither present the result is
        /// null.
        /// </summary>
        public Exception Exception
        {
            get
            {
                if (_exception != null)
                {
                    return _exception;
                }

                var task = Task;

                if (task != null)
                {
                    return task.Exception;
                }

                return null;
            }
            set
            {
                _exception = value;
            }
        }
        #endregion Public Properties

        public ITaskCompletedEventArgs ToTaskCompletedEventArgs()
        {
            // The values are read once here, so later changes to this state are not reflected in
            // the returned arguments.
            return new TaskCompletedEventArgs(Command, Task, Result, Exception, IsCancelled, Properties);
        }

        Object IProcessCommandState.Exception
        {
            get
            {
                return Exception;
            }

            set
            {
                // The cast throws InvalidCastException when the object is not an Exception; null
                // passes through and clears the explicit exception.
                Exception = (Exception)value;
            }
        }

        Object IProcessCommandState.Task
        {
            get
            {
                return Task;
            }

            set
            {
                // The cast throws InvalidCastException when the object is not a Task; null passes
                // through.
                Task = (Task)value;
            }
        }
    } // ProcessCommandState
}
