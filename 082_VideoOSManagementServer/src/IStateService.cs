using System;
using System.ServiceModel;
using System.Threading.Tasks;

namespace VideoOS.Management.Server
{
	/// <summary>
	/// The contract for the web service with functions to manage states in the DRARIVEL Server Event Server
	/// </summary>
#pragma warning disable SA1600
	[ServiceContract(Namespace = "http://schemas.videoos/StateService/2008/06/Vmo/01")]
	// NOT PUBLIC: Version 7 - Generate for Management Server
	// - make backward in time compatible are OK
	public interface IStateService
	{
		/// <summary>
		/// The returned int session id must be passed to the subscribe, unsubscribe, get and stop
		/// calls.
		/// </summary>
		[OperationContract]
		int StartStateSession();

		[OperationContract]
		void StopStateSession(int sessionId);

		[OperationContract]
		CurrentState[] SubscribeServerStates(int sessionId, int[] eventTypes, Guid[] itemGuids);

		[OperationContract]
		CurrentState[] SubscribeCameraStates(int sessionId, int[] eventTypes, Guid[] itemGuids);

		[OperationContract]
		void UnsubscribeStates(int sessionId, int[] eventTypes, Guid[] itemGuids);

		/// <summary>
		/// Asynchronous on the server side. timeout bounds how long the call waits for state
		/// changes in the session.
		/// </summary>
		[OperationContract]
		Task<CurrentState[]> GetStates(int sessionId, int timeout);

		/// <summary>
		/// Needs no session and returns a one-time snapshot for the given event types and items.
		/// </summary>
		[OperationContract]
		CurrentState[] GetCurrentServerStates(int[] eventTypes, Guid[] itemGuids);

		[OperationContract]
		CurrentState[] GetCurrentCameraStates(int[] eventTypes, Guid[] itemGuids);
	}
#pragma warning restore SA1600
}
