using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.SCH.Clients.Generic;
using VideoOS.SCH.Clients.Generic.Old;

namespace VideoOS.SCH.Clients.SmartClient
{
    /// <summary>
    /// Root Smart Client client.
    /// It is required for a user to create and instance of this class to connect and get data from the server.
    /// </summary>
    public class SmartClientClient
    {
        #region Public members

        /// <summary>
        /// Watch list which holds the Watches
        /// Only messages where one watch matches gets sent from the server to the smart client
        /// Use "SmartClientClient.Watchers.Add(watch)"
        /// </summary>
        public WatchList Watchers { get; private set; }
        /// <summary>
        /// The protocol generic client, not to be accessed unless explicitly needed and the user really know what they are doing
        /// </summary>
        public GenericClientOld GenericClient;
        #endregion // Public members

        #region Public properties

        public CommunicationSettings CommSettings { get; private set; }

        #endregion // Public properties

        #region Events

        /// <summary>
        /// Event fired when an error has ocurred on the server
        /// </summary>
        public event EventHandler<ServerErrorEventArgs> ServerError;

        /// <summary>
        /// Event fired when an error has ocurred on the client
        /// </summary>
        public event EventHandler<ClientErrorEventArgs> ClientError;

        /// <summary>
        /// Event fired when the state of the message thread has changed
        /// </summary>
        public event EventHandler<MsgChkStateChangedEventArgs> MsgChkStateChanged;

        /// <summary>
        /// Event fired when one or more messages from the server has been received
        /// </summary>
        public event System.EventHandler<MessageReceivedEventArgs> MessageReceived;

        #endregion Events

        #region Constructor

        /// <summary>
        /// Constructor of the smart client client
        /// /// Creates various sub object duplicates from generic client to easily get access to properties
        /// </summary>
        /// <param name="securityMode">Security/Encryption mode used when communicating with server</param>
        public SmartClientClient(CommSecurityMode securityMode)
        {
            // GenericClient has to exist before WatchList and CommunicationSettings, because both
            // are built around it. It is not null for the rest of this object's life unless the
            // public field is reassigned.
            GenericClient = new GenericClientOld { CommSettings = { SecurityMode = securityMode } };
            Watchers = new WatchList(GenericClient);
            CommSettings = new CommunicationSettings(GenericClient);
            // Every generic event is routed through a handler here that swallows subscriber
            // exceptions, so a faulty subscriber cannot break the generic client's threads.
            GenericClient.ClientError += new EventHandler<ClientErrorEventArgs>(HandleClientError);
            GenericClient.ServerError += new EventHandler<ServerErrorEventArgs>(HandleServerError);
            GenericClient.MsgChkStateChanged += new EventHandler<MsgChkStateChangedEventArgs>(HandleMsgChkStateChanged);
            GenericClient.MessageReceived += new EventHandler<VideoOS.SCH.Clients.Generic.MessageReceivedEventArgs>(HandleMessageReceived);
        }

        /// <summary>
        /// Constructor of the smart client client
        /// Creates various sub object duplicates from generic client to easily get access to properties
        /// </summary>
        public SmartClientClient()
            : this(CommSecurityMode.Windows)
        {
        }

        #endregion //Constructor

        #region Sub class public properties

        /// <summary>
        /// SessionID sent to server when connecting
        /// </summary>
        public Guid SessionID { get { return GenericClient.SessionID; } }

        /// <summary>
        /// Name of this client, is required by the server to be unique. Is registered by server as "<client name>:<session guid>" (randomly created string)
        /// </summary>
        public string ClientName { get { return GenericClient.ClientName; } }

        /// <summary>
        /// The number of milliseconds that the service checker thread waits for new messages from the server (how lond it locks to WaitForMessage())
        /// </summary>
        public int MillisecsToWaitForMsgs
        {
            // This is forwarded to the generic client and not stored here, so the value read back
            // is always the generic client's current value.
            get
            {
                return GenericClient.MillisecsToWaitForMsgs;
            }
            set
            {
                GenericClient.MillisecsToWaitForMsgs = value;
            }
        }

