using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

using VsGeneric = VideoOS.SCH.Clients.Generic;
using VideoOS.SCH.Base;
using VideoOS.SCH.Clients.SmartClient;

namespace VideoOS.Event.Server.DRARIVEL.SmartWallSupport.ServiceChannelWallClient
{
    /// <summary>
    /// Main class for GenericClient API integration.
    /// </summary>
    public class ServiceChannelClient
    {
        /// <summary>
        /// Generic cleint API object. Use this object when more advanced setup is required.
        /// </summary>
        public VsGeneric.GenericClient GenericClient;

        /// <summary>
        /// Get watch list collector object.
        /// </summary>
        public WatchList Watchers { get; private set; }
        /// <summary>
        /// Get communication settings object.
        /// </summary>
        public CommunicationSettings CommSettings { get; private set; }

        /// <summary>
        /// Event fired when server errors occur.
        /// </summary>
        public event EventHandler<VsGeneric.ServerErrorEventArgs> ServerError;
        /// <summary>
        /// Event fired when client errors occur.
        /// </summary>
        public event EventHandler<VsGeneric.ClientErrorEventArgs> ClientError;
        /// <summary>
        /// Event fired when message check state changes (e.g. is the server channel running?)
        /// </summary>
        public event EventHandler<VsGeneric.MsgChkStateChangedEventArgs> MsgChkStateChanged;

        /// <summary>
        /// Raised only when at least one message was converted; each message lands in exactly one
        /// typed list or in GenericMsgs.
        /// </summary>
        public event EventHandler<MessageReceivedEventArgs> MessageReceived;

        /// <summary>
        /// Constructor.
        /// </summary>
        public ServiceChannelClient()
        {
            // The helpers share this single generic client, so settings and watchers act on the
            // same connection.
            GenericClient = new VsGeneric.GenericClient();
            Watchers = new WatchList(GenericClient);
            CommSettings = new CommunicationSettings(GenericClient);
            // These handlers wrap subscriber exceptions and log them, so an exception in a
            // subscriber never reaches the generic client's polling thread.
            this.GenericClient.ClientError += HandleClientError;
            this.GenericClient.ServerError += HandleServerError;
            this.GenericClient.MsgChkStateChanged += HandleMsgChkStateChanged;
            this.GenericClient.MessageReceived += HandleMessageReceived;
        }

        /// <summary>
        /// Get session ID for the connection.
        /// </summary>
        public Guid SessionID
        {
            get
            {
                return GenericClient.SessionID;
            }
        }

        /// <summary>
        /// Get client name.
        /// </summary>
        public string ClientName
        {
            get
            {
                return GenericClient.ClientName;
            }
        }

        /// <summary>
        /// Get/Set the number of milliseconds to wait before returning control after sending
        /// a message with a wait-for-response flag set.
        /// </summary>
        public int MillisecsToWaitForMsgs
        {
            get { return GenericClient.MillisecsToWaitForMsgs; }
            set { GenericClient.MillisecsToWaitForMsgs = value; }
        }

        /// <summary>
        /// Get/Set the number of milliseconds between consequetive checks for service channel
        /// messages from the server. This value affects the background thread doing server channel
        /// message checking (PollingRecMessageThread) and is only valid immediately after the
        /// server channel has started.
        /// <para>Changing the value of this parameter is normally not recommended. See also
        /// <see cref="MsgChkRunningErrorInterval"/>.</para>
        /// </summary>
        public int MsgChkRunningInterval
        {
            get { return GenericClient.MsgChkRunningInterval; }
            set { GenericClient.MsgChkRunningInterval = value; }
        }

        /// <summary>
        /// <para>Get/Set the number of milliseconds between consequetive checks for service
        /// channel messages from the server if the service channel returned an error during the
        /// last iteration. This value affects the background thread doing server channel message
        /// checking (PollingRecMessageThread) and is only valid immediately after the service
        /// channel has started.
        /// This parameter is used to set another check interval when service channel server
        /// messages fails during query. In that case a much higher (normally) value is
        /// stored in this variable (e.g. 5 seconds), to avoid overloading the server with PowerShell
        /// cmdlet messages before the problem is solved.</para>
        /// <para>Changing the value of this parameter is normally not recommended. See also
        /// <see cref="MsgChkRunningInterval"/>.</para>
        /// </summary>
        public int MsgChkRunningErrorInterval
        {
            get { return GenericClient.MsgChkRunningErrorInterval; }
            set { GenericClient.MsgChkRunningErrorInterval = value; }
        }

        /// <summary>
        /// Check if the clients server channel message check is running against server.
        /// </summary>
        public VsGeneric.MsgChkStateEnum MsgChkState
        {
            get
            {
                return GenericClient.MsgChkState;
            }
        }

