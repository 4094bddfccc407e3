using System;
using System.ServiceModel;
using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
	/// <summary>
	/// The contract for the basic web service with functions related to basic server operations
	/// </summary>
#pragma warning disable SA1600
	[ServiceContract(Namespace = "http://schemas.videoos/ServerService/2008/05/Vmo/01")]
	// NOT PUBLIC: Version 7 - Generate for Management Server
	// - make backward in time compatible are OK
	internal interface IServerService
	{
		[OperationContract]
		string CheckAuthentication();

		/// <summary>
		/// Returns System.Version here, while IServerProxyService.GetServerVersion returns a
		/// string.
		/// </summary>
		[OperationContract]
		Version GetServerVersion();

		[OperationContract]
		ServerInformationOld GetServerInformation();

		/// <summary>
		/// Replaces name, description and addresses together, and returns the resulting server
		/// information.
		/// </summary>
		[OperationContract]
		ServerInformationOld UpdateServerInformation(string name, string description, ServerAddress[] serverAddresses);
	}
#pragma warning restore SA1600
}
