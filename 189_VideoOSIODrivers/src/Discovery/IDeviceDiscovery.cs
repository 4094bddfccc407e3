using System;
using VideoOS.Common.Integration.DeviceDiscovery;
using VideoOS.Diagnostics.Logging;

namespace VideoOS.IO.Drivers.Discovery
{
    /// <summary>
    /// Device discovery API for the network scan and the installed-drivers query. Calls are made on
    /// a component that Initialize has prepared.
    /// </summary>
    public interface IDeviceDiscovery : IDisposable
    {
        /// <summary>
        /// Gets or sets the Logger to use.
        /// Setting a non null logger will enable trace loging.
        /// </summary>
        /// <value>The Logger where trace information are written to when set.</value>
        ILog Logger { get; set; }

        /// <summary>
        /// Initializes the device discovery library.
        /// </summary>
        void Initialize();

        /// <summary>
        /// This method will start the async process of querying the list of supported device drivers from the Device Pack.
        /// It returns true once it has started, false if a error occurs, or if not supported. Should always return false on <see href="http://msdn.microsoft.com/en-us/library/x97e2200.aspx">Microsoft Windows XP operating system</see> or older.
        /// </summary>
        /// <param name="drivers">The drivers object used to return multiple drivers.</param>
        /// <returns>True if successfully returned drivers, false otherwise.</returns>
        bool QueryDrivers(out InstalledDrivers drivers);

        /// <summary>
        /// This method will start the async process of scanning the network for the specified hardware.
        /// </summary>
        /// <param name="scanParameters"> The scan parameters including DriverNumbers, ProductIds and AddressRange.</param>
        /// <returns>True if successfully started, false otherwise.</returns>
        bool StartScan(ScanParameters scanParameters);

        /// <summary>
        /// This method will start the async process of scanning the network for the specified hardware.
        /// </summary>
        /// <param name="hostedScanParameters">The hosted scan parameters including host unique id, AddressRange, UserName and Password.</param>
        /// <returns>True if successfully started, false otherwise.</returns>
        bool StartScan(HostedScanParameters hostedScanParameters);

        /// <summary>
        /// This method will stop the async process of scanning the network for hardware.
        /// </summary>
        void StopScan();

        /// <summary>
        /// This method will fetch the result from the latest scan responses (which should be called repeatedly to get a complete result set).
        /// </summary>
        /// <returns>The scan result of the discovered hardware.</returns>
        ScanResult GetScanResult();

        /// <summary>
        /// This method will fetch the version of the device pack interface.
        /// </summary>
        /// <returns>The version of the device pack interface.</returns>
        int QueryVersion();

        /// <summary>
        /// This method will query if the device pack supports secure adding.
        /// </summary>
        /// <returns>True if the device pack supports secure adding, false otherwise.</returns>
        bool QuerySecureAddingSupported();
    }
}
