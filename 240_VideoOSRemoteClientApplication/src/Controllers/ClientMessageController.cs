using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using VideoOS.UI.Common.WPF.Utils.Threading;

namespace VideoOS.RemoteClient.Application.Controllers
{
	/// <summary>
	/// Message Controller
	/// </summary>
	public class ClientMessageController : IClientMessageController
	{
		#region Private
		
		/// <summary>
		/// Every read and write of this list takes _messageListLock.
		/// </summary>
		private readonly List<IClientMessage> _clientMessages = new List<IClientMessage>();
		/// <summary>
		/// When the list already holds this many messages, adding a new id first drops the oldest
		/// by CreateTime.
		/// </summary>
		private const int MAX_MESSAGE_COUNT = 100;
		private object _messageListLock = new object();
        private const int _autoCollapseInterval = 60000; // One minute

        /// <summary>
        /// Null when the configuration value is blank, meaning no message is disabled.
        /// </summary>
        private List<string> _disabledClientMessages;
        private bool _isExpanded;        
        
		#endregion
		#region Constructor

		/// <summary>
		/// Constructor
		/// </summary>
		public ClientMessageController()
        {
            var disabledMessages = VideoOS.Shared.ClientApplicationConfiguration.DisabledClientMessages;
            if (!string.IsNullOrWhiteSpace(disabledMessages))
			{
                // Example: "IdA, idB " becomes ["ida", "idb"]. IsMessageDisabled compares against
                // these.
                _disabledClientMessages = disabledMessages.Split(',').Select(x => x.Trim().ToLowerInvariant()).ToList();
            }
        }

		#endregion

		#region Event: ClientMessageAdded

		/// <summary>
		/// Delegate for ClientMessageAdded
		/// </summary>
		public delegate void ClientMessageAddedHandler(object sender, ClientMessageEventArgs e);

		/// <summary>
		/// Occurs when a client message is added
		/// </summary>
		public event ClientMessageAddedHandler ClientMessageAdded;

		private void FireClientMessageAddedEvent(IClientMessage message)
        {
            // Handlers run through the WPF application dispatcher. Application.Current must exist
            // whenever a message changes.
            System.Windows.Application.Current.Dispatcher.BeginInvokeOrCall(new Action(() =>
            {
                ClientMessageAddedHandler handler = ClientMessageAdded;
                if (handler != null)
                {
                    var addedMessages = new List<IClientMessage>();
                    addedMessages.Add(message);
                    handler(this, new ClientMessageEventArgs(addedMessages));
                }
            }));
        }

		#endregion

		#region Event: ClientMessageRemoved

		/// <summary>
		/// Delegate for ClientMessageRemoved
		/// </summary>
		public delegate void ClientMessageRemovedHandler(object sender, ClientMessageEventArgs e);

		/// <summary>
		/// Occurs when a client message is removed.
		/// </summary>
		public event ClientMessageRemovedHandler ClientMessageRemoved;

		private void FireClientMessageRemovedEvent(IClientMessage message)
        {
            System.Windows.Application.Current.Dispatcher.BeginInvokeOrCall(new Action(() =>
            {
                ClientMessageRemovedHandler handler = ClientMessageRemoved;
                if (handler != null)
                {
                    var removedMessages = new List<IClientMessage>();
                    removedMessages.Add(message);
                    handler(this, new ClientMessageEventArgs(removedMessages));
                }
            }));
        }

		private void FireClientMessagesRemovedEvent(IList<IClientMessage> messages)
        {
            System.Windows.Application.Current.Dispatcher.BeginInvokeOrCall(new Action(() =>
            {
                ClientMessageRemovedHandler handler = ClientMessageRemoved;
                if (handler != null)
                {
                    // Receives the same list RemoveAll built, which may be empty.
                    handler(this, new ClientMessageEventArgs(messages));
                }
            }));
        }

		#endregion

		#region Event: ClientMessageUpdated

		/// <summary>
		/// Delegate for ClientMessageUpdated
		/// </summary>
		public delegate void ClientMessageUpdatedHandler(object sender, ClientMessageEventArgs e);

		/// <summary>
		/// Occurs when a client message is updated.
		/// </summary>
		public event ClientMessageUpdatedHandler ClientMessageUpdated;

		private void FireClientMessageUpdatedEvent(IClientMessage message)
        {
            System.Windows.Application.Current.Dispatcher.BeginInvokeOrCall(new Action(() =>
            {
                ClientMessageUpdatedHandler handler = ClientMessageUpdated;
                if (handler != null)
                {
                    var updatedMessages = new List<IClientMessage>();
                    updatedMessages.Add(message);
                    handler(this, new ClientMessageEventArgs(updatedMessages));
                }
            }));
        }

		#endregion

		#region Event: ClientMessageAreaExpanded

