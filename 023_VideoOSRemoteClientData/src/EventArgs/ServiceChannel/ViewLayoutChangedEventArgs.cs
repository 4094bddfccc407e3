using System;
using VideoOS.RemoteClient.Data.ServiceChannelData;

namespace VideoOS.RemoteClient.Data.EventArgs.ServiceChannel
{
    /// <summary>
    /// ViewLayoutChanged Event arguments
    /// </summary>
    public class ViewLayoutChangedEventArgs : System.EventArgs
    {
        /// <summary>
        /// Assigned once; all handlers read the same payload instance.
        /// </summary>
        private ViewLayoutChangedData _data;

        /// <summary>
        /// Access to the data
        /// </summary>
        public ViewLayoutChangedData Data { get { return _data; } }

        /// <summary>
        /// Create a new instance of the <see cref="ViewLayoutChangedEventArgs"/> class
        /// </summary>
        /// <param name="data"></param>
        public ViewLayoutChangedEventArgs(ViewLayoutChangedData data)
        {
            // Null is stored as given.
            _data = data;
        }
    }
}
