using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Runtime.Serialization;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Integration.DeviceDiscovery;
using VideoOS.Rules.Interfaces;
using VideoOS.IO.Drivers;

namespace VideoOS.Recorder.HardwareScanning
{
	internal sealed class HardwareScanProgressEventArgs : EventArgs
	{
		public ScanResult ScanResult { get; private set; }

		public HardwareScanProgressEventArgs(ScanResult scanResult)
		{
			ScanResult = scanResult;
		}
	}

	[Serializable]
	public class DiscoverySecureScanNotSupportedException : Exception
	{
		public DiscoverySecureScanNotSupportedException()
		{
		}

		public DiscoverySecureScanNotSupportedException(string message)
			: base(message)
		{
		}

		public DiscoverySecureScanNotSupportedException(string message, Exception innerException)
			: base(message, innerException)
		{
		}

		protected DiscoverySecureScanNotSupportedException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}

	/// <summary>
	/// Class used for all DRARIVEL Driver driver discovery stuff
	/// </summary>
	internal sealed class DrarivelDriversDiscoveryTask : IDisposable
	{
		DRARIVELDriverFrameworkAutoDetect _autoDetect = new DRARIVELDriverFrameworkAutoDetect();
		private ScanParameters _scanParameters;
		private bool _stop;
		private bool _dontDispose;

		private List<Task> _activeTasks = new List<Task>();

		private DiscoveryCollection _discoveryResult = new DiscoveryCollection();
		private object _discoveryLock = new object();
		private IEnumerable<IDriverReference> _drivers;
		private ILogger _logger;

		private class ScanTaskParameters
		{
			public AddressInterval Interval { get; set; }

			public int CompletionPercentagesIndex { get; set; }
		}

		/// <summary>
		/// Indicates wether the scan has been started
		/// </summary>
		/// <returns></returns>
		public bool IsStarted
		{
			get
			{
				// Start assigns this array and Stop clears it, so it is the only start marker.
				return _completionPercentages != null; // If this is not null, the scan will have been started
			}
		}
		private int[] _completionPercentages;

		/// <summary>
		/// Gets the portion of the entire operation that this task performs.
		/// </summary>
		public decimal ProgressWeight { get; private set; }

		public DrarivelDriversDiscoveryTask(ScanParameters parameters, decimal progressWeight, IEnumerable<IDriverReference> drivers, ILogger logger)
		{
			if (parameters == null)
				throw new ArgumentNullException("parameters");
			if (drivers == null)
				throw new ArgumentNullException("drivers");
			if (logger == null)
				throw new ArgumentNullException("logger");

			_scanParameters = parameters;
			ProgressWeight = progressWeight;
			_drivers = drivers;
			_logger = logger;
		}

		public bool Start(Collection<string> addressesToScan)
		{
			if (IsStarted)
				return false; // Already started
			_stop = false;
			_discoveryResult.Clear();

			// Extract intervals that apply to the current list of addresses
			var intervalsToScan = GetIntervalsToScan(addressesToScan).ToList();

			// Prepare the completion percentage list
			_completionPercentages = new int[intervalsToScan.Count()];

			// Create task(s)
			int progressIndex = 0;
			foreach (var interval in intervalsToScan)
			{
				// One task per interval, each writing only its own slot in _completionPercentages,
				// so slots never collide between tasks.
				_activeTasks.Add(Task.Factory.StartNew(new Action<object>(TaskFunction), new ScanTaskParameters { CompletionPercentagesIndex = progressIndex, Interval = interval }, TaskCreationOptions.LongRunning));
				++progressIndex;
			}

			return true;
		}

