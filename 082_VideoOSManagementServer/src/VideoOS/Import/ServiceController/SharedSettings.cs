/*
 * Supplies, as constants, the .rem remoting object names for the server, recorder, recorder
 * communication, failover and SNMP agent services; instances hold no state.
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

		public SharedSettings()
		{
			
		}
	}
}
