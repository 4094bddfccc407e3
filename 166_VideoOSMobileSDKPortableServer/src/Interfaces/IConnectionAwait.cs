using System;
using System.Threading.Tasks;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;

namespace VideoOS.Mobile.SDK.Portable.Server.Interfaces
{
    /// <summary>
    /// Connection interface to be used with await calls
    /// </summary>
    public interface IConnectionAwait
    {
        /// <summary>
        /// Connect to server
        /// </summary>
        /// <param name="connectParams">Parameters containing connect request</param>
        /// <param name="timeout">Request timeout</param>
        /// <returns>Server response containing connection status and token</returns>
        Task<ConnectResponse> ConnectAsync(ConnectParams connectParams, TimeSpan timeout);

        /// <summary>
        /// Login to server
        /// </summary>
        /// <param name="username">Username</param>
        /// <param name="password">Password</param>
        /// <param name="clientType">Client type</param>
        /// <param name="loginParams">Parameters containing login request</param>
        /// <param name="timeout">Request timeout</param>
        /// <param name="loginType">Login type</param>
        /// <returns>Server response containing login status</returns>
        Task<BaseCommandResponse> LogInAsync(string username, string password, string clientType, LoginParams loginParams, TimeSpan timeout, UserType loginType = default(UserType));

        /// <summary>
        /// Login to server
        /// </summary>
        /// <param name="loginSettings">Login settings</param>
        /// <param name="loginParams">Parameters containing login request</param>
        /// <param name="timeout">Request timeout</param>
        /// <returns>Server response containing login status</returns>
        Task<BaseCommandResponse> LogInAsync(LoginSettingsParams loginSettings, LoginParams loginParams, TimeSpan timeout);

        /// <summary>
        /// Get live message from server
        /// </summary>
        /// <param name="timeout">Request timeout</param>
        /// <returns>Server response containing message and filename</returns>
        Task<LiveMessageResponse> LiveMessageAsync(TimeSpan timeout);
    }
}
