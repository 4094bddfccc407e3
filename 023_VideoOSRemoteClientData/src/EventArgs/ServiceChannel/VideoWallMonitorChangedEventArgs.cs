using System;
using VideoOS.RemoteClient.Data.ServiceChannelData;

namespace VideoOS.RemoteClient.Data.EventArgs.ServiceChannel
{
    /// <summary>
    /// VideoWallMonitorChanged Event arguments
    /// </summary>
    public class VideoWallMonitorChangedEventArgs : System.EventArgs
    {
        /// <summary>
        /// Set once here; handlers share the same payload instance.
        /// </summary>
        private VideoWallMonitorChangedData _data;

        /// <summary>
        /// Access to the data
        /// </summary>
        public VideoWallMonitorChangedData Data { get { return _data; } }

        /// <summary>
        /// Create a new instance of the <see cref="VideoWallMonitorChangedEventArgs"/> class
        /// </summary>
        /// <param name="data"></param>
        public VideoWallMonitorChangedEventArgs(VideoWallMonitorChangedData data)
        {
            // No null check; a null payload reaches subscribers unchanged.
            _data = data;
        }
    }
}
