using System.Collections.ObjectModel;

namespace VideoOS.Common.Integration.DeviceDiscovery
{
    /// <summary>
    /// A collection of server configurations for device discovery operations.
    /// </summary>
    /// <remarks>
    /// This collection manages multiple <see cref="Server"/> instances that represent
    /// different hosting servers where devices can be discovered. Each server in the
    /// collection provides a potential source for device discovery, and the collection
    /// allows for scanning multiple servers simultaneously or in sequence to discover
    /// all available devices across the network or infrastructure.
    /// </remarks>
    public class ServerCollection : Collection<Server>
    {
        /// <summary>
        /// Adds a new server to the collection with the specified hosting parameters.
        /// </summary>
        /// <param name="hostingType">
        /// The type of server hosting the devices. Should match a constant from <see cref="HostingTypes"/>.
        /// </param>
        /// <param name="address">
        /// The network address of the hosting server (IP address, hostname, or domain name).
        /// </param>
        /// <param name="port">
        /// The network port number for connecting to the hosting server.
        /// </param>
        /// <returns>
        /// The newly created and added <see cref="Server"/> instance, allowing for further
        /// configuration such as adding hardware filters.
        /// </returns>
        /// <remarks>
        /// This method creates a server without authentication credentials. Devices on this
        /// server will be discovered using the server's default access settings. If authenticated
        /// access is required, use the <see cref="Add(string, string, int, string, string)"/>
        /// method instead.
        /// </remarks>
        public Server Add(string hostingType, string address, int port)
        {
            // Returns the same instance that was added, so later edits to it, such as adding
            // hardware, show up inside the collection.
            Server server = new Server(hostingType, address, port);
            // Duplicates are not checked; two servers with the same address and port can both be
            // present.
            Add(server);
            return server;
        }

        /// <summary>
        /// Adds a new server to the collection with the specified hosting parameters including authentication credentials.
        /// </summary>
        /// <param name="hostingType">
        /// The type of server hosting the devices. Should match a constant from <see cref="HostingTypes"/>.
        /// </param>
        /// <param name="address">
        /// The network address of the hosting server (IP address, hostname, or domain name).
        /// </param>
        /// <param name="port">
        /// The network port number for connecting to the hosting server.
        /// </param>
        /// <param name="userName">
        /// The username for authenticating with the hosting server. Use <see cref="Server.NoUser"/> for no authentication.
        /// </param>
        /// <param name="password">
        /// The password for authenticating with the hosting server. Use <see cref="Server.NoPassword"/> for no authentication.
        /// </param>
        /// <returns>
        /// The newly created and added <see cref="Server"/> instance with authentication configured,
        /// allowing for further configuration such as adding hardware filters.
        /// </returns>
        /// <remarks>
        /// This method creates a server with authentication credentials that will be used when
        /// communicating with devices hosted on this server. Use this method when the hosting
        /// server requires authentication to access device information.
        /// </remarks>
        public Server Add(string hostingType, string address, int port, string userName, string password)
        {
            // Same as the overload above but with credentials; the password is kept in clear text
            // until serialized.
            Server server = new Server(hostingType, address, port, userName, password);
            Add(server);
            return server;
        }
    }
}
