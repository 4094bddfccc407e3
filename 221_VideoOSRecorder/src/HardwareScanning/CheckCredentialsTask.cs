using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.DeviceDiscovery;
using VideoOS.IO.Drivers;

namespace VideoOS.Recorder.HardwareScanning
{
	/// <summary>
	/// The checking of credentials for one device. Internally this uses Task. The class is not thread safe.
	/// </summary>
	internal sealed class CheckCredentialsTask : IDisposable
	{
		/// <summary>
		/// Normal value is 4.
		/// To be compatible with MultiNic projects this value must not exceed number of phases in device (multicast) discovery task plugin: ServerDiscoveryTask.
		/// </summary>
		private const int phase = 4;

		private ILogger logger;
		private Credentials credentials;
		private bool useDefaultCredentials;
		private volatile bool stop;
		private Task innerTask;
		/// <summary>
		/// This is replaced with a new object on every update rather than changed in place, so
		/// readers on other threads always see a complete result.
		/// </summary>
		private volatile ScanResult currentResult;

		public IDriverReference Driver { get; private set; }

		public string Address { get; private set; }

		public ushort Port { get; private set; }

		public ushort? HttpsPort { get; private set; }

		public decimal ProgressWeight { get; set; }

		public bool IsCompleted => innerTask == null ? false : innerTask.IsCompleted;

