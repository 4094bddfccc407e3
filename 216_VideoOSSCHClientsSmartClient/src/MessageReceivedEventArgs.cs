using System;
using System.Collections.Generic;

namespace VideoOS.SCH.Clients.SmartClient
{
    /// <summary>
    /// Received messages are sorted into one list per known message type, and anything not
    /// recognised goes into GenericMsgs.
    /// </summary>
    public class MessageReceivedEventArgs : EventArgs
    {
        /// <summary>
        /// Access to the list of DeviceChanged messages that were received by the SmartClient class.
        /// </summary>
        public List<MessageDeviceChanged> DeviceChangedMsgs { get; private set; }

        /// <summary>
        /// Access to the list of MessageVideoWall messages that were recieved by the SmartClient class.
        /// </summary>
        public List<MessageVideoWallChanged> VideoWallChangedMsgs { get; private set; }

        /// <summary>
        /// Access to the list of MessageVideoWallPreset messages that were recieved by the SmartClient class.
        /// </summary>
        public List<MessageVideoWallPresetChanged> VideoWallPresetChangedMsgs { get; private set; }

        /// <summary>
        /// Access to the list of MessageMonitor messages that were recieved by the SmartClient class.
        /// </summary>
        public List<MessageMonitorChanged> MonitorChangedMsgs { get; private set; }

        /// <summary>
        /// Access to the list of MessageMonitorPreset messages that were recieved by the SmartClient class.
        /// </summary>
        public List<MessageMonitorPresetChanged> MonitorPresetChangedMsgs { get; private set; }

        /// <summary>
        /// Access to the list of MessageMonitorUpdated messages that were recieved by the SmartClient class.
        /// </summary>
        public List<MessageMonitorViewChanged> MonitorViewChangedMsgs { get; private set; }

        /// <summary>
        /// Access to the list of MessageViewLayout messages that were recieved by the SmartClient class.
        /// </summary>
        public List<MessageViewLayoutChanged> ViewLayoutChangedMsgs { get; private set; }

        /// <summary>
        /// Access to the list of MessageViewLayoutGroup messages that were recieved by the SmartClient class.
        /// </summary>
        public List<MessageViewLayoutGroupChanged> ViewLayoutGroupChangedMsgs { get; private set; }

        /// <summary>
        /// Access to the list of MessageView messages that were recieved by the SmartClient class.
        /// </summary>
        public List<MessageViewChanged> ViewChangedMsgs { get; private set; }

        /// <summary>
        /// Access to the list of MessageViewGroup messages that were recieved by the SmartClient class.
        /// </summary>
        public List<MessageViewGroupChanged> ViewGroupChangedMsgs { get; private set; }

        /// <summary>
        /// Access to the list of MessageViewItem messages that were recieved by the SmartClient class.
        /// </summary>
        public List<MessageViewItemChanged> ViewItemChangedMsgs { get; private set; }

        /// <summary>
        /// Access to the list of MessageGeneric messages that were recieved by the SmartClient class.
        /// </summary>
        public List<MessageGeneric> GenericMsgs { get; private set; }

        /// <summary>
        /// Every list is created here and has a private setter, so handlers can iterate any of them
        /// without checking for null.
        /// </summary>
        public MessageReceivedEventArgs()
        {
            DeviceChangedMsgs = new List<MessageDeviceChanged>();
            VideoWallChangedMsgs = new List<MessageVideoWallChanged>();
            VideoWallPresetChangedMsgs = new List<MessageVideoWallPresetChanged>();
            MonitorChangedMsgs = new List<MessageMonitorChanged>();
            MonitorPresetChangedMsgs = new List<MessageMonitorPresetChanged>();
            MonitorViewChangedMsgs = new List<MessageMonitorViewChanged>();
            ViewLayoutChangedMsgs = new List<MessageViewLayoutChanged>();
            ViewLayoutGroupChangedMsgs = new List<MessageViewLayoutGroupChanged>();
            ViewChangedMsgs = new List<MessageViewChanged>();
            ViewGroupChangedMsgs = new List<MessageViewGroupChanged>();
            ViewItemChangedMsgs = new List<MessageViewItemChanged>();
            GenericMsgs = new List<MessageGeneric>();
        }
    }
}
