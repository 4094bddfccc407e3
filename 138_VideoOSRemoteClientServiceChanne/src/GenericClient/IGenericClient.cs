/*
 * Public contract of the message-channel client. It carries connection, registration and timeout
 * settings, the client name, the message watchers and the message check loop's intervals. It
 * exposes start, stop and forced stop for that loop, whose state is read from MsgChkState and
 * announced by MsgChkStateChanged. Received messages, server faults and client exceptions each
 * arrive through their own event. Message creation and the queries for connected client names and
 * match operators come in both synchronous and Task-returning forms, and the Task-returning forms
 * take a CancellationToken.
 */
using System;
using System.Security;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;

using VideoOS.RemoteClient.ServiceChannel;

namespace VideoOS.RemoteClient.ServiceChannel.GenericClient
{
    public interface IGenericClient
    {
        // Events:

        event EventHandler<ServerErrorEventArgs> ServerError;
        event EventHandler<ClientErrorEventArgs> ClientError;
        event EventHandler<MessageReceivedEventArgs> MessageReceived;
        event EventHandler<MsgChkStateChangedEventArgs> MsgChkStateChanged;

        // Properties:

        string ServiceRegistrationBaseUrl { get; set; }
        bool ServiceRegistrationEnabled { get; set; }
        string ConnectAsUserName { get; set; }
        SecureString ConnectAsPassword { get; set; }
        string ServiceChannelBaseUrl { get; set; }
        int TimeoutInSeconds { get; set; }
        int MaxClockSkewInMinutes { get; set; }
        Guid SessionID { get; }
        /// <summary>
        /// Sent to the server as the client's name when a session is begun.
        /// </summary>
        string ClientName { get; set; }
        /// <summary>
        /// Passed unchanged as the wait time of each CheckForMessages request made by the proxy
        /// helpers.
        /// </summary>
        int MillisecsToWaitForMsgs { get; set; }
        MessageWatchList MessageWatchers { get; }
        int MsgChkRunningInterval { get; set; }
        int MsgChkRunningErrorInterval { get; set; }
        bool UseRecommendedMsgChkInterval { get; set; }
        MsgChkStateEnum MsgChkState { get; }
        bool IsWindows { get; set; }

        // Methods:

        void WriteToTextLog(Exception ex, string additionalInfo, Microsoft.Extensions.Logging.LogLevel logLevel);
        void WriteToTextLog(string additionalInfo, Microsoft.Extensions.Logging.LogLevel logLevel);

        void StartMessageCheck();
        void StopMessageCheck();
        bool ForceStopMessageCheck(bool closePermanently);

        int CreateMessages(List<Message> messages);
        Task<int> CreateMessagesAsync(List<Message> messages, CancellationToken cancellationToken);
        List<string> GetConnectedClientNames();
        Task<List<string>> GetConnectedClientNamesAsync(CancellationToken cancellationToken);
        List<MatchOperator> GetMatchOperators();
        Task<List<MatchOperator>> GetMatchOperatorsAsync(CancellationToken cancellationToken);
    }
}
