using System;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;

namespace VideoOS.Mobile.SDK.Portable.Server.Interfaces
{
    /// <summary>
    /// This interface allows asynchronous access to connection
    /// </summary>
    public interface IConnectionAsync
    {
        /// <summary>
        /// Connect to server
        /// </summary>
        /// <param name="connectParams">Parameters containing connect request</param>
        /// <param name="onSuccess">Called if request successful</param>
        /// <param name="onFail">Called if request failed</param>
        /// <returns>Async result</returns>
        IAsyncResult Connect(ConnectParams connectParams = null,
            OnResponse<ConnectResponse> onSuccess = null,
            OnResponse<ConnectResponse> onFail = null);

        /// <summary>
        /// Login with async communication
        /// </summary>
        /// <param name="username">Username</param>
        /// <param name="password">Password</param>
        /// <param name="clientType">Client type</param>
        /// <param name="loginType">Login type</param>
        /// <param name="loginParams">Parameters containing login request</param>
        /// <param name="onSuccess">Called if request successful</param>
        /// <param name="onFail">Called if request failed</param>
        /// <returns>Async result</returns>
        IAsyncResult LogIn(string username, string password, string clientType,
            UserType loginType = default(UserType),
            LoginParams loginParams = null,
            OnResponse<BaseCommandResponse> onSuccess = null,
            OnResponse<BaseCommandResponse> onFail = null);

        /// <summary>
        /// Get live message from server
        /// 
        /// triggered at regular intervals by the server and contains general messages specific for the client type
        /// </summary>
        /// <param name="onSuccess">Called if request successful</param>
        /// <param name="onFail">Called if request failed</param>
        /// <returns>Async result</returns>
        IAsyncResult LiveMessage(
            OnResponse<LiveMessageResponse> onSuccess = null,
            OnResponse<LiveMessageResponse> onFail = null);
    }
}
