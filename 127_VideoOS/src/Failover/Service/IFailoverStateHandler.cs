/*
 * Contract for reporting a failover's started flag and its error-state value as performance
 * counters, each keyed by failover id.
 */
using System;

using VideoOS.Vms.Utilities.Diagnostics;
using VideoOS.Recorder;

namespace VideoOS.Failover.Service
{
	internal interface IFailoverStateHandler
	{
		void AddFailoverStartedPerformanceCounter(Guid failoverId, bool started);

		void AddFailoverErrorStatePerformanceCounter(Guid failoverId, long counterValue);
	}
}