        /// <summary>
        /// The number of milliseconds that the check server thread waits before checking again, lower time will check more often, but might create higher load on both client and server
        /// </summary>
        public int MsgChkRunningInterval
        {
            // This is forwarded with no range check. Any validation of the interval is left to the
            // generic client.
            get
            {
                return GenericClient.MsgChkRunningInterval;
            }
            set
            {
                GenericClient.MsgChkRunningInterval = value;
            }
        }

        /// <summary>
        /// Time to wait for next check if the last check of messages has ended with an error
        /// </summary>
        public int MsgChkRunningErrorInterval
        {
            get { return GenericClient.MsgChkRunningErrorInterval; }
            set { GenericClient.MsgChkRunningErrorInterval = value; }
        }

        /// <summary>
        /// The current state of the message check / recieve thread that checks for messages
        /// </summary>
        public MsgChkStateEnum MsgChkState { get { return GenericClient.MsgChkState; } }

        #endregion // Sub class public properties

        #region Public methods

        /// <summary>
        /// Create the instance of the text logger
        /// </summary>
        /// <param name="serverTextLogConfigName"></param>
        /// <param name="serverTextLogFolder"></param>
        public void CreateTextLogger(string serverTextLogConfigName, string serverTextLogFolder)
        {
            GenericClient.CreateTextLogger(serverTextLogConfigName, serverTextLogFolder);
        }

        /// <summary>
        /// Manual method to start the "running" state of the message check/recieve thread that checks for messages
        /// </summary>
        public void StartMessageCheck()
        {
            // This only forwards the call. The events relayed by this class depend on the handlers
            // attached in the constructor.
            GenericClient.StartMessageCheck();
        }

        /// <summary>
        /// Manual method to stop the "running" state of the message check/recieve thread that checks for messages
        /// </summary>
        public void StopMessageCheck()
        {
            GenericClient.StopMessageCheck();
        }

        /// <summary>
        /// Force Stop of all messagesend/recieve threads. 
        /// Immediately Stops the client, overrides underlying threadpool state checks that might otherwise block the client from shutting down correctly
        ///   Aborts and recreates the underlying message check/recieve and message send thread pools
        /// </summary>
        /// <param name="closePermanently">Will close both recive and send thread threadpool. This will mean that the client must be recreated to be reused again</param>
        /// <returns>True if success</returns>
        public bool ForceStopMessageCheck(bool closePermanently)
        {
            // Handlers are detached only on a permanent close. After a non-permanent force stop
            // they stay attached, so events keep being relayed once the client restarts.
            if (closePermanently)
            {
                // Removing a newly created delegate works because C# delegates compare equal when
                // they share the same target and method. This detaches the handlers added in the
                // constructor.
                GenericClient.ClientError -= new EventHandler<ClientErrorEventArgs>(HandleClientError);
                GenericClient.ServerError -= new EventHandler<ServerErrorEventArgs>(HandleServerError);
                GenericClient.MsgChkStateChanged -= new EventHandler<MsgChkStateChangedEventArgs>(HandleMsgChkStateChanged);
                GenericClient.MessageReceived -= new EventHandler<VideoOS.SCH.Clients.Generic.MessageReceivedEventArgs>(HandleMessageReceived);
            }

            // The handlers are detached before the threads are stopped, so no event raised during
            // shutdown reaches this object's subscribers after a permanent close.
            return GenericClient.ForceStopMessageCheck(closePermanently);
        }

        /// <summary>
        /// Only the type name and the key/value pairs are carried over. The ID and Created values
        /// of the source message are not copied.
        /// </summary>
        private Generic.Message ConvertToGenericMessage(Message message)
        {
            // The typed message's MessageTypeName is passed through unchanged, so the server sees
            // the same name the typed class uses.
            Generic.Message retVal = new Generic.Message(message.MessageTypeName);

            foreach (MessageDataItem item in message.Data.BaseItems)
            {
                retVal.Data.Add(item.Key,item.Value);
            }
            return retVal;
        }

