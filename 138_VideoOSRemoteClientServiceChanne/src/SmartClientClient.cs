using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using VideoOS.IdentityServer.Common.Handlers;
using VideoOS.RemoteClient.ServiceChannel.GenericClient;
using JetBrains.Annotations;
using VideoOS.SCH.Base;
using ITokenCache = VideoOS.IdentityServer.Common.Handlers.ITokenCache;
using VideoOS.SCH.Clients.SmartClient;

namespace VideoOS.RemoteClient.ServiceChannel
{
    /// <summary>
    /// The smart client service channel.3rd party SC client implementations should use this type of service channel.
    /// </summary>
    public class SmartClientClient : ISmartClientClient
    {
        /// <summary>
        /// Constructs new instance of SmartClientClient.
        /// </summary>
        /// <param name="identityTokenCache">Cache for Identity server. Third party, eg DRARIVEL, must pass this if using Azure Identity server</param> 
        /// <param name="isOAuthSecure">Check is Secure communcation is on or off</param>
        public SmartClientClient([CanBeNull] ITokenCache identityTokenCache, bool isOAuthSecure) 
            : this(new GenericClient.GenericClient(identityTokenCache, isOAuthSecure))
        {
        }

        /// <summary>
        /// Test-support only internal constructor.
        /// </summary>
        internal SmartClientClient([NotNull] IGenericClient genericClient)
        {
            // The watch list and communication settings are built on the same generic client, so
            // they must be created after it is assigned.
            GenericClient = genericClient;
            Watchers = new WatchList(GenericClient);
            CommSettings = new CommunicationSettings(GenericClient);

            // All four generic client events are re-raised from this object with this object as
            // sender; ForceStopMessageCheck(true) detaches exactly these four handlers, so any
            // handler added here must also be removed there.
            GenericClient.ClientError += HandleClientError;
            GenericClient.ServerError += HandleServerError;
            GenericClient.MsgChkStateChanged += HandleMsgChkStateChanged;
            GenericClient.MessageReceived += HandleMessageReceived;
        }

        public event EventHandler<ServerErrorEventArgs> ServerError;
        public event EventHandler<ClientErrorEventArgs> ClientError;
        public event EventHandler<MsgChkStateChangedEventArgs> MsgChkStateChanged;
        public event EventHandler<MessageReceivedEventArgs> MessageReceived;

        public IGenericClient GenericClient { get; }

        public IWatchList Watchers { get; }
        public ICommunicationSettings CommSettings { get; }

        /// <summary>
        /// Session ID used by this client.
        /// </summary>
        public Guid SessionID { get { return GenericClient.SessionID; } }

        /// <summary>
        /// Client name used by this client.
        /// </summary>
        public string ClientName { get { return GenericClient.ClientName; } }

        /// <summary>
        /// Milliseconds to wait for new messages before responding to an empty message check.
        /// If messages arrive before this wait time expires they are responded to immediately.
        /// If no messages arrive the response returned contains 0 (zero) messages.
        /// Last value set is remembered, but not stored externally for next session;
        /// the value needs to be set every time you use this class.
        /// Initial value is 30 seconds.
        /// </summary>
        public int MillisecsToWaitForMsgs
        {
            // No value is stored here; the generic client holds the setting, so it is shared with
            // every other user of the same generic client.
            get { return GenericClient.MillisecsToWaitForMsgs; }
            set { GenericClient.MillisecsToWaitForMsgs = value; }
        }

        /// <summary>
        /// The time (in milliseconds) that should elapse between message checks when service channel is running.
        /// Last value set is remembered, but not stored externally for next session;
        /// the value needs to be set every time you use this class.
        /// Initial value is 2000 (2 seconds).
        /// Please note that this value has no impact at all on how fast your requests towards the server are performed.
        /// The only meaning this value has is the delay from responses arrive from the server until your next check
        /// for new messages is initiated. So a low value may make your client more responsive while haveing no
        /// impact on the network/server. Values lower than 500 ms are forcibly replaced with 500 ms.
        /// </summary>
        public int MsgChkRunningInterval
        {
            // Forwarded unchanged; any lower bound on the interval is applied by the generic
            // client, not here.
            get { return GenericClient.MsgChkRunningInterval; }
            set { GenericClient.MsgChkRunningInterval = value; }
        }

