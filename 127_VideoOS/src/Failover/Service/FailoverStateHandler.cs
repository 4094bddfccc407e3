/*
 * Publishes failover state to performance counters, keeping one started counter and one error
 * state counter for each failover id. Each Add method creates the counter for an id on first use
 * through the provider, caches it, and then sets its raw value. Later calls for the same id only
 * overwrite the value. The default constructor uses a provider that builds the counters from the
 * failover performance category; the other constructor takes any provider.
 */
using System;
using System.Collections.Generic;

using VideoOS.Vms.Utilities.Diagnostics;

namespace VideoOS.Failover.Service
{
	/// <summary>
	/// Reports the failover state to the failover state performance counters, one pair of
	/// counters a failover id.
	/// </summary>
	internal sealed class FailoverStateHandler : IFailoverStateHandler
	{
		private readonly IPerformanceCounterHelperProvider _provider;
		/// <summary>
		/// Each dictionary is locked on its own, so updates of the two kinds do not wait for each
		/// other. The lock also keeps two threads from creating a counter for the same id.
		/// </summary>
		private readonly Dictionary<Guid, IPerformanceCounterHelper> _startedCounters = new Dictionary<Guid, IPerformanceCounterHelper>();
		private readonly Dictionary<Guid, IPerformanceCounterHelper> _errorStateCounters = new Dictionary<Guid, IPerformanceCounterHelper>();

		public FailoverStateHandler() : this(new FailoverStatePerformanceProvider())
		{
		}

		public FailoverStateHandler(IPerformanceCounterHelperProvider provider)
		{
			_provider = provider;
		}

		public void AddFailoverStartedPerformanceCounter(Guid failoverId, bool started)
		{
			lock (_startedCounters)
			{
				// The instance name is the failover display name read when the counter is created;
				// later calls reuse the cached counter even if that name has changed since.
				if (!_startedCounters.TryGetValue(failoverId, out IPerformanceCounterHelper counter))
					_startedCounters[failoverId] = counter = _provider.CreateFailoverStartedCounter(FailoverConfig.Instance.Failover.DisplayName, failoverId);
				// True is written as 1 and false as 0.
				counter.RawValue = started ? 1 : 0;
			}
		}

		public void AddFailoverErrorStatePerformanceCounter(Guid failoverId, long counterValue)
		{
			lock (_errorStateCounters)
			{
				if (!_errorStateCounters.TryGetValue(failoverId, out IPerformanceCounterHelper counter))
					_errorStateCounters[failoverId] = counter = _provider.CreateFailoverErrorStateCounter(FailoverConfig.Instance.Failover.DisplayName, failoverId);
				// The value is written as given, with no range check.
				counter.RawValue = counterValue;
			}
		}

		/// <summary>
		/// The failover state counters of the performance counter category.
		/// </summary>
		private sealed class FailoverStatePerformanceProvider : IPerformanceCounterHelperProvider
		{
			public IPerformanceCounterHelper CreateFailoverStartedCounter(string instanceName, Guid failoverId) =>
				FailoverStatePerformance.CreateFailoverStartedCounter(instanceName, failoverId);

			public IPerformanceCounterHelper CreateFailoverErrorStateCounter(string instanceName, Guid failoverId) =>
				FailoverStatePerformance.CreateFailoverErrorStateCounter(instanceName, failoverId);
		}
	}
}