        /// <summary>
        /// Creates messages on the server from the send buffer
        /// Each message must be less than BufferSize property (a default value is used unless specified when creating the communication channel)
        /// Mostly only applicable when several smart clients are connected. 
        /// </summary>
        /// <param name="messages">List of empty messages where the response values are filled in when success</param>
        /// <returns>The number of messages created. Will not create more than are in the list</returns>
        public int CreateMessages(List<Message> messages)
        {
            // All messages are converted before anything is sent. If one conversion throws, none
            // of the list is sent.
            List<Generic.Message> genericMessages = new List<Generic.Message>();
            foreach (Message message in messages)
            {
                genericMessages.Add(ConvertToGenericMessage(message));
            }

            return GenericClient.CreateMessages(genericMessages);
        }

        /// <summary>
        /// Gets a list of all the names of the smart clients connected
        /// </summary>
        /// <returns>Valid list of connected clients, No null</returns>
        public List<string> GetConnectedClientNames()
        {
            return GenericClient.GetConnectedClientNames();
        }
        #endregion // Public methods

        #region Private help methods

        private string GetCallingMethodName()
        {
            // Frame 1 is the method that called GetCallingMethodName, not this method itself. The
            // name it returns depends on how many frames lie between this method and the original
            // failure site.
            System.Diagnostics.StackFrame frame = new System.Diagnostics.StackFrame(1);
            return frame.GetMethod().Name;
        }

        /// <summary>
        /// /// Raises the <see cref="ClientError"/> event.
        /// </summary>
        /// <param name="e">A <see cref="ClientErrorEventArgs"/> that contains the event data.</param>
        protected virtual void OnClientError(ClientErrorEventArgs e)
        {
            // The delegate is copied to a local before the null check, so a subscriber removed on
            // another thread between the check and the call cannot cause a NullReferenceException.
            EventHandler<ClientErrorEventArgs> clientError = ClientError;

            if (clientError != null)
            {
                clientError(this, e);
            }
        }

        /// <summary>
        /// /// Raises the <see cref="ServerError"/> event.
        /// </summary>
        /// <param name="e">A <see cref="ServerErrorEventArgs"/> that contains the event data.</param>
        protected virtual void OnServerError(ServerErrorEventArgs e)
        {
            EventHandler<ServerErrorEventArgs> serverError = ServerError;

            if (serverError != null)
            {
                serverError(this, e);
            }
        }

        /// <summary>
        /// Raises the <see cref="MsgChkStateChanged"/> event.
        /// </summary>
        /// <param name="e">A <see cref="MsgChkStateChangedEventArgs"/> that contains the event data.</param>
        protected virtual void OnMsgChkStateChanged(MsgChkStateChangedEventArgs e)
        {
            EventHandler<MsgChkStateChangedEventArgs> msgChkStateChanged = MsgChkStateChanged;

            if (msgChkStateChanged != null)
            {
                msgChkStateChanged(this, e);
            }
        }

        /// <summary>
        /// Raises the <see cref="MessageReceived"/> event.
        /// </summary>
        /// <param name="e">A <see cref="MessageReceivedEventArgs"/> that contains the event data.</param>
        protected virtual void OnMessageReceived(MessageReceivedEventArgs e)
        {
            EventHandler<MessageReceivedEventArgs> messageReceived = MessageReceived;

            if (messageReceived != null)
            {
                messageReceived(this, e);
            }
        }

        #endregion // Private help methods

        #region Private event handlers

        /// <summary>
        /// Thread handles client error event
        /// </summary>
        void HandleClientError(object sender, ClientErrorEventArgs e)
        {
            try
            {
                OnClientError(e);
            }
            catch (Exception exc)
            {
                // A subscriber exception is logged and swallowed. It is deliberately not raised
                // again as a ClientError, because that would call the same failing subscriber a
                // second time.
                GenericClient.WriteToTextLog(exc, "Exception occurred during SmartClient ClientError event (from generic client).", VideoOS.SCH.Base.LogType.Error);

                // consume any exception
            }
        }

        /// <summary>
        /// Thread handles server error event
        /// </summary>
        void HandleServerError(object sender, ServerErrorEventArgs e)
        {
            try
            {
                OnServerError(e);
            }
            catch (Exception exc)
            {
                // A subscriber exception is logged and swallowed so it does not propagate back
                // into the generic client.
                GenericClient.WriteToTextLog(exc, "Exception occurred during SmartClient ServerError event (from generic client).", VideoOS.SCH.Base.LogType.Error);

                // consume any exception
            }
        }

