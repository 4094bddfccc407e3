using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using VideoOS.SCH.Clients.SmartClient;
using MessageRecordingServerActivated = VideoOS.RemoteClient.ServiceChannel.MessageRecordingServerActivated;

namespace VideoOS.Event.Server.DRARIVEL.SmartWallSupport.ServiceChannelWallClient
{
    /// <summary>
    /// Event fired when messages are received from the server.
    /// </summary>
    public class MessageReceivedEventArgs : EventArgs
    {
        /// <summary>
        /// Get/set received VideoWallChanged messages (one object per message).
        /// </summary>
        public List<MessageVideoWallChanged> VideoWallChangedMsgs { get; private set; }
        /// <summary>
        /// Get/set received MonitorChanged messages (one object per message).
        /// </summary>
        public List<MessageMonitorChanged> MonitorChangedMsgs { get; private set; }
        /// <summary>
        /// Filled with successfully converted MonitorViewChanged messages.
        /// </summary>
        public List<MessageMonitorViewChanged> MonitorViewChangedMsgs { get; private set; }
        /// <summary>
        /// Filled with successfully converted RecordingServerActivated messages.
        /// </summary>
        public List<MessageRecordingServerActivated> RecordingServerActivatedMsgs { get; private set; }
        /// <summary>
        /// Get/set received generic messages (when no specific version was found).
        /// </summary>
        public List<MessageGeneric> GenericMsgs { get; private set; }
        /// <summary>
        /// Constructor.
        /// </summary>
        public MessageReceivedEventArgs()
        {
            VideoWallChangedMsgs = new List<MessageVideoWallChanged>();
            MonitorChangedMsgs = new List<MessageMonitorChanged>();
            MonitorViewChangedMsgs = new List<MessageMonitorViewChanged>();
            RecordingServerActivatedMsgs = new List<MessageRecordingServerActivated>();
            // Every list starts empty rather than null, so handlers can enumerate each one without
            // checks.
            GenericMsgs = new List<MessageGeneric>();
        }
    }
}
