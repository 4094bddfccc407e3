/*
 * Factory for the licensing object model: each method returns an internal implementation behind
 * its interface. Most methods only call a constructor. A few check their arguments first, convert
 * timestamps to UTC, or choose which implementation to build. The static IsChannelBasedLicensing
 * flag is the only state shared here. CreateNewHardwareInfo reads it on every call to choose
 * between the channel and the standard hardware type, so the flag must be set before hardware
 * objects are created.
 */
using System;
using System.Collections.Generic;
using VideoOS.Common.Integration.LicenseInfo.Internal;
using VideoOS.Common.Interfaces.Licensing;
using VideoOS.Diagnostics.Logging;
using Communication = VideoOS.Common.Integration.Communication;

namespace VideoOS.Common.Integration.LicenseInfo
{
    public static class LicenseFactory
    {
        /// <summary>
        /// This static auto-property is false until a caller sets it. Changing it affects only
        /// hardware objects created afterwards, never those already built.
        /// </summary>
        public static bool IsChannelBasedLicensing { get; set; }

        /// <summary>
        /// Create ILicenseActivationService
        /// </summary>
        public static ILicenseActivationService RetrieveLicenseActivationService(ILog logger, Uri activationUrl, int timeout)
        {
            // The checks run in the order logger, activationUrl, timeout, so when several
            // arguments are bad, the first one in that order is the one reported.
            if (logger == null)
            {
                throw new ArgumentNullException(nameof(logger));
            }
            if (activationUrl == null)
            {
                throw new ArgumentNullException(nameof(activationUrl));
            }
            // Zero and negative timeouts are rejected. Accepted values are passed on unchanged to
            // LicenseActivationService.
            if (timeout < 1)
            {
                throw new ArgumentOutOfRangeException(nameof(timeout));
            }

            // Each call builds a new HttpPost transport, so services from separate calls do not
            // share one.
            return new LicenseActivationService(new Communication.HttpPost(), logger, activationUrl, timeout);
        }

        /// <summary>
        /// Create ILicenseLoader
        /// </summary>
        public static ILicenseLoader CreateLicenseLoader()
        {
            return new LicenseLoader();
        }

        /// <summary>
        /// Create ILicenseReader
        /// </summary>
        public static ILicenseReader CreateLicenseReader()
        {
            return new LicenseReader();
        }

        /// <summary>
        /// Create ILicenseImporter
        /// </summary>
        public static ILicenseImporter CreateLicenseImporter()
        {
            return new LicenseImporter();
        }

        /// <summary>
        /// Create IDeviceInfo
        /// </summary>
        public static IDeviceInfo CreateNewDeviceInfo(Guid id, Guid originalDeviceId, string deviceType, int deviceIndex, bool enabled, IHardwareInfo hardwareInfo)
        {
            return new DeviceInfo(id, originalDeviceId, deviceType, deviceIndex, enabled, hardwareInfo);
        }

        /// <summary>
        /// Create IDeviceInfo
        /// </summary>
        public static IDeviceInfo CreateNewDeviceInfo(string id, string originalDeviceId, string deviceType, int deviceIndex, bool enabled, IHardwareInfo hardwareInfo)
        {
            // Both strings are parsed with the Guid constructor before any DeviceInfo is built.
            // That constructor throws FormatException for text that is not a GUID and
            // ArgumentNullException for null.
            return CreateNewDeviceInfo(new Guid(id), new Guid(originalDeviceId), deviceType, deviceIndex, enabled, hardwareInfo);
        }

        /// <summary>
        /// Create ILicenseReportGenerator
        /// </summary>
        public static ILicenseReportGenerator CreateLicenseReportGenerator(LicenseReportType licenseReportType)
        {
            // Only Warning and Information have generators. Any other value, including an integer
            // cast to the enum, throws InvalidOperationException instead of returning null.
            switch (licenseReportType)
            {
                case LicenseReportType.Warning:
                    return new LicenseWarningReportGenerator();

                case LicenseReportType.Information:
                    return new LicenseInformationReportGenerator();

                default:
                    throw new InvalidOperationException("Invalid report type");
            }
        }

