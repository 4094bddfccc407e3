using System;
using VideoOS.IdentityServer.Common.Handlers;
using VideoOS.Shared.ServerAPI;
using VideoOS.UI.Common.WPF.Annotations;

namespace VideoOS.Common.CommandApi
{
	/// <summary>
	/// Command service connection that also owns disposable resources; callers must check
	/// IsConnected before issuing calls.
	/// </summary>
	public interface IVMOCommandService : ICommandService, IDisposable
	{
        /// <summary>
        /// Whether a Connect operation has completed and the command API is ready to perform calls
        /// </summary>
        bool IsConnected { get; }

        /// <summary>
        /// Request connect to see if the Management API can be used with a login window.
        /// Generally OK when connecting to the database host, but if the host Management API is not the DRARIVEL Master then we need to connect to another server to perform some calls.
        /// </summary>
        bool CanClientLogin { get; }

        /// <summary>
        /// Sets the TokenCache to use when obtaining or renewing tokens. You may add specific start parameters.
        /// Minimum contents are: {JwtTokenParameters.UseForceLoginAndAllowBasicBoolName, TokenUseForceLoginAndAllowBasic, true} 
        /// </summary>
        /// <param name="identityTokenCache">The TokenCache</param>
        void SetIdentityTokenCache([NotNull] ITokenCache identityTokenCache);

        /// <summary>
        /// Start the connect process
        /// </summary>
        /// <param name="serverHost">Database host server address</param>
        /// <param name="serverPort">Database host server port</param>
        /// <returns>true if the connect process was started (will then end with a call to method ConnectCompleted in the IMessageCommunicator.ListenerInterface instance.</returns>
		bool Connect(string serverHost, int serverPort);

        /// <summary>
        /// Connect to a Slave server to perform a set of calls
        /// </summary>
        /// <param name="slave">Slave server to connect to</param>
        /// <param name="allowUnsecureConnection">Whether any authorization including user name and password is allowed</param>
        /// <param name="connectedServerAddress">The actual address used (for testing)</param>
        /// <returns>true if the connection was established, otherwise false</returns>
        bool ConnectSlave(ServerInfo slave, bool allowUnsecureConnection, out Uri connectedServerAddress);
    }
}
