using System.Collections.Generic;

namespace VideoOS.RemoteClient.Application.Controllers
{
    /// <summary>
    /// Holds the messages shown to the user, and raises an event for each add, remove and update so
    /// the display can follow.
    /// </summary>
    public interface IClientMessageController
    {
        event ClientMessageController.ClientMessageAddedHandler ClientMessageAdded;
        event ClientMessageController.ClientMessageRemovedHandler ClientMessageRemoved;
        event ClientMessageController.ClientMessageUpdatedHandler ClientMessageUpdated;
        event System.EventHandler<ClientMessageAreaExpandedEventArgs> ClientMessageAreaExpanded;

        /// <summary>
        /// Returns list of client messages
        /// </summary>
        IList<IClientMessage> ClientMessages { get; }

        /// <summary>
        /// Return 'true' if there are no ClientMessages; otherwise 'false'.
        /// </summary>
        bool IsEmpty { get; }

        /// <summary>
        /// True while the message area is expanded. ExpandMessageArea and CollapseMessageArea
        /// change it, and the ClientMessageAreaExpanded event reports the change.
        /// </summary>
        bool IsExpanded { get; }

        /// <summary>
        /// Add message to list to show user.
        /// </summary>
        /// <param name="text">Message to add to list</param>
        /// <param name="priority">Message priority</param>
        /// <param name="messageId">Client message unique id, can be null if not needed</param>
        void AddMessage(string text, ClientMessagePriority priority, object messageId);

        /// <summary>
        /// Add message to list to show user.
        /// </summary>
        /// <param name="text">Message to add to list</param>
        /// <param name="priority">Message priority</param>
        /// <param name="messageId">Client message unique id, can be null if not needed</param>
        /// <param name="messageType">Type of the message</param>
        void AddMessage(string text, ClientMessagePriority priority, object messageId, MessageType messageType);

        /// <summary>
        /// Add message to list to show user.
        /// </summary>
        /// <param name="text">Message to add to list</param>
        /// <param name="priority">Message priority</param>
        /// <param name="messageId">Client message unique id, can be null if not needed</param>
        /// <param name="messageType">Type of the message</param>
        /// <param name="closable">If true, user can close this message. If false, only the controller can remove this.
        /// (Or user can Remove All messages.)</param>
        void AddMessage(string text, ClientMessagePriority priority, object messageId, MessageType messageType, bool closable);

        /// <summary>
        /// Add new message to list to show user
        /// </summary>
        /// <param name="newMessage">IClientMessage to add</param>
        void AddMessage(IClientMessage newMessage);

        /// <summary>
        /// Remove message from list
        /// </summary>
        /// <param name="clientMessage">IClientMessage to remove</param>
        void RemoveMessage(IClientMessage clientMessage);

        /// <summary>
        /// Remove message from list
        /// </summary>
        /// <param name="messageId">Client message unique id</param>
        void RemoveMessage(object messageId);

        /// <summary>
        /// Remove all messages - do cleanup
        /// </summary>
        /// <param name="keepNonClosable">if false, remove all messages, even non-closable ones</param>
        void RemoveAll(bool keepNonClosable);

        /// <summary>
        /// Expand message area
        /// </summary>
        void ExpandMessageArea();

        /// <summary>
        /// Collapse message area
        /// </summary>
        void CollapseMessageArea();
    }
}
