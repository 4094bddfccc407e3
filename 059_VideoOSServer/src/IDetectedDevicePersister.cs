/*
 * Contract for persisting a batch of automatic scan results for detected devices.
 */
using System.Collections.Generic;
using VideoOS.Common.Integration;

namespace VideoOS.Server
{
	public interface IDetectedDevicePersister
	{
		void Persist(IEnumerable<AutomaticScanResult> scanResults);
	}
}
