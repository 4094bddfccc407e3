using System;
using VideoOS.RemoteClient.Data.ServiceChannelData;

namespace VideoOS.RemoteClient.Data.EventArgs.ServiceChannel
{
    /// <summary>
    /// ManualRecordingStateChanged arguments
    /// </summary>
    public class MessageManualRecordingStateChangedEventArgs : System.EventArgs
    {
        /// <summary>
        /// The data reference is stored as given; handlers share the same instance, so one
        /// handler's changes are visible to others.
        /// </summary>
        private ManualRecordingStateChangedData _data;

        /// <summary>
        /// Access to the data
        /// </summary>
        public ManualRecordingStateChangedData Data { get { return _data; } }

        /// <summary>
        /// Create a new instance of the <see cref="MessageManualRecordingStateChangedEventArgs"/> class
        /// </summary>
        /// <param name="data"></param>
        public MessageManualRecordingStateChangedEventArgs(ManualRecordingStateChangedData data)
        {
            // No null check; subscribers must handle a null Data.
            _data = data;
        }
    }
}
