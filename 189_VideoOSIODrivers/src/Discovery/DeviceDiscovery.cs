/*
 * Wraps a native device discovery component behind IDeviceDiscovery. Each scan, driver query and
 * version call is passed to a DeviceDiscoveryWrapper. Its proxy exceptions become
 * StopScanException or GetScanResultException, and results are logged when a Logger is set.
 * Initialize gives the wrapper the cache path and the driver install path read from the registry.
 * StartScan begins a scan, and each GetScanResult call returns one batch of results with a
 * Completed flag. QueryDrivers blocks until it has a full answer, polling the wrapper itself when
 * the wrapper supports the asynchronous query. Dispose releases the wrapper.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;
using VideoOS.Common.Integration.DeviceDiscovery;
using VideoOS.Diagnostics.Logging;

namespace VideoOS.IO.Drivers.Discovery
{
    public class DeviceDiscovery : IDeviceDiscovery
    {
        /// <summary>
        /// Owns the native wrapper; every public call goes to it, and Dispose releases it.
        /// </summary>
        private DeviceDiscoveryWrapper deviceDiscoveryWrapper;
        /// <summary>
        /// Cache directory passed to the wrapper by Initialize; it is not checked here.
        /// </summary>
        private string cachePath;

        /// <inheritdoc/>
        public ILog Logger { get; set; }

        public DeviceDiscovery(string cachePath)
        {
            this.deviceDiscoveryWrapper = new DeviceDiscoveryWrapper();
            this.cachePath = cachePath;
        }

        /// <inheritdoc/>
        public void Initialize() => this.deviceDiscoveryWrapper.Initialize(this.cachePath, NativeDriverPath);

        /// <inheritdoc/>
        public void StopScan()
        {
            this.LogInfo("Calling device discovery StopScan()");

            // Only the two proxy exceptions are translated. Any other exception is logged as a
            // warning and rethrown unchanged, so the debug line below runs only when the wrapper
            // returns normally.
            try
            {
                this.deviceDiscoveryWrapper.StopScan();
            }
            catch (DiscoveryProxyServerUnavailableException e)
            {
                throw new StopScanException("Failed to stop scanning because the discovery proxy server was unavailable.", e);
            }
            catch (DiscoveryProxyUnknownException e)
            {
                throw new StopScanException("Failed to stop scanning.", e);
            }
            catch (Exception e)
            {
                this.LogWarning("Device discovery StopScan() failed with an unexpected exception. Exception:\n{0}", e);
                throw;
            }

            this.LogDebug("Device discovery StopScan() returned");
        }

        /// <inheritdoc/>
        public bool QueryDrivers(out InstalledDrivers drivers)
        {
            // When the wrapper offers the asynchronous query, it is started and then polled once a
            // second until the wrapper reports completion. Otherwise the single blocking
            // QueryDrivers call below is used.
            if (this.deviceDiscoveryWrapper.QueryDriversAsyncSupported())
            {
                // A failed start gives false with drivers set to null, the same result a failed
                // synchronous query gives.
                if (!this.deviceDiscoveryWrapper.StartQueryDrivers(false, true))
                {
                    this.LogInfo("Discovery component StartQueryDrivers() returned false");
                    drivers = null;
                    return false;
                }

                drivers = new InstalledDrivers();
                bool completed = false;
                string driverXml = null;

                while (!completed)
                {
                    // The sleep comes before each poll, so even an immediate completion costs at
                    // least one second.
                    Thread.Sleep(1000);

                    // Each poll fills driverXml with a batch of drivers and sets completed once
                    // the wrapper has finished.
                    this.deviceDiscoveryWrapper.GetQueryDriversResult(ref driverXml, ref completed);
                    this.LogInfo("Discovery component GetQueryDriversResult(); Completed: {0}; Drivers: {1}", completed, driverXml);

                    // Batches are appended, so drivers gathers every driver reported across all
                    // polls. A batch whose Drivers is null adds nothing.
                    var driverResult = QueryDriverResult.FromXml(driverXml);
                    if (driverResult.Drivers != null)
                    {
                        foreach (var driver in driverResult.Drivers.Items)
                        {
                            drivers.Items.Add(driver);
                        }
                    }
                }

                // Returns true once completion is reported, even if no batch held drivers; in that
                // case drivers is an empty list rather than null.
                return true;
            }

            drivers = null;
            string driverXmlSynchronous = null;
            var authentication_Not_Supported = false;
            // Synchronous path: drivers stays null unless the wrapper reports success, and the
            // wrapper's result is returned as is.
            var success = this.deviceDiscoveryWrapper.QueryDrivers(ref driverXmlSynchronous, false, true, ref authentication_Not_Supported);
            if (success)
            {
                this.LogInfo("Discovery component QueryDrivers(); Drivers: {0}", driverXmlSynchronous);
                drivers = InstalledDrivers.FromXml(driverXmlSynchronous);
            }

            return success;
        }

        /// <inheritdoc/>
        public bool StartScan(ScanParameters scanParameters)
        {
            if (scanParameters == null)
            {
                throw new ArgumentNullException("scanParameters");
            }

            // The parameters are serialized to XML and the wrapper's start result is returned
            // directly; no results are read here.
            var res = this.deviceDiscoveryWrapper.StartScan(scanParameters.ToXml());
            return res;
        }

        /// <inheritdoc/>
        public bool StartScan(HostedScanParameters hostedScanParameters)
        {
            if (hostedScanParameters == null)
            {
                throw new ArgumentNullException("hostedScanParameters");
            }

            // Same as the other overload, but with the hosted parameters serialized to XML.
            var res = this.deviceDiscoveryWrapper.StartScan(hostedScanParameters.ToXml());
            return res;
        }

        /// <inheritdoc/>
        public ScanResult GetScanResult()
        {
            string scanResultXml;
            bool completed;
            // Starts as an empty result, so an empty XML answer still yields an object the caller
            // can use.
            var scanResult = new ScanResult();

            // Both proxy failures become GetScanResultException with the original as the inner
            // exception; other exceptions pass through untranslated.
            try
            {
                this.deviceDiscoveryWrapper.GetScanResult(ScanResultType.DiscoveredHardware, out scanResultXml, out completed);
            }
            catch (DiscoveryProxyServerUnavailableException e)
            {
                throw new GetScanResultException("Failed to get scan result from the discovery component.", e);
            }
            catch (DiscoveryProxyUnknownException e)
            {
                throw new GetScanResultException("Failed to get scan result from the discovery component.", e);
            }

            // Null or empty XML is taken to mean there is nothing more to report, so the empty
            // result is marked Completed. Otherwise the completion flag comes from the wrapper.
            if (!string.IsNullOrEmpty(scanResultXml))
            {
                scanResult = ScanResult.FromXml(scanResultXml);
                scanResult.Completed = completed;
            }
            else
            {
                scanResult.Completed = true;
            }

            // The result is logged through ToXmlRemovePasswords, not as the raw XML from the
            // wrapper.
            this.LogInfo("Discovery component GetScanResult(); Completed: {0}; ScanResultXml: {1}", completed, scanResult.ToXmlRemovePasswords());

            // Important to fix empty username/password after deserialization from XML...
            foreach (VideoOS.Common.Integration.DeviceDiscovery.Discovery discovery in scanResult.DiscoveredHardware)
            {
                // For validated hardware only, a null user name or password left by
                // deserialization becomes an empty string. Unvalidated entries keep their nulls.
                if (discovery.Validated)
                {
                    if (discovery.UserName == null)
                    {
                        discovery.UserName = string.Empty;
                    }

                    if (discovery.Password == null)
                    {
                        discovery.Password = string.Empty;
                    }
                }
            }

            return scanResult;
        }

        /// <inheritdoc/>
        /// <exception cref="DiscoveryProxyServerUnavailableException">Discovery proxy server not available.</exception>
        /// <exception cref="DiscoveryProxyUnknownException">Exception of unknown type thrown.</exception>
        public int QueryVersion()
        {
            // Proxy exceptions from the wrapper are not caught here and reach the caller.
            var interfaceVersion = this.deviceDiscoveryWrapper.QueryVersion();
            this.LogInfo("Discovery component QueryVersion(); Version: {0}", interfaceVersion);
            return interfaceVersion;
        }

        /// <inheritdoc/>
        /// <exception cref="DiscoveryProxyServerUnavailableException">Discovery proxy server not available.</exception>
        public bool QuerySecureAddingSupported()
        {
            var supported = this.deviceDiscoveryWrapper.QuerySecureAddingSupported();
            this.LogInfo("Discovery component QuerySecureAddingSupported(); Supported: {0}", supported);
            return supported;
        }

        #region Private methods
        /// <summary>
        /// Each log helper does nothing while Logger is null, so tracing happens only after a
        /// logger has been assigned.
        /// </summary>
        private void LogDebug(string format, params object[] args)
        {
            if (this.Logger != null)
            {
                Logger.LogDebug(format, args);
            }
        }

        private void LogInfo(string format, params object[] args)
        {
            if (this.Logger != null)
            {
                this.Logger.LogInfo(format, args);
            }
        }

        private void LogWarning(string format, params object[] args)
        {
            if (this.Logger != null)
            {
                this.Logger.LogWarning(format, args);
            }
        }
        #endregion

        #region IDisposable Members

        /// <inheritdoc/>
        public void Dispose() => this.Dispose(true);

        /// <summary>
        /// Releases only the wrapper, and only when disposing is true, which the public Dispose
        /// always passes.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.deviceDiscoveryWrapper.Dispose();
            }
        }
        #endregion

        #region NativeMethods
        /// <summary>
        /// Registry access declarations from advapi32, used only by NativeDriverPath.
        /// </summary>
        private static class NativeMethods
        {
            public const int KEY_READ = 0x20019;
            public const int KEY_WRITE = 0x20006;
            public const int KEY_WOW64_32KEY = 0x0200; // http://msdn.microsoft.com/en-us/library/windows/desktop/aa384129.aspx
            public const int KEY_WOW64_64KEY = 0x0100; // http://msdn.microsoft.com/en-us/library/windows/desktop/aa384129.aspx

            [DllImport("advapi32.dll", CharSet = CharSet.Unicode)]
            public static extern int RegOpenKeyEx(
                UIntPtr keyBase,
                string keyName,
                int reserved,
                int access,
                out UIntPtr keyHandle);

            [DllImport("advapi32.dll", EntryPoint = "RegQueryValueExW", CharSet = CharSet.Unicode, SetLastError = true)]
            public static extern int RegQueryValueEx(
                UIntPtr hKey,
                string lpValueName,
                IntPtr lpReserved,
                out uint lpType,
                System.Text.StringBuilder lpData,
                ref int lpcbData);

            /// <summary>
            /// Predefined root key handle passed to RegOpenKeyEx as the base key.
            /// </summary>
            public static UIntPtr HKEY_LOCAL_MACHINE = new UIntPtr(0x80000002u);
        }
        #endregion

        /// <summary>
        /// Reads the InstallPath value under SOFTWARE\VideoOS\DeviceDrivers in HKEY_LOCAL_MACHINE
        /// with read access. Initialize passes the result to the wrapper, which may be null.
        /// </summary>
        public static string NativeDriverPath
        {
            get
            {
                UIntPtr hKey;
                var keyName = @"SOFTWARE\VideoOS\DeviceDrivers";
                var access = NativeMethods.KEY_READ;
                var valueName = "InstallPath";

                // Both registry calls return zero on success. Any other code from either call
                // falls through to the null result.
                if (NativeMethods.RegOpenKeyEx(NativeMethods.HKEY_LOCAL_MACHINE, keyName, 0, access, out hKey) == 0)
                {
                    uint lpType;
                    var value = new System.Text.StringBuilder(2048);
                    int lpcbData = value.Capacity;
                    if (NativeMethods.RegQueryValueEx(hKey, valueName, IntPtr.Zero, out lpType, value, ref lpcbData) == 0)
                    {
                        return value.ToString();
                    }
                }

                return null;
            }
        }
    }
}
