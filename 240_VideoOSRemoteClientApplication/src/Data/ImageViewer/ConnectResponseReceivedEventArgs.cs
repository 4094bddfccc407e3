using System;

namespace VideoOS.RemoteClient.Application.Data.ImageViewer
{
    /// <summary>
    /// Event argument class for connect response received event.
    /// </summary>
    public class ConnectResponseReceivedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the indicator weather a connection was established or not.
        /// </summary>
        public short ConnectionGranted { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConnectResponseReceivedEventArgs" /> class
        /// </summary>
        /// <param name="connectionGranted">Connection granted indicator.</param>
        public ConnectResponseReceivedEventArgs(short connectionGranted)
        {
            // Kept as a short rather than a bool. Any value is accepted, so consumers decide which
            // values mean granted.
            this.ConnectionGranted = connectionGranted;
        }
    }
}
