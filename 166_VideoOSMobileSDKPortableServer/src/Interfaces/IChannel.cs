using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.SDK.Portable.Server.Base.Connection;

namespace VideoOS.Mobile.SDK.Portable.Server.Interfaces
{
    /// <summary>
    /// Interface for get access to channel
    /// </summary>
    internal interface IChannel
    {
        /// <summary>
        /// Method to send request to server
        /// </summary>
        /// <param name="entry"><see cref="CommunicationEntry"/></param>
        /// <param name="address">Alternate address to be used e.g. when adding cameras to organizations.</param>
        void SendCommandEntry(CommunicationEntry entry, string address = null);

        /// <summary>
        /// Method called if server sends stream
        /// </summary>
        Connection.OnReceivedResponse OnResponse
        {
            // Reads the single handler slot that incoming server responses are passed to; the
            // property holds one value rather than an event list.
            get;
            // Assigning replaces whatever handler was there before, so anyone sharing this channel
            // should chain to the previous value instead of overwriting it.
            set;
        }

        /// <summary>
        /// Encryption properties
        /// </summary>
        Connection.ConnectionEncryptionProperties ConnectionEncryptionProperties
        {
            get;
            // Encryption settings can be swapped after construction, so assign them before sending
            // any command entry that depends on them.
            set;
        }

        /// <summary>
        /// - only available on PCL4.2 connections, not Portable.
        /// A flag defining whether this Channel is based on a synchronized connection or an unsynchronized connection.
        /// A synchronized connection is where a background task is running to monitor connection to server and the connection channel is running synchronized with this background task and events are available.
        /// An unsynchronized channel is where no background task is running to check if a response is coming from the server and data is only gathered when needed by polling the server.
        /// </summary>
        bool IsSynchronized
        {
            // Read-only here, so callers cannot switch between polling and background monitoring;
            // only the implementation decides.
            get;
        }
    }
}