        /// <summary>
        /// Create IFeature
        /// </summary>
        public static IFeature CreateNewFeature(string featureName)
        {
            // Null and empty feature names both throw ArgumentNullException.
            if (string.IsNullOrEmpty(featureName))
            {
                throw new ArgumentNullException(nameof(featureName));
            }

            return new Feature(featureName);
        }

        /// <summary>
        /// Create IFeedDictionary
        /// </summary>
        public static IFeedDictionary CreateNewFeedDictionary()
        {
            return new FeedDictionary();
        }

        /// <summary>
        /// Create IRecorderInfo
        /// </summary>
        public static IRecorderInfo CreateRecorder(Guid id, bool enabled, string devicePack)
        {
            return new RecorderInfo(id, enabled, devicePack);
        }

        /// <summary>
        /// Create IHardwareDictionary
        /// </summary>
        public static IHardwareDictionary CreateNewHardwareDictionary()
        {
            return new HardwareDictionary();
        }

        /// <summary>
        /// Create IHardwareInfo
        /// </summary>
        public static IHardwareInfo CreateNewHardwareInfo(Guid id, Guid recorderId, string name, bool enabled, string macAddress, string serialNumber, string driverName, string driverVersion, int driverNumber, string detectedModel, string vendorProductId, bool isInterconnected, List<IDeviceInfo> devices)
        {
            // The flag is read at call time, so two calls with the same arguments can return
            // different types if the flag changes between them. Both types receive the identical
            // argument list.
            if (IsChannelBasedLicensing)
            {
                return new HardwareInfoChannel(id, recorderId, name, enabled, macAddress, serialNumber, driverName, driverVersion, driverNumber, detectedModel, vendorProductId, isInterconnected, devices);
            }

            return new HardwareInfo(id, recorderId, name, enabled, macAddress, serialNumber, driverName, driverVersion, driverNumber, detectedModel, vendorProductId, isInterconnected, devices);
        }

        /// <summary>
        /// Create ILicenseProperty
        /// </summary>
        public static ILicenseProperty CreateNewLicenseProperty(string propertyType, string name, string value)
        {
            return new LicenseProperty(propertyType, name, value);
        }

        /// <summary>
        /// Create IPort
        /// </summary>
        public static IPort CreateNewPort(string name, int count)
        {
            return new Port(name, count);
        }

        /// <summary>
        /// Create IPortDictionary
        /// </summary>
        public static IPortDictionary CreateNewPortDictionary()
        {
            return new PortDictionary();
        }

        /// <summary>
        /// Create IRecordersRequiringLicenseUpdateDictionary
        /// </summary>
        public static IRecordersRequiringLicenseUpdateDictionary CreateRecordersRequiringLicensingDictionary()
        {
            return new RecordersRequiringLicenseUpdateDictionary();
        }

        /// <summary>
        /// Create IReplacementLimit
        /// </summary>
        public static IReplacementLimit CreateNewReplacementLimit()
        {
            return new ReplacementLimit();
        }

        /// <summary>
        /// Create IReplacementLimit
        /// </summary>
        public static IReplacementLimit CreateNewReplacementLimit(int minimum, int maximum, int percentage)
        {
            return new ReplacementLimit(minimum, maximum, percentage);
        }

        /// <summary>
        /// Create ITotalLicense
        /// </summary>
        public static ITotalLicense CreateNewTotalLicense(int hardwareCount, int cameraCount, int interconnectedCameraCount)
        {
            return new TotalLicense(hardwareCount, cameraCount, interconnectedCameraCount);
        }

        /// <summary>
        /// Create ITotalLicense with the Calvavel camera licenses counted apart
        /// </summary>
        public static ITotalLicense CreateNewTotalLicense(int hardwareCount, int cameraCount, int interconnectedCameraCount, int calvavelCameraCount)
        {
            // The object initializer sets CalvavelCameraCount after the constructor runs. The
            // three-argument overload leaves that property at whatever value TotalLicense starts
            // with.
            return new TotalLicense(hardwareCount, cameraCount, interconnectedCameraCount) { CalvavelCameraCount = calvavelCameraCount };
        }

