using System.ServiceModel;
using VideoOS.EventServer.WebService.Intercommunication;
using VideoOS.EventServer.Common.Domain.Config;
using VideoOS.Platform.Messaging;
using VideoOS.EventServer.Common.Domain.Security;

// ReSharper disable once CheckNamespace
namespace VideoOS.Event.Server.WebService.InterCommunication
{
	/// <summary>
	/// Special service contract (subset of IConfigrationReload) user authenticated with token
	/// </summary>
	[ServiceContract(SessionMode = SessionMode.NotAllowed, Namespace = "http://videoos.net/2/CentralServerConfigrationReloadToken", Name = "IConfigrationReloadToken")]
	public interface IConfigrationReloadToken
	{
		/// <summary>
		/// Reload request. Typically used when the configuration is pushed from EMS.
		/// </summary>
		/// <param name="token"></param>
		/// <returns></returns>
		[OperationContract]
		[FaultContract(typeof(VideoOS.EventServer.WebService.Intercommunication.ConfigurationReloadServiceFault))]
		void ReloadConfiguration(string token);
        
        

		/// <summary>
		/// Returns whether the configuration reload event has happened or not.
		/// </summary>
		///<param name="token"></param>
		[OperationContract]
		[FaultContract(typeof(VideoOS.EventServer.WebService.Intercommunication.ConfigurationReloadServiceFault))]
		bool IsReloadConfigurationStarted(string token);

		/// <summary>
		/// Returns whether the configuration reload event has finished or not.
		/// </summary>
		///<param name="token"></param>
		[OperationContract]
		[FaultContract(typeof(VideoOS.EventServer.WebService.Intercommunication.ConfigurationReloadServiceFault))]
		bool IsReloadConfigurationDone(string token);

		/// <summary>
		/// Returns how far the configuration reload have come. Where 0 is at the start and 100 is at the end.
		/// </summary>
		///<param name="token"></param>
		[OperationContract]
		[FaultContract(typeof(VideoOS.EventServer.WebService.Intercommunication.ConfigurationReloadServiceFault))]
		int ReloadConfigurationProgress(string token);

		/// <summary>
		/// Returns the service account used for intercommunication.
		/// </summary>
		/// <param name="token"></param>
		/// <returns>The intercommunication user account.</returns>
		[OperationContract]
		[FaultContract(typeof(VideoOS.EventServer.WebService.Intercommunication.ConfigurationReloadServiceFault))]
		ConfigurationReloadUserID GetServiceAccount(string token);
	}
}