		/// <summary>
		/// Occurs when the client message area is expanded or collapsed.
		/// </summary>
		public event EventHandler<ClientMessageAreaExpandedEventArgs> ClientMessageAreaExpanded;

		private void FireClientMessageAreaExpandedEvent(bool expanded)
        {
            System.Windows.Application.Current.Dispatcher.BeginInvokeOrCall(new Action(() =>
            {
                if (ClientMessageAreaExpanded != null)
                    ClientMessageAreaExpanded(this, new ClientMessageAreaExpandedEventArgs(expanded));
            }));
        }

		#endregion

		#region Properties

		/// <summary>
		/// Gets the all client messages.
		/// </summary>
		/// <value>The client messages.</value>
		public IList<IClientMessage> ClientMessages
		{
			get
			{
				lock (_messageListLock)
				{
					// Returns a copy, so callers can iterate it while messages are added or
					// removed.
					return _clientMessages.ToList();
				}
			}
		}

		/// <summary>
		/// Gets a value indicating whether this instance is empty.
		/// </summary>
		/// <value><c>true</c> if this instance is empty; otherwise, <c>false</c>.</value>
		public bool IsEmpty 
		{ 
			get 
			{
				lock (_messageListLock)
				{
					return _clientMessages.Count == 0;
				}
			} 
		}

		/// <summary>
		/// Gets a value indicating whether this client message area is expanded.
		/// </summary>
		/// <value><c>true</c> if expanded; otherwise, <c>false</c>.</value>
		public bool IsExpanded
		{
			get
			{
				return _isExpanded;
			}
			// Fires on every assignment, even when the value is unchanged. Each add therefore
			// raises an expanded event.
			private set
			{
				_isExpanded = value;
                FireClientMessageAreaExpandedEvent(_isExpanded);
			}
		}

		#endregion

		#region Add/Remove Client Messages

		/// <summary>
		/// Adds the message.
		/// </summary>
		/// <param name="text">The text.</param>
		/// <param name="priority">The priority.</param>
		/// <param name="messageId">The message id</param>
		public virtual void AddMessage(string text, ClientMessagePriority priority, object messageId)
        {
            // Messages added through this overload are closable.
            AddMessage(text, priority, messageId, MessageType.None, true);
		}
        
        /// <summary>
        /// Adds the message.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="priority">The priority.</param>
        /// <param name="messageId">The message identifier.</param>
        /// <param name="messageType">Type of the message.</param>
		public virtual void AddMessage(string text, ClientMessagePriority priority, object messageId, MessageType messageType)
        {
            AddMessage(text, priority, messageId, messageType, true);
		}

		/// <summary>
		/// Adds the message and indicate if the message is closable.
		/// </summary>
		/// <param name="text">The text.</param>
		/// <param name="priority">The priority.</param>
		/// <param name="messageId">The message identifier.</param>
		/// <param name="messageType">Type of the message.</param>
		/// <param name="closable">if set to <c>true</c> the client message can be closed/removed.</param>
		public void AddMessage(string text, ClientMessagePriority priority, object messageId, MessageType messageType, bool closable)
        {
            // A disabled id is neither added nor allowed to update an existing message, and the
            // area is not expanded.
            if (IsMessageDisabled(messageId))
            {
                return;
            }

            lock (_messageListLock)
            {
                ClientMessage message = new ClientMessage(messageId);
                message.Text = text;
                message.Priority = priority;
                message.CreateTime = DateTime.Now;
                message.IsClosable = closable;
                message.MessageType = messageType;

                // An existing message is updated in place, so bound views see property changes.
                // The new object built above is then discarded.
                ClientMessage existingMessage = GetExistingMessage(messageId);
                if (existingMessage != null)
                {
                    existingMessage.Update(message);
                    FireClientMessageUpdatedEvent(existingMessage);

                }
                else
                {
                    // Making room before the add keeps the count at no more than
                    // MAX_MESSAGE_COUNT.
                    RemoveOldMessages();
                    _clientMessages.Add(message);
                    FireClientMessageAddedEvent(message);
                }
            }

            // Runs outside the lock, after both adds and updates.
            ExpandMessageArea();
        }

        /// <inheritdoc />
		public void AddMessage(IClientMessage newMessage)
        {
            if (newMessage == null || IsMessageDisabled(newMessage.MessageId))
            {
                return;
            }
            lock (_messageListLock)
            {
                ClientMessage existingMessage = GetExistingMessage(newMessage.MessageId);
                if (existingMessage != null)
                {
                    existingMessage.Update(newMessage);
                    FireClientMessageUpdatedEvent(existingMessage);
                }
                else
                {
                    RemoveOldMessages();
                    // The caller's object is stored as is, not copied. It must be a ClientMessage,
                    // because GetExistingMessage casts every entry.
                    IClientMessage message = newMessage;
                    _clientMessages.Add(message);
                    FireClientMessageAddedEvent(message);
                }
            }

			ExpandMessageArea();
		}

