using System;
using System.Net;

namespace VideoOS.Administration.WpfControls.Login
{
    /// <summary>
    /// Arguments send to handlers that handle launching the Management Client
    /// </summary>
    public sealed class LaunchClientEventArgs : EventArgs
    {
        /// <summary>
        /// Initialized a new instance of LaunchClientEventArgs
        /// </summary>
        /// <param name="serverAddress"></param>
        /// <param name="credentials"></param>
        /// <param name="targetVersion"></param>
        /// <param name="allowHttp"></param>
        public LaunchClientEventArgs(Uri serverAddress, NetworkCredential credentials, Version targetVersion, bool allowHttp)
        {
            // The values are stored without checks, so any of them may be null. After construction
            // only AuthenticateEventArgs can be set.
            ServerAddress = serverAddress;
            Credentials = credentials;
            TargetVersion = targetVersion;
            AllowHttp = allowHttp;
        }

        /// <summary>
        /// Which server that the new client should be launched against
        /// </summary>
        public Uri ServerAddress { get; }

        /// <summary>
        /// The credentials that should be sent to the server the client is launched against
        /// </summary>
        public NetworkCredential Credentials { get; }

        /// <summary>
        ///  Which version of the client should be launched
        /// </summary>
        public Version TargetVersion { get; }

        /// <summary>
        /// Is http allowed as connection protocol to use
        /// </summary>
        public bool AllowHttp { get; }

        /// <summary>
        /// A settable link back to the authentication arguments, which have their own
        /// LaunchClientEventArgs link the other way. Setting one side does not set the other.
        /// </summary>
        public AuthenticateEventArgs AuthenticateEventArgs { get; set; }
    }
}
