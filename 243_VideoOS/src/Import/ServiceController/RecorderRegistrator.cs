using VideoOS.Import.ServiceController;
using VideoOS.Recorder.Service;


namespace VideoOS.Import.ServiceController
{
    /// <summary>
    /// This is included as a "local" copy to avoid communication with Common/RecorderCommon and its strong naming setup.
    /// </summary>
    internal class SharedSettings
    {
        /// <summary>
        /// The remoting object name of the Server Service .NET Remoting server object
        /// </summary>
        public const string ServerRemotingObjectName = "ServerService.rem";
        /// <summary>
        /// The remoting object name of the Recorder Service .NET Remoting server object
        /// </summary>
        public const string RecorderRemotingObjectName = "RecorderService.rem";
        /// <summary>
        /// The remoting object name of the Recorder communication .NET Remoting server object
        /// </summary>
        public const string RecorderCommunicationRemotingObjectName = "RecorderCommObject.rem";
        /// <summary>
        /// The remoting object name of the Failover Service .NET Remoting server object
        /// </summary>
        public const string FailoverRemotingObjectName = "FailoverService.rem";
        /// <summary>
        /// The remoting object name of the SNMP Agent .NET Remoting server object
        /// </summary>
        public const string SNMPAgentRemotingObjectName = "SNMPAgentComm.rem";
    }

    /// <summary>
    /// This is included as a "local" copy to avoid communication with Common/RecorderCommon and its strong naming setup.
    /// </summary>
    internal static class SharedRegistry
    {
        /// <summary>
        /// The installation key
        /// </summary>
        public const string RecorderInstallationKey = @"SOFTWARE\VideoOS\Recorder\Installation";
        /// <summary>
        /// Registry value name for the URI of the Recorder where the service is running
        /// (even if it is running on the same machine the name shows localhost, which is usually 127.0.0.1)
        /// </summary>
        public const string RecorderURIValueName = "ServerURI";
    }
}