        /// <summary>
        /// Thread handles message check/recieve thread state has changed
        /// </summary>
        void HandleMsgChkStateChanged(object sender, MsgChkStateChangedEventArgs e)
        {
            try
            {
                OnMsgChkStateChanged(e);
            }
            catch (Exception exc)
            {
                // A subscriber exception is logged and swallowed so it does not propagate back
                // into the generic client.
                GenericClient.WriteToTextLog(exc, "Exception occurred during SmartClient MsgChkStateChanged event (from generic client).", VideoOS.SCH.Base.LogType.Error);

                // consume any exception
            }
        }

        /// <summary>
        /// Returns true only when every received item was accepted and every expected item was set.
        /// On false the caller must not use smartClientMsg and falls back to a generic message.
        /// </summary>
        private bool MoveDataToSpecificMessage(Generic.Message genericMsg, Message smartClientMsg)
        {
            foreach (Generic.MessageData data in genericMsg.Data)
            {
                // The first key the typed message rejects stops the copy. Items already set stay
                // on the partly filled message, which the caller then discards.
                if (!smartClientMsg.Data.TrySetDataItem(data.Key, data.Value))
                {
                    PrepareAndFireClientError(new Base.ServiceChannelException("TrySetDataItem() failed in MoveDataToSpecificMessage(). Generic MessageTypeName = '" + genericMsg.MessageTypeName +
                                                                                                                    "', SmartClient MessageTypeName = '" + smartClientMsg.MessageTypeName +
                                                                                                                    "', key = '" + data.Key +
                                                                                                                    "', value = " + data.Value + "'."));
                    return(false);
                }
            }

            // This catches the opposite case, where every received key fit but the typed message
            // expects more keys than arrived. For example, 2 items received against 3 expected
            // fails here, even though no TrySetDataItem call failed.
            if (!smartClientMsg.Data.AllDataItemsTouched)
            {
                PrepareAndFireClientError(new Base.ServiceChannelException("Could not initiate a Smart Client message. Generic MessageTypeName = '" + genericMsg.MessageTypeName +
                                                                                "', SmartClient MessageTypeName = '" + smartClientMsg.MessageTypeName + 
                                                                                "'. At least one data item was missing. Received " + genericMsg.Data.Count.ToString() +
                                                                                " data item(s), expected " + smartClientMsg.Data.BaseItems.Count().ToString() + "."));
                return (false);
            }

            return (true);
        }


        private void CreateAndAddSmartClientGenMsg(MessageReceivedEventArgs eventArgsToRet,
                                                    Generic.Message genMsg)
        {
            // ID and Created are kept from the source message, so a generic fallback can still be
            // matched to the message it replaces.
            MessageGeneric smartClientMsg = new MessageGeneric(genMsg.MessageTypeName, genMsg.ID, genMsg.Created);
            foreach (Generic.MessageData data in genMsg.Data)
            {
                // Every value is stored as a string item, so no type check can fail here. That is
                // why this path is used as the fallback.
                smartClientMsg.Data.Items.Add(new MessageDataItemString(data.Key, data.Value));
            }
            eventArgsToRet.GenericMsgs.Add(smartClientMsg);
        }
        

