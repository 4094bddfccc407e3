/*
 * Watches the installed native driver directory and, after changes settle, checks that the device
 * discovery component loads and reports version 5 or higher, then refreshes the driver list. Start
 * resolves and validates the driver path, creates a one-shot timer and hooks file events to it, so
 * every change pushes the scan ten seconds further out. TimerProc runs the scan on a thread-pool
 * thread and turns InvalidServiceSetupException into the InvalidSetupError event.
 * PrepareDevicepackDriverCache is also public and takes a lock, so a direct call and a timer scan
 * never overlap.
 */
using System.Globalization;
using System.IO;
using System.Threading;
using VideoOS.Diagnostics.Logging;
using VideoOS.IO.Drivers;
using VideoOS.IO.Drivers.Discovery;
using VideoOS.Recorder;

namespace VideoOS.Failover.Service
{
    using System;

    /// <summary>
    /// Determines whether the installed set of drivers are valid.
    /// </summary>
    internal sealed class DevicepackMonitor : IDisposable
    {
        public event EventHandler<InvalidSetupErrorEventArgs> InvalidSetupError;

        private void OnInvalidSetupError(InvalidSetupErrorEventArgs e)
        {
            // With no subscribers, an invalid-setup error from a background scan is dropped
            // without any other report.
            if (InvalidSetupError != null)
            {
                InvalidSetupError(this, e);
            }
        }
        /// <summary>
        /// Gets the <see cref="ILog"/> instance used for all logging in <see cref="DevicepackMonitor"/>.
        /// </summary>
        private ILog Logger { get; }

        private FileSystemWatcher watcher;
        private Timer timer;
        private readonly object sync = new object();

        /// <summary>
        /// Initializes a new instance of the <see cref="DevicepackMonitor"/> class using the <paramref name="logger"/> as target for all logging.
        /// </summary>
        /// <param name="logger">The target <see cref="ILog"/>.</param>
        /// <exception cref="ArgumentNullException">
        /// If the <paramref name="logger"/> parameter is null.
        /// </exception>
        public DevicepackMonitor(ILog logger)
        {
            if (logger == null)
            {
                throw new ArgumentNullException("logger");
            }

            Logger = logger;
        }

        /// <summary>
        /// Starts the devicepack directory monitoring.
        /// </summary>
        public void Start()
        {
            // If GetNativeDriverPath throws, watcher stays null, so Start can be called again once
            // the setup is corrected.
            if (watcher != null)
            {
                // already started once
                throw new InvalidOperationException("Monitor is already started.");
            }

            // Resolving the path first makes Start fail at once with InvalidServiceSetupException
            // when the registry entry or directory is missing.
            string nativeDriverPath = GetNativeDriverPath();

            this.watcher = new FileSystemWatcher
            {
                Path = nativeDriverPath,
                IncludeSubdirectories = true,
                Filter = String.Empty,
                NotifyFilter = NotifyFilters.FileName | NotifyFilters.LastWrite
            };

            watcher.Created += this.DevicepackDirectoryChanged;
            watcher.Changed += this.DevicepackDirectoryChanged;
            watcher.Deleted += this.DevicepackDirectoryChanged;
            watcher.Renamed += this.DevicepackDirectoryChanged;

            // The timer is created without a due time, so it stays idle until the first file
            // event; it must exist before events are enabled because the handler calls
            // timer.Change.
            this.timer = new Timer(this.TimerProc);
            watcher.EnableRaisingEvents = true;
        }

        private void DevicepackDirectoryChanged(object sender, FileSystemEventArgs e)
        {
            TimeSpan waitTime = TimeSpan.FromSeconds(10);
            // Due time 10000 ms with period -1 makes the timer one-shot, and each new event resets
            // the due time; for example, changes at 0 s, 4 s and 7 s give a single scan at 17 s.
            timer.Change((int)waitTime.TotalMilliseconds, -1);
            Logger.LogInfo("Device pack monitor registered changes in the drivers directory. Scheduled driver scan to run in {0} seconds", (int)waitTime.TotalSeconds);
        }

        /// <summary>
        /// Runs on a thread-pool thread. Only InvalidServiceSetupException is forwarded to
        /// subscribers. Any other exception is logged and does not escape the timer callback.
        /// </summary>
        private void TimerProc(object state)
        {
            try
            {
                Logger.LogDebug("Device pack monitor starting to scan for installed drivers.");
                // Exceptions from the scan must not escape here, because an unhandled exception on
                // a timer thread would end the process.
                this.PrepareDevicepackDriverCache();
            }
            catch (InvalidServiceSetupException exception)
            {
                this.OnInvalidSetupError(new InvalidSetupErrorEventArgs(exception));
            }
            catch (Exception exception)
            {
                this.Logger.LogError("Device pack monitor failed to scan for installed drivers.\nException:\n{0}", exception);
            }
        }

