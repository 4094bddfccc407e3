using System;
using System.Runtime.InteropServices;
namespace Calbevia.AxWrapper {
    /// <summary>
    /// Process Command Event State
    /// </summary>
    [ComVisible(false)]
    [Guid("aa569d65-c176-4664-8267-7e1a3c5da2ac")]
    internal interface IProcessCommandState {

        /// <summary>
        /// Gets or sets the Asynchronous State
        /// </summary>
        object AsyncState { get; set; }

        /// <summary>
        /// Gets or sets whether or not to cancel command processing
        /// </summary>
        bool Cancel { get; set; }

        /// <summary>
        /// Gets or sets the command string
        /// </summary>
        string Command { get; set; }

        /// <summary>
        /// Gets or sets general purpose data storage pointer
        /// </summary>
        object Data { get; set; }

        /// <summary>
        /// Gets or sets whether or not to defer commond processing to background worker
        /// </summary>
        bool DeferToBackgroundProcessor { get; set; }

        /// <summary>
        /// Gets or sets the Exception
        /// </summary>
        object Exception {
            // Marshalled as IUnknown, so COM callers get an opaque interface rather than a variant
            // copy of the exception.
            [return: MarshalAs(UnmanagedType.IUnknown)] get;
            [param: MarshalAs(UnmanagedType.IUnknown)] set;
        }

        /// <summary>
        /// Gets whether or not command proecssing is cancelled
        /// </summary>
        bool IsCancelled { get; }

        /// <summary>
        /// Gets or sets additional arguments required by a command
        /// </summary>
        IPropertyDictionary Properties { get; set; }
        
        /// <summary>
        /// Gets or sets the date the command was received
        /// </summary>
        DateTime ReceivedTime { get; set; }

        /// <summary>
        /// Gets or sets the command result
        /// </summary>
        object Result { get; set; }

        /// <summary>
        /// Gets or sets the date the command result was callculated
        /// </summary>
        DateTime ResultTime { get; set; }

        /// <summary>
        /// Gets or sets the task object that performed the command's work
        /// </summary>
        object Task {
            // Marshalled as IUnknown, for the same reason as Exception.
            [return: MarshalAs(UnmanagedType.IUnknown)] get;
            [param: MarshalAs(UnmanagedType.IUnknown)] set;
        }

        /// <summary>
        /// Gets or sets the Timeout for command processing
        /// </summary>
        TimeSpan Timeout { get; set; }
        
        /// <summary>
        /// Converts the current state to a task completed event args object
        /// </summary>
        ITaskCompletedEventArgs ToTaskCompletedEventArgs();
    }

    /// <summary>
    /// Selects where a command runs. Any is -1 so it stays apart from None, which is 0, the default
    /// of an unset value.
    /// </summary>
    internal enum CommandProcessorExecution {
        Any = -1,
        None = 0,
        Immediate = 1,
        Background = 2
    }
}
