using System;
using VideoOS.RemoteClient.Data.ServiceChannelData;

namespace VideoOS.RemoteClient.Data.EventArgs.ServiceChannel
{
    /// <summary>
    /// RecordingsChanged Event arguments
    /// </summary>
    public class MessageRecordingsChangedEventArgs : System.EventArgs
    {
        /// <summary>
        /// Read-only after construction; the data object itself is shared with the sender.
        /// </summary>
        private RecordingsChangedData _data;

        /// <summary>
        /// Access to the data
        /// </summary>
        public RecordingsChangedData Data { get { return _data; } }

        /// <summary>
        /// Create a new instance of the <see cref="MessageRecordingsChangedEventArgs"/> class
        /// </summary>
        /// <param name="data"></param>
        public MessageRecordingsChangedEventArgs(RecordingsChangedData data)
        {
            // No null check, so handlers must allow for a missing payload.
            _data = data;
        }
    }
}
