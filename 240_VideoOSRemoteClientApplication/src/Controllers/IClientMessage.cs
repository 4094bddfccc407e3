using System;
using System.ComponentModel;

namespace VideoOS.RemoteClient.Application.Controllers
{
    /// <summary>
    /// Interface for a message
    /// </summary>
    public interface IClientMessage : INotifyPropertyChanged
    {
        /// <summary>
        /// Used to find the message again, for example by RemoveMessage(object). It can be null
        /// when the message never has to be looked up.
        /// </summary>
        object MessageId { get; set; }

        /// <summary>
        /// Text of message
        /// </summary>
        string Text { get; set; }

        /// <summary>
        /// Read-only, so the priority is fixed when the message is created.
        /// </summary>
        ClientMessagePriority Priority { get; }

        /// <summary>
        /// Time message was created
        /// </summary>
        DateTime CreateTime { get; }

        /// <summary>
        /// Generic object tag to identify the clientMessage or use it for special cases
        /// </summary>
        object Tag { get; }

        /// <summary>
        /// The time zone the message should be displayed in
        /// </summary>
        TimeZoneInfo TimeZone { get; set; }

        /// <summary>
        /// If true, user can close this message. If false only the controller can remove this.
        /// (Or the user can Remove All messages)
        /// </summary>
        bool IsClosable { get; }

        /// <summary>
        /// The type of message
        /// </summary>
        MessageType MessageType { get; }

        /// <summary>
        /// Button text to display when MessageType == Confirmation
        /// </summary>
        string ButtonText { get; set; }

        /// <summary>
        /// Returns the current task state
        /// </summary>
        ClientMessageTaskState TaskState { get; }

        /// <summary>
        /// Sets or retrieves progress - range 0-100
        /// </summary>
        int Progress { get; set; }

        /// <summary>
        /// Sets or retrieves progress - percent text indicating progress timeline
        /// </summary>
        string ProgressText { get; set; }

        /// <summary>
        /// Denotes if progress bar should be shown with the message
        /// </summary>
        bool ShowProgress { get; set; }
    }
}
