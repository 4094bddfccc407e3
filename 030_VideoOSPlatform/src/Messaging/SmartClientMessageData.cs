using VideoOS.Platform.Client;

namespace VideoOS.Platform.Messaging
{
    /// <summary>
    /// Data type
    /// </summary>
    public enum SmartClientMessageDataType
    {
#pragma warning disable CA1720 // Identifier contains type name
        /// <summary>
        /// Invalid
        /// </summary>
        None = 0,

        /// <summary>
        /// Warning
        /// </summary>
        Warning = 1,

        /// <summary>
        /// Error
        /// </summary>
        Error = 2,

        /// <summary>
        /// Task
        /// </summary>
        Task = 3,

        /// <summary>
        /// Confirmation
        /// </summary>
        Confirmation = 4
#pragma warning restore CA1720 // Identifier contains type name
    }

    /// <summary>
    /// Task state
    /// </summary>
    public enum SmartClientMessageDataTaskState
    {
        /// <summary>
        /// Pending
        /// </summary>
        Pending = 0,

        /// <summary>
        /// Running
        /// </summary>
        Running = 1,

        /// <summary>
        /// Complete
        /// </summary>
        Complete = 2,

        /// <summary>
        /// Canceled
        /// </summary>
        Canceled = 3,

        /// <summary>
        /// Failed
        /// </summary>
        Failed = 4
    }

    /// <summary>
    /// The priority with which the SmartClientMessageData message should be shown to the end user.
    /// </summary>
    /// <remarks>This value is set, when the <see cref="SmartClientMessageData.Priority"/> number is 0</remarks>
    public enum SmartClientMessageDataPriority
    {
        /// <summary>
        /// Latest received going to top of the list, displayed immediately in Smart Client.
        /// </summary>
        High = 0,

        /// <summary>
        /// Latest received going to bottom of the list, not displayed immediately in Smart Client.
        /// </summary>
        Normal = 1,

        /// <summary>
        /// Id can be used to update status, should only be used if a new message is coming with the same id. Not displayed immediately.
        /// </summary>
        Low = 2
    }
}
