using System;


using VideoOS.Vms.Utilities.Diagnostics;

namespace VideoOS.Failover.Service
{
	/// <summary>
	/// Returns a new token string on each refresh request.
	/// </summary>
	internal interface IFailoverTokenHandler
	{
		string RefreshToken();
	}

	/// <summary>
	/// Both factories take the instance name and failover id so each failover server gets its own
	/// counter instance.
	/// </summary>
	internal interface IPerformanceCounterHelperProvider
	{
		/// <summary>
		/// Creates a performance counter that represents whether the failover server is started.
		/// </summary>
		IPerformanceCounterHelper CreateFailoverStartedCounter(string instanceName, Guid failoverId);

		/// <summary>
		/// Creates a performance counter that represents the error state of the failover server.
		/// </summary>
		IPerformanceCounterHelper CreateFailoverErrorStateCounter(string instanceName, Guid failoverId);
	}
}