        private MessageReceivedEventArgs CreateMessageReceivedEventData(Generic.MessageReceivedEventArgs genericEventArgs, 
                                                                            out int noofMessagesCreated)
        {
            // One event args object collects all messages from one received batch, sorted into
            // per-type lists.
            MessageReceivedEventArgs retVal = new MessageReceivedEventArgs();
            // Because every input message yields one output, this count equals the number of
            // messages received. It is zero only when the incoming batch is empty.
            noofMessagesCreated = 0;

            foreach(Generic.Message genMsg in genericEventArgs.MessagesReceived)
            {

                Message smartClientMsg;
                bool retryAsGeneric = false;
                // The type name is compared case-insensitively by lowering both sides, so
                // "devicechanged" and "DeviceChanged" both select the typed branch. Each branch
                // either adds one typed message or sets retryAsGeneric, so every incoming message
                // produces exactly one outgoing message.
                if (genMsg.MessageTypeName.ToLower() == "DeviceChanged".ToLower())
                {
                    smartClientMsg = new MessageDeviceChanged(genMsg.ID, genMsg.Created);
                    if (MoveDataToSpecificMessage(genMsg, smartClientMsg))
                    {
                        retVal.DeviceChangedMsgs.Add((MessageDeviceChanged)smartClientMsg);
                        ++noofMessagesCreated;
                    }
                    else
                    {
                        retryAsGeneric = true;
                    }
                }
                else if (genMsg.MessageTypeName.ToLower() == "VideoWallChanged".ToLower())
                {
                    smartClientMsg = new MessageVideoWallChanged(genMsg.ID, genMsg.Created);
                    if (MoveDataToSpecificMessage(genMsg, smartClientMsg))
                    {
                        retVal.VideoWallChangedMsgs.Add((MessageVideoWallChanged)smartClientMsg);
                        ++noofMessagesCreated;
                    }
                    else
                    {
                        retryAsGeneric = true;
                    }
                }
                else if (genMsg.MessageTypeName.ToLower() == "VideoWallPresetChanged".ToLower())
                {
                    smartClientMsg = new MessageVideoWallPresetChanged(genMsg.ID, genMsg.Created);
                    if (MoveDataToSpecificMessage(genMsg, smartClientMsg))
                    {
                        retVal.VideoWallPresetChangedMsgs.Add((MessageVideoWallPresetChanged)smartClientMsg);
                        ++noofMessagesCreated;
                    }
                    else
                    {
                        retryAsGeneric = true;
                    }
                }
                else if (genMsg.MessageTypeName.ToLower() == "MonitorChanged".ToLower())
                {
                    smartClientMsg = new MessageMonitorChanged(genMsg.ID, genMsg.Created);
                    if (MoveDataToSpecificMessage(genMsg, smartClientMsg))
                    {
                        retVal.MonitorChangedMsgs.Add((MessageMonitorChanged)smartClientMsg);
                        ++noofMessagesCreated;
                    }
                    else
                    {
                        retryAsGeneric = true;
                    }
                }
                else if (genMsg.MessageTypeName.ToLower() == "MonitorPresetChanged".ToLower())
                {
                    smartClientMsg = new MessageMonitorPresetChanged(genMsg.ID, genMsg.Created);
                    if (MoveDataToSpecificMessage(genMsg, smartClientMsg))
                    {
                        retVal.MonitorPresetChangedMsgs.Add((MessageMonitorPresetChanged)smartClientMsg);
                        ++noofMessagesCreated;
                    }
                    else
                    {
                        retryAsGeneric = true;
                    }
                }
                else if (genMsg.MessageTypeName.ToLower() == "MonitorViewChanged".ToLower())
                {
                    smartClientMsg = new MessageMonitorViewChanged(genMsg.ID, genMsg.Created);
                    if (MoveDataToSpecificMessage(genMsg, smartClientMsg))
                    {
                        retVal.MonitorViewChangedMsgs.Add((MessageMonitorViewChanged)smartClientMsg);
                        ++noofMessagesCreated;
                    }
                    else
                    {
                        retryAsGeneric = true;
                    }
                }
                else if (genMsg.MessageTypeName.ToLower() == "ViewLayoutChanged".ToLower())
                {
                    smartClientMsg = new MessageViewLayoutChanged(genMsg.ID, genMsg.Created);
                    if (MoveDataToSpecificMessage(genMsg, smartClientMsg))
                    {
                        retVal.ViewLayoutChangedMsgs.Add((MessageViewLayoutChanged)smartClientMsg);
                        ++noofMessagesCreated;
                    }
                    else
                    {
                        retryAsGeneric = true;
                    }
                }
                else if (genMsg.MessageTypeName.ToLower() == "ViewLayoutGroupChanged".ToLower())
                {
                    smartClientMsg = new MessageViewLayoutGroupChanged(genMsg.ID, genMsg.Created);
                    if (MoveDataToSpecificMessage(genMsg, smartClientMsg))
                    {
                        retVal.ViewLayoutGroupChangedMsgs.Add((MessageViewLayoutGroupChanged)smartClientMsg);
                        ++noofMessagesCreated;
                    }
                    else
                    {
                        retryAsGeneric = true;
                    }
                }
                else if (genMsg.MessageTypeName.ToLower() == "ViewChanged".ToLower())
                {
                    smartClientMsg = new MessageViewChanged(genMsg.ID, genMsg.Created);
                    if (MoveDataToSpecificMessage(genMsg, smartClientMsg))
                    {
                        retVal.ViewChangedMsgs.Add((MessageViewChanged)smartClientMsg);
                        ++noofMessagesCreated;
                    }
                    else
                    {
                        retryAsGeneric = true;
                    }
                }
                else if (genMsg.MessageTypeName.ToLower() == "ViewGroupChanged".ToLower())
                {
                    smartClientMsg = new MessageViewGroupChanged(genMsg.ID, genMsg.Created);
                    if (MoveDataToSpecificMessage(genMsg, smartClientMsg))
                    {
                        retVal.ViewGroupChangedMsgs.Add((MessageViewGroupChanged)smartClientMsg);
                        ++noofMessagesCreated;
                    }
                    else
                    {
                        retryAsGeneric = true;
                    }
                }
                else if (genMsg.MessageTypeName.ToLower() == "ViewItemChanged".ToLower())
                {
                    smartClientMsg = new MessageViewItemChanged(genMsg.ID, genMsg.Created);
                    if (MoveDataToSpecificMessage(genMsg, smartClientMsg))
                    {
                        retVal.ViewItemChangedMsgs.Add((MessageViewItemChanged)smartClientMsg);
                        ++noofMessagesCreated;
                    }
                    else
                    {
                        retryAsGeneric = true;
                    }
                }
                else
                {
                    // Not specific messagetype - create generic
                    CreateAndAddSmartClientGenMsg(retVal, genMsg);
                    ++noofMessagesCreated;
                }

                // A typed message that failed to fill is dropped and replaced by a generic copy
                // holding every key and value as strings. The receiver still gets the data, and a
                // ClientError has already been raised for the mismatch.
                if (retryAsGeneric)
                {
                    // At least one of the data elements didnt fit the expectations of the client (int, bool etc)
                    // retry as generic message
                    CreateAndAddSmartClientGenMsg(retVal, genMsg);
                    ++noofMessagesCreated;
                }
            }
            return(retVal);
        }