        /// <summary>
        /// Create all output to be logged to the specified file path.
        /// </summary>
        /// <param name="serverTextLogConfigName">This parameter is currently not used (null).</param>
        /// <param name="serverTextLogFolder">Path to folder where logs should be
        /// created. A sub-folder name "Client" will be added, and a log named according to
        /// the Log API convention, i.e. date, client name, and then ".log" will be used.</param>
        public void CreateTextLogger(string serverTextLogConfigName, string serverTextLogFolder)
        {
            GenericClient.CreateTextLogger(serverTextLogConfigName, serverTextLogFolder);
        }

        /// <summary>
        /// Start message check to find out of matching messages are available.
        /// This is done over an infinite polling loop.
        /// </summary>
        /// <remarks>
        /// This method returns immediately control to the calling process.
        /// </remarks>
        public void StartMessageCheck()
        {
            GenericClient.StartMessageCheck();
        }

        /// <summary>
        /// Stop message check. A command to stop the infinite polling loop is sent
        /// to the background thread. After some time it will detect the command and exit.
        /// </summary>
        public void StopMessageCheck()
        {
            GenericClient.StopMessageCheck();
        }

        /// <summary>
        /// Stop the message checking, and after the specified time, kill the background task if
        /// the task is hanging for some reason. This method can be used to gracefully shut down
        /// the program without risking hanging problems in the background task.
        /// OK to call even if message checking was already stopped (a StopMessageCheck() was
        /// called).
        /// </summary>
        /// <param name="closePermanently">
        /// <para>If false, the behavior is to restart server channel when 
        /// <see cref="StartMessageCheck()"/> is called again.</para>
        /// <para>If this parameter is true, the class should not be used after this method is being
        /// called, unless careful resource management is made (with respect to track the ClientID
        /// and any retreival of individually made stack checks).</para>
        /// </param>
        /// <returns></returns>
        public bool ForceStopMessageCheck(bool closePermanently)
        {
            // Only a permanent close unsubscribes; after a temporary stop, events keep flowing
            // once checking is restarted.
            if (closePermanently)
            {
                this.GenericClient.ClientError -= HandleClientError;
                this.GenericClient.ServerError -= HandleServerError;
                this.GenericClient.MsgChkStateChanged -= HandleMsgChkStateChanged;
                this.GenericClient.MessageReceived -= HandleMessageReceived;
            }
            return this.GenericClient.ForceStopMessageCheck(closePermanently);
        }

        private VsGeneric.Message ConvertToGenericMessage(Message message)
        {
            var genMessage = new VsGeneric.Message(message.MessageTypeName);
            // Items are sent in BaseItems order; a null value is passed on as it stands.
            foreach (var dataItem in message.Data.BaseItems)
            {
                genMessage.Data.Add(dataItem.Key, dataItem.Value);
            }
            return genMessage;
        }

        /// <summary>
        /// Send the specified messages to the service channel server.
        /// </summary>
        /// <param name="messages">Messages to send to the
        /// service channel server.</param>
        /// <returns>Number of messages created in the server
        /// system from the client.</returns>
        public int CreateMessages(List<Message> messages)
        {
            var lstToCreate = new List<VsGeneric.Message>();
            foreach (var msg in messages)
            {
                lstToCreate.Add(ConvertToGenericMessage(msg));
            }
            // The count returned is what the server reports, which can be lower than
            // messages.Count.
            int noofReceivedMessages = GenericClient.CreateMessages(lstToCreate);
            return noofReceivedMessages;
        }

        /// <summary>
        /// Get a list of client names for all clients connected to all recording servers and
        /// service channel servers in the site.
        /// </summary>
        /// <returns>List of client name strings (any *-sub siffixes denotes duplicate connections from
        /// the same client system.</returns>
        public List<string> GetConnectedClientNames()
        {
            return GenericClient.GetConnectedClientNames();
        }

        private string GetCallingMethodName()
        {
            // Frame 1 is the direct caller; the only caller shown is
            // PrepareAndFireClientError(Exception), so its name becomes the error context.
            StackFrame sf = new StackFrame(1);
            return sf.GetMethod().Name;
        }

        /// <summary>
        /// Called when the event <see cref="ClientError"/> is set up to be fired.
        /// Fires the event if someone are listening (i.e. if the event has a set of subscribers).
        /// </summary>
        /// <param name="e">Client error event argument.</param>
        protected virtual void OnClientError(VsGeneric.ClientErrorEventArgs e)
        {
            ClientError?.Invoke(this, e);
        }