        /// <summary>
        /// The time (in milliseconds) that should elapse between message checks when service channel is running
        /// and the server communication has failed. This is an exponential algorithm with a configurable ceiling;
        /// if this value is for example 2 seconds, the interval will be reduced by a factor of 2 between each
        /// server connection attempt, but never go above the ceiling.
        /// Last value set is remembered, but not stored externally for next session;
        /// the value needs to be set every time you use this class.
        /// Initial value is 120000 (2 minutes). Values lower than 1000 are forcibly replaced with 1000.
        /// </summary>
        public int MsgChkRunningErrorInterval
        {
            // Forwarded unchanged; any lower bound on the error interval is applied by the generic
            // client, not here.
            get { return GenericClient.MsgChkRunningErrorInterval; }
            set { GenericClient.MsgChkRunningErrorInterval = value; }
        }

        /// <summary>
        /// The current message check state.
        /// </summary>
        public MsgChkStateEnum MsgChkState { get { return GenericClient.MsgChkState; } }

        /// <summary>
        /// Enables message check.
        /// </summary>
        public void StartMessageCheck()
        {
            GenericClient.StartMessageCheck();
        }

        /// <summary>
        /// Disables message check.
        /// </summary>
        public void StopMessageCheck()
        {
            GenericClient.StopMessageCheck();
        }

        /// <summary>
        /// Force stops ongoing message check. A call to this function will wait until any ongoing
        /// worker function instance has finished and will then return.
        /// If closePermanently == true, event handlers etc are explicitly detached and the object then
        /// may be closed and disposed from outside. The object instance will then no longer work.
        /// </summary>
        public bool ForceStopMessageCheck(bool closePermanently)
        {
            // Handlers are detached before the generic client is stopped, so no event raised while
            // stopping reaches this object's subscribers when closing permanently.
            if(closePermanently)
            {
                GenericClient.ClientError -= HandleClientError;
                GenericClient.ServerError -= HandleServerError;
                GenericClient.MsgChkStateChanged -= HandleMsgChkStateChanged;
                GenericClient.MessageReceived -= HandleMessageReceived;
            }

            return GenericClient.ForceStopMessageCheck(closePermanently);
        }

        /// <summary>
        /// Only the type name and the key/value pairs of the data items are copied; nothing else on
        /// the Smart Client message reaches the generic message.
        /// </summary>
        private GenericClient.Message ConvertToGenericMessage(Message smartClientMessage)
        {
            GenericClient.Message messageToRet = new GenericClient.Message(smartClientMessage.MessageTypeName);
            // Keys are added in the order BaseItems yields them; a repeated key is handled by
            // whatever the generic data collection does on Add.
            foreach(MessageDataItem messageDataItem in smartClientMessage.Data.BaseItems)
                messageToRet.Data.Add(messageDataItem.Key, messageDataItem.Value);

            return messageToRet;
        }

        /// <summary>
        /// Places one or several messages to recipient(s) in the Communication Network.
        /// Returns the number of messages sent (>= 0), or -1 if no transmission was even attempted
        /// due to an internal error (client error).
        /// </summary>
        public int CreateMessages(List<Message> messages)
        {
            // Every message is converted before any is sent, so an exception during conversion
            // means none of the list is sent.
            List<GenericClient.Message> genericMessages = new List<GenericClient.Message>();
            foreach(Message message in messages)
                genericMessages.Add(ConvertToGenericMessage(message));

            return GenericClient.CreateMessages(genericMessages);
        }

        /// <summary>
        /// Returns a list of connected client names, sorted by client name.
        /// </summary>
        public List<string> GetConnectedClientNames()
        {
            return GenericClient.GetConnectedClientNames();
        }

        private string GetCallingMethodName()
        {
            // Frame 1 is the direct caller of this method, so the name is only useful when called
            // straight from the method that should be reported; a wrapper in between, or inlining,
            // changes the name.
            StackFrame stackFrame = new StackFrame(1);
            return stackFrame.GetMethod().Name;
        }

