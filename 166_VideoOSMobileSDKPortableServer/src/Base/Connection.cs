using System;
using VideoOS.Mobile.SDK.Portable.Server.Communication;

namespace VideoOS.Mobile.SDK.Portable.Server.Base
{
    /// <summary>
    /// Called when a response for a command has been received
    /// </summary>
    public delegate void OnResponse(IAsyncResult result);

    /// <summary>
    /// Interface for IConnection
    /// </summary>
    public interface IConnection
    {
        /// <summary>
        /// Send any command to the server
        /// </summary>
        IAsyncResult SendCommand(VideoOS.Mobile.Portable.MetaChannel.Command tCommand, OnResponse onResponse = null, string address = null);

        /// <summary>
        /// Process the async result to wait for the result - or fail if the timeout was exceeded before result recieved.
        /// </summary>
        void ProcessResult(IAsyncResult iResult, TimeSpan timeout);
    }

    /// <summary>
    /// Internal transport for command entries; responses come back through OnResponse rather than
    /// as a return value.
    /// </summary>
    internal interface IChannel
    {
        /// <summary>
        /// When address is null, the channel picks the target itself.
        /// </summary>
        void SendCommandEntry(VideoOS.Mobile.Portable.MetaChannel.CommunicationEntry entry, string address = null);

        /// <summary>
        /// Set by the owner before sending, since replies to sent entries arrive only through this
        /// callback.
        /// </summary>
        Connection.Connection.OnReceivedResponse OnResponse { get; set; }

        /// <summary>
        /// Settable so encryption settings can be attached to the channel after it is created.
        /// </summary>
        Connection.Connection.ConnectionEncryptionProperties ConnectionEncryptionProperties { get; set; }

        /// <summary>
        /// Read-only; the channel reports this state and callers cannot set it.
        /// </summary>
        bool IsSynchronized { get; }
    }

    /// <summary>
    /// Interface for IConnectionInternal
    /// </summary>
    internal interface IConnectionInternal
    {
        /// <summary>
        /// Send a command within the API
        /// </summary>
        IAsyncResult SendCommandInternal(VideoOS.Mobile.Portable.MetaChannel.Command tCommand, OnResponse onResponse = null, CommandAsyncResultBase processor = null, string address = null);
    }

    /// <summary>
    /// Interface for IConnectionEndPoint
    /// </summary>
    internal interface IConnectionEndPoint
    {
        /// <summary>
        /// Address and port that together identify where the connection points.
        /// </summary>
        string IpAddress { get; }

        uint Port { get; }
    }
}
