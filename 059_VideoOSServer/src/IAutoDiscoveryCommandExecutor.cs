/*
 * Contract for handling a batch of automatically discovered device scan results.
 */
using System.Collections.Generic;
using VideoOS.Common.Integration;

namespace VideoOS.Server
{
	internal interface IAutoDiscoveryCommandExecutor
	{
		void ProcessAutoDiscoveredDevices(IEnumerable<AutomaticScanResult> discoveredDevices);
	}
}
