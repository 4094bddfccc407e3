using System;
using System.Runtime.InteropServices;

namespace Calbevia.AxWrapper
{
    /// <summary>
    /// Login Event
    /// </summary>
    [Guid("75f085d5-bf3c-4f00-b87d-2f792a69e56d")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ILoginEventArgs
    {
        /// <summary>
        /// String representation of the login event
        /// </summary>
        [DispId(0x0)]
        string ToString();

        /// <summary>
        /// Login Status
        /// </summary>
        [DispId(0x1000)]
        new LoginStatus Result { get; }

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
        /// Server Information
        /// </summary>
        [DispId(0x1006)]
        Models.IServerInfo ServerInfo { get; }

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

        /// <summary>
        /// Gets the native wait handle object for the asynchronous action that ran under the 
        /// <see cref="Calbevia.AxWrapper.ICalbeviaSession"/> class in a synchronous manner.
        /// </summary>
        /// <returns>Task Wait Handle</returns>
        [DispId(0x2006)]
        IntPtr GetNativeWaitHandle();
    }
}