        /// <summary>
        /// Called when the event <see cref="ServerError"/> is set up to be fired.
        /// Fires the event if someone are listening (i.e. if the event has a set of subscribers).
        /// </summary>
        /// <param name="e">Server error event argument.</param>
        protected virtual void OnServerError(VsGeneric.ServerErrorEventArgs e)
        {
            ServerError?.Invoke(this, e);
        }

        /// <summary>
        /// Called when the event <see cref="MsgChkStateChanged"/> is set up to be fired.
        /// Fires the event if someone are listening (i.e. if the event has a set of subscribers).
        /// </summary>
        /// <param name="e">Message check state changed event argument.</param>
        protected virtual void OnMsgChkStateChanged(VsGeneric.MsgChkStateChangedEventArgs e)
        {
            MsgChkStateChanged?.Invoke(this, e);
        }

        protected virtual void OnMessageReceived(MessageReceivedEventArgs e)
        {
            MessageReceived?.Invoke(this, e);
        }

        private void PrepareAndFireClientError(string errorContext, Exception clientExc)
        {
            try
            {
                var clientErrEvArgs = new VsGeneric.ClientErrorEventArgs(errorContext, clientExc);
                OnClientError(clientErrEvArgs);
            }
            catch (Exception excInner)
            {
                // Subscriber exceptions are logged and not rethrown, so reporting an error never
                // raises a second one to the caller.
                this.GenericClient.WriteToTextLog(excInner, "Exception occurred during SmartClient ClientError event.", LogType.Error);
            }
        }

        private void PrepareAndFireClientError(Exception clientExc)
        {
            PrepareAndFireClientError(GetCallingMethodName(), clientExc);
        }

        private void HandleClientError(object sender, VsGeneric.ClientErrorEventArgs e)
        {
            try
            {
                OnClientError(e);
            }
            catch (Exception exc)
            {
                this.GenericClient.WriteToTextLog(exc, "Exception occurred during SmartClient ClientError event (from generic client).", LogType.Error);
            }
        }

        private void HandleServerError(object sender, VsGeneric.ServerErrorEventArgs e)
        {
            try
            {
                OnServerError(e);
            }
            catch (Exception exc)
            {
                this.GenericClient.WriteToTextLog(exc, "Exception occurred during SmartClient ServerError event (from generic client).", LogType.Error);
            }
        }

        private void HandleMsgChkStateChanged(object sender, VsGeneric.MsgChkStateChangedEventArgs e)
        {
            try
            {
                OnMsgChkStateChanged(e);
            }
            catch (Exception exc)
            {
                this.GenericClient.WriteToTextLog(exc, "Exception occurred during SmartClient MsgChkStateChanged event (from generic client).", LogType.Error);
            }
        }

        private bool MoveDataToSpecificMessage(VsGeneric.Message genericMsg, Message smartClientMsg)
        {
            // The first item that cannot be set stops the copy and reports an error; the message
            // then falls back to the generic form.
            foreach (var msgDataItem in genericMsg.Data)
            {
                if (!smartClientMsg.Data.TrySetDataItem(msgDataItem.Key, msgDataItem.Value))
                {
                    PrepareAndFireClientError(
                        new ServiceChannelException("TrySetDataItem() failed in MoveDataToSpecificMessage(). " +
                        "Generic MessageTypeName = '" + genericMsg.MessageTypeName + "', " +
                        "SmartClient MessageTypeName = '" + smartClientMsg.MessageTypeName + "', " +
                        "key = '" + msgDataItem.Key + "', " +
                        "value = " + msgDataItem.Value + "'."));
                    return false;
                }
            }
            // This catches items that were never set, for example when 3 items are expected but
            // only 2 are received.
            if (!smartClientMsg.Data.AllDataItemsTouched) // Forcing setting of all read-only variables in smartClientMsg.Data.
            {
                PrepareAndFireClientError(
                    new ServiceChannelException("Could not initiate a Smart Client message. " +
                    "Generic MessageTypeName = '" + genericMsg.MessageTypeName + "', " +
                    "SmartClient MessageTypeName = '" + smartClientMsg.MessageTypeName + "'. " +
                    "At least one data item was missing. " +
                    "Received " + genericMsg.Data.Count + " data item(s), " +
                    "expected " + smartClientMsg.Data.BaseItems.Count() + "."));
                return false;
            }
            return true;
        }

        private static void CreateAndAddSmartClientGenMsg(MessageReceivedEventArgs eventArgsToRet, VsGeneric.Message genMsg)
        {
            // Every value is kept as a plain string item, so no parsing can fail here.
            var smartClientMsg = new MessageGeneric(genMsg.MessageTypeName, genMsg.ID, genMsg.Created);
            foreach (var genMsgDataItem in genMsg.Data)
            {
                smartClientMsg.Data.Items.Add(new MessageDataItemString(genMsgDataItem.Key, genMsgDataItem.Value));
            }
            eventArgsToRet.GenericMsgs.Add(smartClientMsg);
        }

