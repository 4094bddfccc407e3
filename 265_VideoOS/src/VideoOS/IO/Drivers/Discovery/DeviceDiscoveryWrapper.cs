/*
 * Drives the native discovery component through Module1. Initialize must run first, because every
 * other call passes m_pDDCC. Each query goes through Call, which sends the function's name and
 * arguments, turns a nonzero error into an exception and returns an array: the function's return
 * value first, then its out values. Result reads one slot of that array and falls back to the
 * type's default value. Driver queries and scans come as start-and-poll pairs, and
 * ReleaseResources destroys the component and resets the flags.
 */
using System;

namespace VideoOS.IO.Drivers.Discovery
{
    /// <summary>What a scan result reports.</summary>
    public enum ScanResultType
    {
        DiscoveredHardware
    }

    /// <summary>
    /// The device discovery component: it asks the installed device packs for their drivers and
    /// scans the network for hardware. A proxy error is thrown as
    /// <see cref="DiscoveryProxyServerUnavailableException"/>, any other as
    /// <see cref="DiscoveryProxyUnknownException"/>.
    /// </summary>
    public partial class DeviceDiscoveryWrapper
    {
        public unsafe void Initialize(string cachePath, string nativeDriverPath)
        {
            UInt32 error;
            // m_pDDCC is assigned before the error check, so m_bIsInitialized becomes true only on
            // success.
            m_pDDCC = Module1.CreateDiscovery(cachePath, nativeDriverPath, out error);
            ThrowIfError(error, "Initialize");
            m_bIsInitialized = true;
        }

        private unsafe object[] Call(string function, params object[] arguments)
        {
            UInt32 error = Module1.CallDiscovery(m_pDDCC, function, arguments, out object[] results);
            ThrowIfError(error, function);
            // Keeps the wrapper reachable until the native call has returned.
            GC.KeepAlive(this);
            // A null result becomes an empty array, so every Result read falls back to the default
            // value.
            return results ?? new object[0];
        }

        private static void ThrowIfError(UInt32 error, string function)
        {
            if (error == 0)
            {
                return;
            }
            // Only the top byte is compared. Example: 0x01000005 masks to 0x01000000 and reports
            // an unavailable server; 0x02000005 is reported as unknown.
            if ((error & 0xFF000000) == 0x01000000u)
            {
                throw new DiscoveryProxyServerUnavailableException(
                    String.Format("Discovery {0} failed: the discovery proxy server is unavailable", function),
                    String.Format("Proxy error code: {0}", Module1.GetProxyErrorCode(error)));
            }
            throw new DiscoveryProxyUnknownException(String.Format("Discovery {0} failed", function), String.Format("Error code: {0}", error));
        }

        private static T Result<T>(object[] results, int index)
        {
            // The boxed value must be exactly T: a boxed int in a long slot gives default.
            // Example: for results {true}, index 1 gives false for bool and null for string.
            return index < results.Length && results[index] is T value ? value : default(T);
        }

        public int QueryVersion() => Result<int>(Call(nameof(QueryVersion)), 0);

        public bool QuerySecureAddingSupported() => Result<bool>(Call(nameof(QuerySecureAddingSupported)), 0);

        public bool QueryDriversAsyncSupported() => Result<bool>(Call(nameof(QueryDriversAsyncSupported)), 0);

        /// <summary>
        /// Layout: slot 0 is the return value, slot 1 the drivers XML, slot 2 the authentication
        /// flag.
        /// </summary>
        public bool QueryDrivers(ref string driversXml, bool includeHidden, bool includeDetails, ref bool authenticationNotSupported)
        {
            var results = Call(nameof(QueryDrivers), includeHidden, includeDetails);
            driversXml = Result<string>(results, 1);
            authenticationNotSupported = Result<bool>(results, 2);
            return Result<bool>(results, 0);
        }

        /// <summary>
        /// Start the query here, then call GetQueryDriversResult until completed is true.
        /// </summary>
        public bool StartQueryDrivers(bool includeHidden, bool includeDetails) => Result<bool>(Call(nameof(StartQueryDrivers), includeHidden, includeDetails), 0);

        public void GetQueryDriversResult(ref string driversXml, ref bool completed)
        {
            var results = Call(nameof(GetQueryDriversResult));
            driversXml = Result<string>(results, 0);
            completed = Result<bool>(results, 1);
        }

        public bool StartScan(string scanParametersXml)
        {
            var started = Result<bool>(Call(nameof(StartScan), scanParametersXml), 0);
            // Tracks whether a scan is running; a scan that failed to start leaves it false.
            m_bIsScanning = started;
            return started;
        }

        public void StopScan()
        {
            Call(nameof(StopScan));
            // Cleared only after the native stop returned without an error.
            m_bIsScanning = false;
        }

        public void GetScanResult(ScanResultType type, out string scanResultXml, out bool completed)
        {
            // The enum is passed as its int value.
            var results = Call(nameof(GetScanResult), (int)type);
            scanResultXml = Result<string>(results, 0);
            completed = Result<bool>(results, 1);
        }

        private unsafe void ReleaseResources()
        {
            // Safe to repeat: the pointer is cleared after it is destroyed.
            if (m_pDDCC != null)
            {
                Module1.DestroyDiscovery(m_pDDCC);
                m_pDDCC = null;
            }
            m_bIsInitialized = false;
            m_bIsScanning = false;
        }
    }
}
