using System;
using System.Collections.Generic;

namespace VideoOS.Common.Interfaces.Licensing
{
    /// <summary>
    /// Data object describing the current license state of <see cref="IHardwareInfo">hardware</see> and <see cref="IDeviceInfo">devices</see>.
    /// The status data <see cref="IHardwareInfo.LicenseState"/> of a <see cref="IHardwareInfo"/> and <see cref="IDeviceInfo.LicenseState"/> of a <see cref="IDeviceInfo"/> is transient and only used for exporting license request data.
    /// </summary>
    public interface ILicenseSnapshot
    {
        /// <summary>
        /// Returns the recorder itself; GetRecorderLicense below returns its separate license
        /// record for the same Guid.
        /// </summary>
        IRecorderInfo GetRecorder(Guid recorderId);

        /// <summary>
        /// Finds all non-icp hardware in grace afer excluding the specified recording server.
        /// </summary>
        /// <param name="excludedRecorderId">The id of the recording server to exclude.</param>
        /// <param name="isIcp">Should the hardware be ICP hardware?</param>
        /// <returns></returns>
        IEnumerable<IHardwareInfo> FindHardwareInGrace(Guid excludedRecorderId, bool isIcp);

        /// <summary>
        /// All the registered recording servers
        /// </summary>
        IEnumerable<IRecorderInfo> Recorders { get; }
        /// <summary>
        /// Returns an instance of a hardware info object based on a mac address
        /// </summary>
        /// <param name="macAddress"></param>
        /// <returns></returns>
        IHardwareInfo FindHardwareByMacAddress(string macAddress);
        /// <summary>
        /// All recording servers that requires a license update (i.e. the license is dirty...)
        /// </summary>
        IEnumerable<IRecorderLicenseInfo> RecorderLicensesWithAnyChange { get; }
        /// <summary>
        /// Filters by one LicenseUpdateAction: None, Insert, Delete or Update, numbered 0 to 3.
        /// </summary>
        IEnumerable<IRecorderLicenseInfo> RecorderLicensesByState(LicenseUpdateAction state);

        IEnumerable<IHardwareLicenseInfo> HardwareLicensesWithAnyChange { get; }
        IEnumerable<IHardwareLicenseInfo> HardwareLicensesByState(LicenseUpdateAction state);

        IEnumerable<IDeviceLicenseInfo> DeviceLicensesWithAnyChange { get; }
        IEnumerable<IDeviceLicenseInfo> DeviceLicensesByState(LicenseUpdateAction state);

        bool LicenseUpdated { get; }
        /// <summary>
        /// Total number of occupied slots for actively used hardware on the site currently being activated - this number is updated after each call for acquire license)
        /// <see cref="ILicenseCountManager.CountOfLicensesUsed(bool)"/>
        /// </summary>
        int HardwareLicenseCount { get; }
        /// <summary>
        /// This will save all license accounting information to recording servers (that requires an update - those being out of sync)
        /// </summary>
        void SaveChanges();

        /// <summary>
        /// Adding a hardware license pool, that might later or not later belong to a recording server. A hardware license pool is created on each license request (even if all hardware are in grace <see cref="HardwareLicenseState.Expired"/>
        /// for instance all hardware left from last request are no longer found)
        /// </summary>
        /// <param name="hardwareInfo"></param>
        /// <returns></returns>
        bool AddUnlicensedHardware(IHardwareInfo hardwareInfo);

        /// <summary>
        /// Adding a device license pool
        /// </summary>
        /// <param name="deviceInfo"></param>
        /// <returns></returns>
        bool AddUnlicensedDevice(IDeviceInfo deviceInfo);

        #region Recording server licenses
        /// <summary>
        /// Adding a recording server license - adding a new recording server license
        /// </summary>
        /// <param name="recorderLicenseInfo"></param>
        void AddRecorderLicense(IRecorderLicenseInfo recorderLicenseInfo);
        IRecorderLicenseInfo GetRecorderLicense(Guid recorderId);
        /// <summary>
        /// Removing a recording server license (recording server no longer exists)
        /// </summary>
        /// <param name="recorderId"></param>
        void RemoveRecorderLicense(Guid recorderId);
        int RecorderLicenseCount();
        #endregion

        #region Hardware licenses
        /// <summary>
        /// Add takes the license record itself; the other hardware members locate a record from an
        /// IHardwareInfo instead.
        /// </summary>
        void AddHardwareLicense(IHardwareLicenseInfo hardwareLicenseInfo);
        IHardwareLicenseInfo GetHardwareLicense(IHardwareInfo hardwareInfo);
        /// <summary>
        /// Void, unlike IHardwareLicenseInfo.UpdateExpireDate, so no outcome comes back from this
        /// call.
        /// </summary>
        void SetHardwareLicenseExpire(IHardwareInfo hardwareInfo, DateTime expireDate);
        void RemoveHardwareLicense(IHardwareInfo hardwareInfo);

        /// <summary>
        /// Returns a plain DateTime, with no separate result for hardware that has no record.
        /// </summary>
        DateTime GetHardwareLicenseExpireDate(IHardwareInfo hardwareInfo);
        #endregion

        #region Device licenses
        /// <summary>
        /// Device records mirror the hardware ones: added as a record, then found from an
        /// IDeviceInfo.
        /// </summary>
        void AddDeviceLicense(IDeviceLicenseInfo deviceLicenseInfo);
        IDeviceLicenseInfo GetDeviceLicense(IDeviceInfo deviceInfo);
        DateTime GetDeviceLicenseExpireDate(IDeviceInfo deviceInfo);
        /// <summary>
        /// Void, like the hardware setter; IDeviceLicenseInfo.UpdateExpireDate is the form that
        /// returns a bool.
        /// </summary>
        void SetDeviceLicenseExpire(IDeviceInfo deviceInfo, DateTime expireDate);
        void RemoveDeviceLicense(IDeviceInfo deviceInfo);
        #endregion
        void ResetUpdateStatuses();
    }
}
