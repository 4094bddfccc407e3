/*
 * Groups string constants that name remoting objects, so every caller uses the same spelling of
 * each name.
 */
namespace VideoOS.Import.ServiceController
{
	/// <summary>
	/// Summary description for SharedSettings.
	/// </summary>
	internal class SharedSettings
	{
		public const string ServerRemotingObjectName = "ServerService.rem";
		public const string RecorderRemotingObjectName = "RecorderService.rem";
		public const string FailoverRemotingObjectName = "FailoverService.rem";
		public const string SNMPAgentRemotingObjectName = "SNMPAgentComm.rem";

		/// <summary>
		/// The constructor does nothing, and the constants can be read through the type without
		/// creating an instance.
		/// </summary>
		public SharedSettings()
		{
		}
	}
}