		internal IEnumerable<AddressInterval> GetIntervalsToScan(Collection<string> addressesToScan)
		{
			// First, apply DNS names to the list of addresses to scan
			foreach (var interval in _scanParameters.AddressIntervals)
			{
				if (!string.IsNullOrEmpty(interval.DnsHostName) && addressesToScan.Contains(interval.DnsHostName))
				{
					// A DNS match yields the interval unchanged, keeping all of its port
					// intervals.
					yield return interval; // If DNS name was specified in interval, that is scanned for on all ports in all port intevals
				}
				else if (!string.IsNullOrEmpty(interval.FirstIPAddress) && !string.IsNullOrEmpty(interval.LastIPAddress))
				{
					// Generate new intervals that are specific to our known addresses to scan
					foreach (var address in addressesToScan)
					{
						// Each address in range yields one interval per port, so the count is
						// addresses times ports across all port intervals.
						if (IsInRange(interval.FirstIPAddress, interval.LastIPAddress, address))
						{
							// Generate new interval for the single address
							foreach (var portInterval in interval.PortIntervals)
							{
								int port = portInterval.FirstPort;
								// Compared as int so a LastPort of 65535 ends the loop rather than
								// wrapping a ushort.
								while (port <= portInterval.LastPort)
								{
									yield return new AddressInterval(address, (ushort)port, interval.UseSecurePort);
									++port;
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Stop the scanning process, canceling any ongoing scan attempts.
		/// </summary>
		public void Stop()
		{
			_stop = true;

			// Wait for task(s) to finish
			try
			{
				// If the tasks outlive 30 seconds, _autoDetect is left undisposed because tasks
				// may still be calling it.
				if (!Task.WaitAll(_activeTasks.ToArray(), TimeSpan.FromSeconds(30)))
				{
					// Timeout elapsed
					_dontDispose = true;
				}
			}
			catch (AggregateException aggregateException)
			{
				_logger.LogError("Driver framework discovery task(s) threw exception during shutdown:");
				foreach (var exception in aggregateException.InnerExceptions)
					_logger.LogError(exception.Message);
			}
			_activeTasks.Clear();
			// Clearing this makes IsStarted false, so Start can run again.
			_completionPercentages = null;
		}

		private void TaskFunction(object parametersObject)
		{
			var parameters = parametersObject as ScanTaskParameters;
			if (parameters == null)
				return;

			// Create a temporary Uri
			int defaultPort = parameters.Interval.UseSecurePort ? 443 : 80;
			string scheme = parameters.Interval.UseSecurePort ? "https" : "http";
			// The host is the interval's DNS name and the port the first port of its first port
			// interval, falling back to 443 or 80 when there are none; single-address intervals
			// from GetIntervalsToScan carry their one port this way.
			var uriBuilder = new UriBuilder(scheme, parameters.Interval.DnsHostName, parameters.Interval.PortIntervals.FirstOrDefault()?.FirstPort ?? defaultPort);
			var uri = uriBuilder.Uri;

			// With 3 drivers and 4 credentials this is 12, so each attempt adds about 8 percent;
			// with no drivers or credentials it is 0, the loops do not run and the division below
			// is never reached.
			int totalAttempts = _drivers.Count() * _scanParameters.Credentials.Count;
			int attemptCounter = 1;

			foreach (var driver in _drivers)
			{
				foreach (var cred in _scanParameters.Credentials)
				{
					if (_stop)
						return;

					try
					{
						AutoDetectResult result = _autoDetect.Detect(uri, cred.UserName, cred.Password, driver.DriverAutoDetectionSettings.DriverActivation.Tag, DiscoveryInputParameters.Empty);
						if (result.Result == DetectionResult.MatchFound)
						{
							// Success!
							lock (_discoveryLock)
							{
								_discoveryResult.Add(uriBuilder.Host, (ushort)uriBuilder.Port, parameters.Interval.UseSecurePort, (ushort)uriBuilder.Port, driver.Number, driver.Name, driver.DllName, cred.UserName, cred.Password, result.MacAddress, result.ProductId, true, DiscoveryOutputParameters.Empty);
								// The first credential and driver that succeed end the task, so at
								// most one device is recorded per interval.
								_completionPercentages[parameters.CompletionPercentagesIndex] = 100;
								return; // Task complete
							}
						}
					}
					catch
					{
						// Ignored, scanning is inherently error prone
					}

					lock (_discoveryLock)
					{
						// Integer math: attempt 5 of 12 gives 500 / 12 = 41.
						_completionPercentages[parameters.CompletionPercentagesIndex] = attemptCounter * 100 / totalAttempts;
					}

					++attemptCounter;
				}
			}

			// Task is complete
			lock (_discoveryLock)
			{
				_completionPercentages[parameters.CompletionPercentagesIndex] = 100;
			}
		}

		public ScanResult GetScanResult()
		{
			var result = new ScanResult();
			result.CurrentPhase = 4; // discovery complete, as the discovery task's completed result has it
			result.Phase1Progress = 100;
			result.Phase2Progress = 100;
			result.Phase3Progress = 100;
			lock (_discoveryLock)
			{
				if (!_stop)
				{
					int progress = 0;
					if (IsStarted)
					{
						if (_completionPercentages.Length > 0)
						{
							foreach (int intervalProgress in _completionPercentages)
								progress += intervalProgress;
							// Averages the per-interval percentages; with slots 100 and 41 this
							// gives 70.
							progress /= _completionPercentages.Length;
						}
						else
							progress = 100; // If we weren't supposed to scan anything, consider that we did.
					}
					result.Progress = progress;
				}
				else
				{
					// Cancelled
					result.Progress = 100;
				}
				// Results are handed over and replaced, so each call returns only devices found
				// since the last call.
				result.DiscoveredHardware = _discoveryResult;
				_discoveryResult = new DiscoveryCollection();
			}
			result.Completed = result.Progress == 100;
			return result;
		}

		public void Dispose()
		{
			// Dispose is a no-op after a timed-out Stop or a prior Dispose.
			if (!_dontDispose && _autoDetect != null)
			{
				_autoDetect.Dispose();
				_autoDetect = null;
			}
		}

		internal static bool IsInRange(string startIpAddr, string endIpAddr, string address)
		{
			try
			{
				// Convert IPs to unsigned integers
				ulong ipStart = BitConverter.ToUInt32(IPAddress.Parse(startIpAddr).GetAddressBytes().AsEnumerable().Reverse().ToArray(), 0);
				ulong ipEnd = BitConverter.ToUInt32(IPAddress.Parse(endIpAddr).GetAddressBytes().AsEnumerable().Reverse().ToArray(), 0);
				ulong ipAddress = BitConverter.ToUInt32(IPAddress.Parse(address).GetAddressBytes().AsEnumerable().Reverse().ToArray(), 0);
				return ipAddress >= ipStart && ipAddress <= ipEnd;
			}
			catch (FormatException)
			{
				// An unparsable address counts as outside the range rather than failing the scan.
				return false;
			}
		}
	}
}