        private MessageReceivedEventArgs CreateMessageReceivedEventData(
            VsGeneric.MessageReceivedEventArgs genericEventArgs, out int noofMessagesCreated)
        {
            var eventArgsToRet = new MessageReceivedEventArgs();
            noofMessagesCreated = 0;
            foreach (var genMsg in genericEventArgs.MessagesReceived)
            {
                // This is set when a known type failed conversion, so the message is still
                // delivered, in generic form.
                bool NoRecognizedMessage = false;
                // Type names are matched here without regard to case, unlike the exact switch in
                // WatchList.CreateWatch.
                if (string.Equals(genMsg.MessageTypeName, MessageMonitorChanged.TypeName, StringComparison.OrdinalIgnoreCase))
                {
                    var smartClientMsg = new MessageMonitorChanged(genMsg.ID, genMsg.Created);
                    if (MoveDataToSpecificMessage(genMsg, smartClientMsg))
                    {
                        eventArgsToRet.MonitorChangedMsgs.Add(smartClientMsg);
                        // The counter counts delivered messages; a failed typed message is counted
                        // once, in its generic form.
                        noofMessagesCreated++;
                    }
                    else
                    {
                        NoRecognizedMessage = true; // Show we could not recognized the message type to the SDK client (by a genericClient).
                    }
                }
                else if (string.Equals(genMsg.MessageTypeName, MessageVideoWallChanged.TypeName, StringComparison.OrdinalIgnoreCase))
                {
                    var smartClientMsg = new MessageVideoWallChanged(genMsg.ID, genMsg.Created);
                    if (MoveDataToSpecificMessage(genMsg, smartClientMsg))
                    {
                        eventArgsToRet.VideoWallChangedMsgs.Add(smartClientMsg);
                        noofMessagesCreated++;
                    }
                    else
                    {
                        NoRecognizedMessage = true; // Show we could not recognized the message type to the SDK client (by a genericClient).
                    }
                }
                else if (string.Equals(genMsg.MessageTypeName, MessageMonitorViewChanged.TypeName, StringComparison.OrdinalIgnoreCase))
                {
                    var smartClientMsg = new MessageMonitorViewChanged(genMsg.ID, genMsg.Created);
                    if (MoveDataToSpecificMessage(genMsg, smartClientMsg))
                    {
                        eventArgsToRet.MonitorViewChangedMsgs.Add(smartClientMsg);
                        noofMessagesCreated++;
                    }
                    else
                    {
                        NoRecognizedMessage = true; // Show we could not recognized the message type to the SDK client (by a genericClient).
                    }
                }
                else if (string.Equals(genMsg.MessageTypeName, MessageRecordingServerActivated.TypeName, StringComparison.OrdinalIgnoreCase))
                {
                    var smartClientMsg = new MessageRecordingServerActivated(genMsg.ID, genMsg.Created);
                    if (MoveDataToSpecificMessage(genMsg, smartClientMsg))
                    {
                        eventArgsToRet.RecordingServerActivatedMsgs.Add(smartClientMsg);
                        noofMessagesCreated++;
                    }
                    else
                    {
                        NoRecognizedMessage = true; // Show we could not recognized the message type to the SDK client (by a genericClient).
                    }
                }
                else // Unknown message type: pass it on as a generic message.
                {
                    CreateAndAddSmartClientGenMsg(eventArgsToRet, genMsg);
                    noofMessagesCreated++;
                }
                if (NoRecognizedMessage) // If the message type was not recognized above (by the SDK client sitting behind a generic client),
                                         // fire a generic client event.
                {
                    CreateAndAddSmartClientGenMsg(eventArgsToRet, genMsg);
                    noofMessagesCreated++;
                }
            }
            return eventArgsToRet;
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void HandleMessageReceived(object sender, VsGeneric.MessageReceivedEventArgs e)
        {
            try
            {
                int noofMessagesCreated;
                var eventArgsToRet = CreateMessageReceivedEventData(e, out noofMessagesCreated);
                // A batch with no deliverable messages raises no event.
                if (noofMessagesCreated > 0)
                {
                    OnMessageReceived(eventArgsToRet);
                }
            }
            catch (Exception exc)
            {
                // Errors in conversion or in MessageReceived subscribers are reported as
                // ClientError, with this method's name as context.
                PrepareAndFireClientError(exc);
            }
        }
    }
}
