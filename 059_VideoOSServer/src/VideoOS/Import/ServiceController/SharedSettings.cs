/*
 * Collects five constant object-name strings with the .rem suffix used by .NET Remoting URIs,
 * available to any code in this namespace.
 */
namespace VideoOS.Import.ServiceController
{
    internal class SharedSettings
    {
        public const string ServerRemotingObjectName = "ServerService.rem";
        public const string RecorderRemotingObjectName = "RecorderService.rem";
        public const string RecorderCommunicationRemotingObjectName = "RecorderCommObject.rem";
        public const string FailoverRemotingObjectName = "FailoverService.rem";
        public const string SNMPAgentRemotingObjectName = "SNMPAgentComm.rem";
    }
}
