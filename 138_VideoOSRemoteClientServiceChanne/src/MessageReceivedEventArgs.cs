using System.Collections.Generic;

namespace VideoOS.RemoteClient.ServiceChannel
{
    /// <summary>
    /// Event arguments for the message received events.
    /// </summary>
    public class MessageReceivedEventArgs : System.EventArgs
    {
        #region DeviceChanged

        /// <summary>
        /// All new DeviceChanged messages
        /// </summary>
        public List<MessageDeviceChanged> DeviceChangedMsgs { get; private set; }
        #endregion

        #region VideoWallChanged
        /// <summary>
        /// All new VideoWallChanged messages
        /// </summary>
        public List<MessageVideoWallChanged> VideoWallChangedMsgs { get; private set; }
        #endregion

        #region VideoWallPresetChanged
        /// <summary>
        /// All new VideoWallPresetChanged messages
        /// </summary>
        public List<MessageVideoWallPresetChanged> VideoWallPresetChangedMsgs { get; private set; }
        #endregion

        #region MonitorChanged
        /// <summary>
        /// All new MonitorChanged messages
        /// </summary>
        public List<MessageMonitorChanged> MonitorChangedMsgs { get; private set; }
        #endregion

        #region MonitorPresetChanged
        /// <summary>
        /// All new MonitorPresetChanged messages
        /// </summary>
        public List<MessageMonitorPresetChanged> MonitorPresetChangedMsgs { get; private set; }
        #endregion

        #region MonitorViewChanged
        /// <summary>
        /// All new MonitorViewChanged messages
        /// </summary>
        public List<MessageMonitorViewChanged> MonitorViewChangedMsgs { get; private set; }
        #endregion

        #region ViewLayoutChanged
        /// <summary>
        /// All new ViewLayoutChanged messages
        /// </summary>
        public List<MessageViewLayoutChanged> ViewLayoutChangedMsgs { get; private set; }
        #endregion

        #region ViewLayoutGroupChanged
        /// <summary>
        /// All new ViewLayoutGroupChanged messages
        /// </summary>
        public List<MessageViewLayoutGroupChanged> ViewLayoutGroupChangedMsgs { get; private set; }
        #endregion

        #region ViewChanged
        /// <summary>
        /// All new ViewChanged messages
        /// </summary>
        public List<MessageViewChanged> ViewChangedMsgs { get; private set; }
        #endregion

        #region ViewViewGroupChanged
        /// <summary>
        /// All new ViewGroupChanged messages
        /// </summary>
        public List<MessageViewGroupChanged> ViewGroupChangedMsgs { get; private set; }
        #endregion

        #region ViewItemChanged
        /// <summary>
        /// All new ViewItemChanged messages
        /// </summary>
        public List<MessageViewItemChanged> ViewItemChangedMsgs { get; private set; }
        #endregion

        #region RetrievalTaskChanged
        /// <summary>
        /// All new RetrievalTaskChanged messages
        /// </summary>
        public List<MessageRetrievalTaskChanged> RetrievalTaskChangedMsg { get; private set; }
        #endregion

        #region RecordingsChanged
        /// <summary>
        /// All new RecordingsChanged messages
        /// </summary>
        public List<MessageRecordingsChanged> RecordingsChangedMsg { get; private set; }
        #endregion

        #region RecordingServerActivated
        /// <summary>
        /// All new RecordingServerActivated messages
        /// </summary>
        public List<MessageRecordingServerActivated> RecordingServerActivatedMsgs { get; private set; }
        #endregion

        #region EdgeJobUpdated
        /// <summary>
        /// All new EdgeJobUpdated messages
        /// </summary>
        public List<MessageEdgeJobUpdated> EdgeJobUpdatedMsgs { get; private set; }
        #endregion

        #region ManualRecordingStateChanged
        /// <summary>
        /// All new ManualRecordingStateChanged messages
        /// </summary>
        public List<MessageManualRecordingStateChanged> ManualRecordingStateChangedMsgs { get; private set; }
        #endregion

        #region HardwareMovedChanged
        /// <summary>
        /// All new HardwareMovedChanged messages
        /// </summary>
        public List<MessageHardwareMoved> HardwareMovedMsgs { get; private set; }
        #endregion

        #region Generic
        /// <summary>
        /// All new generic messages
        /// </summary>
        public List<MessageGeneric> GenericMsgs { get; private set; }
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public MessageReceivedEventArgs()
        {
            // Every list is created here and the setters are private, so consumers can always
            // iterate each kind without a null check; a kind with no new messages is just an empty
            // list.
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
            // RetrievalTaskChangedMsg and RecordingsChangedMsg have no trailing s unlike the other
            // properties, and callers must use these exact names.
            RetrievalTaskChangedMsg = new List<MessageRetrievalTaskChanged>();
            RecordingsChangedMsg = new List<MessageRecordingsChanged>();
            RecordingServerActivatedMsgs = new List<MessageRecordingServerActivated>();
            EdgeJobUpdatedMsgs = new List<MessageEdgeJobUpdated>();
            ManualRecordingStateChangedMsgs = new List<MessageManualRecordingStateChanged>();
            HardwareMovedMsgs = new List<MessageHardwareMoved>();
            // Messages of a type with no dedicated list end up in GenericMsgs, matching the
            // WatchGeneric fallback used for watches.
            GenericMsgs = new List<MessageGeneric>();
        }
    }
}
