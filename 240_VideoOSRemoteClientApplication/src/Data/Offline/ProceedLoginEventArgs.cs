using System;
using VideoOS.RemoteClient.Application.Services.LoginProvider;


namespace VideoOS.RemoteClient.Application.Data.Offline
{
    /// <summary>
    /// ProceedLogin Event args for <see cref="Services.LoginProvider.LoginManager" />
    /// </summary>
    internal class ProceedLoginEventArgs : EventArgs
    {
        /// <summary>
        /// Whether the login attempt succeeded. Set by the UI thread.
        /// </summary>
        public bool LoginSucceeded { get; set; }
    }
}
