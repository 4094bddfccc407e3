using static VideoOS.Server.ServerConfig;
using VideoOS.Vms.Utilities;

namespace VideoOS.Server
{
    /// <summary>
    /// Read-only connection settings for the VMO service: the server name plus one port for http
    /// and one for https.
    /// </summary>
    public interface IVmoCommunicationConfig
    {
        /// <summary>
        /// Name of VMO service on MGMT site
        /// </summary>
        string ServerName { get; }

        /// <summary>
        /// Port to communicate to VMO service over http
        /// </summary>
        int Port { get; }

        /// <summary>
        /// Port to communicate to VMO service over https
        /// </summary>
        int HttpsPort { get; }
    }
}