		public bool ResultItemsMerged { get; set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="CheckCredentialsTask"/> class.
		/// </summary>
		public CheckCredentialsTask(IDriverReference driver, string address, ushort port, ushort? httpsPort, Credentials credentials, bool useDefaultCredentials, Microsoft.Extensions.Logging.ILogger logger)
		{
			Driver = driver;
			Address = address;
			Port = port;
			HttpsPort = httpsPort;
			this.logger = logger;
			// The credentials are cloned because default credentials may be appended to the list
			// later. The clone keeps that change from reaching the caller's collection.
			this.credentials = credentials.Clone();
			this.useDefaultCredentials = useDefaultCredentials;
			currentResult = new ScanResult
			{
				Completed = false,
				Progress = 0,
				CurrentPhase = 0,
				DiscoveredHardware = new DiscoveryCollection()
			};
		}

		/// <summary>
		/// Starts the checking of credentials for one device described in dto class named Driver.
		/// </summary>
		public void Start()
		{
			stop = false;
			// The stop flag is reset before the task starts, so a Stop called earlier does not
			// cancel a new run.
			innerTask = Task.Factory.StartNew(TaskFunction, TaskCreationOptions.LongRunning);
		}

		/// <summary>
		/// Attempts to stop the checking of credentials for one device.
		/// </summary>
		public void Stop()
		{
			// Stop is cooperative: it is checked only between credential attempts, so a detection
			// call already running finishes first.
			stop = true;
		}

		/// <summary>
		/// Returns a value that represents the current phase during the checking of credentials for one device, and also the percentage
		/// completed in this phase.
		/// </summary>
		/// <returns>A <see cref="VideoOS.Common.Integration.DeviceDiscovery.ScanResult"/> object that provides the value of the CurrentPhase property and the percentage
		/// complete in the Progress property.</returns>
        public ScanResult GetScanResult()
        {
            return currentResult;
        }

		/// <summary>
		/// It is a main part of checking of credentials for one device.
		/// </summary>
		public void TaskFunction()
		{
			ScanResult result;
			var httpsPortIsSpecified = HttpsPort.HasValue;
			var httpsPort = httpsPortIsSpecified ? HttpsPort.Value : (ushort)0;

			// A driver without auto-detection settings cannot be probed. The address is reported
			// immediately as a completed, unidentified entry with driver number 0.
			if (Driver.DriverAutoDetectionSettings == null)
			{
				result = new ScanResult();
                result.Completed = true;
                result.Progress = 100;
                result.CurrentPhase = phase;
                result.DiscoveredHardware = new DiscoveryCollection();
                result.DiscoveredHardware.Add(Address, Port, httpsPortIsSpecified, httpsPort, 0, string.Empty, string.Empty);
				currentResult = result;
				return;
			}

			if (stop)
			{
				return;
			}

			using (IDriverAutoDetect driverInstance = Driver.CreateAutoDetectInstance())
			{
				string defaultCredentialsUserName, defaultCredentialsPassword;
				// When used, the driver's default login is appended last, so it is tried after
				// every supplied credential.
				if (useDefaultCredentials && FindDefaultCredentials(Driver, out defaultCredentialsUserName, out defaultCredentialsPassword))
				{
					credentials.Items.Add(defaultCredentialsUserName, defaultCredentialsPassword);
				}

				var uri = UriHandling.CreateHttpUri(Address, Port);
				int executedAttempts = 0;

				foreach (Credential currentCredentials in credentials.Items)
				{
					executedAttempts++;

					if (stop)
					{
						return;
					}

                    logger.LogInformation("Start CHECKING CREDENTIALS on '{0}'; User: '{1}'; Driver: {2} ({3})", Address, currentCredentials.UserName ?? "<null>", Driver.Name, Driver.DllName ?? "<null>");

					var detectResult = TryDetect(driverInstance, uri, currentCredentials);

					// A negative driver number from the driver is replaced with the number of this
					// driver reference.
					if (detectResult.DriverNumber < 0)
					{
						detectResult = new AutoDetectResult(detectResult.Result, detectResult.UserName, detectResult.Password, detectResult.OutParameters, Driver.Number, detectResult.MacAddress, detectResult.ProductId);
					}

					logger.LogInformation("Result CHECKING CREDENTIALS on '{0}'; User: '{1}'; Driver: {2} ({3}); Result: {4}", Address, currentCredentials.UserName ?? "<null>", Driver.Name, Driver.DllName ?? "<null>", detectResult.Result);

					switch (detectResult.Result)
					{
						// The first successful credential ends the scan and reports it; the
						// remaining credentials are not tried.
						case DetectionResult.MatchFound:
							result = new ScanResult();
                            result.Completed = true;
                            result.Progress = 100;
                            result.CurrentPhase = phase;
                            result.DiscoveredHardware = new DiscoveryCollection();
                            result.DiscoveredHardware.Add(Address, Port, HttpsPort.HasValue, httpsPort,  Driver.Number, Driver.Name, Driver.DllName, detectResult.UserName, detectResult.Password, detectResult.MacAddress, detectResult.ProductId, true, detectResult.OutParameters);
							currentResult = result;
							return;
						case DetectionResult.Error:
						case DetectionResult.NoMatchFound:
						default:
							break;
					}

                    result = new ScanResult();
                    result.Completed = false;
                    // Progress counts attempts made. For example, 2 of 4 credentials tried gives
                    // 50.
                    result.Progress = 100 * executedAttempts / credentials.Items.Count;
                    result.CurrentPhase = phase;
                    result.DiscoveredHardware = new DiscoveryCollection();

					// Each failed attempt builds a new result, so only the last attempt's
					// propagated error survives to the final result.
					if (detectResult.OutParameters != null)
					{
						if (detectResult.OutParameters.Error.HasValue)
						{
							if (ShouldDiscoveryErrorPropagate(detectResult.OutParameters.Error.Value))
							{
								result.DiscoveredHardware.Add(Address, Port, HttpsPort.HasValue, httpsPort, Driver.Number, Driver.Name,  Driver.DllName, detectResult.UserName, detectResult.Password, detectResult.MacAddress, detectResult.ProductId, false, detectResult.OutParameters);
							}
						}
					}

                    currentResult = result;
                }
			}

            logger.LogInformation("Finished CHECKING CREDENTIALS on '{0}'; Driver: {1} ({2})", Address, Driver.Name, Driver.DllName ?? "<null>");

            result = new ScanResult();
            result.Completed = true;
            result.Progress = 100;
            result.CurrentPhase = phase;
            // The final result keeps only entries carrying a discovery error from the last
            // attempt. When there were no credentials at all it is empty.
            result.DiscoveredHardware = TakeEntriesWithDiscoveryErrors(currentResult.DiscoveredHardware);

            currentResult = result;
		}

		/// <summary>
		/// When there are no successful driver detection results and discovery error should be propagated - the method returns true
		/// </summary>
		/// <param name="discoveryError">This is discovery error to check for propagation</param>
		/// <returns></returns>
        private static bool ShouldDiscoveryErrorPropagate(DiscoveryOutputParametersError discoveryError)
		{
			// Only these errors are reported back to the caller. Any other failure leaves the
			// result empty.
			return discoveryError == DiscoveryOutputParametersError.AuthenticationFailed ||
				discoveryError == DiscoveryOutputParametersError.TooManyAttempts ||
				discoveryError == DiscoveryOutputParametersError.PortMessedUp;
		}

		/// <summary>
		/// If discovery from last scan/retry returns discovery entry with an output erorr - the method takes this entry into result collection.
		/// Like above the method ShouldDiscoveryErrorPropagate it's about validation of need to pass discovery error from this retry to additional logics
		/// </summary>
		/// <param name="sourceCollection">This source discovery collection should be analyzed</param>
		/// <returns>Subset of input collection with discoveries that are suitable for propagation</returns>
		private static DiscoveryCollection TakeEntriesWithDiscoveryErrors(DiscoveryCollection sourceCollection)
		{
			DiscoveryCollection truncatedDiscoveryCollection = new DiscoveryCollection();

			foreach (var discovery in sourceCollection)
			{
				if (discovery?.OutputParameters?.Error != null)
				{
					truncatedDiscoveryCollection.Add(discovery);
				}
			}

			return truncatedDiscoveryCollection;
		}

		private AutoDetectResult TryDetect(IDriverAutoDetect driverInstance, Uri uri, VideoOS.Common.Integration.DeviceDiscovery.Credential currentCredentials)
		{
			AutoDetectResult detectOutput;

			try
			{
				var detectInputParameters = new DiscoveryInputParameters
				{
					DetectFactoryDefault = true,
				};

				if (HttpsPort != null)
				{
					// The ternary here never yields null, because of the HasValue check above.
					detectInputParameters.HttpsPort = HttpsPort == null ? (uint?)null : (uint)HttpsPort;
				}

				detectOutput = driverInstance.Detect(uri, currentCredentials.UserName, currentCredentials.Password, Driver.DriverAutoDetectionSettings.DriverActivation.Tag, detectInputParameters);
			}
			catch (OutOfMemoryException)
			{
				throw;
			}
			catch (Exception exc)
			{
				// There should not be any Exceptions in AutoDetect, it is supposed to be called in a safe context. If there are, it is a driver problem, hence logging at Error.
				logger.LogError("Failed CHECKING CREDENTIALS on '{0}'; User: '{1}'; Driver: {2} ({3}); Exception: {4}", Address, currentCredentials.UserName ?? "<null>", Driver.Name, Driver.DllName ?? "<null>", exc);
				detectOutput = new AutoDetectResult(DetectionResult.Error, currentCredentials.UserName, currentCredentials.Password, DiscoveryOutputParameters.Empty);
			}

			return detectOutput;
		}

		public bool Wait(int millisecondsTimeout)
		{
			// This throws NullReferenceException if Start was never called.
			return innerTask.Wait(millisecondsTimeout);
		}

		private static bool FindDefaultCredentials(IDriverReference driver, out string userName, out string password)
		{
			userName = null;
			password = null;

			if (driver.DriverAutoDetectionSettings == null)
			{
				return false;
			}

			// Default credentials, should these even be distributed..
			userName = driver.DriverAutoDetectionSettings.DefaultLogOnName ?? string.Empty;
			password = driver.DriverAutoDetectionSettings.DefaultLogOnPassword ?? string.Empty;
			return true;
		}

		public void Dispose()
		{
			if (innerTask != null)
			{
				innerTask.Dispose();
				innerTask = null;
			}
		}
	}
}
