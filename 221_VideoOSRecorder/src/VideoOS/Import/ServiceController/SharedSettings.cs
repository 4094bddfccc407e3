using VideoOS.Import.ServiceController;

namespace VideoOS.Import.ServiceController
{
    /// <summary>
    /// Remoting endpoint names; the server, recorder and clients must use exactly the same strings
    /// or the connection cannot be found.
    /// </summary>
    internal class SharedSettings
    {
        #region Remoting object names
        /// <summary>
        /// Name of remoting object registered by server
        /// </summary>
        public const string ServerRemotingObjectName = "ServerService.rem";
        /// <summary>
        /// Name of remoting object registered by recorder
        /// </summary>
        public const string RecorderRemotingObjectName = "RecorderService.rem";
        /// <summary>
        /// Name of remoting object registered by recorder, used for communication between client and recorder by USM.
        /// </summary>
        public const string RecorderCommunicationRemotingObjectName = "RecorderCommObject.rem";
        /// <summary>
        /// Name of remoting object registered by failover service
        /// </summary>
        public const string FailoverRemotingObjectName = "FailoverService.rem";
        /// <summary>
        /// Name of remoting object registered by SNMPAgentComm class.
        /// </summary>
        public const string SNMPAgentRemotingObjectName = "SNMPAgentComm.rem";
        #endregion
    }

    internal static class SharedRegistry
    {
        /// <summary>
        /// Registry path read from the local machine hive, relative to the hive root; the
        /// backslashes are escaped for C#.
        /// </summary>
        public const string RecorderInstallationKey = "SOFTWARE\\VideoOS\\Recorder\\Installation";
        public const string RecorderURIValueName = "ServerURI";
    }
}
