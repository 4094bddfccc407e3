using VideoOS.Mobile.Portable.MetaChannel;

namespace VideoOS.Mobile.SDK.Portable.Server.Interfaces
{
    /// <summary>
    /// Connection endpoint
    /// </summary>
    internal interface IConnectionEndPoint
    {
        /// <summary>
        /// Channel type
        /// </summary>
        ChannelTypes ChannelType
        {
            // Endpoint members are read-only through this interface, so callers cannot retarget a
            // channel.
            get;
        }

        /// <summary>
        /// IP address
        /// </summary>
        string IpAddress
        {
            get;
        }

        /// <summary>
        /// Port
        /// </summary>
        uint Port
        {
            // Unsigned, so negative ports cannot be expressed, but the type itself does not cap
            // values at 65535.
            get;
        }
    }
}
