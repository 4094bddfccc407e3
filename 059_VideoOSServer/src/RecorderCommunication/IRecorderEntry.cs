using System;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Configuration;

namespace VideoOS.Server.RecorderCommunication
{
    /// <summary>
    /// One attached recorder service (recording, failover or driver service) as the communication
    /// manager holds it: its identity and states, and the sender and receiver of its messages.
    /// </summary>
    internal interface IRecorderEntry : IDisposable
    {
        Guid ServiceId { get; set; }
        Guid RecorderId { get; set; }
        string RecorderUri { get; set; }
        RecorderStatuses Status { get; set; }
        RecorderConnectionStatus ConnectionStatus { get; set; }
        RecorderAttachStatus AttachStatus { get; set; }
        RecordingServerServiceType ServiceType { get; set; }
        IServiceConnectionStatus ServiceConnectionStatus { get; set; }
        bool IsOnline { get; }
        bool IsConfigurationCompatible { get; }
        bool SubscriptionOnGlobalEvents { get; set; }
        IRecorderSend Sender { get; }
        IRecorderReceive Reciever { get; }

        bool IsConnectionAlive();
        void ReleaseResources();
    }

    /// <summary>
    /// Creates the recorder entry that matches the transport of the registration data.
    /// </summary>
    internal interface IRecorderEntryFactory
    {
        IRecorderEntry CreateRecorder(IRecorderData recorderData);
    }

    /// <summary>
    /// The data a recorder service registers with.
    /// </summary>
    internal interface IRecorderData
    {
        Guid RecorderId { get; }
        Guid ServiceId { get; }
        RecordingServerServiceType ServiceType { get; }
        RecorderConnectionStatus ConnectionStatus { get; }
        RecorderAttachStatus AttachStatus { get; }
        RecorderStatuses RecorderStatus { get; }
    }

    /// <summary>
    /// A transport over which recorders reach the server (Web API, .NET remoting).
    /// </summary>
    internal interface ICommunicationProvider
    {
        event EventHandler<ConnectionChangedEventArgs> ConnectionChanged;

        void Initialize(ServerConfig config);

        void Close();
    }
}
