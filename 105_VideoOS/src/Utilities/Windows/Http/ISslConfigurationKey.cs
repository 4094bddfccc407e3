using System.Net;

namespace VideoOS.Utilities.Windows.Http
{
    /// <summary>
    /// Key for identifying an SSL configuration
    /// </summary>
    public interface ISslConfigurationKey
    {
        /// <summary>
        /// The IP address
        /// </summary>
        IPAddress Address { get; }

        /// <summary>
        /// The port
        /// </summary>
        ushort Port { get; }
    }
}