        private void PrepareAndFireClientError(string errorContext, Exception clientExc)
        {
            try
            {
                ClientErrorEventArgs args = new ClientErrorEventArgs(errorContext, clientExc);
                
                OnClientError(args);
            }
            catch (Exception exceptionDuringCbMsgEvents)
            {
                // If a ClientError subscriber throws while an error is being reported, the
                // exception is only logged. This stops error reporting from turning into
                // recursion.
                GenericClient.WriteToTextLog(exceptionDuringCbMsgEvents, "Exception occurred during SmartClient ClientError event.", Base.LogType.Error);

                // consume any exception
            }
        }

        private void PrepareAndFireClientError(Exception clientExc)
        {
            // The error context becomes the name taken from the stack, so moving or inlining this
            // overload changes the text that subscribers receive.
            PrepareAndFireClientError(GetCallingMethodName(), clientExc);
        }

        /// <summary>
        /// Thread handles message recieved. 
        /// Sorts messages according to the unlimited number of datatypes
        /// </summary>
        void HandleMessageReceived(object sender, Generic.MessageReceivedEventArgs e)
        {
            try
            {
                int noofMessagesCreated;
                MessageReceivedEventArgs gcEventArgsToRet = CreateMessageReceivedEventData(e, out noofMessagesCreated);

                // Subscribers are not called for an empty batch, so MessageReceived never fires
                // with no messages in it.
                if (noofMessagesCreated > 0)
                    OnMessageReceived(gcEventArgsToRet);
            }
            catch (Exception exceptionDuringCbMsgEvents)
            {
                // Any exception from conversion or from a MessageReceived subscriber is reported
                // as a ClientError instead of being rethrown into the generic client's receive
                // thread.
                PrepareAndFireClientError(exceptionDuringCbMsgEvents);
            }

        }

        #endregion // Private event handlers
    }
}
