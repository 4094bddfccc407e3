using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using VideoOS.Common.Interfaces.Licensing;

namespace VideoOS.Common.Integration.LicenseInfo.Internal
{
    /// <summary>
    /// Collection of hardware and recorder information.
    /// </summary>
    internal class RecorderInfo : IRecorderInfo
    {
        /// <summary>
        /// Hardware information node.
        /// </summary>
        private readonly List<IHardwareInfo> _hardwareInfo;

        /// <summary>
        /// An empty Guid is rejected; a null devicePackInfo is stored as an empty string.
        /// </summary>
        public RecorderInfo(Guid id, bool enabled, string devicePackInfo)
        {
            if (id.Equals(Guid.Empty)) 
                throw new ArgumentException("Guid can not be empty", nameof(id));

            Id = id;
            Enabled = enabled;
            DevicePackInfo = devicePackInfo ?? string.Empty;
            _hardwareInfo = new List<IHardwareInfo>();
        }

        /// <summary>
        /// Guid for id of recorder
        /// </summary>
        public Guid Id { get; private set; }

        /// <summary>
        /// Recorder has hardware and should be used
        /// </summary>
        public bool Enabled { get; private set; }

        /// <summary>
        /// The device pack version.
        /// </summary>
        public string DevicePackInfo { get; private set; }

        /// <inheritdoc />
        public IReadOnlyList<IHardwareInfo> Hardware => _hardwareInfo.AsReadOnly();

        /// <summary>
        /// Adds a harware info to this recorder instance.
        /// </summary>
        /// <param name="hardwareInfo">Not null hardwareInfo</param>
        public void AddHardware(IHardwareInfo hardwareInfo)
        {
            if (hardwareInfo == null) 
                throw new ArgumentNullException("hardwareInfo");
            _hardwareInfo.Add(hardwareInfo);
        }

        /// <summary>
        /// Clears/removes the existing license result from all hardware, and any devices that are related to the license computations.
        /// </summary>
        public void ClearExistingLicenseInformation()
        {
            _hardwareInfo.ForEach(hi =>
            {
                ResetHardware(hi);
            });
        }

        /// <summary>
        /// Resets hardware license state to none and devices to state to none.
        /// </summary>
        /// <param name="hardwareInfo">Hardware</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static void ResetHardware(IHardwareInfo hardwareInfo)
        {
            hardwareInfo.LicenseState = HardwareLicenseState.None;
            hardwareInfo.Devices.ForEach(d =>
            {
                d.LicenseState = DeviceInfoLicenseState.None;
            });
        }
    }
}
