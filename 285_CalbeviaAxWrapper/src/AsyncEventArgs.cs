using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Threading.Tasks;
using Calbevia.AxWrapper.Extensions;
using Calbevia.AxWrapper.Interop;

namespace Calbevia.AxWrapper {
    /// <summary>
    /// Contains the results of an asynchronous operation.
    /// </summary>
    /// <typeparam name="TResult">Defines the type of values associated with an asynchronous result.</typeparam>
    [ComVisible(false)]
    [Guid("6051df8a-e636-4257-875a-508e10be53c7")]
    [ComDefaultInterface(typeof(IAsyncEventArgs))]
    [ClassInterface(ClassInterfaceType.None)]
    public class AsyncEventArgs<TResult> : EventArgs, IAsyncEventArgs<TResult>, IAsyncEventArgs {
        #region Class public constructors
        /// <summary>
        /// Constructs an instance of the class.
        /// </summary>
        public AsyncEventArgs() {
        }
        /// <summary>
        /// Constructs an instance of the class.
        /// </summary>
        /// <param name="task">Defined the associated non-generic <see cref="Task"/> instance.</param>
        public AsyncEventArgs(Task task) {
            // A null task leaves every state property except Task at its default.
            UpdateFromInternal(task);
        }
        /// <summary>
        /// Constructs an instance of the class.
        /// </summary>
        /// <param name="task">Defined the associated generic <see cref="Task{TResult}"/> instance.</param>
        public AsyncEventArgs(Task<TResult> task) {
            UpdateFromInternal(task);
        }
        #endregion

