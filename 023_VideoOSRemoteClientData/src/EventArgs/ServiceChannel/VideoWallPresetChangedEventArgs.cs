using System;
using VideoOS.RemoteClient.Data.ServiceChannelData;

namespace VideoOS.RemoteClient.Data.EventArgs.ServiceChannel
{
    /// <summary>
    /// VideoWallPresetChanged Event arguments
    /// </summary>
    public class VideoWallPresetChangedEventArgs : System.EventArgs
    {
        /// <summary>
        /// Read-only after construction; the payload is shared with the sender.
        /// </summary>
        private VideoWallPresetChangedData _data;

        /// <summary>
        /// Access to the data
        /// </summary>
        public VideoWallPresetChangedData Data { get { return _data; } }

        /// <summary>
        /// Create a new instance of the <see cref="VideoWallPresetChangedEventArgs"/> class
        /// </summary>
        /// <param name="data"></param>
        public VideoWallPresetChangedEventArgs(VideoWallPresetChangedData data)
        {
            // Stored unchecked, so Data may be null.
            _data = data;
        }
    }
}