		/// <summary>
		/// Removes the message.
		/// </summary>
		/// <param name="clientMessage">The client message to be removed.</param>
		public void RemoveMessage(IClientMessage clientMessage)
        {
            lock (_messageListLock)
            {
                // Removes every entry with this id. The event carries the argument object, which
                // may not be the stored instance.
                if (GetExistingMessage(clientMessage.MessageId) != null)
                {
                    _clientMessages.RemoveAll(x => x.MessageId.Equals(clientMessage.MessageId));
                    FireClientMessageRemovedEvent(clientMessage);
                }
            }

            // Runs outside the lock. IsEmpty takes the lock again.
            CollapseMessageAreaIfEmpty();
        }

        /// <inheritdoc />
		public void RemoveMessage(object messageId)
        {
            // The lock is reentrant for the same thread, so the nested RemoveMessage call below
            // can take it again.
            lock (_messageListLock)
            {
                IClientMessage message = null;
                foreach (var existingMessage in _clientMessages)
                {
                    if (existingMessage.MessageId.Equals(messageId))
                    {
                        message = existingMessage;
                        break;
                    }
                }
                if (message != null)
                {
                    RemoveMessage(message);
                }
            }
		}

		/// <summary>
		/// Removes all messages except non closable messages.
		/// </summary>
		/// <param name="keepNonClosable">if set to <c>true</c> keep non closable.</param>
		public void RemoveAll(bool keepNonClosable)
        {
            lock(_messageListLock)
            {
                IList<IClientMessage> removedMessages = new List<IClientMessage>();
                foreach (IClientMessage clientMessage in _clientMessages)
                {
                    // With keepNonClosable false, every message is removed.
                    if(clientMessage.IsClosable || !keepNonClosable)
                    {
                        removedMessages.Add(clientMessage);
                    }
                }

                // Collected first and removed in a second pass, because removing during the first
                // foreach would throw.
                foreach (IClientMessage clientMessageToRemove in removedMessages)
                {
                    _clientMessages.Remove(clientMessageToRemove);
                }

                // Fires even when nothing was removed, with an empty list.
                FireClientMessagesRemovedEvent(removedMessages);
            }
            CollapseMessageAreaIfEmpty();
		}

		#endregion

        #region Private

        #region Expansion

        /// <summary>
        /// Expands the client message area.
        /// </summary>
        public void ExpandMessageArea()
        {
            IsExpanded = true;
        }

        /// <summary>
        /// Collapses the client message area.
        /// </summary>
        public void CollapseMessageArea()
        {
            IsExpanded = false;
        }

        private void CollapseMessageAreaIfEmpty()
        {
            if (IsExpanded)
            {
                // Only collapses. An expanded area with messages stays expanded, and a collapsed
                // area is never expanded here.
                IsExpanded = !IsEmpty;
            }
        }

        /// <summary>
        /// Gets the existing message.
        /// </summary>
        /// <param name="messageId">The message id.</param>
        /// <returns>Returns the existing message.</returns>
        private ClientMessage GetExistingMessage(object messageId)
        {
            // The caller must hold _messageListLock. Every stored entry must be a ClientMessage,
            // or the foreach cast throws.
            foreach (ClientMessage message in _clientMessages)
            {
                if (message.MessageId.Equals(messageId))
                    return message;
            }
            return null;
        }

		/// <summary>
		/// Removes the old messages.
		/// </summary>
		private void RemoveOldMessages()
        {
            // Called under the lock; the nested RemoveMessage takes it again on the same thread.
            // Non-closable messages can be dropped as well. Example: at 100 messages one is
            // removed, leaving 99, and the new one brings it back to 100.
            while (_clientMessages.Count >= MAX_MESSAGE_COUNT)
            {
                RemoveMessage(_clientMessages.OrderBy(x => x.CreateTime).First());
            }
        }

        /// <summary>
        /// Determines whether a message is disabled in the configuration.
        /// </summary>
        /// <param name="messageId">The message id.</param>
        /// <returns>True if the message is disabled.</returns>
        private bool IsMessageDisabled(object messageId)
        {
            if (_disabledClientMessages != null && _disabledClientMessages.Any())
            {
                // Ids are compared as invariant-culture strings, trimmed and lower-cased, so id
                // "IdA " matches entry "ida".
                var messageIdAsString = Convert.ToString(messageId, System.Globalization.CultureInfo.InvariantCulture);
                if (messageIdAsString != null)
                {
                    return _disabledClientMessages.Contains(messageIdAsString.Trim().ToLowerInvariant());
                }
            }

            return false;
        }

        #endregion

        #endregion
    }
}
