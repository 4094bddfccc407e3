using System;
using VideoOS.RemoteClient.Data.ServiceChannelData;

namespace VideoOS.RemoteClient.Data.EventArgs.ServiceChannel
{
    /// <summary>
    /// ViewLayoutGroupChanged Event arguments
    /// </summary>
    public class ViewLayoutGroupChangedEventArgs : System.EventArgs
    {
        /// <summary>
        /// Read-only after construction; the payload is the caller's instance.
        /// </summary>
        private ViewLayoutGroupChangedData _data;

        /// <summary>
        /// Access to the data
        /// </summary>
        public ViewLayoutGroupChangedData Data { get { return _data; } }

        /// <summary>
        /// Create a new instance of the <see cref="ViewLayoutGroupChangedEventArgs"/> class
        /// </summary>
        /// <param name="data"></param>
        public ViewLayoutGroupChangedEventArgs(ViewLayoutGroupChangedData data)
        {
            // No null check; handlers must allow for a null Data.
            _data = data;
        }
    }
}
