using System;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;

namespace VideoOS.Mobile.SDK.Portable.Server.Interfaces
{
    /// <summary>
    /// This interface allows synchronous access to connection
    /// </summary>
    public interface IConnectionSync
    {
        /// <summary>
        /// Connect to server
        /// </summary>
        /// <param name="connectParams">Parameters containing connect request</param>
        /// <param name="timeout">Request timeout</param>
        /// <returns>Async request identifier and server response containing connection status and token</returns>
        ConnectResponse Connect(ConnectParams connectParams, TimeSpan timeout);

        /// <summary>
        /// Login with sync communication
        /// </summary>
        /// <param name="username">Username</param>
        /// <param name="password">Password</param>
        /// <param name="clientType">Client type</param>
        /// <param name="timeout">Request timeout</param>
        /// <param name="loginType">Login type</param>
        /// <param name="loginParams">Parameters containing connect request</param>
        /// <returns>Async request identifier and server response containing login status</returns>
        BaseCommandResponse LogIn(string username, string password, string clientType, TimeSpan timeout, UserType loginType, LoginParams loginParams);

        /// <summary>
        /// Login with sync communication
        /// </summary>
        /// <param name="loginSettings">Login settings</param>
        /// <param name="loginParams">Parameters containing connect request</param>
        /// <param name="timeout">Request timeout</param>
        /// <returns>Async request identifier and server response containing login status</returns>
        BaseCommandResponse LogIn(LoginSettingsParams loginSettings, LoginParams loginParams, TimeSpan timeout);

        /// <summary>
        /// Get live message from server
        /// 
        /// triggered at regular intervals by the server and contains general messages specific for the client type
        /// </summary>
        /// <param name="timeout">Request timeout</param>
        /// <returns>Async request identifier and server response containing message and filename</returns>
        LiveMessageResponse LiveMessage(TimeSpan timeout);
    }
}
