using System;
using VideoOS.RemoteClient.Application.Common;

namespace VideoOS.RemoteClient.Application.Managers
{
    /// <summary>
    /// Carries the system picked for the login and whether this is the first login since the client
    /// started, as set by the code that raises it.
    /// </summary>
    public class LoginCompletedEventArgs : EventArgs
    {
        /// <summary>
        /// User decided SystemInformation
        /// </summary>
        public SystemInformation SystemInformation { get; set; }

        /// <summary>
        /// If it's the first login since the client was started (a later login after logging out is not the first login)
        /// </summary>
        public bool FirstLogin { get; set; }
    }
}
