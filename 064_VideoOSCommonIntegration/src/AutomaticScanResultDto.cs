using System;
using System.Linq;
using System.Xml.Serialization;
using VideoOS.Utilities.Validation;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Contains information about automatic scan results for a device
    /// </summary>
    [XmlType("ScanResult")]
    [Serializable]
    public class AutomaticScanResult
    {
        /// <summary>
        /// Discovered device info
        /// </summary>
        [XmlElement("Discovery")]
        public AutomaticDiscovery Discovery { get; set; }
    }
}

namespace VideoOS.Common.Integration.Communication
{
    /// <summary>
    /// Converts <see cref="AutomaticScanResultDto"/> instances to <see cref="AutomaticScanResult"/> instances.
    /// </summary>
    [Serializable]
    public static class AutomaticScanResultDtoConvert
    {
        /// <summary>
        /// Creates an <see cref="AutomaticScanResult"/> from the data held by the data transfer object.
        /// </summary>
        /// <param name="automaticScanResultDto">The data transfer object to convert.</param>
        /// <returns>The converted scan result.</returns>
        public static AutomaticScanResult ConvertToAutomaticScanResult(AutomaticScanResultDto automaticScanResultDto)
        {
            // Throws before any mapping when the transfer object is null, so the result never
            // holds a half-filled discovery.
            automaticScanResultDto.NullCheck(string.Empty);

            AutomaticScanResult scanResult = new AutomaticScanResult();
            // The discovery is always created, so callers may read Discovery without a null check
            // even when every copied field is empty.
            scanResult.Discovery = new AutomaticDiscovery();
            scanResult.Discovery.IPAddress = automaticScanResultDto.IPAddress;
            scanResult.Discovery.DeviceId = automaticScanResultDto.DeviceId;
            scanResult.Discovery.DllName = automaticScanResultDto.DllName;
            scanResult.Discovery.DriverNumber = automaticScanResultDto.DriverNumber;
            scanResult.Discovery.MacAddress = automaticScanResultDto.MacAddress;
            scanResult.Discovery.RecordingServerId = automaticScanResultDto.RecordingServerId;
            scanResult.Discovery.Manufacturer = automaticScanResultDto.Manufacturer;
            // The password is copied as is, so the scan result carries the same credential as the
            // transfer object.
            scanResult.Discovery.Password = automaticScanResultDto.Password;
            scanResult.Discovery.Port = automaticScanResultDto.Port;
            scanResult.Discovery.Product = automaticScanResultDto.Product;
            scanResult.Discovery.UserName = automaticScanResultDto.UserName;
            // Validated passes through unchanged; this conversion never validates the device
            // itself.
            scanResult.Discovery.Validated = automaticScanResultDto.Validated;
            return scanResult;
        }
    }
}
