using System;
using Proxy = VideoOS.Management.VmoClient.Proxy;
using VideoOS.IdentityServer.Common.Handlers;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Represents an open connection to a particular VideoOS Management Server
    /// </summary>
    /// <seealso cref="IDisposable" />
    public interface IServerConnection : IDisposable
    {
        /// <summary>
        /// Creates a copy of this instance. The resulting instance is NOT connected.
        /// </summary>
        /// <returns>The copy.</returns>
        IServerConnection Copy();

        /// <summary>
        /// Opens the connection.
        /// </summary>
        /// <exception cref="PendingAttachApprovalException">
        /// The server indicates that the Management Client or Smart Client needs authorization.
        /// An administrator must approve/allow the Management Client or Smart Client to be attached.
        /// </exception>
        /// <exception cref="UnauthorisedException">
        /// The current user is not allowed to view the requested configurations.
        /// </exception>
        /// <exception cref="NoResponseException">The server did not reply within the timeout specified in the call options</exception>
        
        void Connect();

        /// <summary>
        /// Disconnects the server connection.
        /// All proxies and caches will be closed and set to null. Subscriptions will be closed and after unsubscribing
        /// the server connection will be set to null.
        /// This is basically the same as a Dispose.
        /// When calling Disconnect, you should also set all references to Dispose and remove all event handling methods
        /// after calling the Disconnect.
        /// </summary>
        void Disconnect();

        /// <summary>
        /// Checks whether the installed server version is the required version or higher.
        /// </summary>
        /// <param name="requiredVersion">The required version.
        /// </param>
        /// <returns>True if current installed server version is the required version or later, otherwise false.
        /// </returns>
        bool CheckVersion(ServerVersion requiredVersion);

        /// <summary>
        /// Gets the current installed server version of this server connection
        /// </summary>
        ServerVersion ServerVersion { get; }

        /// <summary>
        /// Gets the log on name (domain\user).
        /// </summary>
        /// <value>
        /// The log on name.
        /// </value>
        string LogOnName { get; }

        /// <summary>
        /// Returns an instance of the client proxy of the opened server connection.
        /// </summary>
        /// <typeparam name="T">Type reference to returned object.</typeparam>
        /// <returns>Instance of the client proxy.</returns>
        T GetClientProxy<T>() where T : Proxy.ProxyClientBase;

        /// <summary>
        /// Gets a value indicating whether the connection is is currently open or closed.
        /// </summary>
        /// <value>
        ///   <c>true</c> [is open]; otherwise, <c>false</c> [the connection is currently closed] and no communication is up running.
        /// </value>
        bool IsOpen { get; }

        /// <summary>
        /// Contains the Management Server name to connect to
        /// </summary>
        /// <value>
        /// Management Server name.
        /// </value>
        string ServerName { get; set; }

        /// <summary>
        /// Contains the Management Server port to connect to
        /// </summary>
        /// <value>
        /// Management Server port.
        /// </value>
        int ServerPort { get; set; }


        /// <summary>
        /// If required, this should be specified before trying to connect. True means the connection to the
        /// Management Server will be done with specified user and specified password.
        /// By default this is false meaning connecting as current Windows operating system user on current PC.
        /// </summary>
        bool ConnectAsUser { get; set; }

        /// <summary>
        /// If required, this should be specified before trying to connect when <see cref="ConnectAsUser"/> is set to true.
        /// </summary>
        string ConnectAsUserPassword { get; set; }

        /// <summary>
        /// Define the protocol to be used when communicating with the base components of the server with regards to RemoteManager
        /// requests. By default the protocol being used is HTTP/TCP. To change it set to <see cref="NetworkProtocol.HTTPS"/>.
        /// </summary>
        NetworkProtocol NetworkProtocol { get; set; }

        /// <summary>
        /// Holds the tokens used by this connection.
        /// </summary>
        ITokenCache TokenCache { get; }

        /// <summary>
        /// Full address of the Management Server.
        /// </summary>
        Uri ServerUri { get; }

        /// <summary>
        /// User name used when ConnectAsUser is true.
        /// </summary>
        string ConnectAsUserName { get; }
    }
}
