using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace VideoOS.Common.Interfaces.Licensing
{
    /// <summary>
    /// Handles known current WFA licenses and detects Changes Without Activation (CWA) usage
    /// </summary>
    public interface ILicenseCountManager
    {
        /// <summary>
        /// Hardware is added with its recorder and a free-license flag, but the queries below
        /// identify it by MAC string only, so entries sharing a MacAddress cannot be told apart by
        /// them.
        /// </summary>
        void AddLicensedHardware(IHardwareInfo hardwareInfo, Guid recorderId, bool isFreeLicense);
        /// <summary>
        /// License values are long, the same type as License on the hardware and device license
        /// records.
        /// </summary>
        void UpdateHardwareLicenseValue(string mac, long licenseValue);
        long GetHardwareLicenseValue(string mac);

        /// <summary>
        /// Checks if the hardware has already been licensed on the sites (without taking recorders into account)
        /// </summary>
        bool IsHardwareLicensedOnSite(string mac);
        /// <summary>
        /// Adds the recorder to the lookup that IsHardwareLicensedOnSite makes by MAC alone.
        /// </summary>
        bool IsHardwareLicensedOnRecorder(string mac, Guid recorderId);
        bool IsHardwareWithoutEnabledCamerasLicensed(IHardwareInfo hardwareInfo);
        /// <summary>
        /// Both flags pick interconnected (ICP) hardware or the rest;
        /// ILicenseDocument.GetHardwareCount takes the same kind of flag for the licensed totals.
        /// </summary>
        int CountOfLicensesUsed(bool isInterconnected);
        int GetHardwareUsedOnSite(bool icp);

        /// <summary>
        /// feedCount lets one device take several feed licenses; its licenseValue is later changed
        /// and read by the two methods below, keyed by the same hardware and device pair.
        /// </summary>
        void AddLicensedCameraFeed(IRecorderInfo recorderInfo, IHardwareInfo hardwareInfo, IDeviceInfo deviceInfo, long licenseValue, int feedCount);
        /// <summary>
        /// Keyed by device Guid, so each device has exactly one state here however many hardware
        /// entries list it.
        /// </summary>
        Dictionary<Guid, DeviceInfoLicenseState> DeviceStatus { get; }
        void UpdateCameraFeedLicensedValue(IHardwareInfo hardwareInfo, IDeviceInfo deviceInfo, long licenseValue);
        long GetCameraFeedLicenseValue(IHardwareInfo hardwareInfo, IDeviceInfo deviceInfo);

        /// <summary>
        /// Returns a plain Guid with no separate not-found result; check
        /// IsAnyCameraFeedLicensedForHardware before relying on it.
        /// </summary>
        Guid GetFirstCameraFeedDeviceId(string mac);
        bool IsAnyCameraFeedLicensedForHardware(string mac);

        /// <summary>
        /// Checks if the hardware has already been licensed on the sites (without taking recorders into account)
        /// </summary>
        /// <param name="hardwareInfo"></param>
        /// <param name="deviceInfo"></param>
        /// <returns></returns>
        bool IsCameraFeedLicensedOnSite(IHardwareInfo hardwareInfo, IDeviceInfo deviceInfo);

        /// <summary>
        /// Checks whether a camera feed is currently licensed on a specific recorder
        /// </summary>
        /// <param name="hardwareInfo"></param>
        /// <param name="deviceInfo"></param>
        /// <param name="recorderId"></param>
        /// <returns></returns>
        bool IsCameraFeedLicensedOnRecorder(IHardwareInfo hardwareInfo, IDeviceInfo deviceInfo, Guid recorderId);
        /// <summary>
        /// Feed totals at three scopes, site, one recorder and one MAC; only the first two split by
        /// icp.
        /// </summary>
        int GetCameraFeedsUsedOnSite(bool icp);
        int GetCameraFeedsUsedByRecorder(Guid recorderId, bool icp);
        int GetCameraFeedsUsedByHardware(string mac);

        /// <summary>
        /// Has no setter, so callers cannot correct the count directly.
        /// </summary>
        int UsedChangesWithoutActivation { get; }
        /// <summary>
        /// Checks if the hardware is in changes without acivation mode
        /// </summary>
        /// <param name="mac"></param>
        /// <returns></returns>
        bool IsHardwareInChangesWithoutActivation(string mac);

        /// <summary>
        /// Adds hardware to changes without acivation list
        /// </summary>
        /// <param name="mac"></param>
        void AddHardwareToChangesWithoutActivation(string mac);

        /// <summary>
        /// Checks if the device is in changes without acivation mode
        /// </summary>
        /// <param name="hardwareInfo"></param>
        /// <param name="deviceInfo"></param>
        /// <returns></returns>
        bool IsDeviceInChangesWithoutActivation(IHardwareInfo hardwareInfo, IDeviceInfo deviceInfo);

        /// <summary>
        /// Removes the devices from changes without acivation list
        /// </summary>
        /// <param name="hardwareDeviceItems">The hardware device items.</param>
        void RemoveDevicesFromChangesWithoutActivation(Collection<IHardwareDeviceItem> hardwareDeviceItems);

        /// <summary>
        /// Removes the devices from changes without acivation list
        /// </summary>
        /// <param name="hardwareInfo">The hardware.</param>
        void RemoveDevicesFromChangesWithoutActivation(IHardwareInfo hardwareInfo);

        /// <summary>
        /// Removes a device from the changes without acivation list
        /// </summary>
        /// <param name="hardwareDeviceItem"></param>
        void RemoveDeviceFromChangesWithoutActivation(IHardwareDeviceItem hardwareDeviceItem);

        /// <summary>
        /// Adds a device to changes without acivation list
        /// </summary>
        /// <param name="hardwareInfo"></param>
        /// <param name="deviceInfo"></param>
        void AddDeviceToChangesWithoutActivation(IHardwareInfo hardwareInfo, IDeviceInfo deviceInfo);

        /// <summary>
        /// Removes the specified hardware from the changes without activation.
        /// </summary>
        /// <param name="macAddresses">The mac addresses.</param>
        void RemoveHardwareFromChangesWithoutActivation(Collection<string> macAddresses);

        /// <summary>
        /// Removes the specified hardware from the changes without activation.
        /// </summary>
        /// <param name="macAddress">The mac address.</param>
        void RemoveHardwareFromChangesWithoutActivation(string macAddress);

        /// <summary>
        /// Registers which recording server a hardware device was licensed by (used to detect changes-without activation)
        /// </summary>
        /// <param name="recorderId">The recorder id.</param>
        /// <param name="mac">The mac address.</param>
        void RegisterHardwareRecorderRelation(Guid recorderId, string mac);

        /// <summary>
        /// Gets the related recording server ids.
        /// </summary>
        /// <param name="mac">The mac.</param>
        /// <returns></returns>
        IEnumerable<Guid> GetRelatedRecordingServers(string mac);

        /// <summary>
        /// Clears recorder specific data.
        /// </summary>
        /// <param name="recorderId">The recorder id.</param>
        void ClearByRecorder(Guid recorderId);

        /// <summary>
        /// Clears the changes without activation that have exceeded the 30 day replacement limit
        /// </summary>
        /// <param name="temporaryChangesWithoutActivation"> </param>
        /// <param name="licensedActivatedDate"></param>
        void ClearChangesWithoutActivation(ITemporaryChangesWithoutActivation temporaryChangesWithoutActivation, DateTime licensedActivatedDate);

        /// <summary>
        /// Finds the non-icp hardware in grace.
        /// </summary>
        /// <param name="recorderId">The recorder id, to exclude from the search.</param>
        Collection<string> FindNonIcpHardwareInGrace(Guid recorderId);

        /// <summary>
        /// Finds active hardware in changes without activation.
        /// </summary>
        /// <param name="recorderId">The recorder id.</param>
        Collection<string> FindActiveHardwareInChangesWithoutActivation(Guid recorderId);

        /// <summary>
        /// ILicenseManager exposes this object as CountManager, and this method takes the manager
        /// back, so each can reach the other during the call.
        /// </summary>
        void ValidateRelatedRecordingServerLicenses(ILicenseManager licenseManager, ILicenseSnapshot licenseSnapshot, Guid currentRecorderId);
    }
}