        protected virtual void OnClientError(ClientErrorEventArgs e)
        {
            // The delegate is copied to a local first so that a subscriber detaching on another
            // thread between the null check and the call cannot cause a null invocation.
            EventHandler<ClientErrorEventArgs> handler = ClientError;
            if(handler != null)
                handler(this, e);
        }

        protected virtual void OnServerError(ServerErrorEventArgs e)
        {
            EventHandler<ServerErrorEventArgs> handler = ServerError;
            if(handler != null)
                handler(this, e);
        }

        protected virtual void OnMsgChkStateChanged(MsgChkStateChangedEventArgs e)
        {
            EventHandler<MsgChkStateChangedEventArgs> handler = MsgChkStateChanged;
            if(handler != null)
                handler(this, e);
        }

        protected virtual void OnMessageReceived(MessageReceivedEventArgs e)
        {
            EventHandler<MessageReceivedEventArgs> handler = MessageReceived;
            if(handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Exceptions thrown by subscribers are logged and swallowed so an error report can never
        /// itself fail the caller.
        /// </summary>
        private void PrepareAndFireClientError(string errorContext, Exception clientExc)
        {
            try
            {
                ClientErrorEventArgs ev = new ClientErrorEventArgs(errorContext, clientExc);
                OnClientError(ev);
            }
            catch(Exception ex)
            {
                GenericClient.WriteToTextLog(ex, "Exception occurred during SmartClient ClientError event.", Microsoft.Extensions.Logging.LogLevel.Error);
            }
        }

        private void PrepareAndFireClientError(Exception clientExc)
        {
            // The context becomes the name of the method that called this overload, for example
            // "MoveDataToSpecificMessage".
            PrepareAndFireClientError(GetCallingMethodName(), clientExc);
        }

        /// <summary>
        /// The generic client's arguments are passed on unchanged; only the sender becomes this
        /// object.
        /// </summary>
        private void HandleClientError(object sender, ClientErrorEventArgs e)
        {
            try
            {
                OnClientError(e);
            }
            catch(Exception ex)
            {
                GenericClient.WriteToTextLog(ex, "Exception occurred during SmartClient ClientError event (from generic client).", Microsoft.Extensions.Logging.LogLevel.Error);
            }
        }

        private void HandleServerError(object sender, ServerErrorEventArgs e)
        {
            try
            {
                OnServerError(e);
            }
            catch(Exception ex)
            {
                GenericClient.WriteToTextLog(ex, "Exception occurred during SmartClient ServerError event (from generic client).", Microsoft.Extensions.Logging.LogLevel.Error);
            }
        }

        private void HandleMsgChkStateChanged(object sender, MsgChkStateChangedEventArgs e)
        {
            try
            {
                OnMsgChkStateChanged(e);
            }
            catch(Exception ex)
            {
                GenericClient.WriteToTextLog(ex, "Exception occurred during SmartClient MsgChkStateChanged event (from generic client).", Microsoft.Extensions.Logging.LogLevel.Error);
            }
        }

        /// <summary>
        /// Returns false on the first key the specific message rejects, or when a declared data
        /// item was never set; a client error is raised in both cases, and the caller then falls
        /// back to a generic message. Data items set before a failure stay set on the discarded
        /// message.
        /// </summary>
        private bool MoveDataToSpecificMessage(GenericClient.Message genericMsg, Message smartClientMsg)
        {
            foreach(GenericClient.MessageData msgData in genericMsg.Data)
            {
                if(!smartClientMsg.Data.TrySetDataItem(msgData.Key, msgData.Value))
                {
                    PrepareAndFireClientError(new ServiceChannelException("TrySetDataItem() failed in MoveDataToSpecificMessage(). Generic MessageTypeName = '" +
                        genericMsg.MessageTypeName + "', SmartClient MessageTypeName = '" + smartClientMsg.MessageTypeName + "', key = '" + msgData.Key + "', value = " +
                        msgData.Value + "'."));
                    return false;
                }
            }

            // A message with fewer keys than the specific type declares is rejected here even if
            // every received key was accepted; for example 2 received items against 3 expected
            // fails.
            if(!smartClientMsg.Data.AllDataItemsTouched)
            {
                PrepareAndFireClientError(new ServiceChannelException("Could not initiate a Smart Client message. Generic MessageTypeName = '" +
                    genericMsg.MessageTypeName + "', SmartClient MessageTypeName = '" + smartClientMsg.MessageTypeName + "'. At least one data item was missing. Received " +
                    genericMsg.Data.Count.ToString(CultureInfo.InvariantCulture) + " data item(s), expected " + smartClientMsg.Data.BaseItems.Count().ToString(CultureInfo.InvariantCulture) + "."));
                return false;
            }

            return true;
        }

        private void CreateAndAddSmartClientGenMsg(MessageReceivedEventArgs eventArgsToRet, GenericClient.Message genMsg)
        {
            // ID and creation time are carried over so a fallback message can still be matched to
            // the original.
            MessageGeneric smartClientGenMsg = new MessageGeneric(genMsg.MessageTypeName, genMsg.ID, genMsg.Created);
            foreach(GenericClient.MessageData messageData in genMsg.Data)
            {
                // Every value is kept as a string; no typed parsing is attempted for generic
                // messages.
                smartClientGenMsg.Data.Items.Add(new MessageDataItemString(messageData.Key, messageData.Value));
            }
            eventArgsToRet.GenericMsgs.Add(smartClientGenMsg);
        }

        /// <summary>
        /// Each received message yields exactly one output message, either a typed one or a generic
        /// one, so the count equals the number received unless an exception stops the loop.
        /// </summary>
        private MessageReceivedEventArgs CreateMessageReceivedEventData(GenericClient.MessageReceivedEventArgs genericEventArgs, out int noofMessagesCreated)
        {
            MessageReceivedEventArgs eventArgsToRet = new MessageReceivedEventArgs();
            noofMessagesCreated = 0;

            bool createGenericMessage;
            Message specificMessage;
            foreach(GenericClient.Message genericMsg in genericEventArgs.MessagesReceived)
            {
                createGenericMessage = false;

                // Type names are compared ordinally and without regard to case, so "devicechanged"
                // selects the same branch as "DeviceChanged".
                if(string.Equals(genericMsg.MessageTypeName, "DeviceChanged", StringComparison.OrdinalIgnoreCase))
                {
                    specificMessage = new MessageDeviceChanged(genericMsg.ID, genericMsg.Created);
                    if(MoveDataToSpecificMessage(genericMsg, specificMessage))
                    {
                        eventArgsToRet.DeviceChangedMsgs.Add((MessageDeviceChanged)specificMessage);
                        ++noofMessagesCreated;
                    }
                    else
                        createGenericMessage = true;
                }
                else if(string.Equals(genericMsg.MessageTypeName, "VideoWallChanged", StringComparison.OrdinalIgnoreCase))
                {
                    specificMessage = new MessageVideoWallChanged(genericMsg.ID, genericMsg.Created);
                    if(MoveDataToSpecificMessage(genericMsg, specificMessage))
                    {
                        eventArgsToRet.VideoWallChangedMsgs.Add((MessageVideoWallChanged)specificMessage);
                        ++noofMessagesCreated;
                    }
                    else
                        createGenericMessage = true;
                }
                else if(string.Equals(genericMsg.MessageTypeName, "VideoWallPresetChanged", StringComparison.OrdinalIgnoreCase))
                {
                    specificMessage = new MessageVideoWallPresetChanged(genericMsg.ID, genericMsg.Created);
                    if(MoveDataToSpecificMessage(genericMsg, specificMessage))
                    {
                        eventArgsToRet.VideoWallPresetChangedMsgs.Add((MessageVideoWallPresetChanged)specificMessage);
                        ++noofMessagesCreated;
                    }
                    else
                        createGenericMessage = true;
                }
                else if(string.Equals(genericMsg.MessageTypeName, "MonitorChanged", StringComparison.OrdinalIgnoreCase))
                {
                    specificMessage = new MessageMonitorChanged(genericMsg.ID, genericMsg.Created);
                    if(MoveDataToSpecificMessage(genericMsg, specificMessage))
                    {
                        eventArgsToRet.MonitorChangedMsgs.Add((MessageMonitorChanged)specificMessage);
                        ++noofMessagesCreated;
                    }
                    else
                        createGenericMessage = true;
                }
                else if(string.Equals(genericMsg.MessageTypeName, "MonitorPresetChanged", StringComparison.OrdinalIgnoreCase))
                {
                    specificMessage = new MessageMonitorPresetChanged(genericMsg.ID, genericMsg.Created);
                    if(MoveDataToSpecificMessage(genericMsg, specificMessage))
                    {
                        eventArgsToRet.MonitorPresetChangedMsgs.Add((MessageMonitorPresetChanged)specificMessage);
                        ++noofMessagesCreated;
                    }
                    else
                        createGenericMessage = true;
                }
                else if(string.Equals(genericMsg.MessageTypeName, "MonitorViewChanged", StringComparison.OrdinalIgnoreCase))
                {
                    specificMessage = new MessageMonitorViewChanged(genericMsg.ID, genericMsg.Created);
                    if(MoveDataToSpecificMessage(genericMsg, specificMessage))
                    {
                        eventArgsToRet.MonitorViewChangedMsgs.Add((MessageMonitorViewChanged)specificMessage);
                        ++noofMessagesCreated;
                    }
                    else
                        createGenericMessage = true;
                }
                else if(string.Equals(genericMsg.MessageTypeName, "ViewLayoutChanged", StringComparison.OrdinalIgnoreCase))
                {
                    specificMessage = new MessageViewLayoutChanged(genericMsg.ID, genericMsg.Created);
                    if(MoveDataToSpecificMessage(genericMsg, specificMessage))
                    {
                        eventArgsToRet.ViewLayoutChangedMsgs.Add((MessageViewLayoutChanged)specificMessage);
                        ++noofMessagesCreated;
                    }
                    else
                        createGenericMessage = true;
                }
                else if(string.Equals(genericMsg.MessageTypeName, "ViewLayoutGroupChanged", StringComparison.OrdinalIgnoreCase))
                {
                    specificMessage = new MessageViewLayoutGroupChanged(genericMsg.ID, genericMsg.Created);
                    if(MoveDataToSpecificMessage(genericMsg, specificMessage))
                    {
                        eventArgsToRet.ViewLayoutGroupChangedMsgs.Add((MessageViewLayoutGroupChanged)specificMessage);
                        ++noofMessagesCreated;
                    }
                    else
                        createGenericMessage = true;
                }
                else if(string.Equals(genericMsg.MessageTypeName, "ViewChanged", StringComparison.OrdinalIgnoreCase))
                {
                    specificMessage = new MessageViewChanged(genericMsg.ID, genericMsg.Created);
                    if(MoveDataToSpecificMessage(genericMsg, specificMessage))
                    {
                        eventArgsToRet.ViewChangedMsgs.Add((MessageViewChanged)specificMessage);
                        ++noofMessagesCreated;
                    }
                    else
                        createGenericMessage = true;
                }
                else if(string.Equals(genericMsg.MessageTypeName, "ViewGroupChanged", StringComparison.OrdinalIgnoreCase))
                {
                    specificMessage = new MessageViewGroupChanged(genericMsg.ID, genericMsg.Created);
                    if(MoveDataToSpecificMessage(genericMsg, specificMessage))
                    {
                        eventArgsToRet.ViewGroupChangedMsgs.Add((MessageViewGroupChanged)specificMessage);
                        ++noofMessagesCreated;
                    }
                    else
                        createGenericMessage = true;
                }
                else if(string.Equals(genericMsg.MessageTypeName, "ViewItemChanged", StringComparison.OrdinalIgnoreCase))
                {
                    specificMessage = new MessageViewItemChanged(genericMsg.ID, genericMsg.Created);
                    if(MoveDataToSpecificMessage(genericMsg, specificMessage))
                    {
                        eventArgsToRet.ViewItemChangedMsgs.Add((MessageViewItemChanged)specificMessage);
                        ++noofMessagesCreated;
                    }
                    else
                        createGenericMessage = true;
                }
                else if(string.Equals(genericMsg.MessageTypeName, "RetrievalTaskChanged", StringComparison.OrdinalIgnoreCase))
                {
                    specificMessage = new MessageRetrievalTaskChanged(genericMsg.ID, genericMsg.Created);
                    if(MoveDataToSpecificMessage(genericMsg, specificMessage))
                    {
                        eventArgsToRet.RetrievalTaskChangedMsg.Add((MessageRetrievalTaskChanged)specificMessage);
                        ++noofMessagesCreated;
                    }
                    else
                        createGenericMessage = true;
                }
                else if (string.Equals(genericMsg.MessageTypeName, "RecordingsChanged", StringComparison.OrdinalIgnoreCase))
                {
                    specificMessage = new MessageRecordingsChanged(genericMsg.ID, genericMsg.Created);
                    if (MoveDataToSpecificMessage(genericMsg, specificMessage))
                    {
                        eventArgsToRet.RecordingsChangedMsg.Add((MessageRecordingsChanged)specificMessage);
                        ++noofMessagesCreated;
                    }
                    else
                        createGenericMessage = true;
                }
                else if (string.Equals(genericMsg.MessageTypeName, "RecordingServerActivated", StringComparison.OrdinalIgnoreCase))
                {
                    specificMessage = new MessageRecordingServerActivated(genericMsg.ID, genericMsg.Created);
                    if (MoveDataToSpecificMessage(genericMsg, specificMessage))
                    {
                        eventArgsToRet.RecordingServerActivatedMsgs.Add((MessageRecordingServerActivated)specificMessage);
                        ++noofMessagesCreated;
                    }
                    else
                        createGenericMessage = true;
                }
                else if (string.Equals(genericMsg.MessageTypeName, "EdgeJobUpdated", StringComparison.OrdinalIgnoreCase))
                {
                    specificMessage = new MessageEdgeJobUpdated(genericMsg.ID, genericMsg.Created);
                    if (MoveDataToSpecificMessage(genericMsg, specificMessage))
                    {
                        eventArgsToRet.EdgeJobUpdatedMsgs.Add((MessageEdgeJobUpdated)specificMessage);
                        ++noofMessagesCreated;
                    }
                    else
                        createGenericMessage = true;
                }
                else if (string.Equals(genericMsg.MessageTypeName, "ManualRecordingStateChanged", StringComparison.OrdinalIgnoreCase))
                {
                    specificMessage = new MessageManualRecordingStateChanged(genericMsg.ID, genericMsg.Created);
                    if (MoveDataToSpecificMessage(genericMsg, specificMessage))
                    {
                        eventArgsToRet.ManualRecordingStateChangedMsgs.Add((MessageManualRecordingStateChanged)specificMessage);
                        ++noofMessagesCreated;
                    }
                    else
                        createGenericMessage = true;
                }
                else if (string.Equals(genericMsg.MessageTypeName, "HardwareMoved", StringComparison.OrdinalIgnoreCase))
                {
                    specificMessage = new MessageHardwareMoved(genericMsg.ID, genericMsg.Created);
                    if (MoveDataToSpecificMessage(genericMsg, specificMessage))
                    {
                        eventArgsToRet.HardwareMovedMsgs.Add((MessageHardwareMoved)specificMessage);
                        ++noofMessagesCreated;
                    }
                    else
                        createGenericMessage = true;
                }
                else
                {
                    // Message types with no typed class are passed through as generic messages
                    // rather than dropped.
                    CreateAndAddSmartClientGenMsg(eventArgsToRet, genericMsg);
                    ++noofMessagesCreated;
                }

                // problems parsing message, create generic type ("MessageGeneric") SmartClient message
                if(createGenericMessage)
                {
                    CreateAndAddSmartClientGenMsg(eventArgsToRet, genericMsg);
                    ++noofMessagesCreated;
                }
            }

            return eventArgsToRet;
        }

        private void HandleMessageReceived(object sender, GenericClient.MessageReceivedEventArgs e)
        {
            try
            {
                int noofMessagesCreated;
                // Conversion and event raising share one try block, so an exception from a
                // MessageReceived subscriber is reported as a client error, with this method's
                // name as context.
                MessageReceivedEventArgs eventArgsToRet = CreateMessageReceivedEventData(e, out noofMessagesCreated);
                // No event is raised for an empty batch from the generic client.
                if(noofMessagesCreated > 0)
                    OnMessageReceived(eventArgsToRet);
            }
            catch(Exception ex)
            {
                PrepareAndFireClientError(ex);
            }
        }
    }
}
