using System;
using System.Linq;
using System.Xml;
using System.Xml.XPath;

using VideoOS.Common.Interfaces.Licensing;

namespace VideoOS.Common.Integration.LicenseInfo.Internal
{
    /// <summary>
    /// Proxy Object version of the Licence Handling Object
    /// </summary>
    internal sealed class DeviceLicenseInfo : IDeviceLicenseInfo
    {
        private readonly IDeviceInfo _deviceInfo;

        /// <summary>
        /// Initializes a new instance of DeviceLicenseInfo class
        /// </summary>
        /// <param name="deviceInfo">IDeviceInfo to get UniqueId from Parameter</param>
        /// <param name="lastModified">Datetime</param>
        /// <param name="license">UTC time in ticks</param>
        public DeviceLicenseInfo(IDeviceInfo deviceInfo, DateTime lastModified, long license)
        {
            // The Utc check runs before the null check, so a non-Utc date with a null device
            // raises ArgumentException rather than ArgumentNullException.
            if (lastModified.Kind != DateTimeKind.Utc)
            {
                throw new ArgumentException("DateTime must be Utc", "lastModified");
            }

            if (deviceInfo == null)
            {
                throw new ArgumentNullException("deviceInfo");
            }

            _deviceInfo = deviceInfo;

            // Id is copied once here, while UniqueIdentifier is read from the device on every get,
            // so later changes to the device show up only in UniqueIdentifier.
            Id = deviceInfo.Id;

            LastModified = lastModified;
            License = license;

            UpdateType = LicenseUpdateAction.NoAction;
        }

        public DateTime LastModified { get; private set; }

        /// <summary>
        /// The ID of the device
        /// </summary>
        public Guid Id { get; private set; }

        /// <summary>
        /// set to the unique identifier of DeviceInfo
        /// </summary>
        public string UniqueIdentifier
        {
            get
            {
                return _deviceInfo.UniqueIdentifier;
            }
        }

        /// <summary>
        /// The license value, a UTC timestamp in ticks
        /// </summary>
        public long License { get; private set; }

        /// <summary>
        /// The expiration time of the license, a DateTime UTC object
        /// </summary>
        public DateTime Expires
        {
            get
            {
                // License holds raw UTC ticks, so License 0 gives 0001-01-01 UTC, and a value
                // outside the DateTime tick range throws here instead of in the constructor.
                return new DateTime(License, DateTimeKind.Utc);
            }
        }

        /// <summary>
        /// The type of update action which needs to be done for this license
        /// </summary>
        public LicenseUpdateAction UpdateType { get; set; }

        /// <summary>
        /// Method to update license
        /// </summary>
        /// <param name="expireDate">Date time</param>
        public bool UpdateExpireDate(DateTime expireDate)
        {
            // MinValue is refused even when it is Utc, so an expiry can never be reset to tick 0
            // through this method.
            if (expireDate.Equals(DateTime.MinValue))
            {
                throw new ArgumentOutOfRangeException("expireDate");
            }

            if (expireDate.Kind != DateTimeKind.Utc)
            {
                throw new ArgumentException("Date must be Utc", "expireDate");
            }

            // Only the ticks are kept. The Utc kind is restored when Expires builds the DateTime
            // again.
            // True when the stored expiry changes.
            bool changed = License != expireDate.Ticks;
            License = expireDate.Ticks;
            return changed;
        }
    }
}