        public void PrepareDevicepackDriverCache()
        {
            // Serializes scans from the timer and from direct callers, since both rebuild the same
            // cache directories.
            lock (sync)
            {
                string nativeDriverPath = this.GetNativeDriverPath();
                string driverFiles, devicediscoveryFiles;

                // The using block disposes the discovery instance on every path, including the
                // throws below, before the driver list is built.
                using (DeviceDiscovery devicediscovery = new DeviceDiscovery(RecorderConfig.Instance.Files.DeviceDiscoveryCacheDirectory))
                {
                    try
                    {
                        devicediscovery.Logger = Logger;
                        devicediscovery.Initialize();

                        // the device pack shall support version 5 of device discovery (minimum)
                        const int expectedVersion = 5;
                        int version = devicediscovery.QueryVersion();
                        // For example, a reported version of 4 is rejected and 5 or higher passes;
                        // the InvalidServiceSetupException thrown here matches none of the catch
                        // clauses below and reaches the caller unchanged.
                        if (version < expectedVersion)
                        {
                            string message = string.Format(CultureInfo.InvariantCulture,
                                "The version of the device discovery is not supported. Required version (minimum): {0} (device pack 5.9); Actual version: {1}.", expectedVersion, version);
                            this.Logger.LogError(message);
                            throw new InvalidServiceSetupException(message);
                        }
                    }
                    catch (DiscoveryProxyServerUnavailableException ex)
                    {
                        string message = string.Format(CultureInfo.InvariantCulture, "Failed to initialize the device discovery component from '{0}'", nativeDriverPath);
                        this.Logger.LogError("{0}.\nException:\n{1}", message, ex);
                        throw new InvalidServiceSetupException(message);
                    }
                    catch (DiscoveryProxyUnknownException ex)
                    {
                        string message = string.Format(CultureInfo.InvariantCulture, "Failed to initialize the device discovery component from '{0}'", nativeDriverPath);
                        this.Logger.LogError("{0}.\nException:\n{1}", message, ex);
                        throw new InvalidServiceSetupException(message);
                    }
                    catch (GetScannerException ex)
                    {
                        string message = string.Format(CultureInfo.InvariantCulture, "Failed to initialize the device discovery component from '{0}'", nativeDriverPath);
                        this.Logger.LogError("{0}.\nException:\n{1}", message, ex);
                        throw new InvalidServiceSetupException(message);
                    }
                }

                driverFiles = RecorderConfig.Instance.Files.DriverCacheDirectory;
                devicediscoveryFiles = RecorderConfig.Instance.Files.DeviceDiscoveryCacheDirectory;

                // Reached only when discovery initialized and passed the version check, so the
                // driver list is never refreshed against an unsupported device pack.
                DriverList driverlist = new DriverList(RecorderConfig.Instance.Files.DriversDirectory, nativeDriverPath, driverFiles, devicediscoveryFiles, RecorderConfig.Instance.Files.DRARIVELDriversDirectory);

                driverlist.Refresh();
            }
        }

        /// <summary>
        /// Returns the registered native driver path only if it is non-empty and the directory is
        /// visible to this process; otherwise it throws InvalidServiceSetupException.
        /// </summary>
        private string GetNativeDriverPath()
        {
            try
            {
                string nativeDriverPath = DeviceDiscovery.NativeDriverPath;
                if (string.IsNullOrEmpty(nativeDriverPath))
                {
                    throw new InvalidServiceSetupException("Could not find path to installed drivers in registry.");
                }

                if (Directory.Exists(nativeDriverPath) == false)
                {
                    throw new InvalidServiceSetupException("The registered drivers directory does not exist or the process has insufficient permission rights to read the directory.");
                }

                return nativeDriverPath;
            }
            catch (Exception ex)
            {
                // Every failure is logged here and rethrown with its original stack, so callers do
                // not need to log it again.
                this.Logger.LogError(ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Finalizes the current instance of the monitor
        /// </summary>
        ~DevicepackMonitor()
        {
            // With disposing false nothing is released, because the watcher and timer are managed
            // objects with their own cleanup.
            Dispose(false);
        }

        /// <summary>
        /// Cleans up the current instance.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            // Setting watcher and timer to null makes a second Dispose call do nothing.
            if (disposing)
            {
                if (watcher != null)
                {
                    watcher.Created -= this.DevicepackDirectoryChanged;
                    watcher.Changed -= this.DevicepackDirectoryChanged;
                    watcher.Deleted -= this.DevicepackDirectoryChanged;
                    watcher.Dispose();
                    watcher = null;
                }

                if (timer != null)
                {
                    timer.Dispose();
                    timer = null;
                }
            }
        }
    }
}
