namespace VideoOS.Common.Integration.Communication
{
    /// <summary>
    /// Fixed names shared by both sides of the GTCP channel. Client and server must use the same
    /// strings, or the security session and channel will not match.
    /// </summary>
    public sealed class CommonParameters
    {
        #region GTCP Constants
        /// <summary>
        /// The client's security session name for GTCP
        /// </summary>
        public const string GTCP_Client_SecuritySessionName = "/CS/Sspi_client";

        /// <summary>
        /// The server's security session name for GTCP
        /// </summary>
        public const string GTCP_Server_SecuritySessionName = "/CS/Sspi_server";

        /// <summary>
        /// The GTCP client's channel name
        /// </summary>
        public const string GTCP_Client_ChannelName = "Client_GTCP_1";

        /// <summary>
        /// The GTCP server's channel name
        /// </summary>
        public const string GTCP_Server_ChannelName = "Server_GTCP_1";
        #endregion GTCP Constants
      }
}
