using System;

using VideoOS.Common.CommandApi;
using VideoOS.IdentityServer.Common.Exceptions;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.Application.Controllers
{
    /// <summary>
    /// Exception for when master/slave server can not be added to configuration
    /// </summary>
    [Serializable]
    public class MasterSlaveConfigurationException : CommandAPIException
    {
        /// <summary>
        /// Error code
        /// </summary>
        public ServerInfo.ErrorTypes Error { get; private set; }

        /// <summary>
        /// Default initializer
        /// </summary>
        public MasterSlaveConfigurationException(ServerInfo.ErrorTypes error) : base()
        {
            // Keeps the ServerInfo error type alongside the exception so it can be reported
            // without inspecting the message.
            Error = error;
        }

        /// <summary>
        /// Inititalize with message
        /// </summary>
        /// <param name="error"></param>
        /// <param name="message"></param>
        public MasterSlaveConfigurationException(ServerInfo.ErrorTypes error, string message) : base(message)
        {
            Error = error;
        }

        /// <summary>
        /// Inititalize with message and exception
        /// </summary>
        /// <param name="error"></param>
        /// <param name="message"></param>
        /// <param name="inner"></param>
        public MasterSlaveConfigurationException(ServerInfo.ErrorTypes error, string message, Exception inner) : base(message, inner)
        {
            Error = error;
        }
    }

    /// <summary>
    /// Exception for login cancelled really by User
    /// </summary>
    [Serializable]
    public class LoginCancelledException : CommandAPIException
    {
        /// <summary>
        /// Default initializer
        /// </summary>
        public LoginCancelledException() : base()
        {
        }

        /// <summary>
        /// Inititalize with message
        /// </summary>
        /// <param name="message"></param>
        public LoginCancelledException(string message) : base(message)
        {
        }

        /// <summary>
        /// Inititalize with message and exception
        /// </summary>
        /// <param name="message"></param>
        /// <param name="inner"></param>
        public LoginCancelledException(string message, Exception inner) : base(message, inner)
        {
        }
    }
}
