/*
 * Higher-level client interface that exposes its underlying IGenericClient, a watch list and
 * communication settings, and declares the same four events. Unlike IGenericClient, the client
 * name is read-only here. Only synchronous message creation and connected-client queries are
 * offered, alongside start, stop and forced stop of the message check loop.
 */
using System;
using System.Collections.Generic;

using VideoOS.RemoteClient.ServiceChannel.GenericClient;

namespace VideoOS.RemoteClient.ServiceChannel
{
    public interface ISmartClientClient
    {
        // Events:

        event EventHandler<ServerErrorEventArgs> ServerError;
        event EventHandler<ClientErrorEventArgs> ClientError;
        event EventHandler<MsgChkStateChangedEventArgs> MsgChkStateChanged;
        event EventHandler<MessageReceivedEventArgs> MessageReceived;

        // Properties:

        IGenericClient GenericClient { get; }

        IWatchList Watchers { get; }

        ICommunicationSettings CommSettings { get; }
        Guid SessionID { get; }
        string ClientName { get; }
        int MillisecsToWaitForMsgs { get; set; }
        int MsgChkRunningInterval { get; set; }
        int MsgChkRunningErrorInterval { get; set; }
        MsgChkStateEnum MsgChkState { get; }

        // Methods that interact with the Server:

        void StartMessageCheck();
        void StopMessageCheck();
        bool ForceStopMessageCheck(bool closePermanently);

        int CreateMessages(List<Message> messages);
        List<string> GetConnectedClientNames();
    }
}
