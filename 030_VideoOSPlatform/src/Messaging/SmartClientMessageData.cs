using System;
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
        Confirmation = 4,

        /// <summary>
        /// Neither success nor failure: a closable note
        /// </summary>
        Inconclusive = 5,

        /// <summary>
        /// Information
        /// </summary>
        Info = 6,

        /// <summary>
        /// Notification
        /// </summary>
        Notification = 7,
        // Values the client's (240) plug-in message manager reads
        ConnectionProblems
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
        Failed = 4,
        // Values the client's (240) plug-in message manager reads
        Finalizing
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
        Low = 2,

        /// <summary>
        /// Between high and low (the access control notices)
        /// </summary>
        Medium = 3,

        /// <summary>
        /// An error, shown as high
        /// </summary>
        Error = 4,
        // Values the client's (240) plug-in message manager reads
        Warning
    }

    /// <summary>
    /// A notice for the desktop client's message area, posted with the
    /// "SmartClient.SmartClientMessageCommand" message: an error, a warning or a task with its progress.
    /// A notice with the id of an earlier one replaces it.
    /// </summary>
    public class SmartClientMessageData
    {
        /// <summary>The notice's id: any object (a Guid, or an object made for the one notice).</summary>
        public object MessageId { get; set; }

        /// <summary>The text shown; empty clears the notice.</summary>
        public string Message { get; set; }

        /// <summary>What kind of notice it is.</summary>
        public SmartClientMessageDataType MessageType { get; set; }

        /// <summary>Where the notice goes in the list.</summary>
        public SmartClientMessageDataPriority Priority { get; set; }

        /// <summary>Whether the user may close the notice.</summary>
        public bool IsClosable { get; set; }

        /// <summary>The state of a task notice.</summary>
        public SmartClientMessageDataTaskState TaskState { get; set; }

        /// <summary>The progress of a task notice, from 0 to 1.</summary>
        public double TaskProgress { get; set; }

        /// <summary>The text beside a task's progress.</summary>
        public string TaskText { get; set; }

        /// <summary>
        /// The text of the message's button, where it has one.
        /// </summary>
        public string ButtonText { get; set; }
    }
}
