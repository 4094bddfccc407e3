using System;
using System.Runtime.InteropServices;

namespace Calbevia.AxWrapper
{
    /// <summary>
    /// Asynchronous Event State
    /// </summary>
    [Guid("cf203cdb-7fb4-4ebb-ad45-bb124632f09c")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IAsyncEventArgs
    {
        /// <summary>
        /// String representation of the event state
        /// </summary>
        [DispId(0x0)]
        string ToString();

        /// <summary>
        /// Task Result
        /// </summary>
        [DispId(0X1000)]
        object Result { get; }

        /// <summary>
        /// Asynchronous State
        /// </summary>
        [DispId(0x1001)]
        object UserState { get; set; }

        /// <summary>
        /// Task Status
        /// </summary>
        [DispId(0x1002)]
        AsyncTaskStatus Status { get; }

        /// <summary>
        /// Task Exception State
        /// </summary>
        [DispId(0x1003)]
        bool HasException { get; }

        /// <summary>
        /// Task Exception Object
        /// </summary>
        [DispId(0x1004)]
        object Exception { [return: MarshalAs(UnmanagedType.Interface)] get; }
        
        /// <summary>
        /// Task Object
        /// </summary>
        [DispId(0x1005)]
        object Task { [return: MarshalAs(UnmanagedType.Interface)] get; }

        /// <summary>
        /// Gets the Task Error Code
        /// </summary>
        /// <returns>Task Error Code</returns>
        [DispId(0x2001)]
        int GetErrorCode();

        /// <summary>
        /// Gets the Task Error Message or <code>String.Empty</code> if the task is not faulted
        /// </summary>
        /// <returns>Task Error Message</returns>
        [DispId(0x2002)]
        string GetErrorMessage();

        /// <summary>
        /// Gets the Task Exception Stack Trace or <code>String.Empty</code> if the task is not faulted
        /// </summary>
        /// <returns>Task Exception Stack Trace</returns>
        [DispId(0x2003)]
        string GetErrorStackTrace();

        /// <summary>
        /// Gets the Task Exception String or <code>String.Empty</code> if the task is not faulted
        /// </summary>
        /// <returns>Task Exception String</returns>
        [DispId(0x2004)]
        string GetErrorString();

        /// <summary>
        /// Rethrows a fault exception if one occured
        /// </summary>
        [DispId(0x2005)]
        void RethrowError();
    }

    /// <summary>
    /// Asynchronous State
    /// </summary>
    [ComVisible(false)]
    public interface IAsyncEventArgs<TResult>
    {
        /// <summary>
        /// Task Result
        /// </summary>
        TResult Result { get; }

        /// <summary>
        /// Asynchronous State
        /// </summary>
        object UserState { get; set; }

        /// <summary>
        /// Task Status
        /// </summary>
        AsyncTaskStatus Status { get; }

        /// <summary>
        /// Task Exception State
        /// </summary>
        bool HasException { get; }

        /// <summary>
        /// Task Exception Object
        /// </summary>
        System.Exception Exception { get; }

        /// <summary>
        /// Task Object
        /// </summary>
        System.Threading.Tasks.Task Task { get; }

        /// <summary>
        /// Gets the Task Error Code
        /// </summary>
        /// <returns>Task Error Code</returns>
        int GetErrorCode();

        /// <summary>
        /// Gets the Task Error Message or <code>String.Empty</code> if the task is not faulted
        /// </summary>
        /// <returns>Task Error Message</returns>
        string GetErrorMessage();

        /// <summary>
        /// Gets the Task Exception Stack Trace or <code>String.Empty</code> if the task is not faulted
        /// </summary>
        /// <returns>Task Exception Stack Trace</returns>
        string GetErrorStackTrace();

        /// <summary>
        /// Gets the Task Exception String or <code>String.Empty</code> if the task is not faulted
        /// </summary>
        /// <returns>Task Exception String</returns>
        string GetErrorString();

        /// <summary>
        /// Rethrows a fault exception if one occured
        /// </summary>
        void RethrowError();
    }
}
