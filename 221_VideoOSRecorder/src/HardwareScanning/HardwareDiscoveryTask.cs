/*
 * Runs one device-discovery scan through a discovery object, using whichever parameter set the
 * constructor received. A hosted scan with no servers is never handed to the discovery object; it
 * is flagged as empty and reports an already finished result. Dispose releases the discovery
 * object.
 */
using System;
using VideoOS.Common.Integration.DeviceDiscovery;
using VideoOS.IO.Drivers.Discovery;

namespace VideoOS.Recorder.HardwareScanning
{
	internal sealed class HardwareDiscoveryTask : IDisposable
	{
		private IDeviceDiscovery deviceDiscovery;
		private ScanParameters scanParameters;
		private HostedScanParameters hostScanParameters;

		/// <summary>
		/// Cached once the discovery object reports completion; from then on GetScanResult returns
		/// it without polling again.
		/// </summary>
		private ScanResult completedScanResult;

		private bool isEmptyScan;

		public decimal ProgressWeight { get; set; }

		public HardwareDiscoveryTask(IDeviceDiscovery deviceDiscovery, ScanParameters parameters)
		{
			if (deviceDiscovery == null)
			{
				throw new ArgumentNullException(nameof(deviceDiscovery));
			}

			if (parameters == null)
			{
				throw new ArgumentNullException(nameof(parameters));
			}

			this.deviceDiscovery = deviceDiscovery;
			scanParameters = parameters;
		}

		public HardwareDiscoveryTask(IDeviceDiscovery deviceDiscovery, HostedScanParameters parameters)
		{
			if (deviceDiscovery == null)
			{
				throw new ArgumentNullException(nameof(deviceDiscovery));
			}

			if (parameters == null)
			{
				throw new ArgumentNullException(nameof(parameters));
			}

			this.deviceDiscovery = deviceDiscovery;
			hostScanParameters = parameters;
		}

		public bool Start()
		{
			if (scanParameters != null)
			{
				return deviceDiscovery.StartScan(scanParameters);
			}

			if (hostScanParameters != null)
			{
				// An empty server list counts as a successful start and returns true without
				// calling StartScan.
				if (hostScanParameters.Servers.Count == 0)
				{
					isEmptyScan = true;
					return true;
				}

				return deviceDiscovery.StartScan(hostScanParameters);
			}

			// Reached only if neither parameter field is set, which the constructors' null checks
			// rule out.
			return false;
		}

		public void Stop()
		{
			// Empty scans never started a discovery scan, so there is nothing to stop.
			if (isEmptyScan)
			{
				// The general problem with this approach is that the driver cannot know for sure that StopScan() is the last method called.
				// For this specific scenario it could introduce a memory leak.
				return;
			}

			deviceDiscovery.StopScan();
		}

		public ScanResult GetScanResult()
		{
			if (isEmptyScan)
			{
				return CreateEmptyAndCompletedScanResult();
			}

			if (completedScanResult != null)
			{
				return completedScanResult;
			}

			ScanResult result = deviceDiscovery.GetScanResult();

			if (result.Completed)
			{
				completedScanResult = result;
			}

			return result;
		}

		private static ScanResult CreateEmptyAndCompletedScanResult()
		{
			// Phase 4 with every progress value at 100 and Completed set presents the skipped scan
			// as fully finished with nothing found.
			return new ScanResult()
			{
				CurrentPhase = 4,
				Phase1Progress = 100,
				Phase2Progress = 100,
				Phase3Progress = 100,
				Progress = 100,
				Completed = true,
				DiscoveredHardware = new DiscoveryCollection(),
				LastAddress = string.Empty,
				LastPort = 0
			};
		}

		public void Dispose()
		{
			if (deviceDiscovery != null)
			{
				deviceDiscovery.Dispose();
				deviceDiscovery = null;
			}
		}
	}
}