        #region IAsyncEventArgs<TResult> Members
        /// <summary>
        /// Gets or sets the state object supplied when the asynchronous operation was initiated.
        /// </summary>
        /// <value>The user state information.</value>
        public object UserState {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the result of the asynchronous operation, if any.
        /// </summary>
        /// <value>The asynchronous operation result.</value>
        public TResult Result {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the current state of the asynchronous operation.
        /// </summary>
        /// <value>The asynchronous operation status.</value>
        public AsyncTaskStatus Status {
            get;
            set;
        }
        /// <summary>
        /// Gets whether the underlying task completely from an exception and failed to run to completion.
        /// </summary>
        /// <value><c>true</c> if an exception has occured; false otherwise.</value>
        public bool HasException {
            get { return this.Exception != null; }
        }
        /// <summary>
        /// Gets or sets the exception object raised when the asynchronous operation faulted or itself 
        /// had an unhandled exception.
        /// </summary>
        /// <value>The exception object from the task.</value>
        public virtual Exception Exception {
            get;
            set;
        }
        /// <summary>
        /// Gets the task object associated with operation,
        /// </summary>
        /// <value>The task object.</value>
        public Task Task {
            get;
            set;
        }

        /// <summary>
        /// Gets the error code from the task's unit of work.
        /// </summary>
        /// <returns>An error code; or 0 if no exception occurred.</returns>
        public virtual int GetErrorCode() {
            // Zero means no error. Any other value is an HRESULT or an external error code.
            if (Exception == null) return 0;

            // COM, Win32 and SEH exceptions carry their own error code, so it is used as it stands
            // instead of being mapped.
            if (Exception is ExternalException) {
                return ((ExternalException)Exception).ErrorCode;
            }

            return Marshal.GetHRForException(Exception);
        }
        /// <summary>
        /// Gets a text detailing the task's exception.
        /// </summary>
        /// <returns>A message string; or null if no exception occurred.</returns>
        public virtual string GetErrorMessage() {
            if (Exception == null) return null;

            return Exception.Message;
        }
        /// <summary>
        /// Gets a text detailing the stack trace from the task's exception.
        /// </summary>
        /// <returns>A stack trace string; or null if no exception occurred.</returns>
        public virtual string GetErrorStackTrace() {
            if (Exception == null) return null;

            return Exception.StackTrace;
        }
        /// <summary>
        /// Gets a text detailing the type of exception raised by the task.
        /// </summary>
        /// <returns>An exception details string; or null if no exception occurred.</returns>
        public virtual string GetErrorString() {
            if (Exception == null) return null;

            return Exception.ToString();
        }
        /// <summary>
        /// Re-throws the exception associated with the unit of work this class was built for.
        /// </summary>
        public virtual void RethrowError() {
            if (Exception != null) {
                // Throwing the stored exception again resets its stack trace to this point.
                // GetErrorStackTrace should be read before calling this if the original trace
                // matters.
                throw Exception;
            }
        }

        /// <summary>
        /// Updates the state of this class instance from the stored task instance.
        /// </summary>
        public virtual void Update() {
            var task = Task;
            // The generic overload is chosen only when the task's runtime type matches TResult, so
            // Result can be filled in. Other tasks update status and exception only.
            if (task is Task<TResult>) {
                UpdateFrom((Task<TResult>)task);
                return;
            }

            UpdateFrom(task);
        }
        /// <summary>
        /// Updates the state of this class instance from a non-generic task instance.
        /// </summary>
        /// <param name="task">The non-generic <see cref="Task"/> instance.</param>
        public virtual void UpdateFrom(Task task) {
            UpdateFromInternal(task);
        }
        /// <summary>
        /// Updates the state of this class instance from a generic task instance.
        /// </summary>
        /// <param name="task">The generic <see cref="Task{TResult}"/> instance.</param>
        public virtual void UpdateFrom(Task<TResult> task) {
            UpdateFromInternal(task);
        }
        /// <summary>
        /// Updates the state of this class instance from a <see cref="AsyncCompletedEventArgs"/> instance.
        /// </summary>
        /// <param name="args">The <see cref="AsyncCompletedEventArgs"/> instance.</param>
        public virtual void UpdateFrom(AsyncCompletedEventArgs args) {
            if (args.Error != null) {
                Status = AsyncTaskStatus.Faulted;
                Exception = args.Error;
            }
            else if (args.Cancelled) {
                Status = AsyncTaskStatus.Canceled;
            }
            else {
                Status = AsyncTaskStatus.RanToCompletion;
            }

            // Keeps the UserState from being set to this instance itself when the args object was
            // used as its own user state.
            if (this != args.UserState) {
                UserState = args.UserState;
            }
        }
        #endregion

        #region Class methods
        /// <summary>
        /// Internal method to update the state of this instance from a <see cref="Task"/> instance.
        /// </summary>
        /// <param name="task">The non-generic <see cref="Task"/> instance.</param>
        protected void UpdateFromInternal(Task task) {
            Task = task;

            //error codes -> http://msdn.microsoft.com/en-us/library/dd235300.aspx
            if (task != null) {
                // The task exception is null unless the task faulted. A single inner exception is
                // unwrapped from the AggregateException for simpler error reporting.
                Exception = task.Exception.GetSingleInnerOrAggregate();
                // Depends on AsyncTaskStatus having the same numeric values as TaskStatus.
                Status = (AsyncTaskStatus)task.Status;
            }
        }
        /// <summary>
        /// Internal method to update the state of this instance from a <see cref="Task{TResult}"/> instance.
        /// </summary>
        /// <param name="task">The generic <see cref="Task{TResult}"/> instance.</param>
        protected void UpdateFromInternal(Task<TResult> task) {
            Task = task;

            //error codes -> http://msdn.microsoft.com/en-us/library/dd235300.aspx
            if (task != null) {
                Exception = task.Exception.GetSingleInnerOrAggregate();

                // Reading Result on a faulted or cancelled task would throw, so it is read only
                // after a successful run.
                if (task.Status == TaskStatus.RanToCompletion) {
                    Result = task.Result;
                }

                Status = (AsyncTaskStatus)task.Status;
            }
        }
        #endregion

        #region COM registration methods
        /// <summary>
        /// Intended for COM use only.
        /// </summary>
        /// <param name="type">The class type.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [ComRegisterFunction]
        public static void RegisterClass(Type type) {
            ActiveXCtrlHelper.RegasmRegisterClass(type);
        }
        /// <summary>
        /// Intended for COM use only.
        /// </summary>
        /// <param name="type">The class type.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [ComUnregisterFunction]
        public static void UnregisterClass(Type type) {
            ActiveXCtrlHelper.RegasmUnregisterClass(type);
        }
        #endregion

        #region IAsyncEventArgs Members
        /// <summary>
        /// The non-generic interface exposes these values as object, so COM clients can read them
        /// without the generic type.
        /// </summary>
        object IAsyncEventArgs.Result { get { return this.Result; } }
        object IAsyncEventArgs.Exception { get { return this.Exception; } }
        object IAsyncEventArgs.Task { get { return this.Task; } }
        #endregion
    }
}
