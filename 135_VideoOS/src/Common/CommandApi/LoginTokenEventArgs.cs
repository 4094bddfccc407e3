using System;

// ReSharper disable CheckNamespace

namespace VideoOS.Common.CommandApi
// ReSharper restore CheckNamespace
{
    /// <summary>
    /// Event passed when login is received from other parts of Smart Client functionality
    /// </summary>
    public class LoginTokenEventArgs : EventArgs
    {
        /// <summary>
        /// Readonly and set only by the constructor, so handlers see the same server id for the
        /// whole event.
        /// </summary>
        private readonly Guid _serverId;

        /// <summary>
        /// Server identifier
        /// </summary>
        public Guid ServerId { get { return _serverId; } }


        /// <summary>
        /// Standard constructor
        /// </summary>
        /// <param name="serverId">Server identifier</param>
        public LoginTokenEventArgs(Guid serverId)
        {
            _serverId = serverId;
        }
    }
}
