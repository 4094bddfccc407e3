using System;
using System.Security.Cryptography;
using System.Text;
using VideoOS.Common.Interfaces.Licensing;
using VideoOS.Licensing;

namespace VideoOS.Common.Integration.LicenseInfo.Internal
{
    /// <summary>
    /// Represents a device node used in an update license information to server, or part of the device node used to update
    /// the local recorder.
    /// </summary>
    internal class DeviceInfo : IDeviceInfo
    {
        /// <summary>
        /// Creates a new device node. 
        /// </summary>
        /// <param name="id">Id can not be empty.</param>
        /// <param name="originalDeviceId">Original device id, can not be empty.</param>
        /// <param name="deviceType">device type.</param>
        /// <param name="deviceIndex">device index</param>
        /// <param name="enabled">Should the device be enabled.</param>
        /// <param name="hardwareInfo">Back link to hardware, can not be null</param>
        public DeviceInfo(Guid id, Guid originalDeviceId, string deviceType, Int32 deviceIndex, 
            bool enabled, IHardwareInfo hardwareInfo)
        {
            // Validation runs before UpdateUniqueIdentifier, which needs DeviceType and
            // HardwareInfo.
            if (String.IsNullOrEmpty(deviceType)) 
                throw new ArgumentNullException(nameof(deviceType));
            if (id.Equals(Guid.Empty)) 
                throw new ArgumentException("id can not be empty", nameof(id));
            if (originalDeviceId.Equals(Guid.Empty))
                throw new ArgumentException("originalDeviceId can not be empty", nameof(id));
            HardwareInfo = hardwareInfo ?? throw new ArgumentNullException(nameof(hardwareInfo));
            Id = id;

            OriginalDeviceId = originalDeviceId;
            DeviceType = deviceType;
            Enabled = enabled;
            DeviceIndex = deviceIndex;
            LicenseState = DeviceInfoLicenseState.None;
            // Runs last because it reads DeviceType, DeviceIndex, OriginalDeviceId and
            // HardwareInfo. The identifier is fixed at construction and is not recomputed.
            UpdateUniqueIdentifier();
        }

        /// <summary>
        /// Creates a unique has based on hardware and device information see <see cref="UniqueIdentifier"/>.
        /// </summary>
        public override int GetHashCode() => UniqueIdentifier.GetHashCode();

        /// <summary>
        /// If the object is of the same instance it will check if the unique identifier is equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            // Equality uses only UniqueIdentifier, so Id and Enabled do not take part.
            if (!(obj is DeviceInfo device) || (obj == null))
                return false;
            return UniqueIdentifier.Equals(device.UniqueIdentifier, StringComparison.Ordinal);
        }

        /// <summary>
        /// Unique identifier for the device (not matching hardwares)
        /// link to the Device element in the Configuration API
        /// </summary>
        public Guid Id { get; private set; }

        /// <summary>
        /// Original device id (matches Camera.DeviceId in the Configuration API. 
        ///
        /// Used to cross-reference devices on interconnected products, and originally recognized devices. 
        /// </summary>
        public Guid OriginalDeviceId { get; private set; }

        /// <summary>
        /// Device type of this device. Can be camera, bi-port, door, speaker etc.
        /// </summary>
        public String DeviceType { get; private set; }

        /// <summary>
        /// Retrieves if the device is enabled.
        /// </summary>
        public Boolean Enabled { get; private set; }

        /// <summary>
        /// License state of the device.
        /// </summary>
        public DeviceInfoLicenseState LicenseState { get; set; }

        /// <summary>
        /// Unique identifier.
        /// </summary>
        public String UniqueIdentifier { get; private set; }

        /// <summary>
        /// Retrieves index of the device.
        /// </summary>
        public Int32 DeviceIndex { get; private set; }

        /// <summary>
        /// Hardware info (most used for mac address and Id)
        /// </summary>
        public IHardwareInfo HardwareInfo { get; }

        /// <summary>
        /// UniqueIdentifier is based on mac-address (hashed), devicetype and deviceindex, this 
        /// garanties uniqueness of a device.
        /// 
        /// </summary>
        private void UpdateUniqueIdentifier()
        {
            // Interconnected devices are identified by OriginalDeviceId; all others by a hash of
            // MAC, type and index.
            if (HardwareInfo.IsInterconnectedProduct)
            {
                //For interconnected we connect the devices based on the hardware node, we can not use the original device id
                //since them those devices could be constantly moved around. See IntegrationId for HardwareDriver to see the reasoning behind
                //the ordering of the device id.
                UniqueIdentifier = OriginalDeviceId.ToString();
            }
            else
            {
                var macAddress = HardwareInfo.MacAddress;
                // A missing MAC falls back to the shared empty value, so all MAC-less hardware
                // share identifiers for the same type and index.
                if (String.IsNullOrEmpty(macAddress))
                    macAddress = MacAddressUtilities.EmptyMacAddress;
                UniqueIdentifier = CreateDeviceHash(macAddress, DeviceType, DeviceIndex);
            }
        }

        /// <summary>
        /// Generates a unique hash, always generates unique id for the same mac adress (hashed), device type and device index.
        /// </summary>
        /// <param name="macAddress"></param>
        /// <param name="deviceType"></param>
        /// <param name="deviceIndex"></param>
        /// <returns></returns>
        private static string CreateDeviceHash(string macAddress, string deviceType, Int32 deviceIndex)
        {
            // Invariant formatting keeps the index digits the same on any culture, for example
            // "AA:BB:CC:DD:EE:FF:Camera:3".
            var stringToHash = FormattableString.Invariant($"{macAddress}:{deviceType}:{deviceIndex}");
            var bytes = Encoding.UTF8.GetBytes(stringToHash);

            using (HashAlgorithm hasher = SHA256.Create())
            {
                // SHA-256 gives 32 bytes, so the identifier is always a 44-character Base64
                // string.
                return Convert.ToBase64String(hasher.ComputeHash(bytes));
            }
        }
    }
}