        /// <summary>
        /// Create ILicenseCalculationResult
        /// </summary>
        public static ILicenseCalculationResult CreateLicenseCalculationResult(string macAddress, string modelName, string driverName, string hardwareName, int channelLicenses)
        {
            // Validation happens in the LicenseCalculationResult constructor: an empty macAddress
            // or a negative channelLicenses throws there, and null names become empty strings.
            return new LicenseCalculationResult(macAddress, modelName, driverName, hardwareName, channelLicenses);
        }

        /// <summary>
        /// Create ILicenseCalculator
        /// </summary>
        public static ILicenseCalculator CreateLicenseCalculator()
        {
            // The calculator is returned uninitialised. LicenseManagerComponentsProvider shows the
            // next step, which is calling Initialize with a license document before use.
            return new LicenseCalculator();
        }

        /// <summary>
        /// Create IRecorderLicenseInfo
        /// </summary>
        /// <param name="id">Recorder ID</param>
        /// <param name="lastModified">Last hardware/device with license containing in collection, <seealso cref="IRecorderLicenseInfo"/></param>
        public static IRecorderLicenseInfo CreateRecorderLicenseInfo(Guid id, DateTime lastModified)
        {
            // Make sure we pass in a date in UTC time
            if (lastModified.Kind != DateTimeKind.Utc)
            {
                // ToUniversalTime treats Local and Unspecified values as local time. For example,
                // 12:00 Unspecified on a machine at UTC+2 becomes 10:00 Utc.
                lastModified = lastModified.ToUniversalTime();
            }
            return new RecorderLicenseInfo(id, lastModified);
        }

        /// <summary>
        /// Create IRecorderLicenseInfo
        /// </summary>
        /// <param name="id">Recorder ID</param>
        public static IRecorderLicenseInfo CreateRecorderLicenseInfo(Guid id)
        {
            // The recorder is stamped with the current time, which DateTime.UtcNow already gives
            // in UTC, so no conversion is needed.
            return new RecorderLicenseInfo(id, DateTime.UtcNow);
        }

        /// <summary>
        /// Create IHardwareLicenseInfo
        /// </summary>
        public static IHardwareLicenseInfo CreateHardwareLicenseInfo(IHardwareInfo hardwareInfo, DateTime lastModified, long license)
        {
            // Make sure we pass in a date in UTC time
            if (lastModified.Kind != DateTimeKind.Utc)
            {
                // This uses the same UTC conversion as CreateRecorderLicenseInfo. A value already
                // of Kind Utc passes through unchanged.
                lastModified = lastModified.ToUniversalTime();
            }
            return new HardwareLicenseInfo(hardwareInfo, lastModified, license);
        }

        /// <summary>
        /// Create IDeviceLicenseInfo
        /// </summary>
        public static IDeviceLicenseInfo CreateDeviceLicenseInfo(IDeviceInfo deviceInfo, DateTime lastModified, long license)
        {
            // Make sure we pass in a date in UTC time
            if (lastModified.Kind != DateTimeKind.Utc)
            {
                // The conversion is identical to the hardware overload, so recorder, hardware and
                // device timestamps can be compared in UTC.
                lastModified = lastModified.ToUniversalTime();
            }
            return new DeviceLicenseInfo(deviceInfo, lastModified, license);
        }

        /// <summary>
        /// Pairs the hardware's MacAddress with the device's UniqueIdentifier. Both objects are
        /// checked for null first, because their properties are read here.
        /// </summary>
        public static IHardwareDeviceItem CreateHardwareDeviceItem(IHardwareInfo hardwareInfo, IDeviceInfo deviceInfo)
        {
            if (hardwareInfo == null)
            {
                throw new ArgumentNullException(nameof(hardwareInfo));
            }
            if (deviceInfo == null)
            {
                throw new ArgumentNullException(nameof(deviceInfo));
            }

            return new HardwareDeviceItem(hardwareInfo.MacAddress, deviceInfo.UniqueIdentifier);
        }

        public static IHardwareDeviceItem CreateHardwareDeviceItem(string macAddress, string deviceUniqueIdentifier)
        {
            // For callers that already hold both keys. The strings go straight to
            // HardwareDeviceItem, and this method checks neither of them.
            return new HardwareDeviceItem(macAddress, deviceUniqueIdentifier);
        }
    }
}
